using UnityEngine;

/// <summary>
/// A commander the player can pick: the bonuses given to the tank (each 0 to 1) and the price of a locked one.
/// </summary>
public class CommanderDataObject : ScriptableObject
{
	public string Name;
	public Sprite Avatar;
	/// <summary>The avatar shown while the commander is locked.</summary>
	public Sprite AvatarBW;
	public int Rank;
	/// <summary>Only a locked commander must be bought; the others are owned from the start.</summary>
	public bool Locked;
	public int HardCurrency;
	public int SoftCurrency;
	public float PrimaryGun;
	public float AutomaticGun;
	public float Armor;
	public float Speed;
}
