/*
 * Shows and hides groups of scene objects at two stages of a mission's end. The MissionEvents
 * complete, special-complete and fail events toggle the immediate lists. EventManager's
 * MissionComplete and MissionFail events, raised by the two animation-finished methods, toggle the
 * after-animation lists and fill any MissionFinishUI on them. The data for that screen comes from
 * MissionEvents registration events, so it must be registered while this component is enabled and
 * before the after-animation event for the screen to receive it.
 */
using UnityEngine;

public class MissionFinishEvents : MonoBehaviour {
	public GameObject[] enableOnMissionComplete;
	public GameObject[] enableOnSpecialMissioncomplete;
	public GameObject[] disableOnMissionComplete;
	public GameObject[] disableOnspecialMissionComplete;

	public GameObject[] enableOnMissionFail;
	public GameObject[] disableOnMissionFail;

	public GameObject[] enableAfterMissionCompleteAnimation;
	public GameObject[] disableAfterMissionCompleteAnimation;

	public GameObject[] enableAfterMissionFailAnimation;
	public GameObject[] disableAfterMissionFailAnimation;

    /// <summary>
    /// When set, this takes precedence over the special mission data in both after-animation
    /// handlers.
    /// </summary>
    protected Mission.MissionData _missionData;

    /// <summary>
    /// Used only while _missionData is null, and passed on even if it is null itself.
    /// </summary>
    protected SpecialMission.MissionData _specialMissionData;
       

    void OnEnable ()
    {

        MissionEvents.OnMissionComplete += MissionEvents_OnMissionComplete;
        MissionEvents.OnSpecialMissionComplete += MissionEvents_OnSpecialMissionComplete;
        MissionEvents.OnMissionFail += MissionEvents_OnMissionFail;

        EventManager.OnMissionComplete += EventManager_OnMissionComplete;
        EventManager.OnMissionFail += EventManager_OnMissionFail;

        // Only this list is reset here, so completion objects start hidden each time the component
        // is enabled; the other enable lists keep their scene state.
        for (int i = 0; i < enableOnMissionComplete.Length; i++)
        {
            enableOnMissionComplete[i].SetActive(false);

        }

        MissionEvents.OnRegisterMissionData += GetMissionData;
        MissionEvents.OnRegisterSpecialMissionData += GetSpecialMissionData;

    }

    void OnDisable()
    {
        MissionEvents.OnMissionComplete -= MissionEvents_OnMissionComplete;
        MissionEvents.OnSpecialMissionComplete -= MissionEvents_OnSpecialMissionComplete;
        MissionEvents.OnMissionFail -= MissionEvents_OnMissionFail;

        EventManager.OnMissionComplete -= EventManager_OnMissionComplete;
        EventManager.OnMissionFail -= EventManager_OnMissionFail;

        MissionEvents.OnRegisterSpecialMissionData -= GetSpecialMissionData;
        MissionEvents.OnRegisterMissionData -= GetMissionData;
    }

    /// <summary>
    /// A later registration replaces the stored data, and nothing clears it on disable.
    /// </summary>
    void GetMissionData(Mission.MissionData MissionData)
    {
        _missionData = MissionData;
    }

    void GetSpecialMissionData(SpecialMission.MissionData MissionData)
    {
        _specialMissionData = MissionData;
    }

    /// <summary>
    /// Meant to be called when the completion animation ends; raising MissionComplete runs the
    /// local handler through this component's subscription.
    /// </summary>
    public void MissionCompleteAnimationFinished()
    {

        EventManager.MissionComplete();

        EventManager.ShowWinScreen();

    }

    /// <summary>
    /// Same as the completion path: the fail handler runs through the event.
    /// </summary>
    public void MissionFailAnimationFinished()
    {
        EventManager.MissionFail();
      
        EventManager.ShowFailScreen();
    }

    void MissionEvents_OnMissionComplete ()
    {
		// Enabling runs before disabling, so an object listed in both ends up inactive; the
		// special and fail handlers below keep the same order.
		for (int i = 0; i < enableOnMissionComplete.Length; i++)
		{
			enableOnMissionComplete[i].SetActive(true);
		}

		for (int i = 0; i < disableOnMissionComplete.Length; i++)
		{
			disableOnMissionComplete[i].SetActive(false);
		}
    }

	void MissionEvents_OnSpecialMissionComplete ()
	{
		for (int i = 0; i < enableOnSpecialMissioncomplete.Length; i++)
		{
			enableOnSpecialMissioncomplete[i].SetActive(true);
		}

		for (int i = 0; i < disableOnspecialMissionComplete.Length; i++)
		{
			disableOnspecialMissionComplete[i].SetActive(false);
		}
	}

	void MissionEvents_OnMissionFail ()
	{
		for (int i = 0; i < enableOnMissionFail.Length; i++)
		{
			enableOnMissionFail[i].SetActive(true);
		}

		for (int i = 0; i < disableOnMissionFail.Length; i++)
		{
			disableOnMissionFail[i].SetActive(false);
		}
	}

	void EventManager_OnMissionFail ()
	{
		// Here the object is activated before its MissionFinishUI is filled; the completion
		// handler below fills first and activates after.
		for (int i = 0; i < enableAfterMissionFailAnimation.Length; i++)
		{
			enableAfterMissionFailAnimation[i].SetActive(true);

            // GetComponent checks only this object, not its children; objects without a
            // MissionFinishUI are just activated.
            MissionFinishUI MissionFinishScreen = enableAfterMissionFailAnimation[i].GetComponent<MissionFinishUI>();
            if (MissionFinishScreen != null)
            {
                if (_missionData != null)
                {
                    MissionFinishScreen.ShowMissionFinishScreen(_missionData);
                }
                else
                {
                    MissionFinishScreen.ShowSpecialMissionFinishScreen(_specialMissionData);
                }
            }
        }

	    for (int i = 0; i < disableAfterMissionFailAnimation.Length; i++)
		{
			disableAfterMissionFailAnimation[i].SetActive(false);
		}
	}

	void EventManager_OnMissionComplete ()
	{
		for (int i = 0; i < enableAfterMissionCompleteAnimation.Length; i++)
		{
            // GetComponent finds the component on an inactive object too, so the screen can be
            // filled before it is shown.
            MissionFinishUI MissionFinishScreen = enableAfterMissionCompleteAnimation[i].GetComponent<MissionFinishUI>();
            if (MissionFinishScreen != null)
            {
                if (_missionData != null)
                {
                    MissionFinishScreen.ShowMissionFinishScreen(_missionData);
                }
                else
                {
                    MissionFinishScreen.ShowSpecialMissionFinishScreen(_specialMissionData);
                }
            }
				enableAfterMissionCompleteAnimation[i].SetActive(true);
		}

		// Disabling after enabling again means an object in both after-animation lists ends
		// inactive.
		for (int i = 0; i < disableAfterMissionCompleteAnimation.Length; i++)
		{
			disableAfterMissionCompleteAnimation[i].SetActive(false);
		}
	}
}
