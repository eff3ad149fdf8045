/*
 * Steers a pooled airstrike projectile toward a live target. It faces the launch point first, then
 * picks a new target in Update whenever it has none or the current one is dead. Targets are tried
 * in order: one near the player, one offered by the target request event, then a random enemy.
 * With a target, FixedUpdate pushes the rigidbody along the facing direction while Update ramps
 * the speed and turns the nose toward the target. Having no target ends in SelfDestruct, which
 * resets the speed and physics state for the next use.
 */
using UnityEngine;
using DG.Tweening;

public class HomingAirstrike : Projectile
{
    public Rigidbody Rigidbody { get; protected set; }

    public Ease EaseType;

    public float Speed;
    public float Acceleration;
    public float RotationSpeed;

    public Transform Newtarget;
    Health targetHealth;

    /// <summary>
    /// Taken from Speed on each enable; SelfDestruct writes it back, so a reused projectile begins
    /// at the configured speed again.
    /// </summary>
    float startSpeed;

    Quaternion targetRotation;

    Transform player;

    protected override void Awake()
    {
        base.Awake();
        Rigidbody = GetComponent<Rigidbody>();
        // The player is looked up once here and later used as the centre of the nearby-target
        // search.
        player = EventManager.RequestPlayer();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        startSpeed = Speed;
    }

    public override void SetProjectile(Transform _target, Vector3 targetPos, float dam, bool useDamageRadius, System.Action<Vector3> onHitCallback = null)
    {
            // Stored before the base call so the target is already in place when Update next runs.
            Newtarget = _target;

            base.SetProjectile(_target, targetPos, dam, useDamageRadius, onHitCallback);

            transform.LookAt(targetPos);
    }

    void FixedUpdate()
    {
        if(Newtarget != null)
        {
            // Velocity is set from the facing direction, so turning in Update is what curves the
            // path.
            Rigidbody.velocity = transform.forward * Speed;
        }
    }
    void Update()
    {

        if (Newtarget == null)
        {
            GetBestTarget();
        }
        else if (AirstrikeSpawner.TargetDead(Newtarget))
        {
            GetBestTarget();
        }

        if (Newtarget != null)
        {
            // Speed ramps toward twice its starting value at 10 units per second; for example, a
            // start of 20 reaches 40 after 2 seconds.
            if (startSpeed * 2 != Speed)
            {
                Speed = Mathf.MoveTowards(Speed, startSpeed * 2, Time.deltaTime * 10);
            }

            Vector3 dir = Newtarget.position - transform.position;
            targetRotation = Quaternion.LookRotation(dir);

            // Turns only part of the way each frame, so RotationSpeed sets how tightly the
            // projectile curves.
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * RotationSpeed);
        }
        else
        {
            // Reached only when every target source in GetBestTarget came back empty.
            SelfDestruct();
        }
    }

    void SetTarget(Transform currentTarget)
    {
        Newtarget = currentTarget;
    }

    protected void GetBestTarget()
    {
        // The first search looks near the player, within 50.
        Newtarget = AirstrikeSpawner.FindClosedTarget(player, 50);
        if (Newtarget == null)
        {
            // The request passes SetTarget as a callback, so it fills Newtarget only if it calls
            // back; the null check below covers the case where it does not.
            EventManager.RequestTarget(SetTarget);
        }

        if (Newtarget == null)
        {
            Newtarget = EventManager.RequestRandomEnemy(transform);
        }
    }

    protected override void SelfDestruct()
    {
        // Clearing the target stops FixedUpdate from driving the rigidbody, and the speed reset
        // undoes the ramp from Update.
        Newtarget = null;
        Rigidbody.velocity = Vector3.zero;
        Rigidbody.angularVelocity = Vector3.zero;
        targetRotation = Quaternion.identity;
        Speed = startSpeed;
        base.SelfDestruct();
    }

}
