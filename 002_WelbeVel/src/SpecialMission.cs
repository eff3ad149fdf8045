/*
 * Runs a mission as an ordered list of objectives plus one global objective built from
 * GlobalConditions. On Start it registers the mission's title, description and three difficulty
 * rewards, begins the global objective and then the first listed objective, and marks itself
 * active. While active, Update ticks both the current objective and the global one. Each success
 * event from an objective moves on to the next one until the list is used up, and then the mission
 * reports completion. A fail from an objective, an external fail or the player's death ends the
 * mission as failed. Both endings zero the X and Y acceleration and clear active, so later fail or
 * complete events are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialMission : MonoBehaviour
{
    [SerializeField]
    protected SpecialMissionDataObject Data;
    
    [System.Serializable]
    public class MissionReward
    {
        [SerializeField]
        public int SoftCurrencyReward;

        [SerializeField]
        public int HardCurrencyReward;

        public MissionReward() { }
        public MissionReward(int soft, int hard)
        {
            SoftCurrencyReward = soft;
            HardCurrencyReward = hard;
        }
    }

    /// <summary>
    /// An immutable bundle of display text and rewards that Start passes to
    /// MissionEvents.RegisterSpecialMissionData.
    /// </summary>
    public class MissionData
    {
        public readonly string   MissionTitle;
        public readonly string   MissionDescription;
        public readonly uint     MissionNumber;
        public readonly MissionReward EasyReward;
        public readonly MissionReward NormalReward;
        public readonly MissionReward HardReward;

        public MissionData( string missionTitle, string missionDescription, uint missionNumber, 
                            MissionReward easyReward, MissionReward normalReward, MissionReward hardReward)
        {
            MissionTitle = missionTitle;
            MissionDescription = missionDescription;
            MissionNumber = missionNumber;
            EasyReward = easyReward;
            NormalReward = normalReward;
            HardReward = hardReward;
        }

        /// <summary>
        /// Values 0, 1 and 2 map to easy, normal and hard. Any other value, such as 3 or -1, gets a
        /// new reward whose two amounts stay at 0.
        /// </summary>
        public MissionReward GetDifficultyReward( int difficulty )
        {
            switch (difficulty)
            {
                case 0:
                    return EasyReward;
                case 1:
                    return NormalReward;
                case 2:
                    return HardReward;
            }

            return new MissionReward();
        }
    }

    private GlobalMissionObjective     globalObjective;

    public System.Action ObjectiveSuccess;

    [SerializeField]
    protected uint MissionNumber = 1;

    [SerializeField]
    protected List<MissionObjective> Objectives = new List<MissionObjective>();

    [SerializeField]
    protected List<ObjectiveConditionData> GlobalConditions = new List<ObjectiveConditionData>();

    /// <summary>
    /// Points at the running objective, and goes one past the end once the last objective succeeds.
    /// </summary>
    public int CurrentObjectiveIndex { get; protected set; }

    public MissionObjective CurrentMissionObjective
    {
        get
        {
            // Returns null once the index has moved past the last objective, for example after
            // completion with three objectives and the index at 3.
            if (CurrentObjectiveIndex < Objectives.Count)
                return Objectives[CurrentObjectiveIndex];

            return null;
        }
    }

    public int TotalObjectives
    {
        get
        {
            if (Objectives == null)
                return 0;

            return Objectives.Count;
        }
    }

    public  int GetMissionNumber
    {
        get { return (int)MissionNumber; }
    }

    /// <summary>
    /// False until Start has begun the first objective, and false again after success or failure,
    /// so Update and the external handlers do nothing outside a running mission.
    /// </summary>
    private bool active = false;

	/// <summary>
	/// Player death and external fail share one handler, so losing the player counts as a mission
	/// fail while the mission runs.
	/// </summary>
	void OnEnable ()
    {
        EventManager.OnPlayerKilled += MissionEvents_OnExternalFailMission;
        MissionEvents.OnExternalFailMission += MissionEvents_OnExternalFailMission;
        MissionEvents.OnExternalCompleteMission += MissionEvents_OnCompleteMission;
        EventManager.OnRequestDifficulty += EventManager_OnRequestDifficulty;
    }

    void OnDisable()
    {
        EventManager.OnPlayerKilled -= MissionEvents_OnExternalFailMission;
        MissionEvents.OnExternalFailMission -= MissionEvents_OnExternalFailMission;
        MissionEvents.OnExternalCompleteMission -= MissionEvents_OnCompleteMission;
        EventManager.OnRequestDifficulty -= EventManager_OnRequestDifficulty;
    }

    private void MissionEvents_OnExternalFailMission()
    {
        if (active)
            OnObjectiveFail();
    }

    /// <summary>
    /// Each OnObjectiveSuccess call advances one objective, so the loop walks through all remaining
    /// objectives in turn. It stops when the last one sets active to false, or at once if the
    /// mission is not running.
    /// </summary>
    private void MissionEvents_OnCompleteMission()
    {
        while (active)
        {
            OnObjectiveSuccess();
        }
    }

    /// <summary>
    /// Called through OnRequestDifficulty. It starts at 1.0 and returns that unchanged when no
    /// modifier entry exists for the current difficulty index.
    /// </summary>
    float EventManager_OnRequestDifficulty()
    {
        float difficultyModifier = 1.0f;
        int currentDifficulty = WelbeVel.Singleton<LoadInScenes>.Instance.Difficulty;

        if (Data.DifficultyModifiers.Count > currentDifficulty)
        {
            SpecialMissionDataObject.Difficulty levelModifiers = Data.DifficultyModifiers[currentDifficulty];

            difficultyModifier += levelModifiers.BaseDifficultyModifier;

            // Compares the player's current ship index with the entry's target ship. Lower ships
            // add IncreasePerLowerShip per step and equal or higher ships add
            // IncreasePerHigherShip per step. For example, with a base modifier of 0.2, ship 3,
            // target 5 and 0.1 per lower ship, the result is 1.0 + 0.2 + 0.2 = 1.4.
            int indexDifference = WelbeVel.Singleton<Account>.Instance.CurrentShipIndex - levelModifiers.TargetShip;
            if (indexDifference < 0)
            {
                difficultyModifier += levelModifiers.IncreasePerLowerShip * Mathf.Abs(indexDifference);
            }
            else
            {
                difficultyModifier += levelModifiers.IncreasePerHigherShip * indexDifference;
            }

            // The floor of 0.5 also covers negative per-ship increases, so the modifier never
            // drops below half.
            difficultyModifier = Mathf.Max(difficultyModifier, 0.5f);
        }

        return difficultyModifier;
    }
    // Use this for initialization
    void Start ()
    {
        string missionTitle;
        string missionDescription;

        // An empty localisation ID falls back to the plain text stored in Data; otherwise the text
        // comes from the localisation lookup.
        if (string.IsNullOrEmpty(Data.TitleLocalisationID))
        {
            missionTitle = Data.SubTitle;
        }
        else
        {
            missionTitle = I2.Loc.ScriptLocalization.Get(Data.TitleLocalisationID);
        }

        if (string.IsNullOrEmpty(Data.DescriptionLocalisationID))
        {
            missionDescription = Data.Description;
        }
        else
        {
            missionDescription = I2.Loc.ScriptLocalization.Get(Data.DescriptionLocalisationID);
        }

        // Easy, medium and hard rewards are each built from the money and gold amounts in Data, in
        // that order.
        MissionEvents.RegisterSpecialMissionData(new MissionData(missionTitle, missionDescription, MissionNumber, 
                                                    new MissionReward(Data.EasyMoneyReward, Data.EasyGoldReward),
                                                    new MissionReward(Data.MediumMoneyReward, Data.MediumGoldReward),
                                                    new MissionReward(Data.HardMoneyReward, Data.HardGoldReward)));

        CurrentObjectiveIndex = 0;

        // The global objective must exist before StartCurrentObjective, because each objective's
        // Begin receives it by reference.
        globalObjective = new GlobalMissionObjective( GlobalConditions );
        globalObjective.Begin();

        StartCurrentObjective();

        // Set only after the first objective has begun, so fail or complete events arriving before
        // this point are ignored.
        active = true;
        MissionEvents.MissionBegin();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if( active )
        {
            // Safe to index here because active is cleared as soon as the index moves past the
            // last objective.
            Objectives[CurrentObjectiveIndex].UpdateObjective();
            globalObjective.UpdateObjective();
        }
    }

    void StartCurrentObjective()
    {
        // The objective begins before the handlers are attached, and OnObjectiveSuccess and
        // OnObjectiveFail detach them again from the same index.
        Objectives[CurrentObjectiveIndex].Begin( ref globalObjective );
        Objectives[CurrentObjectiveIndex].ObjectiveSuccess += OnObjectiveSuccess;
        Objectives[CurrentObjectiveIndex].ObjectiveFail += OnObjectiveFail;
    }

    void OnObjectiveSuccess()
    {
        // The handlers are detached before the index moves, because afterwards the index no longer
        // names the finished objective.
        Objectives[CurrentObjectiveIndex].ObjectiveSuccess -= OnObjectiveSuccess;
        Objectives[CurrentObjectiveIndex].ObjectiveFail -= OnObjectiveFail;

        CurrentObjectiveIndex++;
        if (CurrentObjectiveIndex < Objectives.Count)
        {
            // The log runs after the increment, so it prints the one-based number of the finished
            // objective; finishing the objective at index 0 prints 1.
            Debug.Log("OBJECTIVE " + CurrentObjectiveIndex.ToString() + " COMPLETE");

            MissionEvents.ObjectiveComplete();

            StartCurrentObjective();
        }
        else
        {
            Debug.Log("SPECIAL MISSION COMPLETE");

            active = false;

            MissionEvents.SpecialMissionComplete();
            EventManager.UpdateXAcceleration(0);
            EventManager.UpdateYAcceleration(0);
        }
        // Raised after every objective success, including the final one that completes the
        // mission.
        if( ObjectiveSuccess != null )
            ObjectiveSuccess();
    }

    void OnObjectiveFail()
    {
        // Detaches from the current objective so it cannot report again after the mission has
        // failed.
        Objectives[CurrentObjectiveIndex].ObjectiveSuccess -= OnObjectiveSuccess;
        Objectives[CurrentObjectiveIndex].ObjectiveFail -= OnObjectiveFail;

        Debug.Log("MISSION FAIL");
        MissionEvents.MissionFail();
        EventManager.UpdateXAcceleration(0);
        EventManager.UpdateYAcceleration(0);
        active = false;
    }

    /// <summary>
    /// Collects the global conditions' tags first, then each objective's condition tags in list
    /// order. Duplicates are kept, and an empty mission returns an empty array.
    /// </summary>
    public string[] GetSpawnerTags()
    {
        List<string> tags = new List<string>();
        for(int i = 0; i < GlobalConditions.Count; i++)
        {
            tags.Add(GlobalConditions[i].SpawnerTag);
        }
        for (int o_i = 0; o_i < Objectives.Count; o_i++)
        {
            for(int c_i = 0; c_i < Objectives[o_i].ObjectiveConditionData.Count; c_i++)
            {
                tags.Add(Objectives[o_i].ObjectiveConditionData[c_i].SpawnerTag);
            }
        }
        return tags.ToArray();
    }
}
