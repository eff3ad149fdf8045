namespace WelbeVel.InfoScreens.Api
{
	/// <summary>
	/// A screen that can be shown and hidden.
	/// </summary>
	public interface IScreen
	{
		void Show();
		void Hide();
	}
}
