/// <summary>
/// How the player drives the ship: with throttle and brake paddles or with a joystick.
/// </summary>
public enum ThrottleType
{
	Paddels,
	Joystick
}
