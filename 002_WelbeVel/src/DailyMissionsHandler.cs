/*
 * Shows two daily missions drawn at random from the missions array and a countdown to the next
 * daily reset. Every piece of state is kept in SecurePlayerPrefs, so it survives restarts. Awake
 * seeds the stored keys on first run, reloads the deadline and reroll count, resets the day if the
 * deadline has passed, restores the completed-mission overlays and fills both mission panels.
 * Update redraws the countdown each frame and calls RefreshDay once the deadline is crossed; that
 * call rolls new missions, moves the deadline a day on and restores three rerolls. A reroll,
 * direct or through a rewarded ad, replaces one mission and spends one reroll, while the Start
 * methods hand the chosen mission and difficulty to EventManager and the scene loader.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.TimeTools;
using System;

public class DailyMissionsHandler : MonoBehaviour {

    public static event Action OnDoneHandler;

    #region Variables

    /// <summary>
    /// Pool the two daily missions are drawn from. Stored mission numbers are indexes into it, so
    /// reordering or shrinking it changes or invalidates saved picks.
    /// </summary>
    public MissionDataObject[] missions;
    public Text[] timers;

    private MissionDataObject currentMission1;
    private MissionDataObject currentMission2;

    private int mission1Difficulty;
    private int mission2Difficulty;

    private string mission1Name;
    private string mission2Name;
    /// <summary>
    /// In-memory copy of the "missionRerolls" key; every change to it is written back straight
    /// away.
    /// </summary>
    private int missionRerolls;

    /// <summary>
    /// Next reset moment: midnight of the day after it was set, by ProtectedTime.GetUTCTime. It is
    /// stored in the "tomorrow" key as a DateTime.ToBinary string.
    /// </summary>
    private DateTime tomorrow;
    private DateTime currentTime;

    public GameObject refreshText;
    public GameObject missionsCompletedText;
    /// <summary>
    /// Overlays shown over a mission once it is completed; Update checks them to decide whether the
    /// completion texts stay visible.
    /// </summary>
    public GameObject mission1Deactive;
    public GameObject mission2Deactive;

    public GameObject[] rerollObj;

    public Text[] rerollCounters;

    /// <summary>
    /// Serializable so each mission panel's Text references can be wired in the Inspector.
    /// </summary>
    [System.Serializable]
    public class Descriptions
    {
        public Text missionName;
        public Text missionDescription;
        public Text missionOverview;

        public Text gold;
        public Text Money;
    }


    public Descriptions DescriptionComponentsMission1;
    public Descriptions DescriptionComponentsMission2;
    List<AsyncOperation> asyncOperators = new List<AsyncOperation>();
    #endregion

    void Update()
    {
        currentTime = ProtectedTime.GetUTCTime();

        // Hours, Minutes and Seconds are TimeSpan components and are shown without padding, so 9 h
        // 5 min 3 s left reads "9:5:3".
        int hours = (tomorrow - currentTime).Hours;
        int min = (tomorrow - currentTime).Minutes;
        int sec = (tomorrow - currentTime).Seconds;

        for (int i = 0; i < timers.Length; i++)
        {
           timers[i].text = hours + ":" + min + ":" + sec;
        }

        // This turns positive once the deadline has passed. RefreshDay moves tomorrow forward, so
        // it fires once per reset.
        if (currentTime.Subtract(tomorrow).TotalSeconds > 0)
        {
            RefreshDay();
        }
        
        // Reroll buttons are hidden here once rerolls reach zero; RefreshDay shows them again.
        if(missionRerolls <= 0)
        {
            for (int i = 0; i < rerollObj.Length; i++)
            {
                rerollObj[i].SetActive(false);
            }
        }

        if (!mission1Deactive.activeSelf && !mission2Deactive.activeSelf)
        {
            missionsCompletedText.SetActive(false);
            refreshText.SetActive(false);
        }
    }

    // Use this for initialization
    void Awake ()
    {
        currentTime = ProtectedTime.GetUTCTime();

        // An empty key means first run. Everything is seeded: the deadline, three rerolls, both
        // missions uncompleted and two random numbers in [0, missions.Length).
        if (string.IsNullOrEmpty(SecurePlayerPrefs.GetString("tomorrow", string.Empty)))
        {
            tomorrow = ProtectedTime.GetUTCTime().AddDays(1).Date;

            SecurePlayerPrefs.SetString("tomorrow", tomorrow.ToBinary().ToString());
            SecurePlayerPrefs.SetInt("missionRerolls", 3);
            SecurePlayerPrefs.SetInt("dailyMission1Completed", 0);
            SecurePlayerPrefs.SetInt("dailyMission2Completed", 0);

            SecurePlayerPrefs.SetInt("dailyMission1Number", UnityEngine.Random.Range(0, missions.Length));

            SecurePlayerPrefs.SetInt("dailyMission2Number", UnityEngine.Random.Range(0, missions.Length));
        }

        // Read back even on first run, so the in-memory deadline always comes from the same stored
        // string that later sessions load.
        tomorrow = DateTime.FromBinary(Convert.ToInt64(SecurePlayerPrefs.GetString("tomorrow", string.Empty)));

        missionRerolls = SecurePlayerPrefs.GetInt("missionRerolls", 0);

        for (int i = 0; i < rerollCounters.Length; i++)
        {
            rerollCounters[i].text = missionRerolls.ToString();
        }

        // Catches a reset that fell while the game was closed. RefreshDay runs before the
        // completed flags are read below, so those flags are already cleared.
        TimeSpan runDuation = (currentTime.Subtract(tomorrow));
        if (runDuation.TotalSeconds > 0)
        {
            RefreshDay();
            Debug.Log("The day has passed :" + runDuation);
        }

		if(SecurePlayerPrefs.GetInt("dailyMission1Completed", 0) == 1)
		{
			refreshText.SetActive(true);
			mission1Deactive.SetActive(true);
		}

		if(SecurePlayerPrefs.GetInt("dailyMission2Completed", 0) == 1)
        {
			refreshText.SetActive(true);
            mission2Deactive.SetActive(true);
        }

		// When both missions are done and rerolls remain, the refresh prompt stays up. Otherwise
		// the all-done text shows and both overlays are kept.
		if(SecurePlayerPrefs.GetInt("dailyMission1Completed", 0) == 1 && SecurePlayerPrefs.GetInt("dailyMission2Completed", 0) == 1)
		{
			if(missionRerolls > 0)
			{
				refreshText.SetActive(true);
				missionsCompletedText.SetActive(false);
			}
			else
			{
				refreshText.SetActive(false);
				missionsCompletedText.SetActive(true);
				mission1Deactive.SetActive(true);
				mission2Deactive.SetActive(true);
			}
		}

        SetMission1(SecurePlayerPrefs.GetInt("dailyMission1Number", 0));

        // On a clash mission 2 is redrawn once, and the new number is stored before SetMission2
        // reads it.
        if (SecurePlayerPrefs.GetInt("dailyMission1Number", 0) == SecurePlayerPrefs.GetInt("dailyMission2Number", 0))
        {
            SecurePlayerPrefs.SetInt("dailyMission2Number", UnityEngine.Random.Range(0, missions.Length));
        }

        SetMission2(SecurePlayerPrefs.GetInt("dailyMission2Number", 0));
    }

    /// <summary>
    /// Shows missions[mission] at difficulty 0, so the index must lie within the array. The money
    /// reward from GetReward is doubled for display but gold is not: a reward of 150 with 5 gold
    /// shows 300 and 5.
    /// </summary>
    void SetMission1(int mission)
    {
        currentMission1 = missions[mission];

        DescriptionComponentsMission1.missionName.text = currentMission1.SubTitle;
        DescriptionComponentsMission1.missionDescription.text = currentMission1.Description;

        int reward;
        int gold;
        currentMission1.GetReward(0, out reward, out gold);

        reward *= 2;

        DescriptionComponentsMission1.gold.text = gold.ToString();
        DescriptionComponentsMission1.Money.text = reward.ToString();
    }

    void SetMission2(int mission)
    {
        currentMission2 = missions[mission];

        DescriptionComponentsMission2.missionName.text = currentMission2.SubTitle;
        DescriptionComponentsMission2.missionDescription.text = currentMission2.Description;

        int reward;
        int gold;
        currentMission2.GetReward(0, out reward, out gold);

        reward *= 2;

        DescriptionComponentsMission2.gold.text = gold.ToString();
        DescriptionComponentsMission2.Money.text = reward.ToString();
    }

    /// <summary>
    /// Stores the chosen difficulty for StartMission1 and recomputes the displayed reward with the
    /// same doubling.
    /// </summary>
    public void SetMission1Difficulty(int difficulty)
    {
        mission1Difficulty = difficulty;
        int reward;
        int gold;
        currentMission1.GetReward(difficulty, out reward, out gold);
        reward *= 2;
        DescriptionComponentsMission1.gold.text = gold.ToString();
        DescriptionComponentsMission1.Money.text = reward.ToString();
    }

    public void SetMission2Difficulty(int difficulty)
    {
        mission2Difficulty = difficulty;
        int reward;
        int gold;
        currentMission2.GetReward(difficulty, out reward, out gold);
        reward *= 2;
        DescriptionComponentsMission2.gold.text = gold.ToString();
        DescriptionComponentsMission2.Money.text = reward.ToString();
    }

    /// <summary>
    /// Records which daily slot is being played and saves the ship. It then reads the mission
    /// number from the last two characters of the mission asset's name, so "…07" gives 7. The name
    /// must be at least two characters long and end in two digits, or Substring or int.Parse
    /// throws.
    /// </summary>
    public void StartMission1()
    {
        WelbeVel.Singleton<LoadInScenes>.Instance.dailyMissionNumber = 1;
        WelbeVel.Singleton<Account>.Instance.SaveShipIndex();
        mission1Name = currentMission1.name;
        string endTxt = mission1Name.Substring(mission1Name.Length - 2);
        if (endTxt.StartsWith("0"))
        {
            mission1Name = mission1Name.Remove(mission1Name.Length - 2, 1);
        }
        int num = int.Parse(endTxt);
        EventManager.SetMission(num);
        EventManager.SetDifficulty(mission1Difficulty);
        WelbeVel.Singleton<LoadInScenes>.Instance.LoadDailyMission(num);
    }

    /// <summary>
    /// Same as StartMission1, for the second slot.
    /// </summary>
    public void StartMission2()
    {
        WelbeVel.Singleton<LoadInScenes>.Instance.dailyMissionNumber = 2;
        WelbeVel.Singleton<Account>.Instance.SaveShipIndex();
        mission2Name = currentMission2.name;
        string endTxt = mission2Name.Substring(mission2Name.Length - 2);
        if (endTxt.StartsWith("0"))
        {
            mission2Name = mission2Name.Remove(mission2Name.Length - 2, 1);
        }
        int num = int.Parse(endTxt);
        EventManager.SetMission(num);
        EventManager.SetDifficulty(mission2Difficulty);
        WelbeVel.Singleton<LoadInScenes>.Instance.LoadDailyMission(num);
    }

    /// <summary>
    /// The reroll runs only inside the callback passed to ShowRewardVideo. An i of 1 rerolls
    /// mission 1; any other value rerolls mission 2.
    /// </summary>
    public void WatchAdForRefresh(int i)
    {
        VideoAdHandler.Instance.ShowRewardVideo(()=> {
            if (i == 1)
            {
                RefreshMission1();
            }
            else
            {
                RefreshMission2();
            }
        });
    }

    /// <summary>
    /// Spends one reroll, updates the counters and the stored count, and clears the completed flag
    /// and overlay. It then draws and shows a new random mission 1.
    /// </summary>
    public void RefreshMission1()
    {
        missionRerolls--;

        for (int i = 0; i < rerollCounters.Length; i++)
        {
            rerollCounters[i].text = missionRerolls.ToString();
        }

        SecurePlayerPrefs.SetInt("missionRerolls", missionRerolls);

        SecurePlayerPrefs.SetInt("dailyMission1Completed", 0);
        mission1Deactive.SetActive(false);
        SecurePlayerPrefs.SetInt("dailyMission1Number", UnityEngine.Random.Range(0, missions.Length));
        SetMission1(SecurePlayerPrefs.GetInt("dailyMission1Number", 0));
    }

    /// <summary>
    /// Same as RefreshMission1, for the second slot.
    /// </summary>
    public void RefreshMission2()
    {
        missionRerolls--;

        for (int i = 0; i < rerollCounters.Length; i++)
        {
            rerollCounters[i].text = missionRerolls.ToString();
        }

        SecurePlayerPrefs.SetInt("missionRerolls", missionRerolls);

        SecurePlayerPrefs.SetInt("dailyMission2Completed", 0);
        mission2Deactive.SetActive(false);
        SecurePlayerPrefs.SetInt("dailyMission2Number", UnityEngine.Random.Range(0, missions.Length));
        SetMission2(SecurePlayerPrefs.GetInt("dailyMission2Number", 0));
    }

    /// <summary>
    /// Starts a new day: clears completion, draws two missions, hides overlays and texts, sets the
    /// deadline to the next midnight and restores three rerolls. It also shows the reroll buttons
    /// that Update hid.
    /// </summary>
    public void RefreshDay()
    {
        SecurePlayerPrefs.SetInt("dailyMission1Completed", 0);
        SecurePlayerPrefs.SetInt("dailyMission1Number", UnityEngine.Random.Range(0, missions.Length));

        SecurePlayerPrefs.SetInt("dailyMission2Completed", 0);
        SecurePlayerPrefs.SetInt("dailyMission2Number", UnityEngine.Random.Range(0, missions.Length));

        if(SecurePlayerPrefs.GetInt("dailyMission1Number", 0) == SecurePlayerPrefs.GetInt("dailyMission2Number", 0))
        {
            SecurePlayerPrefs.SetInt("dailyMission2Number", UnityEngine.Random.Range(0, missions.Length));
        }

        SetMission1(SecurePlayerPrefs.GetInt("dailyMission1Number", 0));
        SetMission2(SecurePlayerPrefs.GetInt("dailyMission2Number", 0));

        mission1Deactive.SetActive(false);
        mission2Deactive.SetActive(false);
        refreshText.SetActive(false);
        missionsCompletedText.SetActive(false);

        SecurePlayerPrefs.SetString("tomorrow", ProtectedTime.GetUTCTime().AddDays(1).Date.ToBinary().ToString());
        // Read back from the stored string so memory matches what Awake will load next session.
        tomorrow = DateTime.FromBinary(Convert.ToInt64(SecurePlayerPrefs.GetString("tomorrow", string.Empty)));
        missionRerolls = 3;
        SecurePlayerPrefs.SetInt("missionRerolls", missionRerolls);

        for (int i = 0; i < rerollCounters.Length; i++)
        {
            rerollCounters[i].text = missionRerolls.ToString();
        }

        for (int i = 0; i < rerollObj.Length; i++)
        {
            rerollObj[i].SetActive(true);
        }
    }
}
