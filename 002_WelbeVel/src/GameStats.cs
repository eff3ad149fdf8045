using UnityEngine;

/// <summary>
/// Counts what one battle earns and costs, for the results screens: cash for the units destroyed,
/// the cash and gold picked up, and the cost of repairing the damage the player's ship took.
/// </summary>
public class GameStats : MonoBehaviour
{
	public static GameStats Instance;

	/// <summary>
	/// Cash earned for each enemy destroyed.
	/// </summary>
	public int KillReward = 100;
	/// <summary>
	/// Cash that repairing a sunk ship costs; less damage costs its share.
	/// </summary>
	public int FullRepairCost = 1000;

	/// <summary>
	/// Cash earned for the units destroyed so far.
	/// </summary>
	public int UnitsDestroyed { get; private set; }
	public float TotalPickedUpCash { get; private set; }
	public float TotalPickedUpGold { get; private set; }

	/// <summary>
	/// Cash to repair the ship to full health as it stands now.
	/// </summary>
	public int DamageCost
	{
		get { return Mathf.RoundToInt((1f - healthLeft) * FullRepairCost); }
	}

	private float healthLeft = 1f;

	private void OnEnable()
	{
		Instance = this;
		EventManager.OnEnemyKilled += EventManager_OnEnemyKilled;
		EventManager.OnPickup += EventManager_OnPickup;
		EventManager.OnPlayerHealthChanged += EventManager_OnPlayerHealthChanged;
		EventManager.OnPlayerKilled += EventManager_OnPlayerKilled;
	}

	private void OnDisable()
	{
		EventManager.OnEnemyKilled -= EventManager_OnEnemyKilled;
		EventManager.OnPickup -= EventManager_OnPickup;
		EventManager.OnPlayerHealthChanged -= EventManager_OnPlayerHealthChanged;
		EventManager.OnPlayerKilled -= EventManager_OnPlayerKilled;
	}

	private void EventManager_OnEnemyKilled(Transform item)
	{
		UnitsDestroyed += KillReward;
	}

	private void EventManager_OnPickup(PickupType type, float amount)
	{
		if (type == PickupType.Cash)
		{
			TotalPickedUpCash += amount;
		}
		else if (type == PickupType.Gold)
		{
			TotalPickedUpGold += amount;
		}
	}

	// The amount is the share of health left, 1 at full health.
	private void EventManager_OnPlayerHealthChanged(float amount)
	{
		healthLeft = amount;
	}

	private void EventManager_OnPlayerKilled()
	{
		healthLeft = 0f;
	}
}
