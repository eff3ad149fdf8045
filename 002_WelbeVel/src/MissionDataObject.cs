using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The texts and rewards of a campaign mission, with one reward for each difficulty it has.
/// </summary>
[CreateAssetMenu(fileName = "Mission", menuName = "Warships/Mission", order = 1)]
public class MissionDataObject : ScriptableObject
{
	public string SubTitle;
	public string Description;

	/// <summary>
	/// By difficulty index: a mission without Hard or Veteran has fewer entries.
	/// </summary>
	public List<Mission.MissionReward> Rewards = new List<Mission.MissionReward>();

	public bool HasDifficulty(int difficulty)
	{
		return difficulty < Rewards.Count;
	}

	public void GetReward(int difficulty, out int money, out int gold)
	{
		money = Rewards[difficulty].SoftCurrencyReward;
		gold = Rewards[difficulty].HardCurrencyReward;
	}
}
