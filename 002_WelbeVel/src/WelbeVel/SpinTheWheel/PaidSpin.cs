namespace WelbeVel.SpinTheWheel
{
	/// <summary>
	/// The premium wheel, with the spins bought in the shop.
	/// </summary>
	public class PaidSpin : SpinTheWheelBase
	{
	}
}
