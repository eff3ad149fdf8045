/// <summary>
/// The special turrets a ship can mount.
/// </summary>
public enum TurretType
{
	MachineGun_1,
	MachineGun_2,
	GrenadeLauncher_1,
	GrenadeLauncher_2,
	HomingRocket_1,
	HomingRocket_2
}
