/*
 * Turns an airstrike special into a spawned aircraft aimed at a target. Event subscriptions made
 * in OnEnable keep the current target and the player up to date. When an airstrike is used,
 * FireAirstrike picks a target, falling back to FindClosedTarget around the player. It then checks
 * liveness and cooldown, and either spawns the aircraft prefab behind the camera or returns the
 * spent charge to the account.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

public class AirstrikeSpawner : MonoBehaviour
{

	public GameObject AircraftPrefab;

	private Transform currentTarget;

	private float fireCooldown = 3;
	private float primaryFireCooldown = 1;
	private float previousFireTime;
	private bool primaryFireAirstrike = false;
	public GameObject [] enableOnPrimaryFire;
	protected Transform player;

	private void OnEnable ()
	{
		EventManager.OnSpecialUsed += EventManager_OnSpecialUsed;
		EventManager.OnTargetChanged += EventManager_OnTargetChanged;
		EventManager.OnRegisterPlayer += RegisterPlayer;

		// The cooldown clock starts at enable time, so even the first airstrike waits out a full
		// cooldown.
		previousFireTime = Time.time;
	}


	protected virtual void RegisterPlayer (Transform trans)
	{
		player = trans;
	}
	private void OnDisable ()
	{
		EventManager.OnSpecialUsed -= EventManager_OnSpecialUsed;
		EventManager.OnTargetChanged -= EventManager_OnTargetChanged;
		EventManager.OnRegisterPlayer -= RegisterPlayer;

		primaryFireAirstrike = false;
	}

	private void EventManager_OnSpecialUsed (SpecialType type, int amount)
	{
		// Only a use of exactly one airstrike triggers a launch.
		if (type == SpecialType.Airstrike && amount == 1)
			FireAirstrike ();
	}

	private void EventManager_OnTargetChanged (Transform target)
	{
		currentTarget = target;
	}

	private void FireAirstrike ()
	{
		if (currentTarget == null)
		{
			currentTarget = FindClosedTarget (player);
		}

		// Blocked when there is no target, the target is dead, or the cooldown is running: with
		// fireCooldown 3 and a last launch at 10 s, a request at 12.5 s fails because 13 > 12.5.
		if (currentTarget == null || TargetDead (currentTarget) || previousFireTime + (primaryFireAirstrike ? primaryFireCooldown : fireCooldown) > Time.time)
		{
			if(!primaryFireAirstrike)
			{
				// Gives back the charge that was already spent on the blocked attempt.
				WelbeVel.Singleton<Account>.Instance.SpecialPowerAmounts[SpecialType.Airstrike]++;
			}

			return;
		}

		if (currentTarget != null)
		{
			previousFireTime = Time.time;

			Transform camTransform = Camera.main.transform;

			Vector3 staringPos;
			// Starts 10 units behind the camera with a random sideways offset of up to 200 either
			// way. Height is replaced below by camera height plus 20, and yaw follows the camera.
			staringPos = camTransform.position + (-10) * camTransform.forward + Random.Range (-200f, 200f) * camTransform.right;

			Quaternion rotation = Quaternion.Euler (0, camTransform.eulerAngles.y, 0);

			GameObject obj = Object.Instantiate (AircraftPrefab, new Vector3 (staringPos.x, camTransform.position.y + 20, staringPos.z), rotation);

			// The aircraft's behavior tree reads its target from the variable named Target.
			obj.GetComponent<BehaviorTree> ().GetVariable ("Target").SetValue (currentTarget);
		}
	}

	/// <summary>
	/// Returns true for a null transform, or one with no Health on itself or its parents, so such
	/// targets count as dead.
	/// </summary>
	public static bool TargetDead (Transform trans)
	{
		if (trans != null)
		{
			Health health = trans.GetComponent<Health> ();
			if (health == null)
			{
				health = trans.GetComponentInParent<Health> ();
			}
			if (health != null)
			{
				return !health.IsAlive ();
			}
		}

		return true;
	}

	/// <summary>
	/// Among living non-player Health objects within radius, returns the one whose (player minus
	/// target) vector has the smallest dot with camera forward. This favors targets furthest ahead
	/// along the view. Returns null if none qualify; player must not be null.
	/// </summary>
	public static Transform FindClosedTarget (Transform player, float radius = 50)
	{
		Transform closestTarget = null;

		Collider[] overlapSphere = Physics.OverlapSphere (player.position, radius);
		float closestDot = float.MaxValue;
		
		foreach (var item in overlapSphere)
		{
			Health health = item.GetComponentInParent<Health> ();
			if (health == null || !health.IsAlive () || health is PlayerHealth)
			{
				continue;
			}

			Vector3 vectorToTarget = player.position - item.transform.position;

			Vector3 camFwd = Camera.main.transform.rotation * Vector3.forward;
			float dot = Vector3.Dot (vectorToTarget, camFwd);
			if (dot < closestDot)
			{
				closestDot = dot;
				closestTarget = health.transform;
			}
		}

		return closestTarget;
	}
}
