/*
 * Card-based reward view. SetRewards fills one DailyCard per reward with number, title and amount
 * and hooks each card's click and the claim-all button, so dailyCards needs at least as many
 * entries as rewards. A click marks the day claimed in the model, which saves the flag and raises
 * the model's change action, and then pays out soft or hard currency or unlocks a ship. UpdateView
 * rebuilds every card state from the model and enables and animates the claim-all button only
 * while some card is claimable.
 */
using DG.Tweening;
using System;
using WelbeVel.Garage;
using WelbeVel.GamerServices.DailyReward.Model;
using WelbeVel.Serialize;
using WelbeVel.UI;

namespace WelbeVel.GamerServices.DailyReward.View
{
    public class DailyRewardUI : UnityEngine.MonoBehaviour, IDailyRewardView
    {
        public DailyCard[] dailyCards;
        public UIButton ClaimAllButton;

        RewardModel[] rewards;
        IDailyRewardModel model;

        public IDailyRewardModel Model { get { return model; } set { model = value; } }
        public event Action<int> ClaimReward;


        public void SetRewards(RewardModel[] p_rewards)
        {
            rewards = p_rewards;

            for (int i = 0; i < rewards.Length; i++)
            {
                var reward = p_rewards[i];
                //Managing back texts
                dailyCards[i].CardNumber = i + 1;
                dailyCards[i].Titel = reward.Name;
                dailyCards[i].Ammount = reward.Amount;
                dailyCards[i].SetPageText();

                // A for loop shares one variable i across iterations, so without this copy every
                // listener would see rewards.Length.
                int tempInt = i;//OnClick reference
                dailyCards[i].OnClick.AddListener(() => OnClick(tempInt, reward));
            }
            ClaimAllButton.onClick.AddListener(ClaimAllAvailable);


        }

        public void OnClick(int index, RewardModel reward)
        {
            // Claiming first saves the flag and raises the model action, so views subscribed to it
            // refresh before the payout.
            model.ClaimReward(index);

            // Reward types without a case here only record the claim.
            switch (reward.RewardType)
            {

                case RewardType.Money:
                    Singleton<Account>.Instance.SoftCurrency += reward.Amount;
                    break;

                case RewardType.Gold:
                    Singleton<Account>.Instance.HardCurrency += reward.Amount;
                    break;

                case RewardType.Ship1:
                    FreeShip1(reward.ShipName);
                    break;
            }
        }

        /// <summary>
        ///Foreach card, if there's unread reward, it sets to claimed. 
        ///If process runs on the last card, from an DOTween extension   
        ///closes the menu.
        /// </summary>
        public void ClaimAllAvailable()
        {
            var cardsLength = rewards.Length;
            for (int i = 0; i < cardsLength; i++)
            {
                var card = dailyCards[i];

                // State comes from the last UpdateView: only unclaimed days up to the current one
                // are Current, so claimed or future days are skipped.
                if (card.State == RewardState.Current)
                {

                    OnClick(i, rewards[i]);
                }
                // The close is scheduled on the last card, with its delay and menu name, whether
                // or not anything was claimed.
                if ((i + 1) == cardsLength)
                {

                    DOVirtual.DelayedCall(card.DelayedCloseMenu, () =>
                      WelbeVel.UI.MenuManager.Instance.CloseMenu(card.CloseMenu));

                }
            }
        }

        public void FreeShip1(string ShipName)
        {
            // The stats are marked unlocked, written as XML under ShipName + "_Stats" in
            // SecurePlayerPrefs, then ZPlayerPrefs.Save is called.
            ShipStats shipStats = CharacterShip.CreateDefaultShipsStats(true/*receiving is unlocked*/);
            shipStats.Unlocked = true;/*Saving it as unlocked*/

            SecurePlayerPrefs.SetString(ShipName + "_Stats", SerializeToString.XmlSerializeToString<ShipStats>(shipStats));
            ZPlayerPrefs.Save();//Save changes

            //Updating class
            GarageMenu garageMenu = ((GarageMenu)ItemSelect<GaragePlayer>.GetInstance("Shop"));
            if (garageMenu != null)//Checking in case it's a test in the garage
            {
                // Ships are matched by ShipID against ShipName; -1 means the garage list lacks it
                // and no garage item is updated.
                var index = garageMenu.Items.FindIndex(x => x.ShipID == ShipName);

                if (index != -1)
                {
                    garageMenu.ItemPurchased(index);
                    garageMenu.Items[index].ShipStatsChanged();//Updating static variables
                }

            }
        }

        public void ShowAvailable()
        {            
            UpdateView();
        }

        public void UpdateView()
        {
            // Loops over all cards, not rewards.Length; cards past the claimed array count as
            // unclaimed because RewardClaimed returns false there.
            var dailyCardsLength = dailyCards.Length;
            bool UnclaimedReward = false;/*Checking if there's any claimable reward unclaimed*/
            for (int i = 0; i < dailyCardsLength; i++)
            {
                var selected_DailyCard = dailyCards[i];
                // With CurrentDay 3 and only day index 0 claimed, card 0 is Unlocked, cards 1 and
                // 2 are Current, and cards 3 onward are Locked.
                int days = model.CurrentDay - 1;

                selected_DailyCard.Model = this.Model;
                if (model.RewardClaimed(i))
                {
                    selected_DailyCard.SetButtonState(RewardState.Unlocked);
                }
                else
                {
                    if (days >= i)
                    {
                        UnclaimedReward = true;
                        selected_DailyCard.SetButtonState(RewardState.Current);
                    }
                    else
                    {
                        selected_DailyCard.SetButtonState(RewardState.Locked);
                    }
                }
            }

            if (UnclaimedReward)
            {
                UpdateClaimButton(true);
            }
            else
            {
                UpdateClaimButton(false);
            }
        }

        public void UpdateClaimButton(bool canClaim)
        {
            ClaimAllButton.SetInteractable(canClaim);
            // Looks on the button and its ancestors first, then the button; with no animation
            // found only interactivity changes.
            var ClaimAllDOT = ClaimAllButton.GetComponentInParent<DOTweenAnimation>();
            if(ClaimAllDOT == null)
            {
                ClaimAllDOT = ClaimAllButton.GetComponent<DOTweenAnimation>();

            }
            if(ClaimAllDOT!=null)
            {
                if (canClaim)//If can claim make button animative
                {
                    // Pausing rather than rewinding leaves the animation where it stopped when
                    // nothing is claimable.
                    ClaimAllDOT.DOPlay();
                }
                else
                {
                    ClaimAllDOT.DOPause();
                }
            }
            

        }

    }
}
