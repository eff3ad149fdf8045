using WelbeVel.TimeHelper;
using UnityEngine;
using WelbeVel.UI;
using System;
using I2.Loc;
using WelbeVel.Serialize;
using WelbeVel.TimeTools;
using UnityEngine.UI;

namespace WelbeVel.Ads
{
    /// <summary>
    /// Can be used to show a rewarded video, with a x hour timer
    /// </summary>
    [RequireComponent(typeof(UIButton))]
    public abstract class VideoAdButton : MonoBehaviour
    {
        #region Settings
        /// <summary>
        /// Indicator than displays when there are free cards
        /// </summary>
        public GameObject NotificationIcon;

        /// <summary>
        /// The timer background. Used to se the time left between free cards
        /// </summary>
        public Image Timer;

        /// <summary>
        /// The amount of time between video ads
        /// </summary>
        public TimeInfo WaitTime = new TimeInfo(0, 12, 0, 0);

        /// <summary>
        /// The amount of video ads that can be stacked
        /// </summary>
        public int TotalSlots = 3;

        public Text FreeCardsNotificationText;
        #endregion

        #region Variables       
        /// <summary>
        /// The timings for all ad slots
        /// </summary>
        protected static long[] freeSlots;

        protected UIButton button;
        protected int freeSlotsCount;
        protected HourCheckResult timeResult;
        protected float timeCount;
        protected DateTime currentTime;
        protected bool forceTimeUpdate;

        /// <summary>
        /// Indicates the next free timeslot
        /// </summary>
        protected int nextAvailableSlot;
        #endregion

        #region Events
        protected virtual void Start()
        {
            timeResult = TimeEvents.GetLastTimeCheck();
            // The button must be fetched before Load, because Load calls
            // UpdateFreeCardsNotification, which sets button.Interactable.
            button = GetComponent<UIButton>();
            Load();

            button.onClick.AddListener(ButtonClick);
        }

        protected virtual void OnEnable()
        {
            timeResult = TimeEvents.GetLastTimeCheck();
            // The handler is subscribed in OnEnable and removed in OnDisable, so the static event
            // does not call into a disabled or destroyed button.
            TimeEvents.OnCheckResult += TimeResult;
        }

        protected virtual void OnDisable()
        {
            TimeEvents.OnCheckResult -= TimeResult;
        }
        #endregion

        #region Regular Functions
        /// <summary>
        /// Updates the free cards notification text
        /// </summary>
        /// <param name="active">Indicates if the notification is enabled or disabled</param>
        public void UpdateFreeCardsNotification(bool active = true)
        {
            if (active)
            {
                nextAvailableSlot = GetNextAvailableSlot();
            }

            int totalSlots = GetTotalAvailableSlots();

            if (FreeCardsNotificationText != null)
            {
                // Without a trusted time, the count shows 0 instead of the stored slots.
                FreeCardsNotificationText.text = !active ? "0": totalSlots.ToString();
            }
            
            // With verified time, the button works only while a slot is free. Otherwise it stays
            // clickable, so a click can request a time check.
            if (TimeEvents.GetLastTimeCheck().TimeSuccesfullChecked)
            {
                button.Interactable = totalSlots != 0;
                NotificationIcon.SetActive(totalSlots != 0);
            }
            else
            {
                button.Interactable = true;

                if(NotificationIcon != null)
				{
                    NotificationIcon.SetActive(false);
				}
            }
        }

        /// <summary>
        /// Total amount of available cards
        /// </summary>
        /// <returns>Total amount of available cards</returns>
        public int GetTotalAvailableSlots()
        {
            //Calculate avaialble cards
            int totalSlots = 0;

            foreach (long time in freeSlots)
            {
                // A slot counts as available once its refill time is strictly before the current
                // UTC time.
                if (time < TimeEvents.CurrentUTCTime.Ticks)
                {
                    totalSlots++;
                }
            }

            return totalSlots;
        }

        /// <summary>
        /// Get the free slot with the shortest waiting time.
        /// </summary>
        /// <returns>Free slot index</returns>
        protected int GetNextAvailableSlot()
        {
            long shortestTime = long.MaxValue;
            int nextSlot = -1;

            for (int i = 0; i < freeSlots.Length; i++)
            {
                // This picks the slot still waiting with the earliest refill time. For example,
                // with slots [0, now+2h, now+5h] it returns 1. It returns -1 when no slot is
                // waiting. It uses currentTime, which Update sets, not TimeEvents directly.
                if (freeSlots[i] > currentTime.Ticks && freeSlots[i] < shortestTime)
                {
                    shortestTime = freeSlots[i];
                    nextSlot = i;
                }
            }

            return nextSlot;
        }

        /// <summary>
        /// Get the first free slot
        /// </summary>
        /// <returns>Free slot index</returns>
        protected int GetFreeSlot()
        {
            for (int i = 0; i < freeSlots.Length; i++)
            {
                if (freeSlots[i] < currentTime.Ticks)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Registers a new time slot in the first available free slot
        /// </summary>
        /// <returns>Indicates if the free slot is registered</returns>
        protected bool RegisterSlot()
        {
            int slotID = GetFreeSlot();

            if (slotID == -1)
            {
                return false;
            }

            // The used slot refills after WaitTime. With a 12 hour wait, a slot used at 08:00 UTC
            // becomes available again at 20:00 UTC.
            freeSlots[slotID] = currentTime.Add(WaitTime.GetTimeSpan()).Ticks;

            // The slot is saved immediately, so restarting the game cannot bring back the used
            // slot.
            Save(); //Save time
            UpdateFreeCardsNotification(true);

            return true;
        }

        /// <summary>
        /// Tries to show a video ad
        /// </summary>
        protected void TryToShowVideoAd()
        {
            //Check if there are any free slots
            if (GetTotalAvailableSlots() == 0)
            {
                string messageString = ScriptLocalization.Get("Messages/Video Ad Error");
                if(string.IsNullOrEmpty(messageString)) {
                    messageString = "Unable to show a video ad";
                }

                string errorString = ScriptLocalization.Get("Messages/Error Title");
                if(string.IsNullOrEmpty(errorString)) {
                    errorString = "Error";
                }

                MenuManager.Instance.MessageBox(messageString, errorString);
                UpdateFreeCardsNotification(true);
                return;
            }

            //Show Reward
           
            Debug.Log("+++ Video==============> 5");
            
            // The slot is spent, and the reward given, only when the handler reports the video as
            // watched.
            VideoAdHandler.Instance.ShowRewardVideo(() =>
            {
                //Save File
                RegisterSlot();

                //Give Player Reward
                GetReward();
            });
        }

        /// <summary>
        /// Gets the player reward
        /// </summary>
        protected abstract void GetReward();

        /// <summary>
        /// Load the card settings
        /// </summary>
        protected virtual void Load()
        {
            // Stored refill times are tick values serialized as XML. When nothing can be read,
            // TotalSlots zeroed entries are used, and a zero tick is always in the past, so every
            // slot starts available. The array is static, so every instance shares it, and each
            // Load replaces it.
            freeSlots = SerializeToString.XmlDeserializeFromString<long[]>(SecurePlayerPrefs.GetString("FreeCardVideoAdCount", string.Empty)) ?? new long[TotalSlots];
            UpdateFreeCardsNotification(true); //Updates the notification to the Last Time Check
        }

        /// <summary>
        /// Save the card settings
        /// </summary>
        protected virtual void Save()
        {
            SecurePlayerPrefs.SetString("FreeCardVideoAdCount", SerializeToString.XmlSerializeToString(freeSlots));
            ZPlayerPrefs.Save();
        }
        #endregion

        #region Events
        /// <summary>
        /// When the button is clicked
        /// </summary>
        protected virtual void ButtonClick()
        {
            // Without a successful trusted time check, the click only requests one. TimeResult
            // then shows the ad or an error.
            if (timeResult == null || !timeResult.TimeSuccesfullChecked)
            {
                forceTimeUpdate = true;
                TimeEvents.ForceTimeCheck();
            }
            else
            {
                TryToShowVideoAd();
            }
        }

        /// <summary>
        /// Update the countdown timer and free cards count
        /// </summary>
        protected void Update()
        {
            // This is reset to zero on each successful time check.
            timeCount += Time.deltaTime;        //Required to check if the new time check is newly requested, or old (Cached)

            if (timeResult != null)
            {
                // currentTime is refreshed only once a time result exists. Until then it keeps its
                // default value.
                currentTime = TimeEvents.CurrentUTCTime;               
                if(nextAvailableSlot != -1)
				{
                    //Refresh Timer
                    long timeLeft = freeSlots[nextAvailableSlot] - currentTime.Ticks;
                    Timer.fillAmount = Mathf.Clamp(timeLeft, 0, WaitTime.GetTimeSpan().Ticks) / WaitTime.GetTimeSpan().Ticks;

                    // Once the awaited slot refills, the timer hides and the next waiting slot and
                    // the count are recomputed.
                    if (freeSlots[nextAvailableSlot] < currentTime.Ticks)
                    {
                        Timer.gameObject.SetActive(false);
                        UpdateFreeCardsNotification(true);
                    }
                    else
					{
                        Timer.gameObject.SetActive(true);
                    }
				}
				else if(Timer != null)
				{
                    Timer.gameObject.SetActive(false);
				}
            }
        }

        /// <summary>
        /// When the time is checked
        /// </summary>
        /// <param name="Result">The result</param>
        protected void TimeResult(HourCheckResult Result)
        {
            // A successful result replaces the held result and refreshes the count.
            if (Result.TimeSuccesfullChecked)
            {
                timeResult = Result;
                timeCount = 0;
                UpdateFreeCardsNotification(true);
            }
            else if (timeResult == null)
            {
                // A failed result zeroes the display only while no result is held.
                UpdateFreeCardsNotification(false);
            }

            // This flag is set only by ButtonClick, so the ad or the error message appears only in
            // answer to a click.
            if(forceTimeUpdate)
            {
                forceTimeUpdate = false;

                if(Result.TimeSuccesfullChecked)
                {
                    TryToShowVideoAd();
                }
                else
                {
                    string messageString = ScriptLocalization.Get("Messages/Video Ad Error");
                    if (string.IsNullOrEmpty(messageString))
                    {
                        messageString = "Unable to show a video ad";
                    }

                    string errorString = ScriptLocalization.Get("Messages/Error Title");
                    if (string.IsNullOrEmpty(errorString))
                    {
                        errorString = "Error";
                    }

                    MenuManager.Instance.MessageBox(messageString, errorString);
                }
            }
        }
        #endregion
    }
}
