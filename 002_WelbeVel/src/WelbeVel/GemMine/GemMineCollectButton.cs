/*
 * Drives one gem mine box's visuals and clicks. Setstate turns the box's texts and images on or
 * off for Locked, UnLocked or Collected and records the state in CurrentState. OnButtonClick
 * forwards a click to OnClick only while that state is UnLocked, and plays a glow fade first. The
 * Set methods fill in the box's texts and icon, and each skips an unassigned reference. The
 * UIButton listener is added in OnEnable and removed in OnDisable, so clicks arrive only while the
 * component is enabled.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.UI;

namespace WelbeVel.GemMine
{
    public class GemMineCollectButton : MonoBehaviour
    {
        [Header("Text")]
        public Text CollectText;
        public Text CollectedText;
        public Text GemAmountText;
        public Text ItemNameText;
        public Text ItemAmountText;
        public Text GoldAmountText;

        [Header("Image")]
        public Image BlackAndWhiteOverlay;
        public Image LockImage;
        public Image GemIcon;
        public Image Icon;
        public Image Glow;

        [Header("Button")]
        public UIButton Button;

        [Header("Animtion")]
        public Animator Animator;

        /// <summary>
        /// OnButtonClick invokes this only in the UnLocked state. If nothing is subscribed, the
        /// click does nothing at all, not even the glow.
        /// </summary>
        public System.Action OnClick;

        protected Tween _animTween;
        protected Tween _glowTween;

        public float UnlockDelay
        {
            get;
            set;
        }
        /// <summary>
        /// Setstate assigns this after switching the visuals, even for a value outside the three
        /// handled cases, which leaves the visuals unchanged.
        /// </summary>
        public RewardState CurrentState { get; protected set; }
        public int ButtonIndex { get; set; }

        /// <summary>
        /// Glow is hidden on every enable, even when the current state had shown it, until Setstate
        /// or PlayGlowEffect turns it on again.
        /// </summary>
        protected virtual void OnEnable()
        {
            if (Glow != null)
            {
                Glow.gameObject.SetActive(false);
            }
            if (Button != null)
            {
                Button.onClick.AddListener(OnButtonClick);
            }
        }
        protected virtual void OnDisable()
        {
            if (Button != null)
            {
                Button.onClick.RemoveListener(OnButtonClick);
            }
        }

        public void Setstate(RewardState state)
        {
            switch (state)
            {
                // Only Locked shows the lock, the black and white overlay, the gem icon and
                // CollectText.
                case RewardState.Locked:
                    stateLocked();
                    break;
                case RewardState.UnLocked:
                    stateUnlocked();
                    break;
                case RewardState.Collected:
                    stateCollected();
                    break;
                default:
                    break;
            }
            CurrentState = state;
        }

        void stateLocked()
        {
            // Each target passes through a null check, so an unassigned one is skipped.
            setGameobjectState(CollectedText, false);
            setGameobjectState(ItemNameText, false);
            setGameobjectState(Glow, false);
            setGameobjectState(CollectText, true);
            setGameobjectState(Icon, true);
            setGameobjectState(LockImage, true);
            setGameobjectState(BlackAndWhiteOverlay, true);
            setGameobjectState(GemIcon, true);
        }

        /// <summary>
        /// Same as Collected, except that ItemNameText is shown in place of CollectedText.
        /// </summary>
        void stateUnlocked()
        {
            setGameobjectState(CollectedText, false);
            setGameobjectState(ItemNameText, true);
            setGameobjectState(Glow, true);
            setGameobjectState(CollectText, false);
            setGameobjectState(Icon, true);
            setGameobjectState(LockImage, false);
            setGameobjectState(BlackAndWhiteOverlay, false);
            setGameobjectState(GemIcon, false);
        }

        void stateCollected()
        {
            setGameobjectState(CollectedText, true);
            setGameobjectState(ItemNameText, false);
            setGameobjectState(Glow, true);
            setGameobjectState(CollectText, false);
            setGameobjectState(Icon, true);
            setGameobjectState(LockImage, false);
            setGameobjectState(BlackAndWhiteOverlay, false);
            setGameobjectState(GemIcon, false);
        }

        void setGameobjectState(Component obj, bool state)
        {
            if (obj != null)
            {
                obj.gameObject.SetActive(state);
            }
        }

        /// <summary>
        /// Fades Glow's alpha from 0 to 0.7 in 0.1 s, then back to 0 in 0.75 s, then deactivates
        /// it. Afterwards Glow stays off even in states that had shown it. SetUpdate(true) runs the
        /// fade on unscaled time, so it plays while the time scale is 0.
        /// </summary>
        public void PlayGlowEffect()
        {
            if (Glow == null)
            {
                return;
            }
            // Killing the running tween first means a quick second click restarts the fade from
            // alpha 0 rather than running two fades against each other.
            if (_glowTween != null)
            {
                _glowTween.Kill();
            }
            Glow.gameObject.SetActive(true);
            Glow.color = new Color(1, 1, 1, 0);
            _glowTween = Glow.DOFade(0.7f, 0.1f).SetUpdate(true).OnComplete(delegate()
            {
                // Reassigning _glowTween to the second fade lets a later call kill whichever phase
                // is running.
                _glowTween = Glow.DOFade(0f, 0.75f).OnComplete(delegate()
                {
                    Glow.gameObject.SetActive(false);
                }).SetUpdate(true);
            });
        }

        public void SetGemAmount(int value)
        {
            if (GemAmountText != null)
            {
                GemAmountText.text = value.ToString();
            }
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

        public void SetIcon(Sprite icon)
        {
            if (Icon != null)
            {
                Icon.sprite = icon;
            }
            else
            {
                Debug.Log("<color=yellow>Logo == null ?= true</color>");
            }
        }

        public void SetGoldAmount(int value)
        {
            if (GoldAmountText != null)
            {
                // A gold value of 25 shows as "+25".
                GoldAmountText.text = "+" + value.ToString();
            }
        }

        protected void OnButtonClick()
        {
            // Clicks on Locked or Collected boxes are ignored. Together with GemMineBuilding
            // setting Collected on click, this lets each box be claimed only once.
            if (CurrentState == RewardState.UnLocked)
            {
                if (OnClick != null)
                {
                    PlayGlowEffect();
                    OnClick.Invoke();
                }
            }
        }
    }
}
