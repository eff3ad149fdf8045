/*
 * Enemy death: marks the ship dead, runs the death callback, reports the kill and optionally drops
 * a pickup at its position. It then stops the ship's movement and plays the inherited wreck
 * effects. Physics is switched off 0.3 s later, and the object is destroyed once the 8 s dissolve
 * ends.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyHealth : DestroyFxHealth
{
    public bool DropPickup = true;
    Collider[] shipColliders;

    protected override void Death()
    {
        hasDied = true;
        OnDeathCallBack();

        // tell all the behaviour agents that the player sunk a boat
        EventManager.EnemyKilled(transform);

        if (DropPickup)
        {
            EventManager.DropPickup(transform.position);
        }

        GetComponent<CharacterShip>().enabled = false;
        TrackMovement trackMov = GetComponent<TrackMovement>();
        if (trackMov != null)
        {
            trackMov.enabled = false;
        }

        DOVirtual.DelayedCall(0.3f, DisableAllPhysics);
        DamageTheModel();
        PlayExplosionParticle();
        PlayDeathShaderFx(8f, 1f);

        if (destroyed != null)
        {
            destroyed.Invoke();
        }
    }
}
