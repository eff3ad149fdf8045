/*
 * A bullet in a burst that flies along its forward axis at a speed eased down over time, and
 * carries a muzzle flash particle system that is kept outside its own hierarchy. Awake moves the
 * flash under the object tagged "ParticlePool". OnEnable resets the physics and the speed.
 * SetProjectile attaches the flash to the firing transform, plays it, and starts the slowdown
 * tween. SelfDestruct only deactivates the object and raises OnDestroy, so the owner decides when
 * to despawn.
 */
using System;
using DG.Tweening;
using UnityEngine;
using WelbeVel.Audio;
using WelbeVel.Utility;

public class MachineGunBullet : Projectile
{
    private Rigidbody rbody;
    private Tween tween;
    private Transform muzzleTransform;
    private ParticleSystem muzzleFlash;

    public Action OnDestroy;
    public Ease EaseType;

    private float speed;
    public float CompleteSpeed = 25f;

    protected override void Awake()
    {
        base.Awake();

        this.speed   = this.CompleteSpeed;
        this.rbody   = base.GetComponent<Rigidbody>();

        this.muzzleFlash     = GetComponentInChildren<ParticleSystem>();
        this.muzzleTransform = this.muzzleFlash.transform;
        // This line needs an object tagged "ParticlePool" in the scene, because
        // FindGameObjectWithTag returns null when there is none.
        this.muzzleTransform.SetParent(GameObject.FindGameObjectWithTag("ParticlePool").transform);
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // A pooled bullet is reused, so any velocity and spin from its last flight are cleared
        // here.
        this.rbody.velocity        = Vector3.zero;
        this.rbody.angularVelocity = Vector3.zero;
        this.speed                 = this.CompleteSpeed;
    }

    protected override void OnCollisionEnter (Collision collision)
    {
        Debug.Log("Collision with: " + collision.transform.root.name);
        base.OnCollisionEnter(collision);
    }

    public override void SetProjectile (Transform start, Vector3 target, float dam, bool useDamageRadius, System.Action<Vector3> onHitCallback = null)
    {
        base.SetProjectile(start, target, dam, useDamageRadius, onHitCallback);

        {
            // particle fire
            if (this.tween != null)
                this.tween.Kill();

            this.muzzleTransform.position = start.position;
            this.muzzleTransform.SetParent(start);
            this.muzzleFlash.Play();

            this.tween =
                DOTween.To(() => this.speed, x => this.speed = x, this.CompleteSpeed / 2f, 5f);
        }
    }

    void FixedUpdate ()
    {
        // Velocity is set again on every physics step along the current forward, so turning the
        // transform also turns the flight.
        this.rbody.velocity = this.transform.forward * this.speed;
    }

    protected override void SelfDestruct ()
    {
        this.gameObject.SetActive(false);

        if (this.OnDestroy != null)
            this.OnDestroy();
    }
}
