/*
 * Options for opening a menu; the defaults keep the parent and record history.
 */
namespace WelbeVel.UI
{
	public class MenuSettings
	{
		public bool closeParent = false;
		public bool saveInHistory = true;
	}
}
