using DG.Tweening;
using System;
using UnityEngine;
using WelbeVel.Audio;
using WelbeVel.Tools;

namespace WelbeVel.GemMine
{
    /// <summary>
    /// Reward implementation for rewards of type Gem
    /// </summary>
    public class GemMineGemReward : GemMineRewardBase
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
            // The item amount is shown with the gold feedback type; the effect is capped at 20
            // spawned pieces however large the amount.
            FeedBackManager.spawnFeedback(new FeedBackInfo().setType(FeedBackInfo.FeedBackType.Gold)
                                             .setStartPosition(UIWorldPos)
                                             .setSpeed(40)
                                             .setAmount((ulong)data.ItemAmount)
                                             .setCurveLeft()
                                             .setCurveOffsetX(5)
                                             .setCurveOffsetY(3)
                                             .setSpread(0)
                                             .setTimeBetweenDeploy(0.1f)
                                             .setLimitFeedback(true)
                                             .setLimitAmount(20));
            // Gold feedback starts 0.2s after the item feedback; the final true makes the delay
            // ignore Time.timeScale, so it still runs while the game is paused.
            DOVirtual.DelayedCall(0.2f, delegate()
            {
                ClaimGoldReward(data, UIWorldPos);
            }, true).OnComplete(delegate()
            {
                // A second 0.2s unscaled delay separates the gold effect from the callback;
                // callBack must not be null or this invoke throws.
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
            // Random.Range with int bounds excludes Max, so ItemAmount runs from Min to Max-1; if
            // Min equals Max the result is Min.
            data.ItemAmount = UnityEngine.Random.Range(AmountMinMax.Min, AmountMinMax.Max);
            data.GoldAmount = UnityEngine.Random.Range(GoldMinMax.Min, GoldMinMax.Max);
            // Items outweigh gold in the ordering: 3 items and 50 gold give 350, beating 2 items
            // and 99 gold at 299.
            data.RewardPriority = (data.ItemAmount * 100) + data.GoldAmount;
            return data;
        }
    }
}
