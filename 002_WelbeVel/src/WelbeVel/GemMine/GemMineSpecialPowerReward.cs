using DG.Tweening;
using System;
using UnityEngine;
using WelbeVel.Audio;
using WelbeVel.Tools;

namespace WelbeVel.GemMine
{
    /// <summary>
    /// Reward implementation for rewards of type SpecialPower
    /// </summary>
    public class GemMineSpecialPowerReward : GemMineRewardBase
    {
        [SerializeField]
        protected Sprite _icon = null;

        public SpecialType SpecialType;

        [Header("Amount")]
        public MinMaxInt AmountMinMax;
        public MinMaxInt GoldMinMax;

        [Header("Gem Reward")]
        [SerializeField]
        protected string _name = "SpecialPower";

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
            Account account = Singleton<Account>.Instance;
            // Indexes by SpecialType, so the account dictionary must already hold that key or this
            // throws before anything is saved.
            account.SpecialPowerAmounts[SpecialType] += data.ItemAmount;
            account.AccountChanged();
            // Saved immediately, before the delayed effects, so the powers are kept even if the
            // screen closes early.
            account.Save();
            DOVirtual.DelayedCall(0.2f, delegate()
            {
                ClaimGoldReward(data, UIWorldPos);
            }, true).OnComplete(delegate()
            {
                DOVirtual.DelayedCall(0.2f, callBack.Invoke, true);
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
            // Int Random.Range excludes Max; set Max one above the highest wanted amount.
            data.ItemAmount = UnityEngine.Random.Range(AmountMinMax.Min, AmountMinMax.Max);
            data.GoldAmount = UnityEngine.Random.Range(GoldMinMax.Min, GoldMinMax.Max);
            data.RewardPriority = (data.ItemAmount * 100) + data.GoldAmount;
            return data;
        }
    }
}
