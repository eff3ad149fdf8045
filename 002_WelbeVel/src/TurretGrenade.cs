/*
 * A grenade that flies forward and slows down like StraightShell. On impact it spawns five cluster
 * projectiles at its own position before running the base collision handling. Each cluster gets
 * damage × ClusterDamageMultiplier, radius damage, and the grenade's layer. SelfDestruct zeroes
 * the rigidbody before despawning.
 */
using System;
using DG.Tweening;
using UnityEngine;
using WelbeVel.Audio;
using WelbeVel.Utility;

public class TurretGrenade : Projectile
{
    public GameObject GrenadeClusterPrefab;

    private Tween tween;
    private Vector3 startpos;

    public Ease EaseType;

    private float speed;
    public float CompleteSpeed = 25f;

    public float ClusterDamageMultiplier = 0.5f;

    public Rigidbody Rigidbody {            get;            protected set;        }
    /// <summary>
    /// Rigidbody is set in Awake, which Unity runs before OnEnable for the same object.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        this.Rigidbody.velocity = Vector3.zero;
        this.Rigidbody.angularVelocity = Vector3.zero;
        this.speed = this.CompleteSpeed;
    }

    protected override void Awake()
    {
        base.Awake();

        this.Rigidbody = base.GetComponent<Rigidbody>();
    }

    void FixedUpdate ()
    {
        this.Rigidbody.velocity = this.transform.forward * this.speed;
        var distVector = this.startpos - this.transform.position;

        if (distVector.sqrMagnitude > 1000000)
        {
            this.transform.Rotate(Vector3.right * Time.deltaTime * 2.5f);
        }
    }

    public override void SetProjectile(Transform _target, Vector3 targetPos, float dam, bool useDamageRadius, System.Action<Vector3> onHitCallback = null)
    {
        base.SetProjectile(_target, targetPos, dam, useDamageRadius, onHitCallback);
        transform.LookAt(targetPos);
        // This is the grenade's own position, used by FixedUpdate to measure the 1000-unit range.
        this.startpos = this.transform.position;

        // Restart
        if (this.tween != null)
            this.tween.Kill();

        this.tween =
            DOTween.To(() => this.speed, x => this.speed = x, this.CompleteSpeed / 2f, 5f);
    }

    protected override void OnCollisionEnter(Collision collision)
    {
        // Each impact spawns exactly five clusters.
        for (int i = 0; i < 5; i++)
        {
            var clusterObject = EventManager.RequestSpawnProjectile(this.GrenadeClusterPrefab);
            var cluster = clusterObject.GetComponent<TurretGrenadeCluster>();

            // The hit object's transform is passed as start, so each cluster's shipOrigin becomes
            // the hit object's root. With a damage of 40 and the 0.5 multiplier, each cluster
            // carries 20.
            cluster.SetProjectile(collision.transform, collision.transform.position, this.damage * this.ClusterDamageMultiplier, true);
                       
            // Layer matters because RadialDamage only hits colliders on the projectile's own
            // layer.
            clusterObject.SetLayerRecursively(this.gameObject.layer);
            // Position is set after SetProjectile. This only moves the cluster and leaves the
            // random velocity it was given.
            clusterObject.transform.position = this.transform.position;
        }

        // The base still applies the direct hit, the radius damage and the despawn for the
        // grenade.
        base.OnCollisionEnter (collision);
    }

    protected override void SelfDestruct ()
    {    
        // Zeroing the rigidbody means a reused grenade does not start with leftover motion.
        this.Rigidbody.velocity = Vector3.zero;
        this.Rigidbody.angularVelocity = Vector3.zero;
        base.SelfDestruct();
    }
}
