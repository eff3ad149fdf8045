/*
 * Serializable result of one rolled box: reward id, amounts, priority and state.
 */
using System;

namespace WelbeVel.GemMine
{
    [Serializable]
    public class GeneratedRewardSaveData
    {
        public string id;
        public int ItemAmount;
        public int GoldAmount;
        public float RewardPriority;
        public RewardState State;
    }
}
