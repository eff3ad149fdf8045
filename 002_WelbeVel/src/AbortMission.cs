/*
 * Handles the abort button by raising the mission-abort event first and then loading the menu.
 */
using UnityEngine;

public class AbortMission : MonoBehaviour
{

    public void OnAbortButton()
    {
        MissionEvents.AbortMission();
        EventManager.LoadMenu();
    }
}
