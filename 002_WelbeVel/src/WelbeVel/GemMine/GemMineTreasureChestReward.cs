using UnityEngine;

namespace WelbeVel.GemMine
{
    /// <summary>
    /// Reward section used for special Gem Mine Starter Chest rewards.
    /// </summary>
    public abstract class GemMineTreasureChestReward : GemMineRewardBase
    {
    }
}
