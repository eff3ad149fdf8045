/*
 * Builds the end-of-mission screen. A Show method copies the mission's stats from GameStats, then
 * SetEndScreenResult works out each reward line, credits the whole total to Account at once and
 * saves. It also starts staggered count-up tweens on the bars. After that the game is paused by
 * setting Time.timeScale to 0, so every tween here is set to run on unscaled time. Awake rolls
 * whether the rewarded video pays five times or twice the base reward; on a win,
 * RewardVideoComplete credits the extra copies and re-animates the reward and total bars from the
 * values already shown.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Analytics;
using WelbeVel.UI;
using Debug = UnityEngine.Debug;

public class MissionFinishUI : MonoBehaviour
{
    /// <summary>
    /// Picks the branch taken by SetEndScreenResult and RewardVideoComplete; Angels matches neither
    /// switch, so that screen only fills its labels, requests the ad and saves.
    /// </summary>
    public enum eFailType
    {
        Failed,
        Complete,
        Angels
    }

    [Serializable]
    public class StatsBar
    {
        public Text CashText;
        public Transform CashObject;
        public Text GoldText;
        public Transform GoldObject;
        public CanvasGroup CanvasGroup;

        /// <summary>
        /// Last value a count-up reached. SetBarStats starts each new tween from here, so a second
        /// call (after a reward video) counts on from the shown number, not from zero. For
        /// CurrentCurrency it instead holds the balance before the latest credit, which PulseEffect
        /// compares against.
        /// </summary>
        [HideInInspector] public float CurrentCashCount = 0;
        [HideInInspector] public float CurrentGoldCount = 0;
    }

    [Serializable]
    public class DifficultyInfo
    {
        public string Difficulty;
        public string LocalisedID;
        public Color Color;
    }

    [Space()] public eFailType FailType;
    /// <summary>
    /// Indexed directly by LoadInScenes.Difficulty (0 when there is no LoadInScenes), so it needs
    /// an entry for every difficulty value.
    /// </summary>
    public DifficultyInfo[] Difficultys;
    public Text DifficultyText;

    public Text CurrentEpisodeText;
    public Text CurrentMissionText;

    [Space] public StatsBar MissionRewardBar;
    public StatsBar GoldenShipBonus;
    public StatsBar UnitsDestroyedBar;
    public StatsBar ItemDropsBar;
    public StatsBar RepairBar;
    public StatsBar TotalBar;

    [Space] public UIButton RewardVideo;
    public StatsBar CurrentCurrency;

    protected Mission.MissionReward _missionReward;
    protected SpecialMission.MissionReward _specialMissionReward;
    protected Mission.MissionData _missionData;
    protected SpecialMission.MissionData _specialMissionData;

    /// <summary>
    /// Count and punch tweens from SetBarStats and PulseEffect, kept so KillAllTweens can stop
    /// them.
    /// </summary>
    protected List<Tween> _tweenPool = new List<Tween>();

    /// <summary>
    /// Serves both as the duration of each count tween and as the step between the staggered bar
    /// delays.
    /// </summary>
    public float Speed = 1f;
    public int GoldReward = 5;
    /// <summary>
    /// Only the ship multiplier's extra over the base reward. It is kept from SetEndScreenResult so
    /// RewardVideoComplete can rebuild the same totals.
    /// </summary>
    protected int softBonus;
    protected int hardBonus;
    /// <summary>
    /// Initial values only; both Show methods overwrite these from GameStats before
    /// SetEndScreenResult reads them.
    /// </summary>
    protected int _unitsDestroyed = 500;
    protected int _itemDropsMoney = 100;
    protected int _itemDropsGold = 14;
    protected int _repairCost = 500;
    /// <summary>
    /// Set when a replay finish followed a skip, so RewardVideoComplete can choose the reduced base
    /// cash for that case.
    /// </summary>
    private bool skipped = false;

    /// <summary>
    /// Rolled once in Awake, so it decides between the five-times and twice video reward for every
    /// showing of this object.
    /// </summary>
    private bool shouldShowX5Reward = false;

    protected void Awake()
    {
        // Removes children named HouseAd or nextBtn, and on a win screen moves navigationBtns 150
        // units right. Every child's name is gathered into one log line.
        Transform[] transforms = gameObject.GetComponentsInChildren<Transform>();
        string allTheNameOfChild = "+++ GameObject " + gameObject.name + " has childs as follow: ";
        foreach (var tempTrans in transforms)
        {
            if (tempTrans.name == "HouseAd" || tempTrans.name == "nextBtn")
            {
                UnityEngine.Object.Destroy(tempTrans.gameObject);
                Debug.Log("+++ child [" + tempTrans.name + "] has been deactivated");
            }
            else if (tempTrans.name == "navigationBtns" && this.FailType == eFailType.Complete)
            {
                tempTrans.GetComponent<RectTransform>().anchoredPosition = tempTrans.GetComponent<RectTransform>().anchoredPosition + Vector2.right * 150f;
            }
            allTheNameOfChild += "\n" + tempTrans.name;
        }

        Debug.Log(allTheNameOfChild);

        // Range with int arguments excludes the top, so 0 to 9 are drawn and 0 to 3 pass: a 4 in
        // 10 chance.
        shouldShowX5Reward = UnityEngine.Random.Range(0, 10) < 4;

        if (RewardVideo != null)
        {
            RewardVideo.onClick.AddListener(OnClick);
        }

        // Finds the label whose text is exactly "2X REWARD". Update rewrites that text once, so
        // this search has to run before then.
        foreach (var tempTrans in gameObject.GetComponentsInChildren<Transform>())
        {
            if (tempTrans.name == "Text" && "2X REWARD" == tempTrans.GetComponent<Text>().text)
            {
                this.DoubleRewardBtnText = tempTrans.GetComponent<Text>();
            }
        }
    }

    /// <summary>
    /// Entry point for a normal mission. The special-mission version below differs only in which
    /// data field it fills and which mission number it prints.
    /// </summary>
    public void ShowMissionFinishScreen(Mission.MissionData missionData)
    {
        if (RewardVideo != null)
        {
            RewardVideo.Interactable = true;
        }

        _missionData = missionData;

        if (CurrentEpisodeText != null)
        {
            CurrentEpisodeText.text = LoadInScenes.Instance.CurrentCampaign.ToString();
        }

        if (CurrentMissionText != null)
        {
            CurrentMissionText.text = LoadInScenes.Instance.CurrentMission.ToString();
        }

        var index = LoadInScenes.Instance != null ? LoadInScenes.Instance.Difficulty : 0;
        // Uses the localisation key when one is set, else the raw difficulty string.
        DifficultyText.text = string.IsNullOrEmpty(Difficultys[index].LocalisedID) ? Difficultys[index].Difficulty : ScriptLocalization.Get(Difficultys[index].LocalisedID);
        DifficultyText.color = Difficultys[index].Color;

        _unitsDestroyed = GameStats.Instance.UnitsDestroyed;
        _itemDropsMoney = Mathf.RoundToInt(GameStats.Instance.TotalPickedUpCash);
        _itemDropsGold = Mathf.RoundToInt(GameStats.Instance.TotalPickedUpGold);
        _repairCost = GameStats.Instance.DamageCost;

        // The result is computed and credited before time is frozen. Its tweens still play because
        // they run on unscaled time.
        SetEndScreenResult();

        // Pauses gameplay while the screen is up; this class never sets the time scale back.
        Time.timeScale = 0;
    }

    public void ShowSpecialMissionFinishScreen(SpecialMission.MissionData missionData)
    {
        if (RewardVideo != null)
        {
            RewardVideo.Interactable = true;
        }

        _specialMissionData = missionData;

        if (CurrentEpisodeText != null)
        {
            CurrentEpisodeText.text = LoadInScenes.Instance.CurrentCampaign.ToString();
        }

        if (CurrentMissionText != null)
        {
            CurrentMissionText.text = LoadInScenes.Instance.CurrentSpecialMission.ToString();
        }

        var index = LoadInScenes.Instance != null ? LoadInScenes.Instance.Difficulty : 0;
        DifficultyText.text = string.IsNullOrEmpty(Difficultys[index].LocalisedID) ? Difficultys[index].Difficulty : ScriptLocalization.Get(Difficultys[index].LocalisedID);
        DifficultyText.color = Difficultys[index].Color;

        _unitsDestroyed = GameStats.Instance.UnitsDestroyed;
        _itemDropsMoney = Mathf.RoundToInt(GameStats.Instance.TotalPickedUpCash);
        _itemDropsGold = Mathf.RoundToInt(GameStats.Instance.TotalPickedUpGold);
        _repairCost = GameStats.Instance.DamageCost;

        SetEndScreenResult();

        Time.timeScale = 0;
    }

    protected virtual void SetEndScreenResult()
    {
        // A full-screen ad is requested each time a result is computed, whatever the outcome.
        Adunion4Unity.Instance.ShowFullScreenAd("12");

        int difficultyIndex = LoadInScenes.Instance != null ? LoadInScenes.Instance.Difficulty : 0;

        switch (FailType)
        {
            case eFailType.Failed:
                // Bars appear one after another, each Speed later. Repair shows a minus sign and
                // is subtracted: 500 for units, 100 cash and 14 gold picked up and 500 repair give
                // a total of 100 cash and 14 gold.
                SetBarStats(UnitsDestroyedBar, 0, _unitsDestroyed, 0, false);
                SetBarStats(ItemDropsBar, Speed, _itemDropsMoney, _itemDropsGold, false);
                SetBarStats(RepairBar, Speed * 2, _repairCost, 0, true);
                int totalMoney = _itemDropsMoney - _repairCost + _unitsDestroyed;
                int totalGold = _itemDropsGold;
                SetBarStats(TotalBar, Speed * 3, totalMoney, totalGold, false);

                // The old balance is stored before crediting. PulseEffect then sees a change,
                // shows the old figure, and swaps in the new one when its punch starts.
                CurrentCurrency.CurrentCashCount = Account.Instance.SoftCurrency;
                CurrentCurrency.CurrentGoldCount = Account.Instance.HardCurrency;

                CurrentCurrency.CashText.text = Account.Instance.SoftCurrency.ToString();
                CurrentCurrency.GoldText.text = Account.Instance.HardCurrency.ToString();

                Account.Instance.HardCurrency += totalGold;
                Account.Instance.SoftCurrency += totalMoney;

                PulseEffect(CurrentCurrency, Account.Instance.SoftCurrency, Account.Instance.HardCurrency, Speed * 4);

                // Only on the object named MissionFailed: the fifth child named Text, in hierarchy
                // order, gets its text replaced, and each such label is logged on the way.
                if (gameObject.name == "MissionFailed")
                {
                    int index = 0;
                    foreach (var tran in gameObject.GetComponentsInChildren<Transform>())
                    {
                        if (tran.name == "Text")
                        {
                            index++;
                            Adunion4Unity.Instance.plusLog("Text.text= " + tran.GetComponent<Text>().text);
                            if (index == 5)
                            {
                                tran.GetComponent<Text>().text = "ADS +5";
                            }
                        }
                    }
                }

                break;
            case eFailType.Complete:
                int missionMoney;
                int missionGold;

                // A normal mission's data wins when it is set; otherwise the special mission's is
                // used. The reward object is kept for RewardVideoComplete.
                if (_missionData != null)
                {
                    _missionReward = _missionData.GetDifficultyReward(difficultyIndex);
                    missionMoney = _missionReward.SoftCurrencyReward;
                    missionGold = _missionReward.HardCurrencyReward;
                }
                else
                {
                    _specialMissionReward = _specialMissionData.GetDifficultyReward(difficultyIndex);
                    missionMoney = _specialMissionReward.SoftCurrencyReward;
                    missionGold = _specialMissionReward.HardCurrencyReward;
                }
                // Daily missions double the base cash before the ship bonus, and record which of
                // the two daily slots was finished.
                if (LoadInScenes.Instance.isDailyMission)
                {
                    // In case of Daily Mission we give twice the amount of SoftCurrency. 
                    missionMoney = missionMoney * 2;
                    if (LoadInScenes.Instance.dailyMissionNumber == 1)
                        SecurePlayerPrefs.SetInt("dailyMission1Completed", 1);
                    else if (LoadInScenes.Instance.dailyMissionNumber == 2)
                        SecurePlayerPrefs.SetInt("dailyMission2Completed", 1);
                }
                else if (LevelManager.IsLevelCompleted() && !LevelManager.Instance.DidJustComplete())
                {
                    // Not giving squat in case of replay.
                    if (MissionEvents.Sskipped)
                    {
                        // Replay branch (level completed before this run): after a skip cash drops
                        // to zero, otherwise to half (1000 becomes 500), and gold to zero. skipped
                        // carries the skip case on to the video reward.
                        missionMoney = 0;
                        skipped = true;
                    }
                    else missionMoney = missionMoney / 2;
                    missionGold = 0;
                }
                // A skip counts for its own finish only.
                MissionEvents.Sskipped = false;

                CurrentCurrency.CashText.text = Account.Instance.SoftCurrency.ToString();
                CurrentCurrency.GoldText.text = Account.Instance.HardCurrency.ToString();

                PlayerShipData playerShipData = Database.Instance.GetTankData(Account.Instance.CurrentShipIndex);

                // The int cast truncates: 1000 cash at multiplier 1.5 gives 500, and 7 gold at
                // 1.25 gives 1 (8.75 - 7 = 1.75).
                softBonus = (int)(missionMoney * playerShipData.RewardMultiplier - missionMoney);
                hardBonus = (int)(missionGold * playerShipData.RewardMultiplier - missionGold);

                SetBarStats(MissionRewardBar, 0, missionMoney, missionGold, false);
                SetBarStats(GoldenShipBonus, Speed, softBonus, hardBonus, false);
                SetBarStats(UnitsDestroyedBar, Speed * 2, _unitsDestroyed, 0, false);
                SetBarStats(ItemDropsBar, Speed * 3, _itemDropsMoney, _itemDropsGold, false);
                SetBarStats(RepairBar, Speed * 4, _repairCost, 0, true);

                // Example: 1000 mission, 500 bonus, 100 picked up, 500 repair and 500 for units
                // give 1600 cash.
                int totalCash = missionMoney + softBonus + _itemDropsMoney - _repairCost + _unitsDestroyed;
                int totalGolds = missionGold + hardBonus + _itemDropsGold;
                SetBarStats(TotalBar, Speed * 5, totalCash, totalGolds, false);

                CurrentCurrency.CurrentCashCount = Account.Instance.SoftCurrency;
                CurrentCurrency.CurrentGoldCount = Account.Instance.HardCurrency;

                // The whole total is credited here, before any video, so RewardVideoComplete adds
                // only the extra copies.
                Account.Instance.HardCurrency += totalGolds;
                Account.Instance.SoftCurrency += totalCash;

                PulseEffect(CurrentCurrency, Account.Instance.SoftCurrency, Account.Instance.HardCurrency, Speed * 5);

                Adunion4Unity.Instance.plusLog("MissionFinished, shouldShowX5== " + shouldShowX5Reward.ToString());
                break;
        }

        // Saves after either branch, and also for Angels, which credits nothing.
        Account.Instance.SaveSpecials();
    }

    private bool isReplay(int curMission)
    {
        return true;
    }

    /// <summary>
    /// Counts each text from the bar's last value to the target over Speed seconds, starting after
    /// delay. invert only turns the cash prefix into a minus; the gold text always shows a plus.
    /// With fade the group is hidden at once and faded in over 0.5 s at the same delay.
    /// </summary>
    protected void SetBarStats(StatsBar statsBar, float delay, float cash = 0f, float gold = 0f, bool invert = false, bool fade = true)
    {
        if (statsBar.CashText != null)
        {
            // The callback writes the running value back into the bar, which is what lets a later
            // call continue from it.
            Tween cashTween = DOVirtual.Float(statsBar.CurrentCashCount, cash, Speed, (a) => {
                statsBar.CurrentCashCount = a;
                statsBar.CashText.text = (!invert ? "+ " : "- ") + (Mathf.Round(a)).ToString();
            });
            _tweenPool.Add(cashTween);
            cashTween.SetUpdate(true);
            cashTween.SetDelay(delay);
        }
        
        if (statsBar.GoldText != null)
        {
            Tween goldtween = DOVirtual.Float(statsBar.CurrentGoldCount, gold, Speed, (a) => {
                statsBar.CurrentGoldCount = a;
                statsBar.GoldText.text = "+ " + (Mathf.Round(a)).ToString();
            });
            goldtween.SetUpdate(true);
            goldtween.SetDelay(delay);

            _tweenPool.Add(goldtween);
        }
        
        if (statsBar.CanvasGroup != null & fade)
        {
            statsBar.CanvasGroup.alpha = 0;
            statsBar.CanvasGroup.DOFade(1, 0.5f).SetDelay(delay).SetUpdate(true);
        }
    }

    /// <summary>
    /// Acts only on a side whose value changed. It shows the stored old balance now, then after
    /// delay runs a 0.6 s scale punch that shows the new value as it starts. The parameter hides
    /// the field of the same name.
    /// </summary>
    protected void PulseEffect(StatsBar CurrentCurrency, int newCashCurrency, int newGoldCurrency, float delay)
    {
        if (CurrentCurrency.CashObject != null && newCashCurrency != CurrentCurrency.CurrentCashCount)
        {
            if (CurrentCurrency.CashText != null)
            {
                CurrentCurrency.CashText.text = CurrentCurrency.CurrentCashCount.ToString();
            }
            Tween cashTween = CurrentCurrency.CashObject.DOPunchScale(new Vector3(0.4f, 0.4f, 0.4f), 0.6f, 5, 1)
                    .SetDelay(delay)
                    .SetUpdate(true)
                    .OnStart(() =>
                    {
                        if (CurrentCurrency.CashText != null)
                        {
                            CurrentCurrency.CashText.text = newCashCurrency.ToString();
                        }
                    });

            _tweenPool.Add(cashTween);
        }


        if (CurrentCurrency.GoldObject != null && newGoldCurrency != CurrentCurrency.CurrentGoldCount)
        {
            if (CurrentCurrency.GoldText != null)
            {
                CurrentCurrency.GoldText.text = CurrentCurrency.CurrentGoldCount.ToString();
            }
            Tween goldTween = CurrentCurrency.GoldObject.DOPunchScale(new Vector3(0.4f, 0.4f, 0.4f), 0.6f, 5, 1)
                    .SetDelay(delay)
                    .SetUpdate(true)
                    .OnStart(() =>
                    {
                        if (CurrentCurrency.GoldText != null)
                        {
                            CurrentCurrency.GoldText.text = newGoldCurrency.ToString();
                        }
                    });
            _tweenPool.Add(goldTween);
        }
    }

    /// <summary>
    /// Shows the rewarded video and registers RewardVideoComplete as its callback. The button stays
    /// usable until that callback turns it off.
    /// </summary>
    protected void OnClick()
    {
        Debug.Log("+++ Video==============> 4");
        Adunion4Unity.Instance.ShowVideoAd("14");
        AdVedioCallBack.Instance.SetCallback(RewardVideoComplete);
    }

    /// <summary>
    /// Stops the counting and punch animations; null entries are skipped and the list is emptied.
    /// </summary>
    public void KillAllTweens()
    {
        foreach (var tween in _tweenPool)
        {
            if (tween != null)
            {
                tween.Kill();
            }
        }

        _tweenPool.Clear();
    }

    /// <summary>
    /// Runs when the video pays out. The loss screen adds a flat 5 gold. The win screen rebuilds
    /// the base reward the bar showed and adds more copies of it.
    /// </summary>
    protected virtual void RewardVideoComplete()
    {
        switch (this.FailType)
        {
            case eFailType.Failed:
                GoldReward = 5;
                WelbeVel.Singleton<Account>.Instance.HardCurrency += GoldReward;
                PulseEffect(CurrentCurrency, Account.Instance.SoftCurrency, Account.Instance.HardCurrency, 0.2f);
                // Once per showing, as after a win.
                RewardVideo.Interactable = false;
                AnalyticsManager.CreateEvent("VideoRewards", "2 Gold after Loss");
                break;
            case eFailType.Complete:
                // The balance at video time becomes the pulse's comparison point and the shown
                // starting figure.
                CurrentCurrency.CurrentCashCount = WelbeVel.Singleton<Account>.Instance.SoftCurrency;
                CurrentCurrency.CurrentGoldCount = WelbeVel.Singleton<Account>.Instance.HardCurrency;

                int missionCash;
                int missionGoldAmount;

                if (_missionReward != null)
                {
                    missionCash = _missionReward.SoftCurrencyReward;
                    missionGoldAmount = _missionReward.HardCurrencyReward;
                }
                else
                {
                    missionCash = _specialMissionReward.SoftCurrencyReward;
                    missionGoldAmount = _specialMissionReward.HardCurrencyReward;
                }
                // The copies are of the reward the bar shows: doubled cash for a daily mission.
                if (LoadInScenes.Instance.isDailyMission)
                {
                    missionCash = missionCash * 2;
                }
                else if (LevelManager.IsLevelCompleted() && !LevelManager.Instance.DidJustComplete())
                {
                    // A skipped replay uses a quarter of the base cash here and any other replay
                    // half; gold is zero either way.
                    if (skipped) missionCash = missionCash / 4;
                    else missionCash = missionCash / 2;
                    missionGoldAmount = 0;
                }

                // Five-times case: SetEndScreenResult already credited one copy, so four more are
                // added. For example, 1000 cash and 10 gold add 4000 and 40, and the bar counts on
                // from its shown value to 5000 and 50.
                if (shouldShowX5Reward)
                {
                    WelbeVel.Singleton<Account>.Instance.HardCurrency += 4 * missionGoldAmount;
                    WelbeVel.Singleton<Account>.Instance.SoftCurrency += 4 * missionCash;


                    SetBarStats(MissionRewardBar, 0.2f, missionCash * 5, missionGoldAmount * 5, false);

                    int totalCash = missionCash * 5 + softBonus + _itemDropsMoney - _repairCost + _unitsDestroyed;
                    int totalGolds = missionGoldAmount * 5 + hardBonus + _itemDropsGold;
                    SetBarStats(TotalBar, Speed, totalCash, totalGolds, false);

                    PulseEffect(CurrentCurrency, WelbeVel.Singleton<Account>.Instance.SoftCurrency, Account.Instance.HardCurrency, Speed * 2);

                    RewardVideo.Interactable = false;
                    AnalyticsManager.CreateEvent("VideoRewards", "X5 Reward after Win");
                    Adunion4Unity.Instance.HiddenVideoIcon();
                    // Returning skips the twice path below.
                    return;
                }

                // Twice case: one more copy on top of the one already credited, with the reward
                // and total bars redrawn at double the base.
                WelbeVel.Singleton<Account>.Instance.HardCurrency += missionGoldAmount;
                WelbeVel.Singleton<Account>.Instance.SoftCurrency += missionCash;


                SetBarStats(MissionRewardBar, 0.2f, missionCash * 2, missionGoldAmount * 2, false);

                int _totalCash = missionCash * 2 + softBonus + _itemDropsMoney - _repairCost + _unitsDestroyed;
                int _totalGolds = missionGoldAmount * 2 + hardBonus + _itemDropsGold;
                SetBarStats(TotalBar, Speed, _totalCash, _totalGolds, false);

                PulseEffect(CurrentCurrency, WelbeVel.Singleton<Account>.Instance.SoftCurrency, Account.Instance.HardCurrency, Speed * 2);

                RewardVideo.Interactable = false;
                AnalyticsManager.CreateEvent("VideoRewards", "Double Reward after Win");
                Adunion4Unity.Instance.HiddenVideoIcon();
                break;
        }
    }

    private bool textChanged = false;
    private Text DoubleRewardBtnText;
    /// <summary>
    /// Writes the reward label once, on the first frame on a win screen with the label found, using
    /// the roll from Awake. The five-times case also shows the extra video icon and ends that
    /// frame.
    /// </summary>
    protected void Update()
    {
        if (!textChanged && DoubleRewardBtnText != null && FailType == eFailType.Complete)
        {
            if (shouldShowX5Reward)
            {
                DoubleRewardBtnText.text = "ADS 5X REWARD";
                Adunion4Unity.Instance.show5XVideoIcon();
                textChanged = true;
                return;
            }
            else
            {
                DoubleRewardBtnText.text = "ADS 2X REWARD";
                textChanged = true;
            }
        }

        // Checked every frame. When CheckInVideoIconArea reports true and the current icon is
        // X5VideoIcon, the same video and callback as the button are used.
        if (Adunion4Unity.Instance.CheckInVideoIconArea() && Adunion4Unity.Instance.curIconName == "X5VideoIcon")
        {
            Adunion4Unity.Instance.ShowVideoAd("14");
            AdVedioCallBack.Instance.SetCallback(RewardVideoComplete);
            return;
        }

        // Any touch outside that area hides the icon.
        if (Input.touchCount > 0 && !Adunion4Unity.Instance.CheckInVideoIconArea())
        {
            Adunion4Unity.Instance.HiddenVideoIcon();
        }
    }
}
