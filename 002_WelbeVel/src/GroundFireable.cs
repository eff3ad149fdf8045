/*
 * Adds automatic targeting to a Fireable weapon. Start builds a child object on the PlayerTriggers
 * layer that holds a trigger sphere with the weapon's range and an EnemyDetection component. That
 * component's FireOnEnemy event calls AutomaticFireOnTarget, which fires at the reported target
 * and yaws every gun toward it. OnEnable and OnDisable add and remove that listener across later
 * enable cycles, and projectiles come from the EventManager rather than from Instantiate.
 */
using UnityEngine;

public class GroundFireable : Fireable
{
	protected override void Start()
	{
		base.Start();
        // A separate child keeps the detection trigger on its own layer and sized to the range,
        // without touching this object's colliders.
        GameObject detectionCollider = new GameObject();
        detectionCollider.transform.parent = transform;
        detectionCollider.transform.localPosition = Vector3.zero;
        detectionCollider.transform.localEulerAngles = Vector3.zero;
        detectionCollider.layer = LayerMask.NameToLayer("PlayerTriggers");
        // SlotType in the name keeps detectors of different slots apart in the hierarchy.
        detectionCollider.name = "EnemyDetection" + SlotType;

        SphereCollider sphereCollider = detectionCollider.AddComponent<SphereCollider>();
        sphereCollider.radius = range;
        sphereCollider.isTrigger = true;
        EnemyDetection detection = detectionCollider.AddComponent<EnemyDetection>();
        // The first listener is added here because OnEnable runs before Start the first time and
        // finds no detector then.
        detection.FireOnEnemy.AddListener(AutomaticFireOnTarget);

    }
    private void OnEnable()
    {
        // Re-adds the listener that OnDisable removed; before Start there is no detector yet.
        var enemyDetector = GetComponentInChildren<EnemyDetection>(true);
        if (enemyDetector != null)
            enemyDetector.FireOnEnemy.AddListener(AutomaticFireOnTarget);
    }
    private void OnDisable()
    {
        // Looks up the detector built in Start, inactive ones too; this assumes it is the first
        // EnemyDetection among the children.
        var enemyDetector = GetComponentInChildren<EnemyDetection>(true);
        if (enemyDetector != null)
            enemyDetector.FireOnEnemy.RemoveListener(AutomaticFireOnTarget);
    }

    void AutomaticFireOnTarget (Transform target)
    {
        // Also catches a target destroyed since detection, since destroyed Unity objects compare
        // equal to null.
        if (target == null) return;

        OnFireCommand(target.position, target);
    }

    protected override void OnFireCommand (Vector3 targetPosition, Transform target = null, bool noSpread = false)
    {
        // Whatever noSpread was passed, the base call always gets false.
        base.OnFireCommand(targetPosition, target, false);
        // World-space heading from this weapon to the target; for a target due +X it is 90.
        // Gun.Rotate turns it into a heading relative to the gun's root.
        float yaw = Quaternion.LookRotation(targetPosition - transform.position).eulerAngles.y;
        for (int i = 0; i < Guns.Count; i++)
        {
            Guns[i].Rotate(yaw);
        }
    }
    protected override GameObject SpawnProjectile()
	{
		// The projectile is requested from the EventManager and passed to SetLayer before it is
		// returned.
		GameObject projectile = EventManager.RequestSpawnProjectile(shell);
		SetLayer(projectile);
		return projectile;
	}
}
