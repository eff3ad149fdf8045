namespace WelbeVel.UI
{
	/// <summary>
	/// The variant a ButtonStateGroup shows; None leaves it as it is.
	/// </summary>
	public enum State
	{
		None,
		Active,
		InActive,
		Selected
	}
}
