using UnityEngine;

/// <summary>
/// The drive of a tracked vehicle; the vehicle's death turns it off.
/// </summary>
public class TrackMovement : MonoBehaviour
{
}
