using UnityEngine;
using WelbeVel;

/// <summary>
/// Hides two menu buttons during a daily mission and shows them otherwise.
/// </summary>
public class DailyMissionsCheck : MonoBehaviour {

    public GameObject[] buttons;

    // Use this for initialization
    void Start () {
	    // The buttons array needs at least two entries.
	    if (Singleton<LoadInScenes>.Instance.isDailyMission)
        {
            buttons[0].SetActive(false);
            buttons[1].SetActive(false);
        }
        else
        {
            buttons[0].SetActive(true);
            buttons[1].SetActive(true);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
