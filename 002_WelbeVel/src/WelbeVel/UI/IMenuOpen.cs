namespace WelbeVel.UI
{
	/// <summary>
	/// Called by MenuInfo on the menu's components when the menu opens.
	/// </summary>
	public interface IMenuOpen
	{
		void MenuOpen();
	}
}
