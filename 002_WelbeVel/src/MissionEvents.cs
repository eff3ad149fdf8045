/*
 * Static hub of mission events. Each method raises the event with the same name only when it has
 * at least one subscriber, so calling it with no listeners does nothing. The one exception is
 * SkipMission, which raises OnMissionComplete. The register methods pass their mission data on to
 * every subscriber as given.
 */
using UnityEngine;

public class MissionEvents
{
	public delegate void Event ();

	/// <summary>
	/// One-argument delegate type, used here for the events that carry mission data.
	/// </summary>
	public delegate void GenericDelegate<T> (T item);

	public delegate void GenericDoubleDelegate<T, Y> (T item1, Y item2);

	public delegate T ReturnDelegate<T> (T item);


	public static event Event OnMissionComplete;

	public static event Event OnSpecialMissionComplete;

	public static event Event OnObjectiveComplete;

	public static event Event OnMissionFail;

	public static event Event OnMissionBegin;

	public static event Event OnNewObjectiveBegin;

	public static event Event OnExternalFailMission;

	public static event Event OnExternalCompleteMission;

    public static event Event OnSkipMission;

	/// <summary>
	/// Raised by RegisterMissionData, which hands every subscriber the same data object.
	/// </summary>
	public static event GenericDelegate<Mission.MissionData> OnRegisterMissionData;

	public static event GenericDelegate<SpecialMission.MissionData> OnRegisterSpecialMissionData;

	public static event Event OnAbort;

	public static event Event OnClearEnableGameObjectsCondition;

	/// <summary>
	/// Set only by SkipMission; the finish screen clears it, so a skip counts for its own finish
	/// only.
	/// </summary>
	public static bool Sskipped = false;

	public static void AbortMission ()
	{
		// Raising a C# event with no handlers would throw a NullReferenceException, so every
		// raiser checks for null first.
		if (OnAbort != null)
			OnAbort ();
	}

	public static void MissionComplete ()
	{
		if (OnMissionComplete != null)
			OnMissionComplete ();
	}

	public static void ObjectiveComplete ()
	{
		if (OnObjectiveComplete != null)
			OnObjectiveComplete ();
	}

	public static void SpecialMissionComplete ()
	{
		if (OnSpecialMissionComplete != null)
			OnSpecialMissionComplete ();
	}

	public static void MissionFail ()
	{
		if (OnMissionFail != null)
			OnMissionFail ();
	}

	public static void MissionBegin ()
	{
		if (OnMissionBegin != null)
			OnMissionBegin ();
	}

	public static void NewObjectiveBegin ()
	{
		if (OnNewObjectiveBegin != null)
			OnNewObjectiveBegin ();
	}


	public static void ExternalFailMission ()
	{
		if (OnExternalFailMission != null)
			OnExternalFailMission ();
	}

	public static void ExternalCompleteMission ()
	{
		if (OnExternalCompleteMission != null)
			OnExternalCompleteMission ();
	}

    /// <summary>
    /// A skip shows up as an ordinary OnMissionComplete, and listeners can tell it apart only
    /// through Sskipped. With no subscribers nothing happens: no log and no flag.
    /// </summary>
    public static void SkipMission()
    {
        if (OnMissionComplete != null)
        {
            Debug.Log("Skipping mission");
            // The flag is set before the event is raised so that handlers running inside this call
            // already see it.
            Sskipped = true;
            OnMissionComplete();
        }
    }

	public static void RegisterMissionData (Mission.MissionData missionData)
	{
		if (OnRegisterMissionData != null)
			OnRegisterMissionData (missionData);
	}

	public static void RegisterSpecialMissionData (SpecialMission.MissionData missionData)
	{
		if (OnRegisterSpecialMissionData != null)
			OnRegisterSpecialMissionData (missionData);
	}

	public static void ClearEnableGameObjectsCondition ()
	{
		if (OnClearEnableGameObjectsCondition != null)
			OnClearEnableGameObjectsCondition ();
	}
}
