using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks the target of the player's special turret: the nearest living enemy within Range, from
/// the enemies registered with EventManager.
/// </summary>
public class PlayerTurretAI : MonoBehaviour
{
	public float Range = 250f;

	private readonly List<Health> enemies = new List<Health>();

	private void OnEnable()
	{
		EventManager.OnRegisterEnemy += EventManager_OnRegisterEnemy;
		// A turret mounted after the enemies registered finds them itself.
		foreach (Enemy enemy in FindObjectsOfType<Enemy>())
		{
			EventManager_OnRegisterEnemy(enemy.transform);
		}
	}

	private void OnDisable()
	{
		EventManager.OnRegisterEnemy -= EventManager_OnRegisterEnemy;
	}

	private void EventManager_OnRegisterEnemy(Transform enemy)
	{
		Health health = enemy.GetComponent<Health>();
		if (health != null && !enemies.Contains(health))
		{
			enemies.Add(health);
		}
	}

	/// <summary>
	/// Null when no living enemy is in range.
	/// </summary>
	public Transform GetTarget()
	{
		enemies.RemoveAll(e => e == null);
		Transform target = null;
		float nearest = Range * Range;
		foreach (Health enemy in enemies)
		{
			float distance = (enemy.transform.position - transform.position).sqrMagnitude;
			if (enemy.IsAlive() && distance < nearest)
			{
				nearest = distance;
				target = enemy.transform;
			}
		}
		return target;
	}
}
