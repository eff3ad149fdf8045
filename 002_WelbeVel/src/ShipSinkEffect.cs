/*
 * Plays a ship's sinking particles when its root Health raises OnDeath. Start subscribes, caches
 * the particle systems, moves the effect under the ParticlePool object and hides it. The handler
 * then places the effect at the ship, plays it and stops it after effectDuration seconds.
 */
using UnityEngine;
using System.Collections;

public class ShipSinkEffect : MonoBehaviour
{
    public float effectDuration = 20;
    public Transform sinkEffectTransform;

    private ParticleSystem[] sinkEffect;

    //Unsubscribe for OnDeath event
    void OnDestroy()
    {
        // Removes the handler so the root Health does not keep calling into a destroyed component.
        Health health = transform.root.GetComponent<Health>();
        if (health != null)
        {
            health.OnDeath -= PlayDeathFX_onDeath;
        }
    }

    void OnDisable()
    {
        StopCoroutine(SinkDuration());

        if (sinkEffect != null)
        {
            for (var i = 0; i < sinkEffect.Length; i++)
            {
                sinkEffect[i].Stop();
            }
        }
    }

    void PlayDeathFX_onDeath()
    {
        sinkEffectTransform.gameObject.SetActive(true);
        PlaySinkEffect();
    }

    void Start()
    {
        //Subscribe to OnDeath event
        transform.root.GetComponent<Health>().OnDeath += PlayDeathFX_onDeath;

        sinkEffect = sinkEffectTransform.GetComponentsInChildren<ParticleSystem>();

        //Move the current Particle transform to the particlePool
        sinkEffectTransform.SetParent(GameObject.FindGameObjectWithTag("ParticlePool").transform);
        // Once reparented, the effect stays where it is when the ship moves or is destroyed, and
        // it stays hidden until OnDeath.
        sinkEffectTransform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Needs Start to have run, because it uses the cached sinkEffect array.
    /// </summary>
    public void PlaySinkEffect()
    {
        //Move Effect to Position / Rotation
        sinkEffectTransform.position = transform.position;
        sinkEffectTransform.rotation = transform.rotation;

        //Play Effect
        for (var i = 0; i < sinkEffect.Length; i++)
        {
            sinkEffect[i].Play();
        }

        //Start the coroutine that stops the effect after effectDuration
        StartCoroutine(SinkDuration());
    }

    IEnumerator SinkDuration()
    {
        yield return new WaitForSeconds(effectDuration);

        for (var i = 0; i < sinkEffect.Length; i++)
        {
            sinkEffect[i].Stop();
        }
    }
}
