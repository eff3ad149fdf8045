/*
 * Runs the death effects for a damageable object and leaves it to subclasses to choose which to
 * play and in what order. PlayDeathShaderFx stops ship movement and plays the destroy sound. It
 * then gives every child mesh a private copy of DestroyMaterial, tweens that copy's _Dissolve
 * value and destroys the object when the tween ends. PlayExplosionParticle, DisableAllPhysics and
 * DamageTheModel spawn a surface-aligned explosion, freeze the wreck and knock its guns askew.
 * OnDestroy frees the material copy and the explosion object, since neither is removed with the
 * ship.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Analytics;
using DG.Tweening;

public class DestroyFxHealth : Health
{
    public Material DestroyMaterial;
    /// <summary>
    /// Per-instance copy of DestroyMaterial, so tweening its _Dissolve changes only this wreck; it
    /// is created in PlayDeathShaderFx and destroyed in OnDestroy.
    /// </summary>
    protected Material _NewDestroyMaterial;
    public GameObject ExplosionParticlePrefab;
    public LayerMask ExplosionLayerMask;
    /// <summary>
    /// Kept so OnDestroy can remove the spawned explosion object, which is not parented to this
    /// one.
    /// </summary>
    protected ParticleSystem explosionParticle;
    public AudioSource AudioSource;
    public UnityEvent destroyed;
    protected Tween _tween;



    /// <summary>
    /// Writes transparent white into _Color on each child renderer's sharedMaterial, so the change
    /// reaches every renderer that uses that material.
    /// </summary>
    protected virtual void OnEnable()
    {
        MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();

        foreach (MeshRenderer rend in renderers)
        {
            if (rend != null && rend.material != null)
            {
                rend.sharedMaterial.SetColor("_Color", new Color(1, 1, 1, 0));
            }
        }
    }

    protected virtual void PlayDeathShaderFx(float duration, float endValue = 1f)
    {
        GetComponent<CharacterShip>().enabled = false;
        TrackMovement trackMov = GetComponent<TrackMovement>();
        if (trackMov != null)
        {
            trackMov.enabled = false;
        }

        // Plays the audio before we destroy the mesh
        if(AudioSource != null){ AudioSource.PlayOneShot(DestroySound); }

        // Transition the material to dissolve emission on it
        if (DestroyMaterial != null)
        {
            // The copy must exist before SetDestroyedMaterial runs, because that method assigns
            // _NewDestroyMaterial to the renderers.
            _NewDestroyMaterial = new Material(DestroyMaterial);
            SetDestroyedMaterial();
            // A random texture offset between 0 and 1 on each axis makes the dissolve pattern
            // differ from wreck to wreck.
            _NewDestroyMaterial.SetTextureOffset("_MainTex", new Vector2(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f)));

            // After 0.6 s the tween moves _Dissolve to endValue over duration and then destroys
            // the object; with EnemyHealth's 8 s this is about 8.6 s after death.
            _NewDestroyMaterial.DOFloat(endValue, "_Dissolve", duration).SetDelay(0.6f).OnComplete(() =>
              {
                  Destroy(gameObject);
              });
        }
        else
            Destroy(gameObject);
    }

    /// <summary>
    /// The particle is spawned unparented at the ship and moved onto the surface when the downward
    /// ray hits, so a miss leaves it at the ship.
    /// </summary>
    protected virtual void PlayExplosionParticle()
    {
        GameObject instant = Instantiate(ExplosionParticlePrefab);
        instant.transform.position = transform.position;
        explosionParticle = instant.GetComponent<ParticleSystem>();
        if (explosionParticle != null)
        {
            RaycastHit hit = new RaycastHit();
            // The ray starts 5 units above the ship and reaches 20 units down, so a surface up to
            // 15 units below the ship is found.
            if (Physics.Raycast(transform.position + new Vector3(0, 5f, 0), Vector3.down, out hit, 20f, ExplosionLayerMask))
            {
                instant.transform.position = hit.point + hit.normal * 0.1f;
                // LookRotation points local forward along the normal, and the extra 90° about X
                // turns local up onto the normal, so the effect stands upright on slopes.
                instant.transform.rotation = Quaternion.LookRotation(hit.normal) * Quaternion.Euler(90f, 0, 0f);
            }
            explosionParticle.gameObject.SetActive(true);
            explosionParticle.Play();
        }
    }

    /// <summary>
    /// Stops the wreck from being pushed, steered or hit: rigidbody goes kinematic, the nav agent,
    /// the behaviour tree that steers it and every child collider are turned off.
    /// </summary>
    protected virtual void DisableAllPhysics()
    {
        Rigidbody rigid = GetComponent<Rigidbody>();
        if (rigid != null)
        {
            rigid.isKinematic = true;
        }
        UnityEngine.AI.NavMeshAgent meshNav = GetComponentInChildren<UnityEngine.AI.NavMeshAgent>();
        if (meshNav != null)
        {
            meshNav.enabled = false;
        }
        BehaviorDesigner.Runtime.BehaviorTree tree = GetComponentInChildren<BehaviorDesigner.Runtime.BehaviorTree>();
        if (tree != null)
        {
            tree.enabled = false;
        }

        Collider[] cols = GetComponentsInChildren<Collider>();
        if (cols != null)
        {
            foreach (Collider col in cols)
            {
                col.enabled = false;
            }
        }
    }

    /// <summary>
    /// Turns off every Fireable on this object and each of its guns, then bends them. Guns tilt −13
    /// to 12 degrees in Z and drop 0.1 to 0.4 units with ±0.1 sideways drift. Barrels pitch up 9 to
    /// 19 degrees and yaw or roll −10 to 9; integer Range excludes its maximum.
    /// </summary>
    protected virtual void DamageTheModel()
    {
        Fireable[] guns = GetComponents<Fireable>();

        // First disable the fireable stuff
        if (guns != null)
        {
            foreach (Fireable fire in guns)
            {
                fire.enabled = false;

                foreach (Gun gun in fire.Guns)
                {
                    if (gun != null)
                    {
                        gun.enabled = false;

                        // Randomly rotate and move the guns to show off damage
                        gun.transform.localEulerAngles += new Vector3(0, 0, UnityEngine.Random.Range(-13, 13));
                        gun.transform.localPosition += new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, -0.4f), UnityEngine.Random.Range(-0.1f, 0.1f));

                        // Do Dmg Barrel
                        if (gun.Barrel != null)
                        {
                            gun.Barrel.transform.localEulerAngles += new Vector3(UnityEngine.Random.Range(9, 20), UnityEngine.Random.Range(-10, 10), UnityEngine.Random.Range(-10, 10));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Gives each child MeshRenderer the dissolve copy, except renderers tagged FakeShadow, which
    /// are hidden so they do not linger under the dissolving hull.
    /// </summary>
    protected virtual void SetDestroyedMaterial()
    {
        MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();

        foreach (MeshRenderer rend in renderers)
        {
 
            if (rend.tag != "FakeShadow")
                rend.sharedMaterial = _NewDestroyMaterial;
            else
                rend.gameObject.SetActive(false);
        }
    }

    protected virtual void OnDestroy()
    {
        if (_NewDestroyMaterial != null)
        {
            // DestroyImmediate is used in the editor and Destroy in a build.
            if (Application.isEditor)
                DestroyImmediate(_NewDestroyMaterial);
            else
                Destroy(_NewDestroyMaterial);
        }

        if (explosionParticle != null)
        {
            Destroy(explosionParticle.gameObject);
        }
    }
}
