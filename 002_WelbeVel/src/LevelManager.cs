/*
 * Tracks campaign and special-mission progress: how far the player has unlocked, which level is
 * selected, and the highest difficulty cleared on each level. Only one instance survives scene
 * loads. Start reads the saved counters and the XML-serialized difficulty lists, and the
 * EventManager handlers either change the selection or record a completion. On completion the
 * handlers read the current mission, difficulty and mode flags from LoadInScenes.Instance. They
 * write a completion flag per mission and difficulty to PlayerPrefs, raise the unlock counter, and
 * stamp the difficulty on every level of a campaign once its last level is cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WelbeVel.Serialize;
using BehaviorDesigner.Runtime;

/// <summary>
/// Handles level changes.
/// </summary>
public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake. Later copies destroy themselves, so this always points at
    /// the surviving object.
    /// </summary>
    public static LevelManager Instance;

    public int CurrentLevel { get { return currentLevel; } }

    public int UnlockedLevels { get { return unlockedLevels; } }

    public int CurrentSpecialMission { get { return currentSpecialMission; } }

    public int UnlockedSpecialMissions { get { return unlockedSpecialMissions; } }

    /// <summary>
    /// Upper bound for unlockedSpecialMissions. The special completion handler only increments the
    /// count while it is below this value.
    /// </summary>
    public const int LastSpecialMissionIndex = 1;

    /// <summary>
    /// Highest campaign level the player may play. It is loaded from "completedLevel" and capped at
    /// 28 by the completion handler.
    /// </summary>
    private int unlockedLevels;
    private int unlockedSpecialMissions;
    /// <summary>
    /// Selected level, set either from the set-mission event or from a campaign's first level.
    /// </summary>
    private int currentLevel = 1;
    private int currentSpecialMission = 1;
    /// <summary>
    /// Indexed by level number. An entry is 0 when nothing is recorded, otherwise the highest
    /// difficulty value cleared plus one. The list is padded with zeros up to the index that is
    /// needed.
    /// </summary>
    protected List<int> _difficultyUnlocked = new List<int>();
    /// <summary>
    /// Same encoding as the campaign list, indexed by special mission number.
    /// </summary>
    protected List<int> _specialDifficultyUnlocked = new List<int>();
    /// <summary>
    /// Holds the mission whose first clear at the current difficulty happened on the latest
    /// completion, or -1. DidJustComplete reads it.
    /// </summary>
    private int lastNewCompletedLevel = -1;
    private int lastSpecialMissionCompleted = -1;

    void Awake()
    {
        // A duplicate removes its whole GameObject, so progress is kept in a single place.
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            // Keeps the object alive across the Single-mode scene loads that LoadInScenes
            // performs.
            DontDestroyOnLoad(Instance);
        }
    }

    // Loading in progress.
    void Start()
    {
        Load();
    }

    // Attach events.
    void OnEnable()
    {
        // Each += is paired with a -= in OnDisable, so a destroyed duplicate leaves no handler
        // behind on these static events.
        EventManager.OnMissionComplete += EventManager_OnMissionComplete;
        EventManager.OnSetMission += EventManager_SetMission;
        EventManager.OnSetSpecialMission += EventManager_SetSpecialMission;
        EventManager.OnSetCampaign += EventManager_SetCampaign;
    }

    // Remove events.
    void OnDisable()
    {
        EventManager.OnMissionComplete -= EventManager_OnMissionComplete;
        EventManager.OnSetSpecialMission -= EventManager_SetSpecialMission;
        EventManager.OnSetMission -= EventManager_SetMission;
        EventManager.OnSetCampaign -= EventManager_SetCampaign;
    }


    #region public Methods
    /// <summary>
    /// item is zero-based, so adding one gives campaigns 1 to 4, whose first levels are 1, 4, 11
    /// and 18, as in GetCampaignLevels. For example, item 2 hits case 3 and selects level 11. Any
    /// other item leaves currentLevel unchanged.
    /// </summary>
    void EventManager_SetCampaign(int item)
    {
        switch (item + 1)
        {
            case 1:
                currentLevel = 1;
                break;
            case 2:
                currentLevel = 4;
                break;
            case 3:
                currentLevel = 11;
                break;
            case 4:
                currentLevel = 18;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns the stored value (0 for none, otherwise difficulty plus one), or 0 when the list
    /// does not reach that index yet.
    /// </summary>
    public int GetDifficultyUnlocked(int level)
    {
        if (level < _difficultyUnlocked.Count)
        {
            return _difficultyUnlocked[level];
        }

        return 0;
    }

    public int GetSpecialDifficultyUnlocked(int level)
    {
        if (level < _specialDifficultyUnlocked.Count)
        {
            return _specialDifficultyUnlocked[level];
        }

        return 0;
    }

    /// <summary>
    /// Loads from PlayerPrefs.
    /// </summary>
    protected void Load()
    {
        // The default of 1 leaves the first level unlocked when nothing is saved yet.
        unlockedLevels = SecurePlayerPrefs.GetInt("completedLevel", 1);
        unlockedSpecialMissions = SecurePlayerPrefs.GetInt("completedSpecialMission", 1);
       
        // Whenever the deserializer returns null, ?? substitutes an empty list, so the getters and
        // UnlockedDifficulty never see null.
        _difficultyUnlocked = SerializeToString.XmlDeserializeFromString<List<int>>(PlayerPrefs.GetString("DifficultyUnlocked", string.Empty)) ?? new List<int>();
        _specialDifficultyUnlocked = SerializeToString.XmlDeserializeFromString<List<int>>(PlayerPrefs.GetString("SpecialDifficultyUnlocked", string.Empty)) ?? new List<int>();
    }

    // When mission has been set.
    void EventManager_SetMission(int item)
    {
        // Stores the number as given, unlike the campaign handler, which adds one.
        currentLevel = item;
      
    }
    // When special mission has been set.
    void EventManager_SetSpecialMission(int item)
    {
        currentSpecialMission = item;
    
    }
    #endregion
    // The mission has been completed.
    void EventManager_OnMissionComplete()
    {
        // Special missions have their own counters and keys, so their completion takes a separate
        // path.
        if (LoadInScenes.Instance.isSpecialMission)
        {
            EventManager_OnSpecialMissionComplete();
            return;
        }
        
            // Reset first, so DidJustComplete is true only when this run is the first clear of
            // this mission at this difficulty.
            lastNewCompletedLevel = -1;
        //don't break this!
        if (PlayerPrefs.GetInt("Completed" + LoadInScenes.Instance.CurrentMission + "Difficulty" + LoadInScenes.Instance.Difficulty, 0) == 0)
        {
            lastNewCompletedLevel = LoadInScenes.Instance.CurrentMission;
        }

        // Only clearing the highest unlocked level unlocks the next one, and the count stops at
        // 28. Replaying an earlier level or a daily mission changes nothing.
        if (LoadInScenes.Instance.CurrentMission == unlockedLevels && unlockedLevels < 28)
        {
            if (!LoadInScenes.Instance.isDailyMission)
            {
                unlockedLevels++;
                SecurePlayerPrefs.SetInt("completedLevel", unlockedLevels);
            }
        }

        // Daily runs write no completion flag and no difficulty.
        if (!LoadInScenes.Instance.isDailyMission)
        {
            PlayerPrefs.SetInt("Completed" + LoadInScenes.Instance.CurrentMission + "Difficulty" + LoadInScenes.Instance.Difficulty, 1);
            UnlockedDifficulty(LoadInScenes.Instance.CurrentMission, (DifficultyType)LoadInScenes.Instance.Difficulty);
        }

        // Counts every completion, daily runs included.
        PlayerPrefs.SetInt("AskToRate", PlayerPrefs.GetInt("AskToRate", 0) + 1);

    }
    // The mission has been completed.
    void EventManager_OnSpecialMissionComplete()
    {
        // Reset first, like the campaign path, so only a first clear at this difficulty is
        // reported.
        lastSpecialMissionCompleted = -1;
        //don't break this!
        if (PlayerPrefs.GetInt("CompletedSpecial" + LoadInScenes.Instance.CurrentSpecialMission + "Difficulty" + LoadInScenes.Instance.Difficulty, 0) == 0)
        {
            lastSpecialMissionCompleted = LoadInScenes.Instance.CurrentSpecialMission;
        }

        // As with levels, only clearing the highest unlocked special mission unlocks the next,
        // up to the last one.
        if (LoadInScenes.Instance.CurrentSpecialMission == unlockedSpecialMissions && unlockedSpecialMissions < LastSpecialMissionIndex)
        {
            unlockedSpecialMissions++;
            if (!LoadInScenes.Instance.isDailyMission)
            {
                SecurePlayerPrefs.SetInt("completedSpecialMission", unlockedSpecialMissions);
            }
            // Rewrites the campaign unlock count as well. Its value does not change here.
            SecurePlayerPrefs.SetInt("completedLevel", unlockedLevels);
        }
        if (!LoadInScenes.Instance.isDailyMission)
        {
            PlayerPrefs.SetInt("CompletedSpecial" + LoadInScenes.Instance.CurrentSpecialMission + "Difficulty" + LoadInScenes.Instance.Difficulty, 1);
            // Recorded in the special list, indexed by special mission number, as in the campaign
            // list: the highest difficulty cleared plus one.
            int special = LoadInScenes.Instance.CurrentSpecialMission;
            // Pads with zeros until the mission number is a valid index. For example, mission 1 on
            // an empty list adds entries 0 and 1.
            while (_specialDifficultyUnlocked.Count <= special)
                _specialDifficultyUnlocked.Add(0);
            _specialDifficultyUnlocked[special] = Math.Max(_specialDifficultyUnlocked[special], LoadInScenes.Instance.Difficulty + 1);
            PlayerPrefs.SetString("SpecialDifficultyUnlocked", SerializeToString.XmlSerializeToString(_specialDifficultyUnlocked));
        }

        PlayerPrefs.SetInt("AskToRate", PlayerPrefs.GetInt("AskToRate", 0) + 1);

    }

    /// <summary>
    /// Works from LoadInScenes' current mission and campaign rather than from its arguments. It
    /// returns at once unless that mission is the campaign's last level. Otherwise it stamps the
    /// difficulty on every level of the campaign and saves the whole list as XML.
    /// </summary>
    public void UnlockedDifficulty(int level, DifficultyType difficulty)
    {

        if (!IsLastLevelOfCampaign(LoadInScenes.Instance.CurrentMission, LoadInScenes.Instance.CurrentCampaign))
        {
            return;
        }
        int[] campaignLevels = GetCampaignLevels(LoadInScenes.Instance.CurrentCampaign);

        for (int i = 0; i < campaignLevels.Length; i++)
        {
            // After this padding, the index check below holds for every level that
            // GetCampaignLevels returns.
            if (campaignLevels[i] + 1 > _difficultyUnlocked.Count)
            {
                for (int j = _difficultyUnlocked.Count; j < campaignLevels[i] + 1; j++)
                {
                    _difficultyUnlocked.Add(0);
                }
            }
            if (campaignLevels[i] < _difficultyUnlocked.Count)
            {
                // Example: finishing campaign 2 at difficulty value 1 stores 2 for levels 4 to 10.
                // The highest is kept, so clearing at a lower difficulty lowers nothing.
                _difficultyUnlocked[campaignLevels[i]] = Math.Max(_difficultyUnlocked[campaignLevels[i]], (int)difficulty + 1); //0 means unknown , 1 means easy , 2 is medium , 3 is hard
            }
            else
            {
                Debug.LogError("Something went horribly wrong with saving difficulty");
            }
        }
        PlayerPrefs.SetString("DifficultyUnlocked", SerializeToString.XmlSerializeToString(_difficultyUnlocked));
    }

    /// <summary>
    /// Compares the current mission with the one recorded by the latest completion. The value stays
    /// set until the next completion, so the result is still true while that mission stays
    /// selected.
    /// </summary>
    public bool DidJustComplete()
    {
        if (LoadInScenes.Instance.isSpecialMission)
        {
            return LoadInScenes.Instance.CurrentSpecialMission == lastSpecialMissionCompleted;
        }
        if (LoadInScenes.Instance.CurrentMission == lastNewCompletedLevel)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A value of -1 for level or difficulty means the current mission or difficulty from
    /// LoadInScenes. The key matches the one the completion handler writes, for example
    /// "Completed5Difficulty2".
    /// </summary>
    public static bool IsLevelCompleted(int level = -1, int difficulty = -1)
    {
        if (LoadInScenes.Instance.isSpecialMission)
        {
            return IsSpecialMissionCompleted(level = -1, difficulty);
        }


        if (level < 0)
        {
            level = LoadInScenes.Instance.CurrentMission;
        }

        if (difficulty < 0)
        {
            difficulty = LoadInScenes.Instance.Difficulty;
        }

        return PlayerPrefs.GetInt("Completed" + level + "Difficulty" + difficulty, 0) == 1;
    }
    public static bool IsSpecialMissionCompleted(int level = -1, int difficulty = -1)
    {

        if (level < 0)
        {
            level = LoadInScenes.Instance.CurrentSpecialMission;
        }

        if (difficulty < 0)
        {
            difficulty = LoadInScenes.Instance.Difficulty;
        }

        return PlayerPrefs.GetInt("CompletedSpecial" + level + "Difficulty" + difficulty, 0) == 1;
    }
    /// <summary>
    /// The last levels 3, 10, 17 and 24 are the final entries of GetCampaignLevels for campaigns 1
    /// to 4.
    /// </summary>
    public static bool IsLastLevelOfCampaign(int level, int campaign)
    {
        if ((campaign == 1 && level == 3) || (campaign == 2 && level == 10) || (campaign == 3 && level == 17) || (campaign == 4 && level == 24)) 
            return true;
        else
            return false;
    }

    /// <summary>
    /// Campaigns cover the ranges 1-3, 4-10, 11-17 and 18-24. Any other number logs an error and
    /// returns an empty array, so UnlockedDifficulty changes no entries but still saves.
    /// </summary>
    public static int[] GetCampaignLevels(int campaign)
    {
        if (campaign == 1)
        {
            return new int[] { 1, 2, 3 };
        }
        else if (campaign == 2)
        {
            return new int[] { 4, 5, 6, 7, 8, 9, 10 };
        }
        else if (campaign == 3)
        {
            return new int[] { 11, 12, 13, 14, 15, 16, 17 };
        }
        else if (campaign == 4)
        {
            return new int[] { 18, 19, 20, 21, 22, 23, 24 };
        }
        else
        {
            Debug.LogError("No campaign levels could be found");
            return new int[0];
        }
    }

}
