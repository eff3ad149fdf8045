namespace WelbeVel.UI
{
	/// <summary>
	/// Called by MenuInfo on the menu's components when the menu closes.
	/// </summary>
	public interface IMenuClose
	{
		void MenuClose();
	}
}
