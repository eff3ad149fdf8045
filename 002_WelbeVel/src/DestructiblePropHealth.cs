using UnityEngine;
using WelbeVel.Audio;

/// <summary>
/// Prop whose death swaps the alive model for the destroyed one and plays every child particle
/// system.
/// </summary>
public class DestructiblePropHealth : Health 
{
    public GameObject PropAlive;
    public GameObject PropDestroyed;
    /// <summary>
    /// Filled only by ResetHealth; Death relies on that having run first.
    /// </summary>
    private ParticleSystem[] destroyFX;

    protected override void Death()
    {
        base.Death();

        // hide the alive prop, show the destroyed prop
        if (PropAlive != null)
        {
            PropAlive.SetActive(false);
        }
        if (PropDestroyed != null)
        {
            PropDestroyed.SetActive(true);
        }

       
        
        // Runs on the cached list, which includes particles under the destroyed prop hidden at
        // reset time.
        for (int i = 0; i < destroyFX.Length; i++)
        {
            destroyFX[i].Play();
        }

         // tell all the behaviour agents that the player destroyed something
        EventManager.EnemyKilled(transform);
    }

    protected override void Start()
    {
        base.Start();
    }

    public override void ResetHealth()
    {
        base.ResetHealth();

        if (PropAlive != null)
        {
            PropAlive.SetActive(true);
        }

        if (PropDestroyed != null)
        {
            PropDestroyed.SetActive(false);
        }
        // Cached after the destroyed prop is hidden, so inactive children are included.
        destroyFX = GetComponentsInChildren<ParticleSystem>(true);
    }
}
