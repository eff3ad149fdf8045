using UnityEngine;

/// <summary>
/// An allied ship or vehicle, such as a convoy's or one to protect: registered with EventManager
/// at its start, so the radar and the convoy bar know of it, and reported killed when its Health
/// dies, so the objectives that count it hear of the loss.
/// </summary>
public class Ally : MonoBehaviour
{
    private void Start()
    {
        EventManager.RegisterAlly(transform);
        Health health = GetComponent<Health>();
        if (health != null)
        {
            health.OnDeath += OnDeath;
        }
    }

    private void OnDeath()
    {
        EventManager.AllyKilled(transform);
    }
}
