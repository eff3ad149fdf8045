using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The texts, rewards and difficulty scaling of a special mission.
/// </summary>
[System.Serializable]
[CreateAssetMenu(fileName = "SpecialMission", menuName = "Warships/SpecialMission", order = 2)]
public class SpecialMissionDataObject : ScriptableObject
{
	/// <summary>
	/// How strong the enemies are at one difficulty, by how far the player's ship is from TargetShip.
	/// </summary>
	[System.Serializable]
	public class Difficulty
	{
		public float BaseDifficultyModifier;
		public int TargetShip;
		public float IncreasePerLowerShip;
		public float IncreasePerHigherShip;
	}

	/// <summary>
	/// An empty localisation ID shows SubTitle and Description as they are.
	/// </summary>
	public string TitleLocalisationID;
	public string SubTitle;
	public string DescriptionLocalisationID;
	public string Description;

	public int EasyMoneyReward;
	public int EasyGoldReward;
	public int MediumMoneyReward;
	public int MediumGoldReward;
	public int HardMoneyReward;
	public int HardGoldReward;

	/// <summary>
	/// One entry a difficulty, by its index.
	/// </summary>
	public List<Difficulty> DifficultyModifiers = new List<Difficulty>();
}
