/// <summary>
/// The kinds of enemy tank that endless mode spawns; the values are set up with the enemy data.
/// </summary>
public enum TankType
{
}
