/// <summary>
/// What a ship upgrade improves.
/// </summary>
public enum UpgradeSlotType
{
	Speed,
	Armor,
	PrimairyGun,
	SecondaryGun
}
