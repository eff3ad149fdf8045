using UnityEngine;

/// <summary>
/// Test helper that registers this transform as the player on start.
/// </summary>
public class TestPlayer : MonoBehaviour 
{
	// Use this for initialization
	void Start ()
	{
        EventManager.RegisterPlayer(transform);
	}
}
