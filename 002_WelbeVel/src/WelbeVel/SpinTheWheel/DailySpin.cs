namespace WelbeVel.SpinTheWheel
{
	/// <summary>
	/// The free wheel, with the daily spins and the spins won by video.
	/// </summary>
	public class DailySpin : SpinTheWheelBase
	{
	}
}
