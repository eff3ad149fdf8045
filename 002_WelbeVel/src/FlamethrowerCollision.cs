/*
 * Turns flamethrower particle collisions into impact effects and damage over time. Four impact
 * effect instances are spawned once and reused in turn, one per collision, each placed at the hit
 * point facing this emitter and given a random clip and pitch. A hit on anything with a Health in
 * its parents makes it the current victim. Update keeps damaging it only while the last hit is
 * within one emission interval.
 */
using UnityEngine;
using System.Collections.Generic;


public class FlamethrowerCollision : MonoBehaviour
{
    public GameObject ImpactEffectPrefab;
    public AudioClip[] ImpactAudioClips;

    private FlameImpactEffect[] impactEffects;
    private int currentImpactEffect;

    private ParticleSystem collisionParticles;
    private float emissionInterval;
    private float damageStartTime;
    private Health collisionHealth;
    private Vector3 collisionHitLoc;

    private float damage;

    private List<ParticleCollisionEvent> collisionEvents = new List<ParticleCollisionEvent>(16);

    private void Awake()
    {
        damage = EventManager.RequestSpecialDamage(SpecialType.Flamethrower);
        collisionParticles = GetComponent<ParticleSystem>();

        impactEffects = new FlameImpactEffect[4];
        for (int i = 0; i < impactEffects.Length; i++)
        {
            impactEffects[i] = new FlameImpactEffect();
            impactEffects[i].ImpactEffectInstance = EventManager.RequestSpawnProjectile(ImpactEffectPrefab);
            impactEffects[i].ImpactEffectInstance.transform.SetParent(transform);
            impactEffects[i].ImpactEffectInstance.transform.SetParent(null);
            impactEffects[i].ImpactSound = impactEffects[i].ImpactEffectInstance.GetComponent<AudioSource>();
            impactEffects[i].ImpactParticles = impactEffects[i].ImpactEffectInstance.GetComponentsInChildren<ParticleSystem>();
        }
        currentImpactEffect = 0;

        // One particle's worth of time: a constant rate of 20 per second gives 0.05 seconds.
        emissionInterval = 1f / collisionParticles.emission.rate.constant;
        // The list is recreated with the capacity the particle system reports as safe for its
        // collision events.
        int safeLength = collisionParticles.GetSafeCollisionEventSize();
        if (collisionEvents.Count < safeLength)
            collisionEvents = new List<ParticleCollisionEvent>(safeLength);
    }

    private void OnParticleCollision(GameObject go)
    {
        collisionParticles.GetCollisionEvents(go, collisionEvents);

        collisionHitLoc = collisionEvents[0].intersection;
        impactEffects[currentImpactEffect].ImpactEffectInstance.transform.position = collisionHitLoc;
        impactEffects[currentImpactEffect].ImpactEffectInstance.transform.LookAt(transform);
        for (int i = 0; i < impactEffects[currentImpactEffect].ImpactParticles.Length; i++)
            impactEffects[currentImpactEffect].ImpactParticles[i].Play();
        impactEffects[currentImpactEffect].ImpactSound.clip = ImpactAudioClips[Random.Range(0, ImpactAudioClips.Length)];
        impactEffects[currentImpactEffect].ImpactSound.pitch = Random.Range(0.9f, 1.1f);
        impactEffects[currentImpactEffect].ImpactSound.Play();

        // Advances the ring index 0, 1, 2, 3, 0, so a fifth hit reuses the first effect.
        currentImpactEffect = currentImpactEffect + 1 < impactEffects.Length ? currentImpactEffect + 1 : 0;

        // A hit on an object without Health sets the victim to null, which stops the damage in
        // Update.
        collisionHealth = go.GetComponentInParent<Health>();
        if (collisionHealth != null)
            damageStartTime = Time.time;
    }

    private void Update()
    {
        if (collisionHealth == null || Time.time - damageStartTime > emissionInterval)
            return;
        // Scaled by deltaTime, so damage is a rate per second of contact.
        collisionHealth.Damage(damage * Time.deltaTime);
    }

    private class FlameImpactEffect
    {
        public GameObject ImpactEffectInstance;
        public ParticleSystem[] ImpactParticles;
        public AudioSource ImpactSound;
    }
}
