/*
 * A homing rocket that flies along its forward axis and accelerates toward twice its starting
 * speed. Each frame it turns toward its target transform, or toward the closest point on the
 * target's BoundsBox when it has one. SetProjectile stores the target and always faces targetPos.
 * GetBestTarget fills the target from other sources. SelfDestruct clears the target and restores
 * the speed for reuse.
 */
using UnityEngine;
using WelbeVel.Audio;
using WelbeVel.BoundsBox;

public class TurretRocket : Projectile
{
    public DG.Tweening.Ease EaseType;

    public float Speed;
    public float Acceleration;
    public float RotationSpeed;
    public Transform Newtarget;
    private Health targetHealth;
    private float startSpeed;
    private Quaternion targetRotation;

    Transform player;

    private WelbeVel.BoundsBox.BoundsBox boundsBox;

    public Rigidbody Rigidbody { get; protected set; }

    protected override void Awake()
    {
        base.Awake();

        this.Rigidbody = GetComponent<Rigidbody>();
        // The player transform is cached once, for the lookup in GetBestTarget.
        this.player    = EventManager.RequestPlayer();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Since SelfDestruct restores Speed, each enable records the configured speed and not the
        // doubled one.
        this.startSpeed = this.Speed;
    }

    public override void SetProjectile(Transform _target, Vector3 targetPos, float dam, bool useDamageRadius, System.Action<Vector3> onHitCallback = null)
    {
        this.Newtarget = _target;

        // Without a target the base setup is skipped, so damage, origin and callback keep whatever
        // values they already held.
        if (_target != null)
        {
            boundsBox = Newtarget.GetComponentInParent<BoundsBox>();
            base.SetProjectile(_target, targetPos, dam, useDamageRadius, onHitCallback);
        }

        transform.LookAt(targetPos);
    }

    void FixedUpdate()
    {
        Rigidbody.velocity = transform.forward * this.Speed;
    }

    void Update()
    {
        // For example, a Speed of 20 moves toward 40 at 10 units per second and reaches it after 2
        // seconds.
        if (this.startSpeed * 2 != this.Speed)
            this.Speed = Mathf.MoveTowards(Speed, this.startSpeed * 2, Time.deltaTime * 10f);

        if (this.Newtarget == null)
            return;

        // Aiming at the BoundsBox's closest point steers toward the target's surface and not only
        // its pivot.
        var diff = (boundsBox != null ? boundsBox.ClosestPoint(this.Newtarget.position) : this.Newtarget.position) - this.transform.position;
        this.targetRotation = Quaternion.LookRotation(diff);
        // Each frame covers a fraction of the remaining angle. With a RotationSpeed of 5 at 60
        // frames per second, that is about 8 percent.
        transform.rotation = Quaternion.Slerp(transform.rotation, this.targetRotation, Time.deltaTime * this.RotationSpeed);
    }

    void SetTarget(Transform currentTarget)
    {
        this.Newtarget = currentTarget;
    }

    protected void GetBestTarget()
    {
        // The three sources are tried in order, each only when the one before left no target.
        this.Newtarget = AirstrikeSpawner.FindClosedTarget(this.player, 50f);

        // If air not available for some reason, request target from manager
        if (this.Newtarget == null)
            EventManager.RequestTarget(SetTarget);

        // This check sees a target from RequestTarget only if that callback has already run by
        // now.
        if (this.Newtarget == null)
            this.Newtarget = EventManager.RequestRandomEnemy(this.transform);
    }

    protected override void SelfDestruct()
    {
        this.Newtarget = null;
        this.Rigidbody.velocity = Vector3.zero;
        this.Rigidbody.angularVelocity = Vector3.zero;
        this.targetRotation = Quaternion.identity;
        // Speed is restored so the next OnEnable records the original value as startSpeed.
        this.Speed = this.startSpeed;

        base.SelfDestruct();
    }
}
