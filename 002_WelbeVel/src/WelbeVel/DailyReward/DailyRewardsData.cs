using System;
using System.Collections.Generic;
using UnityEngine;
using WelbeVel.GemMine;

namespace WelbeVel.DailyReward
{
    /// <summary>
    /// The rewards of the daily row, one a slot in slot order; their amounts are rolled anew for
    /// each set.
    /// </summary>
    public class DailyRewardsData : ScriptableObject
    {
        public List<RewardBase> RandomRewards = new List<RewardBase>();

        /// <summary>
        /// Rolls a set of count slots, all Locked, for the days that follow day.
        /// </summary>
        public GeneratedRewardSaveData[] GenerateRewards(int day, int count)
        {
            GeneratedRewardSaveData[] rewards = new GeneratedRewardSaveData[count];
            for (int i = 0; i < count; ++i)
            {
                rewards[i] = RandomRewards[i % RandomRewards.Count].Reward.GenerateRewards();
                rewards[i].State = RewardState.Locked;
            }
            return rewards;
        }

        /// <summary>
        /// The reward that rolled the slot, found by its id.
        /// </summary>
        public RewardBase GetReward(GeneratedRewardSaveData data)
        {
            return RandomRewards.Find(reward => reward.Reward.id == data.id);
        }

        /// <summary>
        /// Marks the slot Collected and grants its reward; callBack runs when its effect is over.
        /// </summary>
        public void ClaimReward(GeneratedRewardSaveData data, Vector3 UIWorldPos, Action callBack)
        {
            data.State = RewardState.Collected;
            GetReward(data).Reward.ClaimReward(data, UIWorldPos, callBack);
        }
    }
}
