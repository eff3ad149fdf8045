using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using WelbeVel.Garage;
using WelbeVel.Tools;

namespace WelbeVel.GemMine
{
    /// <summary>
    /// Reward implementation for rewards of type IAP
    /// </summary>
    public class GemMineIAPReward : GemMineRewardBase
    {
        [SerializeField]
        protected Sprite _icon = null;
        [Header("Amount")]
        public MinMaxInt AmountMinMax;
        public MinMaxInt GoldMinMax;

        [Header("Gem Reward")]
        [SerializeField]
        protected string _name = "Gold";
                
        /// <summary>
        /// Name of the reward
        /// </summary>
		public override string Name { get { return _name; } }

        /// <summary>
        /// Illustration of the reward
        /// </summary>
        public override Sprite Icon { get { return _icon; } }

        /// <summary>
        /// Check if reward can be generated
        ///  - E.g. To ensure that you don't get an IAP reward when the player has already gotten it.
        /// </summary>
        /// <returns>True if yes, otherwise false</returns>
        public override bool CanGenerateRewards()
        {
            return true;
        }

        /// <summary>
        /// Triggered when a "box" is picked.
        /// </summary>
        /// <param name="data">Generated genmine reward data</param>
        /// <param name="UIWorldPos">World position of the UI</param>
        /// <param name="callBack">Callback invoked when completed</param>
        public override void ClaimReward(GeneratedRewardSaveData data, Vector3 UIWorldPos, Action callBack)
        {
            // Unlocks the ship under the fixed "Ger_Panther" key whatever ItemAmount holds, so
            // claiming twice writes the same unlocked stats again.
            ShipStats _shipStats = CharacterShip.CreateDefaultShipsStats(true);
            _shipStats.Unlocked = true;
            SecurePlayerPrefs.SetString("Ger_Panther_Stats", Serialize.SerializeToString.XmlSerializeToString(_shipStats));
            // Persist before touching the garage so the unlock survives even if the shop instance
            // is absent.
            ZPlayerPrefs.Save();
            GarageMenu garageMenu = ItemSelect<GaragePlayer>.GetInstance("Shop") as GarageMenu;
            if (garageMenu != null)
            {
                // The shop copy is updated only when a "Shop" GarageMenu exists and lists the
                // ship; otherwise only the saved prefs change.
                int index = garageMenu.Items.FindIndex((GaragePlayer x) => { return x.ShipID == "Ger_Panther"; });
                if (index != -1)
                {
                    garageMenu.ItemPurchased(index);
                    garageMenu.Items[index].ShipStatsChanged();
                }
            }
            // Both waits here are 2.5s and unscaled, so the callback fires about 5s after the
            // claim.
            DOVirtual.DelayedCall(2.5f, delegate ()
            {
                ClaimGoldReward(data, UIWorldPos);
            },true).OnComplete(delegate()
            {
                DOVirtual.DelayedCall(2.5f, callBack.Invoke,true);
            });
        }

        /// <summary>
        /// Generate and return data required for specifying the GenMine slot.
        /// </summary>
        /// <returns>Returns, GemMine slot data</returns>
        public override GeneratedRewardSaveData GenerateRewards()
        {
            GeneratedRewardSaveData data = new GeneratedRewardSaveData();
            data.id = id;
            // Max is exclusive for int Random.Range, so the top value is never rolled.
            data.ItemAmount = UnityEngine.Random.Range(AmountMinMax.Min,AmountMinMax.Max);
            data.GoldAmount = UnityEngine.Random.Range(GoldMinMax.Min,GoldMinMax.Max);
            data.RewardPriority = (data.ItemAmount * 100) + data.GoldAmount;
            return data;
        }
    }
}
