/// <summary>
/// The special powers the player can hold and use in battle.
/// </summary>
public enum SpecialType
{
	Airstrike,
	Repair,
	Flamethrower,
	Missile,
	Torpedo
}
