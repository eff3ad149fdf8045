namespace WelbeVel.UI
{
	/// <summary>
	/// The kind of message box; MenuManager keeps one message menu per kind.
	/// </summary>
	public enum MessageType
	{
		Default,
		Okay
	}
}
