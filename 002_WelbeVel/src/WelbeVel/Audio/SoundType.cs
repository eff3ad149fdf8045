namespace WelbeVel.Audio
{
	/// <summary>
	/// The kinds of sound, each played through its own mixer group.
	/// </summary>
	public enum SoundType
	{
		UI,
		FX
	}
}
