using DG.Tweening;
using System;
using UnityEngine;
using WelbeVel.Tools;

namespace WelbeVel.GemMine
{
    /// <summary>
    /// Base for every gem mine reward asset: each subclass rolls amounts in GenerateRewards and
    /// later hands that same data back to ClaimReward.
    /// </summary>
    public abstract class GemMineRewardBase : ScriptableObject
    {
        /// <summary>
        /// Id copied into GeneratedRewardSaveData.id so a saved slot can be matched to its reward
        /// asset.
        /// </summary>
        [SerializeField, UniqueIdentifier]
        protected string _id = null;

        /// <summary>
        /// Check if reward can be generated
        ///  - E.g. To ensure that you don't get an IAP reward when the player has already gotten it.
        /// </summary>
        /// <returns>True if yes, otherwise false</returns>
        public abstract bool CanGenerateRewards();

        /// <summary>
        /// Triggered when a "box" is picked from the GemMine UI.
        /// </summary>
        /// <param name="data">Generated genmine reward data</param>
        /// <param name="UIWorldPos">World position of the UI</param>
        /// <param name="callback">Callback invoked when completed</param>
        public abstract void ClaimReward(GeneratedRewardSaveData data,Vector3 UIWorldPos,Action callback);

        /// <summary>
        /// Generate and return data required for specifying the GenMine slot.
        /// </summary>
        /// <returns>Returns, GemMine slot data</returns>
        public abstract GeneratedRewardSaveData GenerateRewards();
        
        /// <summary>
        /// Unique id of the reward
        /// </summary>
		public virtual string id { get { return _id; } }

        /// <summary>
        /// Illustration of the reward
        /// </summary>
        public virtual Sprite Icon { get { return null; } }

        /// <summary>
        /// Name of the reward
        /// </summary>
		public virtual string Name { get { return string.Empty; } }

        /// <summary>
        /// Text representation of item amounts obtained
        /// </summary>
        /// <param name="data">Generated genmine reward data</param>
        /// <returns>String</returns>
        public virtual string GetItemAmount(GeneratedRewardSaveData data)
        {
            // Shows the raw ItemAmount; subclasses override this when the amount needs other
            // formatting.
            return data.ItemAmount.ToString();
        }

        /// <summary>
        /// Gets the reward's icon sprite
        /// </summary>
        /// <param name="data">Generated genmine reward data</param>
        /// <returns>returns sprite (illustration) representing the reward</returns>
        public virtual Sprite GetIcon(GeneratedRewardSaveData data)
        {
            return this.Icon;
        }

        /// <summary>
        /// Gets the reward's name used as a text representation when claiming the individual reward.
        /// </summary>
        /// <param name="data">Generated genmine reward data</param>
        /// <returns>returns string, indicating the rewards name</returns>
        public virtual string GetName(GeneratedRewardSaveData data)
        {
            return this.Name;
        }

        /// <summary>
        /// Shared gold feedback using GoldAmount, capped at 20 spawned pieces; it does not itself
        /// add gold to any balance in the shown code.
        /// </summary>
        protected virtual void ClaimGoldReward(GeneratedRewardSaveData data, Vector3 UIWorldPos)
        {
            FeedBackManager.spawnFeedback(new FeedBackInfo().setType(FeedBackInfo.FeedBackType.Gold)
                                             .setStartPosition(UIWorldPos)
                                             .setSpeed(40)
                                             .setAmount((ulong)data.GoldAmount)
                                             .setCurveLeft()
                                             .setCurveOffsetX(5)
                                             .setCurveOffsetY(3)
                                             .setSpread(0)
                                             .setTimeBetweenDeploy(0.1f)
                                             .setLimitFeedback(true)
                                             .setLimitAmount(20));
        }
    }
}
