/// <summary>
/// Camera modes beyond the player's ControlType, sent through the same channel
/// (EventManager.SetCameraControl), so they follow ControlType's values.
/// </summary>
public static class CameraControlType
{
	/// <summary>
	/// The camera follows the player and takes no pitch input.
	/// </summary>
	public const int FollowPlayerLock = 2;
}
