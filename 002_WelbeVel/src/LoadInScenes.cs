/*
 * Loads and unloads scenes for campaign missions, special missions, daily missions, endless mode
 * and the menu, and holds the current selection of campaign, mission, difficulty and mode flags
 * that LevelManager reads. EventManager selection events update that state. Each load method kills
 * all tweens and queues asynchronous loads: a base level scene in Single mode plus additive
 * Essentials, result animation and mission scenes. It then hands the queue to a coroutine that
 * keeps the loading screen up until every operation is done and sets CanStartGame. StartGame later
 * hides the screen or shows an ad and raises OnDoneHandler. The next-mission, restart and menu
 * events unload the relevant scenes before queuing new loads.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using WelbeVel.LoadingScreen;

/// <summary>
/// This sjabloon is pretty much the entire holder.
/// </summary>
public class LoadInScenes : WelbeVel.Singleton<LoadInScenes>
{
    #region ------Public Fields------

    public string selectedCampaign;
    public string selectedMission;

    /// <summary>
    /// Raw difficulty value from the set-difficulty event. It is used in the completion keys, and
    /// LevelManager stores it plus one in its lists.
    /// </summary>
    [HideInInspector]
    public int Difficulty;

    /// <summary>
    /// One-based mission number. It also holds the daily number during a daily run, and the
    /// load-next event increments it.
    /// </summary>
    [HideInInspector]
    public int CurrentMission { get; protected set; }
    [HideInInspector]
    public int CurrentSpecialMission { get; protected set; }

    /// <summary>
    /// One-based campaign. The set-campaign event adds one to its zero-based item, so item 0
    /// selects campaign 1.
    /// </summary>
    [HideInInspector]
    public int CurrentCampaign { get; protected set; }

    public bool ShowMissionScreen;
    /// <summary>
    /// The set-mission event clears both flags, the set-special event sets only isSpecialMission,
    /// and LoadDailyMission sets isDailyMission. Unloading and LevelManager's completion handling
    /// both branch on these flags.
    /// </summary>
    public bool isDailyMission;
    public bool isSpecialMission;
    public int dailyMissionNumber;
    /// <summary>
    /// Daily mission number, used to name the daily scene when it is unloaded.
    /// </summary>
    private int dmNumber;
    /// <summary>
    /// False from OnEnable until ProcessSceneLoading empties its queue.
    /// </summary>
    public bool CanStartGame;
    /// <summary>
    /// LoadDailyMission clears this, so the next StartGame skips the ad. That StartGame then sets
    /// it back to true in its else branch.
    /// </summary>
    public bool ShowAdvertisement = true;

    private int currentLevel;

    #endregion


    #region ------Protected&private Fields ------
    /// <summary>
    /// Pending load operations. Every load method clears the list before adding to it, and
    /// ProcessSceneLoading removes each operation once it is done.
    /// </summary>
    private List<AsyncOperation> asyncOperators = new List<AsyncOperation>();


    #endregion

    /// <summary>
    /// The onDoneHandler. This raises when the current scene is loaded. 
    /// </summary>
    public static event Action OnDoneHandler;

    /// <summary>
    /// Gets the current level.
    /// </summary>
    /// <value>
    /// The current level.
    /// </value>
    public int CurrentLevel
    {
        get
        {
            return currentLevel;
        }
    }

    /// <summary>
    /// Defaults to mission 1 of campaign 1, the first level in LevelManager's campaign ranges.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        CurrentMission = 1;
        CurrentCampaign = 1;
    }

    /// <summary>
    /// Attach local events.
    /// </summary>
    void OnEnable()
    {
        EventManager.OnSetCampaign += EventManager_SetCampaign;
        EventManager.OnSetDifficulty += EventManager_SetDifficulty;
        EventManager.OnSetMission += EventManager_SetMission;
        EventManager.OnSetSpecialMission += EventManager_SetSpecialMission;
        EventManager.OnLoadNextMission += EventManager_LoadNextMission;
        EventManager.OnRestartMission += EventManager_RestartMission;
        EventManager.OnLoadMenu += EventManager_LoadMenu;
        EventManager.OnRestartEndless += EventManager_RestartEndless;
        // Reset whenever the object is enabled. Only ProcessSceneLoading sets it back to true.
        CanStartGame = false; // scene has to be loaded to start the game
    }

    // Remove events.
    void OnDisable()
    {
        EventManager.OnSetCampaign -= EventManager_SetCampaign;
        EventManager.OnSetDifficulty -= EventManager_SetDifficulty;
        EventManager.OnSetSpecialMission -= EventManager_SetSpecialMission;
        EventManager.OnSetMission -= EventManager_SetMission;
        EventManager.OnLoadNextMission -= EventManager_LoadNextMission;
        EventManager.OnRestartMission -= EventManager_RestartMission;
        EventManager.OnLoadMenu -= EventManager_LoadMenu;
        EventManager.OnRestartEndless -= EventManager_RestartEndless;
    }

    // When the campaign is set.
    void EventManager_SetCampaign(int item)
    {
        CurrentCampaign = item + 1;
    }

    // When mission has been set.
    void EventManager_SetMission(int item)
    {
        CurrentMission = item;
        isDailyMission = false;
        isSpecialMission = false;
    }

    // When special mission has been set.
    void EventManager_SetSpecialMission(int item)
    {
        CurrentSpecialMission = item;
        isDailyMission = false;
        isSpecialMission = true;

    }

    // when difficulty has been set.
    void EventManager_SetDifficulty(BehaviorDesigner.Runtime.SharedInt item)
    {
        Debug.Log("Difficulty is now: " + item.Value);
        // Also pushes the shared value into Behavior Designer's global DifficultyLevel variable,
        // so behaviour trees see the same difficulty.
        BehaviorDesigner.Runtime.GlobalVariables.Instance.SetVariable("DifficultyLevel", item);
        Difficulty = item.Value;
    }

    /// <summary>
    /// Starts the scenes async method.
    /// This method should always be called, and not the Load function.
    /// </summary>
    public void StartScenes()
    {
       
            LoadScenes();
        
    }


    public void StartScenesSpecial()
    {

        LoadScenesSpecial();

    }

    /// <summary>
    /// Unloads the base scenes.
    /// </summary>
    void UnloadBaseScenes()
    {
        // Each scene is unloaded only if it is loaded, so this works whatever mix of these scenes
        // is present.
        if (SceneManager.GetSceneByName("Essentials").isLoaded)
        {
            SceneManager.UnloadSceneAsync("Essentials");
        }
        if (SceneManager.GetSceneByName("VictoryAnimation").isLoaded)
        {
            SceneManager.UnloadSceneAsync("VictoryAnimation");
        }
        if (SceneManager.GetSceneByName("DefeatAnimation").isLoaded)
        {
            SceneManager.UnloadSceneAsync("DefeatAnimation");
        }
        if (SceneManager.GetSceneByName("EndlessClearAnimation").isLoaded)
        {
            SceneManager.UnloadSceneAsync("EndlessClearAnimation");
        }
        if (SceneManager.GetSceneByName("EndlessFailAnimation").isLoaded)
        {
            SceneManager.UnloadSceneAsync("EndlessFailAnimation");
        }
    }

    // Unloading the mission scene.
    void UnloadMissionScenes(int mission, int campaign, bool forceUnload = false)
    {
        // A non-daily run unloads only scenes that are loaded. A daily run unloads its mission
        // scene and Level_Scene by name without checking.
        if (!isDailyMission)
        {
            string specialMissionScene = "SpecialMission" + CurrentSpecialMission;
            // A special mission's scene is named from CurrentSpecialMission, not from the mission
            // argument.
            string misScene = isSpecialMission ? specialMissionScene : "Mission" + mission;
            string levelScene = "Level_Scene";
            bool misSceneUnloaded = false;
            bool isLastLvl = LevelManager.IsLastLevelOfCampaign(mission, mission);

            if (mission >= 0)
            {
                // The assignment records whether the mission scene was loaded. If it was, the
                // level scene below stays unless forceUnload is set.
                if (misSceneUnloaded = SceneManager.GetSceneByName(misScene).isLoaded)
                {
                    SceneManager.UnloadSceneAsync(misScene);
                }
            }


            // The menu handler passes forceUnload, so Level_Scene is unloaded no matter what the
            // other conditions say.
            if (forceUnload || (!misSceneUnloaded && isLastLvl && campaign >= 0 && SceneManager.GetSceneByName(levelScene).isLoaded))
            {
                SceneManager.UnloadSceneAsync(levelScene);
            }


        }
        else
        {
            SceneManager.UnloadSceneAsync("Mission" + dmNumber);
            SceneManager.UnloadSceneAsync("Level_Scene");
        }
    }

    // Unloading the Endless.
    void UnloadEndless()
    {
        if (SceneManager.GetSceneByName("Level_Scene").isLoaded)
        {
            SceneManager.UnloadSceneAsync("Level_Scene");
        }
        if (SceneManager.GetSceneByName("Endless").isLoaded)
        {
            SceneManager.UnloadSceneAsync("Endless");
        }
    }

    /// <summary>
    /// Loads the endless.
    /// </summary>
    public void LoadEndless()
    {
        // Kills all tweens without completing them before the Single-mode load replaces the scenes
        // they may be animating.
        DG.Tweening.DOTween.KillAll(false);
        asyncOperators.Clear();
        // Single mode replaces every loaded scene with Level_Scene. The later loads are added on
        // top of it.
        asyncOperators.Add(SceneManager.LoadSceneAsync("Level_Scene", LoadSceneMode.Single));
        asyncOperators.Add(SceneManager.LoadSceneAsync("Essentials", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("EndlessClearAnimation", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("EndlessFailAnimation", LoadSceneMode.Additive));

        asyncOperators.Add(SceneManager.LoadSceneAsync("Endless", LoadSceneMode.Additive));
        StartCoroutine(ProcessSceneLoading());
    }

    // Reloading the animation scene.
    public void ReloadAnimationScenes()
    {
        // The unload calls are not queued. Only the two reloads are waited on, and the level scene
        // stays in place.
        asyncOperators.Clear();

        if (SceneManager.GetSceneByName("EndlessClearAnimation").isLoaded)
        {
            SceneManager.UnloadSceneAsync("EndlessClearAnimation");
        }
        if (SceneManager.GetSceneByName("EndlessFailAnimation").isLoaded)
        {
            SceneManager.UnloadSceneAsync("EndlessFailAnimation");
        }

        asyncOperators.Add(SceneManager.LoadSceneAsync("EndlessClearAnimation", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("EndlessFailAnimation", LoadSceneMode.Additive));

        StartCoroutine(ProcessSceneLoading());
    }

    /// <summary>
    /// Loads the scenes.
    /// </summary>
    public void LoadScenes()
    {
        DG.Tweening.DOTween.KillAll(false);
        asyncOperators.Clear();

        Debug.Log("Current mission is: " + CurrentMission);
        Debug.Log("Current campaign is: " + CurrentCampaign);
        MissionBriefing.SetMissionLevel(CurrentMission);

        // Load the main level scene
        if (!SceneManager.GetSceneByName(GetCampaignName(CurrentCampaign)).isLoaded)
        {
            // GetCampaignName returns Level_Scene for every campaign. When that scene is already
            // loaded it is not reloaded, and the additive scenes join it.
            asyncOperators.Add(SceneManager.LoadSceneAsync(GetCampaignName(CurrentCampaign), LoadSceneMode.Single));
        }

        asyncOperators.Add(SceneManager.LoadSceneAsync("Essentials", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("VictoryAnimation", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("DefeatAnimation", LoadSceneMode.Additive));

        // The mission scene name depends on the mode, for example Mission5 or SpecialMission1.
        if (!isSpecialMission)
        {
            asyncOperators.Add(SceneManager.LoadSceneAsync("Mission" + CurrentMission, LoadSceneMode.Additive));
        }
        else
        {
            asyncOperators.Add(SceneManager.LoadSceneAsync("SpecialMission" + CurrentSpecialMission, LoadSceneMode.Additive));
        }

        StartCoroutine(ProcessSceneLoading());
    }


    /// <summary>
    /// Loads the special mission scenes.
    /// </summary>
    public void LoadScenesSpecial()
    {
        DG.Tweening.DOTween.KillAll(false);
        asyncOperators.Clear();

        Debug.Log("Current mission is: " + CurrentSpecialMission);
        MissionBriefing.SetMissionLevel(CurrentSpecialMission);

        // Load the main level scene
        if (!SceneManager.GetSceneByName(GetCampaignName(CurrentCampaign)).isLoaded)
        {
            asyncOperators.Add(SceneManager.LoadSceneAsync(GetCampaignName(CurrentCampaign), LoadSceneMode.Single));
        }
            

        asyncOperators.Add(SceneManager.LoadSceneAsync("Essentials", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("VictoryAnimation", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("DefeatAnimation", LoadSceneMode.Additive));



        asyncOperators.Add(SceneManager.LoadSceneAsync("SpecialMission" + CurrentSpecialMission, LoadSceneMode.Additive));


        StartCoroutine(ProcessSceneLoading());
    }

    /// <summary>
    /// Loads daily mission with missionnumber.
    /// </summary>
    /// <param name="missionNumber">The missionnumber of the daily mission.</param>
    public void LoadDailyMission(int missionNumber)
    {
        dmNumber = missionNumber;
        CurrentMission = dmNumber;
        // Deriving the campaign from the daily number lets the completion and unload code treat
        // the run like a campaign mission. For example, daily number 12 gives campaign 3.
        CurrentCampaign = GetCampaign(dmNumber);
        isDailyMission = true;
        DG.Tweening.DOTween.KillAll(false);
        asyncOperators.Clear();

        MissionBriefing.SetMissionLevel(dmNumber);

        // Load the main level scene
        asyncOperators.Add(SceneManager.LoadSceneAsync("Level_Scene", LoadSceneMode.Single));
        // Unlike LoadScenes, this method loads Level_Scene above without checking, in Single mode,
        // so it replaces whatever was loaded.
        asyncOperators.Add(SceneManager.LoadSceneAsync("Essentials", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("VictoryAnimation", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("DefeatAnimation", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("Mission" + dmNumber, LoadSceneMode.Additive));

        ShowAdvertisement = false;

        StartCoroutine(ProcessSceneLoading());
    }

    /// <summary>
    /// Unloads first, using the finished mission's number, then advances. The campaign is
    /// recomputed, so going from mission 10 to 11 moves to campaign 3.
    /// </summary>
    void EventManager_LoadNextMission()
    {
        UnloadMissionScenes(CurrentMission, CurrentCampaign);
        UnloadBaseScenes();
        UnloadEndless();
        CurrentMission++;
        CurrentCampaign = GetCampaign(CurrentMission);
        LoadScenes();
    }

    /// <summary>
    /// Missions below 4 give campaign 1, 4-10 give 2, 11-17 give 3, and anything from 18 up gives
    /// 4.
    /// </summary>
    int GetCampaign(int mission)
    {
        if (mission < 4)
        {
            return 1;
        }
        else if (mission < 11)
        {
            return 2;
        }
        else if (mission < 18)
        {
            return 3;
        }
        else
        {
            return 4;
        }
    }

    string GetCampaignName(int campaign)
    {
        return "Level_Scene";
    }

    /// <summary>
    /// Polls once per frame. It walks the list backwards so RemoveAt does not skip entries, and it
    /// ends when the list is empty. An empty or cleared queue therefore finishes on the next check.
    /// </summary>
    IEnumerator ProcessSceneLoading()
    {
        WelbeVel.Singleton<LoadingScreen>.Instance.ShowLoadingScreen();

        while (asyncOperators.Count > 0)
        {
            for (int i = asyncOperators.Count - 1; i >= 0; i--)
            {
                if (asyncOperators[i].isDone)
                {
                    asyncOperators.RemoveAt(i);
                }
            }

            yield return null;
        }

        // Reached only after every queued operation has reported isDone.
        CanStartGame = true;

        WelbeVel.Singleton<LoadingScreen>.Instance.LoadingReady();
    }

    /// <summary>
    /// Starts the game.
    /// </summary>
    public void StartGame()
    {
        // Puts time back to normal speed, whatever the previous scene left it at.
        Time.timeScale = 1;
        // An ad runs only when the account allows it and this run kept ShowAdvertisement.
        // Otherwise the loading screen hides and the flag is restored for the next run.
        if (Account.Instance.CanShowAd && ShowAdvertisement)
        {
            LoadingScreen.Instance.LoadFake(null, false);
        }
        else
        {
            LoadingScreen.Instance.HideLoadingScreen();
            ShowAdvertisement = true;
        }

        // Raised after either branch, and only when the event has subscribers.
        if (OnDoneHandler != null) OnDoneHandler();
    }

    // Resets the mission.
    void EventManager_RestartMission()
    {
        // Runs the same three unload steps as load-next, then reloads the same mission without
        // advancing.
        UnloadBaseScenes();
        UnloadEndless();
        UnloadMissionScenes(CurrentMission, CurrentCampaign);
        LoadScenes();
    }

    // Restart the Endless.
    void EventManager_RestartEndless()
    {
        UnloadBaseScenes();
        UnloadEndless();
        LoadEndless();
    }

    // Load the main menu.
    void EventManager_LoadMenu()
    {
        UnloadBaseScenes();
        // The loading screen is flagged for the menu before the GUI load starts.
        WelbeVel.Singleton<LoadingScreen>.Instance.LoadingMenu = true;
        UnloadMissionScenes(CurrentMission, CurrentCampaign, true);
        UnloadEndless();
        asyncOperators.Clear();
        // With no mode given, LoadSceneAsync loads GUI in Single mode, replacing any remaining
        // scenes.
        asyncOperators.Add(SceneManager.LoadSceneAsync("GUI"));
    
        StartCoroutine(ProcessSceneLoading());
    }
}
