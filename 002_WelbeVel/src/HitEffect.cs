/*
 * Returns this effect's object through the projectile despawn event once playback completes.
 */
using WelbeVel.Audio;
using UnityEngine;

public class HitEffect : PlaySoundOnEnable 
{
    protected override void OnComplete()
    {
        EventManager.DespawnProjectile(this.transform.gameObject);
    }
}
