namespace WelbeVel.UI
{
	/// <summary>
	/// The virtual input a CrossPlatformButton drives; its name is the virtual button's name.
	/// </summary>
	public enum ButtonInputs
	{
		None,
		Fire
	}
}
