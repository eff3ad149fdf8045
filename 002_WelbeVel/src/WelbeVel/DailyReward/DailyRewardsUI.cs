/*
 * Keeps a cycle of MaxDays + 1 reward slots, with one slot unlocking per day, saved as JSON under
 * "DailyRewardsUI" in SecurePlayerPrefs. Awake builds the buttons and OnEnable runs UpdateUI.
 * UpdateUI first calls CheckRewardsState to unlock a due slot or start a new cycle, then copies
 * each slot's reward and state onto its button. Clicking an UnLocked button hands the reward to
 * DailyRewardsData.ClaimReward, whose completion callback marks the button Collected, refreshes
 * the list and may close the menu. _effectWaitButton and _needsASave carry state between the click
 * and that callback.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Analytics;
using WelbeVel.GemMine;
using WelbeVel.Serialize;
using WelbeVel.UI;
using WelbeVel.TimeTools;
using System.Runtime.Serialization;

namespace WelbeVel.DailyReward
{
    public class DailyRewardsUI : MonoBehaviour
    {
        public DailyRewardsData DailyRewardsData;

        [Space]
        public DailyRewardCollectButton CollectButtonPrefab;
        public Transform SpawnParent;

        [Space]
        public DailyRewardCollectButton FinalCollectButton;
        public Text DaysCountDown;
        public GameObject DaysCountDownObject;

        [Space]
        public ScrollRect ScrollRect;

        [Header("Localization")]
        [I2.Loc.TermsPopup]
        public string DaysToGoLocalization = "Daily Rewards/DaysToGo";
        [I2.Loc.TermsPopup]
        public string DayToGoLocalization = "Daily Rewards/DayToGo";

        [MenuName]
        public string DailyRewardMenuName;
        [Header("Settings")]
        public int MaxDays = 5;
        public bool CloseWindowAfterClaim = false;

        protected RewardsSaveData _saveData;
        protected DailyRewardCollectButton[] _collectButtons;
        
        protected bool _showNewRewardsFx;
        protected bool _needsASave;
        protected Tween _closeWindow;

        /// <summary>
        /// Stored form of the cycle. Day counts the days in all earlier cycles and offsets the day
        /// labels. LastUnlockTime is a tick count after which the next slot may unlock.
        /// </summary>
        [DataContract]
        [Serializable]
        public class RewardsSaveData
        {
            [DataMember]
            public GeneratedRewardSaveData[] GenerateRewards;

            [DataMember]
            public int Day = 0;

            [DataMember]
            public long LastUnlockTime = 0;
        }

        /// <summary>
        /// Index of the slot whose claim effect is still running, or -1 when none is; UpdateUI
        /// skips that slot.
        /// </summary>
        protected int _effectWaitButton = -1;

        protected void Awake()
        {
            CreateButtons();
        }

        protected void OnEnable()
        {
            UpdateUI(true);
        }

        protected void OnDisable()
        {
            if (_closeWindow != null)
            {
                _closeWindow.Kill();
            }
        }

        /// <summary>
        /// Loads on first use and generates the first cycle if none is stored. If the current tick
        /// count is past LastUnlockTime, the first Locked slot becomes UnLocked, at most one per
        /// call. Returns whether any slot is UnLocked afterwards.
        /// </summary>
        public bool CheckRewardsState()
        {
            if (_saveData == null)
            {
                Load();
            }

            if (_saveData.GenerateRewards == null)
            {
                _saveData.GenerateRewards = DailyRewardsData.GenerateRewards(_saveData.Day, MaxDays + 1);
            }

            bool allCollected = true;
            bool unlockOneSlot;
            bool newRewardsSpawned = false;
            bool freeSpot = false;
            unlockOneSlot = newRewardsSpawned = _saveData.LastUnlockTime < ProtectedTime.GetUTCTime().Ticks;

            for (int i = 0; i < _saveData.GenerateRewards.Length; ++i)
            {
                if (_saveData.GenerateRewards[i].State != RewardState.Collected)
                {
                    allCollected = false;
                }

                if (unlockOneSlot && _saveData.GenerateRewards[i].State == RewardState.Locked)
                {
                    unlockOneSlot = false;
                    _saveData.GenerateRewards[i].State = RewardState.UnLocked;
                }

                if (_saveData.GenerateRewards[i].State == RewardState.UnLocked)
                {
                    freeSpot = true;
                }
            }

            // When the whole cycle is claimed, the new set is generated with the old Day and then
            // Day grows by MaxDays + 1, so with MaxDays 5 the labels go from 1–6 to 7–12. The
            // first loop found no Locked slot to consume unlockOneSlot, so the new set gets a slot
            // unlocked only if the unlock time had passed.
            if(allCollected)
            {
                _saveData.GenerateRewards = DailyRewardsData.GenerateRewards(_saveData.Day, MaxDays + 1);
                _saveData.Day += MaxDays + 1;
                newRewardsSpawned = true;
                _needsASave = true;
                _showNewRewardsFx = true;

                for (int i = 0; i < _saveData.GenerateRewards.Length; ++i)
                {
                    if (unlockOneSlot && _saveData.GenerateRewards[i].State == RewardState.Locked)
                    {
                        unlockOneSlot = false;
                        _saveData.GenerateRewards[i].State = RewardState.UnLocked;
                        freeSpot = true;
                        break;
                    }
                }
            }

            if (newRewardsSpawned)
            {
                // The next unlock is one day from now, not one day after the previous unlock time.
                _saveData.LastUnlockTime = ProtectedTime.GetUTCTime().AddDays(1).Ticks;
                _needsASave = true;
            }

            if(_needsASave)
            {
                Save();
            }

            return freeSpot;
        }

        /// <summary>
        /// index counts locked slots: 1 uses the singular term and 2 or more the plural. At 0 the
        /// countdown object is hidden.
        /// </summary>
        protected void SetDaysCountDown(int index)
        {
            if (DaysCountDown != null)
            {
                DaysCountDown.text = index + " " + I2.Loc.ScriptLocalization.Get(index > 1 ? DaysToGoLocalization : DayToGoLocalization);
            }

            if (DaysCountDownObject != null)
            {
                DaysCountDownObject.SetActive(index > 0);
            }
        }

        /// <summary>
        /// MaxDays slots are created from the prefab, and the last slot reuses FinalCollectButton
        /// from the scene. Each clone's local z is zeroed while x and y are kept.
        /// </summary>
        protected virtual void CreateButtons()
        {
            _collectButtons = new DailyRewardCollectButton[MaxDays + 1];
            for (int i = 0; i < MaxDays; ++i)
            {
                _collectButtons[i] = Instantiate(CollectButtonPrefab, Vector3.zero, Quaternion.identity, SpawnParent);
                _collectButtons[i].gameObject.transform.localScale = Vector3.one;
                RectTransform clone = _collectButtons[i].GetComponent<RectTransform>();
                _collectButtons[i].GetComponent<RectTransform>().localPosition = new Vector3(clone.localPosition.x, clone.localPosition.y , 0);
                SetupButton(i);
            }
            _collectButtons[MaxDays] = FinalCollectButton;
            SetupButton(MaxDays);
        }

        protected void SetupButton(int index)
        {
            _collectButtons[index].ButtonIndex = index;
            var tempInt = index;

            // The lambda captures this slot's index, so each button reports its own position to
            // OnCollectButtonClick.
            _collectButtons[index].OnClick += () =>
            {
                OnCollectButtonClick(tempInt);
            };
        }

        /// <summary>
        /// unlockDelayCount rises for each slot not yet Collected, which staggers the unlock
        /// animations: states Collected, Collected, UnLocked, Locked give delays of 0.8, 0.8, 0.8
        /// and 1.6 s.
        /// </summary>
        protected void UpdateUI(bool focusScrollRect = false)
        {
            CheckRewardsState();

            int unlockDelayCount = 1;
            int lockedCount = 0;
            for (int i = 0; i < _collectButtons.Length; ++i)
            {
                if(_effectWaitButton == i)
                {
                    continue;
                }

                // Returning here also skips the countdown update and leaves the new-rewards flag
                // set.
                if(i >= _saveData.GenerateRewards.Length)
                {
                    return;
                }

                GeneratedRewardSaveData generatedReward = _saveData.GenerateRewards[i];
                RewardBase reward = DailyRewardsData.GetReward(generatedReward);

                DailyRewardCollectButton collectButton = _collectButtons[i];
                collectButton.SetDay(_saveData.Day + i + 1);
                collectButton.UnlockDelay = unlockDelayCount * 0.8f;
                collectButton.SetIcon(reward.GetIcon(generatedReward), reward.ImageScale);
                collectButton.SetItemAmountText(reward.GetItemAmount(generatedReward));
                collectButton.SetName(reward.GetName(generatedReward));
                collectButton.Setstate(generatedReward.State);

                if (_showNewRewardsFx)
                {
                    collectButton.PlayGlowEffect();
                }

                // Only the first UnLocked slot is focused, because the flag is cleared after use.
                if (focusScrollRect && generatedReward.State == RewardState.UnLocked)
                {
                    FocusScrollRect(collectButton.transform as RectTransform);
                    focusScrollRect = false;
                }

                if(generatedReward.State != RewardState.Collected)
                {
                    ++unlockDelayCount;
                }

                if (generatedReward.State == RewardState.Locked)
                {
                    ++lockedCount;
                }
            }

            SetDaysCountDown(lockedCount);
            _showNewRewardsFx = false;
        }

        /// <summary>
        /// After 0.3 s and a canvas rebuild, the view moves to normalized position (1, 0).
        /// </summary>
        public void FocusScrollRect(RectTransform item)
        {
            if(ScrollRect == null || ScrollRect.content == null || item == null)
            {
                return;
            }

            DOVirtual.DelayedCall(0.3f, () =>
            {
                Canvas.ForceUpdateCanvases();        
                float targetNormPos = Mathf.Clamp01(item.anchoredPosition.x / Mathf.Abs(ScrollRect.content.sizeDelta.x));
                ScrollRect.normalizedPosition = new Vector2(1, 0);
            });
        }

        public void Load()
        {
            // Falls back to a fresh RewardsSaveData with Day 0 and LastUnlockTime 0 when
            // deserialization yields null. The unlock time then counts as already passed.
            _saveData = SerializeToString.JsonDeserializeFromString<RewardsSaveData>(SecurePlayerPrefs.GetString("DailyRewardsUI", string.Empty)) ?? new RewardsSaveData();
        }

        public void Save()
        {
            SecurePlayerPrefs.SetString("DailyRewardsUI", SerializeToString.JsonSerializeToString(_saveData));
            _needsASave = false;
        }

        /// <summary>
        /// Only an UnLocked slot is claimed. The _needsASave flag set here is written out when
        /// UpdateUI, run from the callback, reaches CheckRewardsState. The analytics event fires at
        /// click time, before the claim completes.
        /// </summary>
        protected void OnCollectButtonClick(int index)
        {
            GeneratedRewardSaveData generatedReward = _saveData.GenerateRewards[index];
            DailyRewardCollectButton collectButton = _collectButtons[index];
            RewardBase reward = DailyRewardsData.GetReward(generatedReward);
            
            if(generatedReward.State == RewardState.UnLocked)
            {
                _needsASave = true;
                _effectWaitButton = index;
                DailyRewardsData.ClaimReward(generatedReward, (collectButton.Icons[0].GetComponent<RectTransform>()).position,
                        () =>
                {
                    _effectWaitButton = -1;
                    collectButton.Setstate(RewardState.Collected);                          
                    UpdateUI();                    
                    TryToCloseWindow();
                });

                AnalyticsManager.CreateEvent("DailyLogin_Day_" + _saveData.Day + "_ItemName_" + reward.GetName(generatedReward), string.Empty);
            }
        }

        /// <summary>
        /// Locked slots do not block closing; only a remaining UnLocked slot keeps the window open.
        /// Closing waits 1.5 s of unscaled time.
        /// </summary>
        protected void TryToCloseWindow()
        {
            if(!CloseWindowAfterClaim)
            {
                return;
            }

            bool allCollected = true;
            for (int i = 0; i < _saveData.GenerateRewards.Length; ++i)
            {
                if (_saveData.GenerateRewards[i].State == RewardState.UnLocked)
                {
                    allCollected = false;
                }
            }

            if (allCollected)
            {
                _closeWindow = DOVirtual.DelayedCall(1.5f, () =>
                {
                    MenuManager.Instance.CloseMenu(DailyRewardMenuName);
                }).SetUpdate(true);
            }
        }
    }
}
