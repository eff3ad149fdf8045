namespace WelbeVel.InfoScreens.Api
{
	/// <summary>
	/// Pages back.
	/// </summary>
	public interface IPrev
	{
		void Prev();
	}
}
