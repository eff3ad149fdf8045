/*
 * Tracks a unit's hit points. TakeDamage lowers health, never below zero; reaching zero runs Death
 * once, which plays the destroy sound, sets hasDied and raises OnDeath, and OnHit is raised after
 * every hit that is not ignored. Damage satisfies Behavior Designer's IDamageable by forwarding to
 * TakeDamage. Hits on objects not tagged Player trigger a shared hit-marker sound and animation
 * found by tag. Subclasses extend the virtual members and the empty OnHealthChanged hook.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.Audio;

public class Health : MonoBehaviour, BehaviorDesigner.Runtime.Tactical.IDamageable
{
    public float StartHealth = 100;

    public AudioClip DestroySound;

    public event System.Action OnDeath;
    public event System.Action OnHit;

    public AudioSource HitMarkerSound;
    public Animator HitMarkerAnimator;

    public Transform lastAttacker;

    [SerializeField] protected float currentHealth;
    protected bool hasDied;
    /// <summary>
    /// Static, so every Health shares one cached hit-marker object.
    /// </summary>
    static GameObject Aim;

    public float CurrentHealth
    {
        get
        {
            return currentHealth;
        }
    }

    protected virtual void Start()
    {
        ResetHealth();
    }

    public virtual void ResetHealth()
    {
        currentHealth = StartHealth;
        hasDied = false;
    }


    void SetHitMarker()
    {
        if (Aim == null)
        {
            // The tag search runs on each hit until an object is found.
            Aim = GameObject.FindGameObjectWithTag("HitMarker");
        }
        if(Aim != null)
        {
            HitMarkerSound = Aim.GetComponent<AudioSource>();
            HitMarkerAnimator = Aim.GetComponent<Animator>();
        }
    }

    void PlayHitMarker()
    {
        SetHitMarker();

        if (HitMarkerSound != null)
        {
            HitMarkerSound.Play();
        }
        if (HitMarkerAnimator != null)
        {
            HitMarkerAnimator.Play("Hitmarker");
        }
    }

    public virtual void RecoverHealth(float amount)
    {
        // Clamped into 0..StartHealth, so 90 + 30 with StartHealth 100 gives 100; clearing hasDied
        // lets a dead unit take damage again.
        currentHealth = Mathf.Clamp(currentHealth + amount, 0, StartHealth);
        hasDied = false;
        OnHealthChanged();
    }
    public virtual void SetStartHealth(float amount)
    {
        StartHealth = amount;
        // Changing the maximum also refills health and clears hasDied.
        ResetHealth();
    }
    public virtual void SetHealth(float amount)
    {
        // Unlike TakeDamage, setting 0 here does not run Death or set hasDied.
        currentHealth = Mathf.Clamp(amount, 0, StartHealth);
        OnHealthChanged();
    }
    public virtual void TakeDamage(float amount)
    {
        // Hits after death are ignored until ResetHealth or RecoverHealth.
        if (hasDied)
            return;
        if(tag != "Player")
        {
            PlayHitMarker();
        }
        // With 10 health and 25 damage the result is 0, so Death runs and OnHealthChanged is
        // skipped for that hit.
        currentHealth = Mathf.Max(currentHealth - amount, 0);
        if (currentHealth == 0)
        {
            Death();
        }
        else
        {
            OnHealthChanged();
        }

        if (OnHit != null)
        {
            OnHit();
        }
    }
    public virtual bool IsAlive()
    {
        // Judged by health alone, not hasDied.
        return currentHealth > 0;
    }
    protected virtual void OnHealthChanged()
    {

    }
    protected virtual void Death()
    {
        if (DestroySound != null)
        {
            Singleton<AudioManager>.Instance.PlayOneShot(DestroySound, 1, SoundType.FX, Random.Range(.5f, 1.4f));
        }
        hasDied = true;
        OnDeathCallBack();
    }

    public void Damage(float amount)
    {
        TakeDamage(amount);
    }

    protected void OnDeathCallBack()
    {
        if (OnDeath != null)
        {
            OnDeath();
        }
    }
}
