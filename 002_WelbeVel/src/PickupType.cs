/// <summary>
/// What a pickup dropped in battle gives.
/// </summary>
public enum PickupType
{
	Cash,
	Gold,
	Repair,
	Speed,
	DamageIncrease,
	Airstrike,
	Flamethrower,
	Missile,
	Torpedo
}
