namespace WelbeVel.UI
{
	/// <summary>
	/// The active state a menu effect gives its object; None leaves it as it is.
	/// </summary>
	public enum ActiveState
	{
		Enable,
		Disable,
		None
	}
}
