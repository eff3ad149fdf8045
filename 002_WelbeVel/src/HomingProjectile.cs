/*
 * Drives a pooled homing missile in three phases. SetProjectile starts a one-second linear tween
 * up and to the right and asks for a target at the same time. When that tween ends, a second,
 * longer tween climbs further. When the second tween ends, the missile searches for any enemy if
 * it still has no target and then sets airComplete. Only after that does Update ramp the speed and
 * turn the missile toward its target, switching targets when the current one's Health reports it
 * dead. FixedUpdate moves the rigidbody along its facing whenever a target is set. SelfDestruct
 * clears the target, resets speed and physics, and kills any running tween.
 */
using UnityEngine;
using DG.Tweening;

public class HomingProjectile : Projectile
{
    public Rigidbody Rigidbody { get; protected set; }

    Tween tween;
    public Ease EaseType;

    public float Speed;
    public float Acceleration;
    public float RotationSpeed;

    Transform target;
    Health targetHealth;

    float startSpeed;

    Quaternion targetRotation;

    /// <summary>
    /// Gates steering in Update, so the missile does not home in while the launch tweens still
    /// control its position.
    /// </summary>
    bool airComplete = false;


    protected override void Awake()
    {
        base.Awake();
        Rigidbody = GetComponent<Rigidbody>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Taken from Speed on each enable; SelfDestruct writes it back, so a reused missile begins
        // at the configured speed.
        startSpeed = Speed;
    }

    public override void SetProjectile(Transform start, Vector3 target, float dam, bool useDamageRadius, System.Action<Vector3> onHitCallback = null)
    {
        base.SetProjectile(start, target, dam, useDamageRadius, onHitCallback);


        // The first waypoint lies 24 units along both right and up from the start transform, for
        // example (0,0,0) gives (24,24,0).
        Vector3 pos = start.position + ((Vector3.right + Vector3.up) * 24);

        // The tween is kept so SelfDestruct can stop it; its completion chains into the second
        // phase.
        tween =  transform.DOMove( pos, 1.0f ).SetEase( Ease.Linear ).OnComplete(WaterComplete);
        transform.LookAt(pos);
        // The target is requested at launch, so a target can already be set before steering
        // begins.
        EventManager.RequestTarget(SetTarget);

        // Reset for each launch, because a reused missile may still carry true from its previous
        // flight.
        airComplete = false;
    }

    void WaterComplete()
    {
        // Climbs a further 100 units along both right and up from wherever the first tween ended,
        // over 1.2 seconds.
        tween = transform.DOMove(transform.position + ((Vector3.right + Vector3.up) * 100), 1.2f).SetEase(Ease.Linear).OnComplete(AirComplete);
    }

    void AirComplete()
    {
        // A target set during launch is kept; a new search happens only when none arrived.
        if( target == null )
        {
            EventManager.RequestTarget( SetTarget );
            if( target == null )
            {
                FindTarget();
            }
        }

        airComplete = true;
    }

    void FixedUpdate()
    {
        if(target != null)
        {
            Rigidbody.velocity = transform.forward * Speed;
        }
    }
    void Update()
    {
        if (target != null && airComplete )
        {

           
            // Only a target that has a Health component can be seen as dead; a target without one
            // is followed until it is gone.
            if (targetHealth != null && !targetHealth.IsAlive())
            {
                FindTarget();
                // No other enemy: the missile self-destructed and has no target left.
                if (target == null) return;
            }


            // Speed moves toward twice its start at 10 units per second; with a start of 15, that
            // is 30 after 1.5 seconds.
            if (startSpeed * 2 != Speed)
            {
                Speed = Mathf.MoveTowards(Speed, startSpeed * 2, Time.deltaTime * 10 );
            }

            Vector3 dir = target.position - transform.position;
            targetRotation = Quaternion.LookRotation(dir);

            // The Slerp step is scaled by frame time, so RotationSpeed sets the turn rate rather
            // than a per-frame fraction.
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * RotationSpeed);
        }
    }

    /// <summary>
    /// With a current target, it switches to any other enemy or self-destructs if none exists.
    /// Without one, it takes the first Enemy found or self-destructs if the scene has none.
    /// </summary>
    void FindTarget()
    {
        if (target != null )
        {
            Enemy[] enemyList = GameObject.FindObjectsOfType<Enemy>();
            // Finds the first enemy whose transform differs from the current target, which skips
            // the dead one.
            Enemy enemy = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.Where(enemyList, (e) => e.transform != target));
            if( enemy != null )
            {
                SetTarget(enemy.transform);
            }
            else
            {
                SelfDestruct();
            }
        }
        else
        {
            Enemy enemy = GameObject.FindObjectOfType<Enemy>();
            if( enemy != null )
            {
                SetTarget( enemy.transform );
            }
            else
            {
                SelfDestruct();
            }
        }

    }

    void SetTarget(Transform t)
    {
        target = t;

        if (target != null)
        {
            // Health is cached here so Update can test whether the target is still alive without
            // looking it up every frame.
            targetHealth = target.GetComponent<Health>();


            Vector3 dir = t.position - transform.position;
            // Only the stored rotation is updated here; the transform itself turns gradually in
            // Update.
            targetRotation = Quaternion.LookRotation(dir);
        }
    }

    protected override void SelfDestruct()
    {
        target = null;
        Rigidbody.velocity = Vector3.zero;
        Rigidbody.angularVelocity = Vector3.zero;
        targetRotation = Quaternion.identity;
        Speed = startSpeed;
        // Kill(false) stops the tween without running its completion, so AirComplete cannot fire
        // after the missile is gone.
        tween.Kill( false );
        base.SelfDestruct();
    }

}
