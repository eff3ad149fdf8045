namespace WelbeVel.UI
{
	/// <summary>
	/// Called by MenuInfo on the menu's components when the menu is disabled.
	/// </summary>
	public interface IMenuDisable
	{
		void MenuDisable();
	}
}
