using UnityEngine;
using UnityEngine.UI;
using WelbeVel.LoadingScreen;

public class ProgressBar : MonoBehaviour {

    public Image Bar;
    public Text Text;
    LoadingScreen ls;

    // Use this for initialization
    void Start () {
        // LoadingScreen must sit on the same GameObject as this bar.
        ls = GetComponent<LoadingScreen>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (Bar != null)
            Bar.fillAmount = ls.Progress;

        if (Text != null)
            Text.text = (int)(ls.Progress * 100) + "%";
	}
}
