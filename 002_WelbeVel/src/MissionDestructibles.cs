using UnityEngine;

/// <summary>
/// A group of mission targets, with the count of those destroyed so far, so that a condition begun
/// later in the mission counts the earlier losses.
/// </summary>
public class MissionDestructibles : MonoBehaviour
{
	/// <summary>
	/// The targets of this group.
	/// </summary>
	public Transform[] DestructibleItems;

	/// <summary>
	/// The objective text; a localisation term in LocalisedID is shown in its place.
	/// </summary>
	public string Description;
	public string LocalisedID;

	/// <summary>
	/// How many of the items have been destroyed, enemies and allies alike.
	/// </summary>
	public uint DestroyedItems { get; protected set; }

	protected virtual void OnEnable()
	{
		EventManager.OnEnemyKilled += OnItemKilled;
		EventManager.OnAllyKilled += OnItemKilled;
	}

	protected virtual void OnDisable()
	{
		EventManager.OnEnemyKilled -= OnItemKilled;
		EventManager.OnAllyKilled -= OnItemKilled;
	}

	void OnItemKilled(Transform item)
	{
		if (System.Array.IndexOf(DestructibleItems, item) >= 0)
			DestroyedItems++;
	}
}
