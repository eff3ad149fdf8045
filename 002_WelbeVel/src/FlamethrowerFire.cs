/*
 * Gives a ship's guns a timed flamethrower special. Awake spawns one flame shell at each fire
 * position of the Gun on this object and collects the shells' particle systems and audio sources.
 * It also registers with the EventManager to receive targeting screen positions. When the
 * flamethrower special is used, a coroutine plays all effects and sounds, keeps flameActive set
 * for ten seconds, then stops the particles. While the flame is active, Update turns each shell
 * along the camera ray through the latest targeting position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WelbeVel;

public class FlamethrowerFire : MonoBehaviour
{
    const float FLAMETHROWER_DURATION = 10f;
    /// <summary>
    /// Flattened list of every ParticleSystem under every shell, so its length can differ from the
    /// number of shells.
    /// </summary>
    ParticleSystem[] flamethrowerEffects;
    bool flameActive = false;
    AudioSource[] flameSounds;
    GameObject[] flamethrowerInstances;

    Vector2 screenPos = Vector2.zero;
    private void Awake ()
    {
        // Stores the SetTargettingPosition callback so screenPos follows the targeting input;
        // until the first call it stays at the screen corner (0,0).
        EventManager.RequestTargettingPosition(SetTargettingPosition);
        Gun gun = GetComponent<Gun>();
        flamethrowerInstances = new GameObject[gun.FirePositions.Length];
        List<ParticleSystem> particleSystems = new List<ParticleSystem>();
        for (int i = 0; i < gun.FirePositions.Length; i++)
        {
            // Each shell is parented to its fire position, so it moves and turns with the gun
            // barrel between Update re-aims.
            GameObject shell = Instantiate(Singleton<Database>.Instance.GetProjectile(ProjectileType.Flamethrower).Shell, gun.FirePositions[i].position, gun.FirePositions[i].rotation, gun.FirePositions[i]);
            flamethrowerInstances[i] = shell;
            ParticleSystem[] p = shell.GetComponentsInChildren<ParticleSystem>();
            for (int j = 0; j < p.Length; j++)
            {
                particleSystems.Add(p[j]);
            }
        }
        flamethrowerEffects = particleSystems.ToArray();
        // Indexed like flamethrowerInstances: one entry per shell, taken from the shell's root
        // object only.
        flameSounds = new AudioSource[flamethrowerInstances.Length];
        for (int i = 0; i < flamethrowerInstances.Length; i++)
        {
            flameSounds[i] = flamethrowerInstances[i].GetComponent<AudioSource>();
        }

    }
    void OnEnable()
    {
        EventManager.OnSpecialUsed += OnSpecialUsed;
    }
    private void OnDisable ()
    {
        EventManager.OnSpecialUsed -= OnSpecialUsed;
    }

    void OnSpecialUsed (SpecialType specialType, int amount)
    {
        if (specialType != SpecialType.Flamethrower) return;
        // A use while the flame is already burning neither restarts nor extends the ten-second
        // burn.
        if (!flameActive)
        {
            StartCoroutine(StartFlamethrower());
        }
        // Every gun of the ship has one; the charge spent once is refunded once, by the first.
        else if (GetComponentInParent<Player>().GetComponentInChildren<FlamethrowerFire>() == this)
        {
            Singleton<Account>.Instance.SpecialPowerAmounts[SpecialType.Flamethrower]++;
        }
    }

    void SetTargettingPosition (Vector2 pos)
    {
        screenPos = pos;
    }

    void Update()
    {
        if (flameActive)
        {
            // Ray from the main camera through the stored screen position.
            Ray ray = Camera.main.ScreenPointToRay(screenPos);
            for (int i = 0; i < flamethrowerInstances.Length; i++)
            {
                // Every shell looks at one point 1000 units out along the ray from this object, so
                // the jets point almost parallel whatever their offsets.
                flamethrowerInstances[i].transform.LookAt(transform.position + ray.direction * 1000, Vector3.up);
            }
        }
    }

    IEnumerator StartFlamethrower ()
    {
        flameActive = true;
        for (int i = 0; i < flamethrowerEffects.Length; i++)
        {
            flamethrowerEffects[i].Play();
        }
        for (int i = 0; i < flameSounds.Length; i++)
        {
            flameSounds[i].Play();
        }
        // The burn length is fixed; a use during it goes to the refund branch above.
        yield return new WaitForSeconds(FLAMETHROWER_DURATION);
        for (int i = 0; i < flamethrowerEffects.Length; i++)
        {
            flamethrowerEffects[i].Stop();
        }
        // Cleared only after the wait, so uses during the whole burn count as repeats.
        flameActive = false;
    }
}
