/*
 * A base class for pooled projectiles that EventManager spawns and despawns. OnEnable schedules
 * SelfDestruct after selfDestructTime. SetProjectile stores the damage, the firing root, the
 * radius flag and the hit callback. On collision it looks for a Health, applies damage, raises the
 * callback and plays hit effects, or plays destroy effects when nothing with Health was hit; it
 * then optionally deals radial damage and self-destructs. Subclasses replace the movement and
 * SelfDestruct, calling the base to despawn.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using WelbeVel;
using WelbeVel.Audio;
using WelbeVel.BoundsBox;
using WelbeVel.Utility;

public class Projectile : MonoBehaviour
{
    [Header("Projectile")]
    [ReadOnly]
    public float damage;

    [Header("FX")]
    public GameObject HitFX;
    public GameObject DestroyFX;

    /// <summary>
    /// This holds the root of the firing transform and is written to the target's lastAttacker on a
    /// hit.
    /// </summary>
    public Transform shipOrigin;

    [Header("Audio")]
    public AudioClip HitClip;
    public AudioClip DestroyClip;

    [Header("Physics")]
    public float AddExplosionForce;
    public float ExplosionRadius;

    public float selfDestructTime = 10f;

    [Header("Damage Radius")]
    public bool UseDamageRadius = true;
    public float DamageRadius = 5f;
    
    protected Action<Vector3> onHitEnemyCallback;

    protected virtual void Awake ()
    {
    }

    protected virtual void OnEnable ()
    {
        // Cancelling first clears a timer left over from an earlier use, so the reused projectile
        // is not despawned early.
        CancelInvoke();
        Invoke("SelfDestruct", this.selfDestructTime);
    }

    public virtual void SetProjectile (Transform start, Vector3 target, float dam, bool useDamageRadius, Action<Vector3> callback = null)
    {
        // Used when spawned or when we need to re-set the projectile
        this.damage = dam;
        this.shipOrigin = start.root;
        this.UseDamageRadius = useDamageRadius;
        this.onHitEnemyCallback = callback;
    }

    protected virtual void OnCollisionEnter (Collision collision)
    {
        // Hit enemy
        var hit = collision.gameObject.GetComponent<Health>();

        // The lookup runs in order: the hit object itself, then its root, then its nearest parent.
        if (hit == null)
            hit = collision.transform.root.GetComponent<Health>();

        if (hit == null)
            hit = collision.transform.GetComponentInParent<Health>();

        if (hit != null)
        {
            hit.TakeDamage(this.damage);
            hit.lastAttacker = this.shipOrigin;

            // If the player actually hit an enemy when firing, trigger callback
            if (this.onHitEnemyCallback != null) 
                this.onHitEnemyCallback(collision.contacts[0].point);

            // Spawn fx and stuff
            if (this.HitFX != null)
            {
                this.PlayFX(this.HitFX);
                Singleton<AudioManager>.Instance.PlayOneShot(this.HitClip, 0.1f, SoundType.FX, 1f);
            }
        }
        else if (this.DestroyFX != null)
        {
            // No hit, projectile destroyed whatever
            this.PlayFX(this.DestroyFX);
            Singleton<AudioManager>.Instance.PlayOneShot(this.DestroyClip, 0.5f, SoundType.FX, 1f);
        }

        // don't do damage radius for air strike, and handle differently for players
        if (this.UseDamageRadius)
        {
            // hit may be null here. RadialDamage still puts it on its exclusion list.
            this.RadialDamage(hit);
        }

        // The projectile despawns after every collision, whether or not it hit a Health.
        this.SelfDestruct();
    }

    protected void RadialDamage (Health healthHitObj)
    {
        // deal damage to all enemies in a radius, excluding the directly hit enemy
        var hitEnemies   = Physics.OverlapSphere(transform.position, this.DamageRadius, 1 << this.gameObject.layer);
        var finalTargets = new List<Health>();

        // The direct target is listed first so it is not damaged a second time. Each other Health
        // is damaged once, even if it has several colliders.
        finalTargets.Add(healthHitObj);

        for (int i = 0; i < hitEnemies.Length; i++)
        {
            var targetHealth = hitEnemies[i].transform.GetComponentInParent<Health>();
            if (targetHealth == null || finalTargets.Contains(targetHealth))
                continue;

            // Do Damage
            targetHealth.TakeDamage(this.damage);
            finalTargets.Add(targetHealth);
        }
    }

    protected virtual void PlayFX (GameObject fx)
    {
        GameObject expl = EventManager.RequestSpawnProjectile(fx);
        expl.transform.position = this.transform.position;
    }

    protected virtual void SelfDestruct ()
    {
        // Cancelling the pending timer keeps an already despawned projectile from despawning
        // again.
        this.CancelInvoke("SelfDestruct");

        EventManager.DespawnProjectile(this.transform.gameObject);
    }

    public void DoSelfDestruct()
    {
        // This is a public entry point for other scripts, since SelfDestruct itself is protected.
        this.SelfDestruct();
    }
}
