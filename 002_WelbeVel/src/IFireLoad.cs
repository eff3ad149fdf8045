using UnityEngine;

/// <summary>
/// What an aircraft carries and fires at a target, such as a bomb load.
/// </summary>
public interface IFireLoad
{
	/// <summary>
	/// True while a volley is under way.
	/// </summary>
	bool IsFiring { get; }

	/// <summary>
	/// Fires at the target, unless already firing or reloading.
	/// </summary>
	void Use(Transform target);
}
