/*
 * Activates the win or fail screen object when EventManager raises the matching show event. It
 * subscribes in OnEnable and unsubscribes in OnDisable, so it reacts only while enabled.
 */
using UnityEngine;

public class MissionEndScreenHandler : MonoBehaviour
{
    public GameObject WinScreen;
    public GameObject FailScreen;

    void OnEnable()
    {
        EventManager.OnShowWinScreen += EventManager_OnShowWinScreen;
        EventManager.OnShowFailScreen += EventManager_OnShowFailScreen;


    }

    void OnDisable()
    {
        EventManager.OnShowWinScreen -= EventManager_OnShowWinScreen;
        EventManager.OnShowFailScreen -= EventManager_OnShowFailScreen;
    }

    void EventManager_OnShowWinScreen()
    {
        // Only activates; nothing here hides either screen again.
        WinScreen.SetActive(true);
    }   

    void EventManager_OnShowFailScreen()
    {
        FailScreen.SetActive(true);
    } 

}
