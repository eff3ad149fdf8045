namespace WelbeVel.UI
{
	/// <summary>
	/// The states a menu is set to by MenuManager.
	/// </summary>
	public enum MenuState
	{
		Open,
		Close,
		Disable
	}
}
