namespace WelbeVel.InfoScreens.Api
{
	/// <summary>
	/// Pages forward.
	/// </summary>
	public interface INext
	{
		void Next();
	}
}
