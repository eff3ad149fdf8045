using UnityEngine;

/// <summary>
/// An enemy that endless mode spawns. EndlessManager sets it up for its wave: the later the wave,
/// the stronger the enemy.
/// </summary>
public class EndlessAI : MonoBehaviour
{
	/// <summary>
	/// Sets the enemy up as that type of tank, its health multiplied by statsModifier.
	/// </summary>
	public void SetEnemy(TankType type, float statsModifier, bool upgraded)
	{
		Health health = GetComponent<Health>();
		health.SetStartHealth(health.StartHealth * statsModifier);
	}
}
