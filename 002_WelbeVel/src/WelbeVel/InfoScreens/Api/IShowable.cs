namespace WelbeVel.InfoScreens.Api
{
	/// <summary>
	/// Something shown and hidden that tells whether it is showing.
	/// </summary>
	public interface IShowable
	{
		bool IsShowing { get; }
		void Show();
		void Hide();
	}
}
