/*
 * Keeps the rating screen hidden: Awake hides it, and both Rate and NotNow only hide it again.
 */
using UnityEngine;
using WelbeVel.Analytics;

public class RateScreen : MonoBehaviour
{
    public GameObject Screen;
    public GameObject RateButton;

    void Awake()
    {
        Close();
    }

    void ShowRateButton()
    {
    }

    public void Rate()
    {
        Close();
    }

    public void NotNow()
    {
        Close();
    }

    void Close()
    {
        Screen.gameObject.SetActive(false);
    }
}
