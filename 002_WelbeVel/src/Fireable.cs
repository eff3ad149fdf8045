/*
 * Base weapon for a ship. OnMyGunUpdated looks up the projectile for ProjectileType and counts
 * fire positions over all Guns, so Guns must be filled before Start. Attack divides the total
 * damage over those barrels and handles each gun that is ready: with a shell it spawns one
 * projectile per fire position, and without one it damages the given target's Health directly.
 * SetGunValues supplies the damage, rate and range, and IncreaseDamage adds a timed bonus.
 */
using UnityEngine;
using WelbeVel.Utility;
using System.Collections.Generic;
using WelbeVel.Audio;

public class Fireable : MonoBehaviour
{	
	public SlotType SlotType;
	public ProjectileType ProjectileType;
	public bool Controllable;

	protected Database.Projectile gun;
	protected GameObject shell;
	// The amount of shells fired per second
	protected float fireRate;
    protected float damage;
    protected float range;
    protected float damageIncrease = 0f;
    protected bool useDamageRadius;

	public AudioClip[] FireClips;
	protected AudioSource audioSource;
	
	public List<Gun> Guns = new List<Gun>();

	protected int barrelAmount; 
  public LayerMask FireLayer;

	protected virtual void Awake()
	{
		InitAudio();
	}

	protected virtual void Start()
	{
		OnMyGunUpdated();
	}
	
	void InitAudio()
	{
		// is there an audio source
		audioSource = GetComponent<AudioSource>();
		// if there isn't one make one and attach it
		if(audioSource == null)
			audioSource = gameObject.AddComponent<AudioSource>();
		
		audioSource.playOnAwake = false;
		// Routes gun sounds through the FX mixer group. The settings below make them fully 3D with
		// no Doppler, fading linearly to silence at 250 units.
		audioSource.outputAudioMixerGroup = WelbeVel.Singleton<AudioManager>.Instance.GetAudioMixerGroup(SoundType.FX);

		audioSource.spatialBlend = 1f;
		audioSource.dopplerLevel = 0f;
		audioSource.rolloffMode = AudioRolloffMode.Linear;
		audioSource.maxDistance = 250f;
	}
	
	public void OnMyGunUpdated()
	{
		// With None, gun stays null, and OnFireCommand also returns early for None, so firing
		// never reaches Attack through that path.
		if(ProjectileType == ProjectileType.None) return;

		gun = WelbeVel.Singleton<Database>.Instance.GetProjectile(ProjectileType);

		if(gun == null)
			return;

		// Set local stuff
		shell = gun.Shell;

		// Calculate amount of bullets to spawn later
		barrelAmount = 0;
		// barrelAmount is the total number of fire positions; two guns with 2 and 3 positions give
		// 5.
		for (int i = 0; i < Guns.Count; i++) 
		{
			for (int j = 0; j < Guns[i].FirePositions.Length; j++) 
			{
				barrelAmount ++;
			}
		}
    }

    public void SetGunValues(float d, float f, float r, bool useRadiusDamage)
    {
        damage = d;
        fireRate = f;
        range = r;
        useDamageRadius = useRadiusDamage;
    }

    protected void IncreaseDamage(float amount, float time)
    {
        damageIncrease = amount;
        // A second call drops the reset still pending, so each boost lasts its full time.
        CancelInvoke("ResetDamage");
        Invoke("ResetDamage", time);
    }

    private void ResetDamage()
    {
        damageIncrease = 0f;
    }


	protected virtual void OnFireCommand(Vector3 targetPosition, Transform target = null, bool noSpread = false)
	{
		if (ProjectileType == ProjectileType.None)
			return;

        Attack(targetPosition, target, noSpread);

	}

	public virtual void Attack(Vector3 targetPosition, Transform target = null, bool noSpread = false)
    {
        bool shouldFire = false;
        // Damage is shared over all barrels. For example, damage 30 plus a boost of 10 over 4
        // barrels gives 10 per shot.
        float gunDamage = (damage + damageIncrease) / barrelAmount;
        for (int i = 0; i < Guns.Count; i++)
        {
            if (!CanAttack(Guns[i]))
            {
                continue;
            }

            if (gun.Shell != null)
            {
                for (int j = 0; j < Guns[i].FirePositions.Length; j++)
                {
                    Projectile obj = SpawnProjectile().GetComponent<Projectile>();
                    obj.transform.position = Guns[i].FirePositions[j].position;
                    // Unless noSpread is set, every shot aims 1 unit above the target point.
                    Vector3 spread = noSpread == false ? Vector3.up * 1f : Vector3.zero;
                    obj.SetProjectile(Guns[i].FirePositions[j], targetPosition + spread, gunDamage, useDamageRadius, OnHitEnemy);
					shouldFire = true;
				}
            }
            else
            {	
                if (target != null)
                {
                    Health trueTarget = target.GetComponent<Health>();
                    if (trueTarget != null)
                    {
                        trueTarget.Damage(gunDamage);
                    }
                }

                // Guns without a shell play a quieter sound once per gun, at 0.65 volume with
                // pitch 0.9 to 1.1.
                PlaySound(0.65f, Random.Range(0.9f, 1.1f));
            }

            Guns[i].Fire();

		}
        // The full-volume shot sound and OnGunFired happen only when at least one projectile was
        // spawned.
        if (shouldFire)
        {
			OnGunFired();
            PlaySound(1f, Random.Range(0.5f, 1.4f));
        }
	}

    protected void OnHitEnemy(Vector3 pos)
    {
    }

    /// <summary>
    /// Each Gun decides from fireRate whether it may fire now; subclasses can override this to add
    /// conditions.
    /// </summary>
    protected virtual bool CanAttack(Gun gun)
    {
        return (gun.CanAttack(fireRate));
    }
	
    // -------------------------------------------------------------------------
	// PlaySound clip(s) from the list of gun shot sounds
    // -------------------------------------------------------------------------
	protected void PlaySound(float volume, float pitch)
	{
		if (FireClips != null && FireClips.Length > 0)
		{
            audioSource.volume = volume;
			audioSource.pitch = pitch;
			// Integer Random.Range excludes its maximum, so the index always falls inside
			// FireClips.
			audioSource.PlayOneShot(FireClips[Random.Range(0, FireClips.Length)]);
		}
	}

    // -------------------------------------------------------------------------
	// Notify derived classes the gun has been fired.
    // -------------------------------------------------------------------------
    protected virtual void OnGunFired()
	{

	}
	
    // -------------------------------------------------------------------------
	// Spawn projectile object (if the Gun has one set in the inspector UI).
    // -------------------------------------------------------------------------
	protected virtual GameObject SpawnProjectile()
	{
		// The projectile is spawned 10 units above the ship; Attack then moves it to the barrel's
		// fire position.
		GameObject proj = Instantiate(shell, transform.position + Vector3.up * 10f, Quaternion.identity);
		SetLayer(proj);
		return proj;
	}

    // -------------------------------------------------------------------------
    // Set layer recursively
    // -------------------------------------------------------------------------
    protected virtual void SetLayer(GameObject go)
    {
    }
}
