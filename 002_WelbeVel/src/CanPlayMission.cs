/*
 * Drives mission selection. On Start it reads the unlocked level count, labels one button per
 * level, enables the unlocked ones, wires each to SetMission, and opens the tab holding the
 * highest unlocked level. Tab changes and button clicks both end in SetMission, which stores a
 * 1-based selectedLevel, broadcasts it, highlights unlocked choices and refreshes the hard and
 * veteran controls. The difficulty stored on the LoadInScenes singleton is stepped down whenever
 * the selected mission lacks it or has not unlocked it, and StartMission only proceeds for
 * unlocked levels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.UI;

/// <summary>
/// This component enables mission selection ie Logic when episode page tab has changed etc.
/// Also handles the missions screen display on what difficulty the level will be played
/// </summary>
public class CanPlayMission : MonoBehaviour
{
    /// <summary>
    /// Ordered by level: entry i is level i+1 and gets the label i+1.
    /// </summary>
    public List<ButtonStateGroup> buttons = new List<ButtonStateGroup>();
    /// <summary>
    /// Levels numbered 1 up to this value hide the hard and veteran buttons.
    /// </summary>
    public int AmountTutorialLevels = 3;

    /// <summary>
    /// Unlocked level count read in Start; SetMission treats 0-based indices below it as playable.
    /// </summary>
    private int currentLevel;
    /// <summary>
    /// Previously highlighted button, returned to Active when another level is chosen.
    /// </summary>
    private ButtonStateGroup lastButton;
    public UIToggleGroup DifficultyToggleGroup;
    protected UISwitchMenu _switchMenu;

    [Header("UI")]
    public Text EpisodeNumber;

    [Space]
    public GameObject NormalCompleted;
    public GameObject HardCompleted;
    public GameObject VeteranCompleted;

    public GameObject HardLocked;
    public GameObject VeteranLocked;

    public UIButton HardButton;
    public UIButton VeteranButton;

    #region UnityMethods

    protected virtual void Awake()
    {
        // Requires a UISwitchMenu on the same object, otherwise AddListener throws.
        _switchMenu = GetComponent<UISwitchMenu>();
        _switchMenu.OnIndexChanged.AddListener(OnMenuChanged);
        if (DifficultyToggleGroup != null)
        {
            DifficultyToggleGroup.OnSelected += OnDifficultyChanged;
        }
    }
    #endregion
    /// <summary>
    /// 1-based number of the chosen level, set by SetMission and used for database, completion and
    /// unlock checks.
    /// </summary>
    private int selectedLevel;
    void Start()
    {
        currentLevel = LevelManager.Instance.UnlockedLevels;
        SetButtonsActive();

        SetButtonsOnClickEvents();
        // Passes the 0-based index of the highest unlocked level; with 5 unlocked this is index 4,
        // which opens tab 1.
        SetEpisode(currentLevel - 1);

        // Restores the toggle to the stored difficulty, where 0, 1 and 2 match the normal, hard
        // and veteran completion checks below.
        DifficultyToggleGroup.SelectedIndex = Singleton<LoadInScenes>.Instance.Difficulty;
    }

    /// <summary>
    /// The parameter shadows the field of the same name and is a 0-based level index.
    /// </summary>
    protected void SetEpisode(int currentLevel)
    {
        // Level index ranges map to episode tabs: 0-2, 3-9, 10-16, 17-23, and everything from 24
        // on.
        if (currentLevel < 3)
        {
            _switchMenu.SetSelection(0);
        }
        else if (currentLevel < 10)
        {
            _switchMenu.SetSelection(1);
        }
        else if (currentLevel < 17)
        {
            _switchMenu.SetSelection(2);
        }
        else if (currentLevel < 24)
        {
            _switchMenu.SetSelection(3);
        }
        else
        {
            _switchMenu.SetSelection(4);
        }

        SetMission(currentLevel);
    }

    protected void SetButtonsOnClickEvents()
    { 
        for (int i = 0; i < buttons.Count; i++)
        {
            // A for loop shares one variable across iterations, so each lambda needs its own copy
            // or every button would pass buttons.Count.
            var tempInt = i;
            buttons[i].OnClick.AddListener(() => SetMission(tempInt));
        }
    }

    protected void OnMenuChanged(int index)
    {
        var currentTab = _switchMenu.Menus[index];
        EventManager.SetCampain(index);

        if (EpisodeNumber != null)
        {
            // Replaces "%" in the localized text with the 1-based episode number, so index 2 shows
            // 3.
            EpisodeNumber.text = I2.Loc.ScriptLocalization.Get("Missions Screen/Episode Text").Replace("%", (index + 1).ToString());
        }

        // 0-based index of the highest unlocked level, clamped into the tab's range. With 5
        // unlocked (curLevel 4), tab 0 selects index 2 and highlights level 3. Tab 2 selects index
        // 10, which is not below currentLevel, so nothing is highlighted. The last tab caps at
        // index 27, level 28.
        var curLevel = currentLevel - 1;
        switch (index)
        {
            case 0:
                SetMission(Mathf.Clamp(curLevel, 0, 2));
                break;
            case 1:
                SetMission(Mathf.Clamp(curLevel, 3, 9));
                break;
            case 2:
                SetMission(Mathf.Clamp(curLevel, 10, 16));
                break;
            case 3:
                SetMission(Mathf.Clamp(curLevel, 17, 23));
                break;
            case 4:
                SetMission(Mathf.Clamp(curLevel, 24, 27));
                break;
        }
    }

    /// <summary>
    /// index is the 0-based level; selectedLevel already equals index+1 because SetMission sets it
    /// first. An unlocked value above 0 opens hard, and one above 1 opens veteran.
    /// </summary>
    protected void SetDifficultyUnlockedUI(int index)
    {
        if (LevelManager.Instance != null)
        {
            var unlocked = LevelManager.Instance.GetDifficultyUnlocked(index + 1); // get max difficulty unlocked for mission index
            var selectedMission = Singleton<Database>.Instance.GetMission(selectedLevel);
            var completed = LevelManager.IsLevelCompleted(selectedLevel, 0);

            if (NormalCompleted != null)
            {
                NormalCompleted.SetActive(completed);
            }

            // Whether the selected mission defines a hard variant; without it, the hard completion
            // mark and button stay off regardless of unlocks.
            var hasDifficulty = selectedMission.HasDifficulty(1);
            completed = LevelManager.IsLevelCompleted(selectedLevel, 1);
            if (HardCompleted != null)
            {
                HardCompleted.SetActive(completed && hasDifficulty);
            }

            if (HardButton != null)
            {
                var buttonInteractable = (unlocked > 0 && hasDifficulty);
                HardButton.Interactable = buttonInteractable;
                // The lock overlay shows exactly when the button is not interactable.
                HardLocked.SetActive(!buttonInteractable);
            }

            var hasVeteranDifficulty = selectedMission.HasDifficulty(2);
            completed = LevelManager.IsLevelCompleted(selectedLevel, 2);
            if (VeteranCompleted != null)
            {
                VeteranCompleted.SetActive(completed && hasVeteranDifficulty);
            }

            if (VeteranButton != null)
            {
                var buttonInteractable = (unlocked > 1 && hasVeteranDifficulty);
                VeteranButton.Interactable = buttonInteractable;
                VeteranLocked.SetActive(!buttonInteractable);
            }

            // Steps the stored difficulty down one level at a time: a stored 2 with veteran
            // unavailable becomes 1, and then becomes 0 if hard is also missing or locked.
            var difficulty = Singleton<LoadInScenes>.Instance.Difficulty;
            if (difficulty == 2)
            {
                if (!hasVeteranDifficulty || unlocked < 2)
                    difficulty = 1;
            }

            if (difficulty == 1)
            {
                if (!hasDifficulty || unlocked < 1)
                    difficulty = 0;
            }

            // Only on a real change are the singleton and toggle updated and the mission
            // rebroadcast, so listeners see the lowered difficulty.
            if (difficulty != Singleton<LoadInScenes>.Instance.Difficulty)
            {
                Singleton<LoadInScenes>.Instance.Difficulty = difficulty;
                DifficultyToggleGroup.SelectedIndex = difficulty;
                EventManager.SetMission(selectedLevel);
            }
        }
    }

    /// <summary>
    /// Broadcasts the difficulty first and then the current mission, so mission listeners refresh
    /// with the new difficulty.
    /// </summary>
    protected void OnDifficultyChanged(int index)
    {
        EventManager.SetDifficulty(index);
        EventManager.SetMission(selectedLevel);
    }

    public void StartMission()
    {
        // selectedLevel is 1-based and UnlockedLevels is a count, so with 5 unlocked levels 1..5
        // start and level 6 returns here.
        if (selectedLevel > LevelManager.Instance.UnlockedLevels)
            return;

        Singleton<Account>.Instance.SaveShipIndex();
        Singleton<LoadInScenes>.Instance.ShowAdvertisement = false;
        Singleton<LoadInScenes>.Instance.StartScenes();
        
    }

    /// <summary>
    /// Highlighting and difficulty refresh happen only for unlocked indices, but the broadcast and
    /// the tutorial button visibility apply to every index.
    /// </summary>
    protected void SetMission(int index)
    {
        selectedLevel = index + 1;
        EventManager.SetMission(index + 1);

        if (index < currentLevel)
        {
            if (lastButton) lastButton.SetState(State.Active);
            buttons[index].SetState(State.Selected); // must come after since tabs are also buttons
            lastButton = buttons[index];

            SetDifficultyUnlockedUI(index);
        }

        if (selectedLevel <= AmountTutorialLevels)// tutorial levels have no hard / vet
        {
            HardButton.gameObject.SetActive(false);
            VeteranButton.gameObject.SetActive(false);
        }
        else
        {
            HardButton.gameObject.SetActive(true);
            VeteranButton.gameObject.SetActive(true);
        }
    }

    private void SetButtonsActive()
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            buttons[i].SetText((i + 1).ToString());
            if (i < LevelManager.Instance.UnlockedLevels)
            {
                buttons[i].SetState(State.Active);
            }
            else {
                buttons[i].SetState(State.InActive);
            }
        }
    }
}
