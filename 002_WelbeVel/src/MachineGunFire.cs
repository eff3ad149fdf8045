/*
 * A burst container that launches its bullets one after another and despawns once all of them have
 * reported destruction. OnEnable resets the count and subscribes to each bullet's OnDestroy.
 * SetProjectile aims the container and the bullets, then starts a coroutine that activates and
 * launches one bullet every burstSpeed seconds. BulletDestroyed counts the reports, and at the
 * array length SelfDestruct deactivates every bullet, unsubscribes, and despawns the container.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using WelbeVel.Audio;
using WelbeVel.Utility;

public class MachineGunFire : Projectile
{
    public MachineGunBullet[] burstFire;
    private int bulletsDestroyed;

    public float burstSpeed = 0.15f;

    protected override void Awake()
    {
        // Skip projectile awake
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Resetting the count keeps reports from an earlier burst from adding to this one.
        this.bulletsDestroyed = 0;

        for (int i = 0; i < this.burstFire.Length; i++)
        {
            // This is paired with the unsubscription in SelfDestruct. Without it, reuse would add
            // a second handler, and each bullet would be counted twice.
            this.burstFire[i].OnDestroy += this.BulletDestroyed;
        }
    }

    public override void SetProjectile (Transform start, Vector3 target, float dam, bool useDamageRadius, System.Action<Vector3> onHitCallback = null)
    {
        // The base SetProjectile is not called here. Damage, the radius flag and the start are
        // handed to each bullet in DoBurstFire instead.
        base.transform.LookAt(target);

        for (int i = 0; i < this.burstFire.Length; i++)
        {
            this.burstFire[i].transform.position = base.transform.position;
            this.burstFire[i].transform.LookAt(target);

            // return projectile to it's original layer
            this.burstFire[i].gameObject.layer = base.gameObject.layer;
        }
        
        base.StartCoroutine(this.DoBurstFire(start, target, dam, useDamageRadius));
    }

    IEnumerator DoBurstFire (Transform start, Vector3 target, float dam, bool useDamageRadius)
    {
        for (int i = 0; i < this.burstFire.Length; i++)
        {
            // The container follows the firing point before each launch. With three bullets and a
            // burstSpeed of 0.15, they launch at 0, 0.15 and 0.30 seconds.
            this.transform.position = start.position;
            this.burstFire[i].gameObject.SetActive(true);
            this.burstFire[i].SetProjectile(start, target, dam, useDamageRadius);
            yield return new WaitForSeconds(this.burstSpeed);
        }
    }

    private void BulletDestroyed()
    {
        this.bulletsDestroyed++;

        // This is an exact match. With three bullets, the third report triggers the despawn.
        if (this.bulletsDestroyed == burstFire.Length)
        {
            this.SelfDestruct();
        }
    }

    protected override void SelfDestruct ()
    {
        // Make sure all bullets disable
        for (int i = 0; i < this.burstFire.Length; i++)
        {
            this.burstFire[i].gameObject.SetActive(false);
            // Removing the handler keeps the next OnEnable from subscribing a duplicate.
            this.burstFire[i].OnDestroy -= this.BulletDestroyed;
        }

        base.SelfDestruct();
    }
}
