namespace WelbeVel.SpinTheWheel
{
	/// <summary>
	/// Which wheel is shown: the free (daily) one or the paid one.
	/// </summary>
	public enum WheelMode
	{
		Free,
		IAP
	}
}
