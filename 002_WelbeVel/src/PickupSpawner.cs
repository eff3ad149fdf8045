using UnityEngine;

/// <summary>
/// Drops a pickup where an enemy goes down (EventManager.DropPickup), one of Pickups at random.
/// </summary>
public class PickupSpawner : MonoBehaviour
{
	public Pickup[] Pickups = new Pickup[0];

	void OnEnable()
	{
		EventManager.OnDropPickup += DropPickup;
	}

	void OnDisable()
	{
		EventManager.OnDropPickup -= DropPickup;
	}

	void DropPickup(Vector3 position)
	{
		Pickup pickup = Pickups[Random.Range(0, Pickups.Length)];
		Instantiate(pickup, position, Quaternion.identity).SetPickup(pickup.Value);
	}
}
