using System;
using UnityEngine;
using WelbeVel.GemMine;

namespace WelbeVel.DailyReward
{
    /// <summary>
    /// A reward of the daily row: a gem mine reward, which rolls and grants it, and the scale its
    /// icon is shown at.
    /// </summary>
    [Serializable]
    public class RewardBase
    {
        public GemMineRewardBase Reward;

        /// <summary>
        /// Scale of the icon on the slot.
        /// </summary>
        public float ImageScale = 1;

        /// <summary>
        /// The slot's icon, name and amount text, as the gem mine reward gives them.
        /// </summary>
        public Sprite GetIcon(GeneratedRewardSaveData data)
        {
            return Reward.GetIcon(data);
        }

        public string GetItemAmount(GeneratedRewardSaveData data)
        {
            return Reward.GetItemAmount(data);
        }

        public string GetName(GeneratedRewardSaveData data)
        {
            return Reward.GetName(data);
        }
    }
}
