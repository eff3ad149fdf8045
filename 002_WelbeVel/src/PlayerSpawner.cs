using UnityEngine;

/// <summary>
/// Marks where the player's ship starts; endless mode moves the ship back here for each wave.
/// </summary>
public class PlayerSpawner : MonoBehaviour
{
}
