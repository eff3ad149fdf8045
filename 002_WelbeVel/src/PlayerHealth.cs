using UnityEngine;

/// <summary>
/// The player ship's health: reports each change as a fraction to the HUD, is restored in full by
/// the Repair special power, and at death raises PlayerKilled and plays the ship's death, unless
/// endless mode offers a repair first.
/// </summary>
public class PlayerHealth : Health
{
    void OnEnable()
    {
        EventManager.OnSpecialUsed += OnSpecialUsed;
    }

    void OnDisable()
    {
        EventManager.OnSpecialUsed -= OnSpecialUsed;
    }

    void OnSpecialUsed(SpecialType type, int amount)
    {
        if (type == SpecialType.Repair)
        {
            RecoverHealth(StartHealth);
        }
    }

    public override void ResetHealth()
    {
        base.ResetHealth();
        OnHealthChanged();
    }

    protected override void OnHealthChanged()
    {
        EventManager.PlayerHealthChanged(currentHealth / StartHealth);
    }

    protected override void Death()
    {
        hasDied = true;
        OnHealthChanged();
        // Endless mode offers one repair; the ship goes down only once it is declined.
        EndlessManager endless = FindObjectOfType<EndlessManager>();
        if (endless == null || !endless.CheckRevive())
        {
            EventManager.PlayerKilled();
            PlayDeath();
        }
    }

    /// <summary>
    /// Plays the death sound and the ship's death (its Death components and effects, through OnDeath).
    /// </summary>
    public void PlayDeath()
    {
        base.Death();
    }
}
