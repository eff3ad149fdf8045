using UnityEngine;
using System;
using System.Collections.Generic;
using I2.Loc;
using WelbeVel;
using WelbeVel.GemMine;
using WelbeVel.Hub;
using Random = UnityEngine.Random;

/// <summary>
/// The gem mine: a box a gem target, each holding a reward rolled from Rewards. The boxes are
/// claimed in order, each once its gems are collected.
/// </summary>
public class GemMineBuilding : MonoBehaviour
{
    /// <summary>
    /// The rewards a box can roll.
    /// </summary>
    public List<GemMineRewardBase> Rewards = new List<GemMineRewardBase>();

    /// <summary>
    /// The boxes, in the order of their gem targets.
    /// </summary>
    public GemMineCollectButton[] CollectButtons;

    protected GeneratedRewardSaveData[] _generatedRewards;

    protected virtual void Awake()
    {
        List<GemMineRewardBase> rewards = Rewards.FindAll(reward => reward.CanGenerateRewards());
        _generatedRewards = new GeneratedRewardSaveData[CollectButtons.Length];
        for (int i = 0; i < CollectButtons.Length; ++i)
        {
            _generatedRewards[i] = rewards[Random.Range(0, rewards.Count)].GenerateRewards();
            CollectButtons[i].ButtonIndex = i;
            int index = i;
            CollectButtons[i].OnClick += () =>
            {
                OnCollectButtonClick(index);
            };
        }
    }

    protected virtual void OnEnable()
    {
        GemMineCollectedGems.OnCollectedGemsUpdate += UpdateUI;
        UpdateUI();
    }

    protected virtual void OnDisable()
    {
        GemMineCollectedGems.OnCollectedGemsUpdate -= UpdateUI;
    }

    /// <summary>
    /// Shows each box's gems and reward; the boxes before the collected count are Collected, the
    /// next one is UnLocked once its gems are reached.
    /// </summary>
    protected virtual void UpdateUI()
    {
        int collectedRewards = GemMineCollectedGems.CollectedRewards;
        for (int i = 0; i < CollectButtons.Length; ++i)
        {
            GeneratedRewardSaveData data = _generatedRewards[i];
            GemMineRewardBase reward = GetReward(data);
            GemMineCollectButton collectButton = CollectButtons[i];
            collectButton.SetGemAmount(GemMineCollectedGems.GetRequiredGems(i));
            collectButton.SetIcon(reward.GetIcon(data));
            collectButton.SetName(reward.GetName(data));
            collectButton.SetItemAmountText(reward.GetItemAmount(data));
            collectButton.SetGoldAmount(data.GoldAmount);
            if (i < collectedRewards)
            {
                collectButton.Setstate(RewardState.Collected);
            }
            else
            {
                collectButton.Setstate(i == collectedRewards && GemMineCollectedGems.CanUnlock(i) ? RewardState.UnLocked : RewardState.Locked);
            }
        }
    }

    /// <summary>
    /// The reward that rolled the box, found by its id.
    /// </summary>
    protected GemMineRewardBase GetReward(GeneratedRewardSaveData data)
    {
        return Rewards.Find(reward => reward.id == data.id);
    }

    protected void OnCollectButtonClick(int index)
    {
        GeneratedRewardSaveData data = _generatedRewards[index];
        GemMineCollectButton collectButton = CollectButtons[index];
        GemMineCollectedGems.AddCollectedReward(1);
        collectButton.Setstate(RewardState.Collected);
        GetReward(data).ClaimReward(data, collectButton.transform.position, UpdateUI);
    }
}
