using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using WelbeVel.GamerServices.DailyReward.Model;
using WelbeVel.UI;

namespace WelbeVel.GamerServices.DailyReward.View
{
    /// <summary>
    /// One daily reward card: its day, title and amount, and a button that claims it. Only a
    /// Current card can be clicked.
    /// </summary>
    public class DailyCard : MonoBehaviour
    {
        public UIButton Button;
        public Text CardNumberText;
        public Text TitelText;
        public Text AmmountText;

        /// <summary>
        /// The menu that claiming all cards closes, after DelayedCloseMenu seconds.
        /// </summary>
        [MenuName]
        public string CloseMenu;
        public float DelayedCloseMenu = 1f;

        public int CardNumber { get; set; }
        public string Titel { get; set; }
        public int Ammount { get; set; }
        public RewardState State { get; protected set; }
        public IDailyRewardModel Model { get; set; }

        /// <summary>
        /// Raised by a click on the card's button.
        /// </summary>
        public UnityEvent OnClick
        {
            get { return Button.onClick; }
        }

        /// <summary>
        /// Shows the day, title and amount on the card.
        /// </summary>
        public void SetPageText()
        {
            CardNumberText.text = CardNumber.ToString();
            TitelText.text = Titel;
            AmmountText.text = Ammount.ToString();
        }

        /// <summary>
        /// Locked, Current (claimable) or Unlocked (claimed).
        /// </summary>
        public void SetButtonState(RewardState state)
        {
            State = state;
            Button.Interactable = state == RewardState.Current;
        }
    }
}
