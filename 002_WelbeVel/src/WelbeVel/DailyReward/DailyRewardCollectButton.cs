/*
 * Drives the visuals and click handling of one daily-reward slot. Setstate swaps between three
 * static child objects for Locked, UnLocked and Collected, starts the matching Animator clip, and
 * toggles the claim button and cross. Clicks from any of the Buttons reach the OnClick callback
 * only while the slot is UnLocked. DOTween delays and fades use SetUpdate(true), so they run on
 * unscaled time even when Time.timeScale is zero. OnDisable resets the state to None, so the first
 * Setstate after re-enabling always reapplies the visuals.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using WelbeVel.UI;
using System;
using WelbeVel.TimeTools;

namespace WelbeVel.DailyReward
{
    public class DailyRewardCollectButton : MonoBehaviour
    {        
        [Header("No Animation")]
        public GameObject close;
        public GameObject open;
        public GameObject done;

        [Header("Text")]
        public Text CollectedText;
        public Text ItemNameText;
        public Text ItemAmountText;
        public Text DayText;

        [Header("Image")]
        public Image BlackAndWhiteOverlay;
        public Image LockImage;
        public Image Glow;
        public Image[] Icons;
        public Image Cross;

        [Header("Button")]
        public UIButton[] Buttons;
        public GameObject ClaimButton;
        
        [Header("Animtion")]
        public Animator Animator;
        
        /// <summary>
        /// Assigned by the owning list and invoked from OnButtonClick after the glow and the Claim
        /// trigger.
        /// </summary>
        public Action OnClick;
        /// <summary>
        /// Seconds to wait after entering UnLocked before the Unlock clip plays.
        /// </summary>
        public float UnlockDelay { get; set; }        
        public RewardState CurrentState
        {
            get { return _currentState; }
        }

        /// <summary>
        /// Slot position; it scales the Animator's AnimOffset so neighbouring buttons animate out
        /// of step.
        /// </summary>
        public int ButtonIndex
        {
            get;
            set;
        }

        public RewardState _currentState = RewardState.None;
        protected Tween _animTween;
        protected Tween _glowTween;

        /// <summary>
        /// Close, Open and Done do nothing unless all three state objects are assigned.
        /// </summary>
        bool Check()
        {
            if(close == null || open == null || done == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// None, or any value not listed, leaves the static objects as they are.
        /// </summary>
        void Change(RewardState state)
        {
            switch (state)
            {
                case RewardState.Locked:
                    Close();
                    break;
                case RewardState.UnLocked:
                    Open();
                    break;
                case RewardState.Collected:
                    Done();
                    break;
            }
        }

        void Close()
        {
            if(!Check())
            {
                return;
            }

            close.SetActive(true);
            open.SetActive(false);
            done.SetActive(false);
        }

        void Open()
        {
            if (!Check())
            {
                return;
            }

            close.SetActive(false);
            open.SetActive(true);
            done.SetActive(false);
        }

        void Done()
        {
            if (!Check())
            {
                return;
            }

            close.SetActive(false);
            open.SetActive(false);
            done.SetActive(true);
        }

        /// <summary>
        /// Listeners are added on each enable and removed in OnDisable, so a disable/enable cycle
        /// does not stack handlers.
        /// </summary>
        protected virtual void OnEnable()
        {
            if (Glow != null)
            {
                Glow.gameObject.SetActive(false);
            }

            for (int i = 0; i < Buttons.Length; ++i)
            {
                var button = Buttons[i];
                if (button != null)
                {
                    button.onClick.AddListener(OnButtonClick);
                }
            }
        }

        protected virtual void OnDisable()
        {
            for (int i = 0; i < Buttons.Length; ++i)
            {
                var button = Buttons[i];
                if (button != null)
                {
                    button.onClick.RemoveListener(OnButtonClick);
                }
            }
            if (_animTween != null)
            {
                _animTween.Kill();
            }
            _currentState = RewardState.None;
        }
        
        /// <summary>
        /// Repeating the current state returns early, so animations restart only on a real change.
        /// Killing the old tween stops a pending Unlock from firing after the slot has moved on.
        /// </summary>
        public void Setstate(RewardState state)
        {
            if(_currentState == state)
            {
                return;
            }

            Change(state);
            
            if (_animTween != null)
            {
                _animTween.Kill();
            }

            Animator.StopPlayback();
            switch (state)
            {
                case RewardState.Locked:
                    {
                        Animator.Play("LockedButtonAnim", -1, 0f);
                        break;
                    }
                case RewardState.UnLocked:
                    {
                        // Starts from the locked clip, then switches to Unlock after UnlockDelay
                        // seconds.
                        Animator.Play("LockedButtonAnim", -1, 0f);
                        _animTween = DOVirtual.DelayedCall(UnlockDelay, () => Animator.Play("Unlock", -1, 0f)).SetUpdate(true);
                        break;
                    }
                case RewardState.Collected:
                    {
                        Animator.Play("CollectedButtonAnim", -1, 0f);
                        break;
                    }
            }
            // ButtonIndex 3, for example, gives an offset of 0.6.
            Animator.SetFloat("AnimOffset", (ButtonIndex * 0.2f));

            if(ClaimButton != null)
            {
                ClaimButton.SetActive(state == RewardState.UnLocked);
            }

            if(Cross != null)
            {
                Cross.gameObject.SetActive(state == RewardState.Collected);
            }
            _currentState = state;
        }

        /// <summary>
        /// Alpha rises from 0 to 0.7 over 0.1 s, then falls back to 0 over 0.75 s before the image
        /// is hidden. The second tween replaces _glowTween, so a new call kills whichever stage is
        /// running.
        /// </summary>
        public void PlayGlowEffect()
        {
            if (Glow == null)
            {
                return;
            }

            if (_glowTween != null)
            {
                _glowTween.Kill();
            }

            Glow.gameObject.SetActive(true);
            Glow.color = new Color(1, 1, 1, 0);
            _glowTween = Glow.DOFade(0.7f, 0.1f).SetUpdate(true).OnComplete(() =>
            {
                _glowTween = Glow.DOFade(0, 0.75f).OnComplete(() =>
                {
                    Glow.gameObject.SetActive(false);
                })
                .SetUpdate(true);
            });
        }

        public void SetItemAmountText(string value)
        {
            if (ItemAmountText != null)
            {
                ItemAmountText.text = value;
            }
        }

        public void SetName(string value)
        {
            if (ItemNameText != null)
            {
                ItemNameText.text = value;
            }
        }

        public void SetIcon(Sprite icon, float scale = 1)
        {
            foreach (Image image in Icons)
            {
                if (image != null)
                {
                    Debug.Log("logo name: " + icon.name);
                    image.sprite = icon;
                }
            }
        }

        /// <summary>
        /// Shows the localized "Day Button" term, a space and the number, so a value of 4 ends in "
        /// 4".
        /// </summary>
        public void SetDay(int value)
        {
            if (DayText != null)
            {
                DayText.text = I2.Loc.ScriptLocalization.Get("Daily Rewards/Day Button") + " " + value.ToString();
            }
        }

        /// <summary>
        /// Needs both the UnLocked state and a subscriber; otherwise the click is ignored with no
        /// glow or trigger.
        /// </summary>
        protected void OnButtonClick()
        {
            if (CurrentState == RewardState.UnLocked)
            {
                if (null != OnClick)
                {
                    PlayGlowEffect();
                    Animator.SetTrigger("Claim");
                    OnClick();
                }
            }
        }
    }
}
