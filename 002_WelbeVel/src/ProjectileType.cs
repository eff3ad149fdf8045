/// <summary>
/// The projectiles that Database holds; None marks a gun that fires nothing.
/// </summary>
public enum ProjectileType
{
	None,
	FlakCannon,
	MachineGun,
	HomingMissile,
	Flamethrower
}
