/*
 * A fragment thrown in a random upward direction that falls under extra downward acceleration. Its
 * colliders stay off for the first 0.1 seconds after each launch. SetProjectile disables the
 * colliders, sets the random velocity and starts the coroutine that re-enables them, and
 * collisions then go through the base handling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TurretGrenadeCluster : Projectile
{
    private Collider[] colliders;

    /// <summary>
    /// Launch velocity ranges from -5 to 5 on x and z and from 5 to 10 on y.
    /// </summary>
    private float ExplosionBaseHeightVelocity = 5f;
    private float ExplosionHeightVelocity = 5f;
    private float ExplosionDistanceVelocity = 10f;
    /// <summary>
    /// This is subtracted from y velocity on each physics step, on top of any Rigidbody gravity. At
    /// a 0.02 second step that adds 7.5 units per second squared.
    /// </summary>
    private float gravityFactor = 0.15f;

    public Rigidbody Rigidbody { get; protected set;        }

    protected override void OnEnable()
    {
        base.OnEnable();

        this.Rigidbody.velocity = Vector3.zero;
        this.Rigidbody.angularVelocity = Vector3.zero;
    }

    protected override void Awake()
    {
        base.Awake();

        this.Rigidbody = GetComponent<Rigidbody>();
        this.colliders = GetComponentsInChildren<Collider>();

        // Colliders start disabled so a freshly pooled fragment cannot collide before it is
        // launched.
        for (int i = 0; i < this.colliders.Length; i++)
            this.colliders[i].enabled = false;
    }

    void FixedUpdate()
    {
        var velocity = this.Rigidbody.velocity;

        this.Rigidbody.velocity = new Vector3(velocity.x,
                            velocity.y - this.gravityFactor,
                            velocity.z);
    }

    public override void SetProjectile (Transform _target, Vector3 targetPos, float dam, bool useDamageRadius, System.Action<Vector3> onHitCallback = null)
    {
        // A reused fragment had its colliders enabled by the last launch, so they are turned off
        // again here.
        for (int i = 0; i < this.colliders.Length; i++)
            this.colliders[i].enabled = false;

        base.SetProjectile (_target, targetPos, dam, useDamageRadius, onHitCallback);

        this.Rigidbody.velocity =
            new Vector3((Random.value - 0.5f) * this.ExplosionDistanceVelocity,
                        this.ExplosionBaseHeightVelocity +
                        (Random.value * this.ExplosionHeightVelocity),
                        (Random.value - 0.5f) * this.ExplosionDistanceVelocity);
    
        StartCoroutine(this.EnableColliders());
    }

    IEnumerator EnableColliders()
    {
        // The delay lets the fragment move away from its spawn point before it can collide.
        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < this.colliders.Length; i++)
        {
            this.colliders[i].enabled = true;
        }
    }

    protected override void SelfDestruct ()
    {    
        // Clearing the motion keeps the next launch from inheriting old velocity.
        this.Rigidbody.velocity = Vector3.zero;
        this.Rigidbody.angularVelocity = Vector3.zero;
        base.SelfDestruct();
    }
}
