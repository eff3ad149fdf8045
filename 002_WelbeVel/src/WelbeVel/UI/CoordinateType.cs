namespace WelbeVel.UI
{
	/// <summary>
	/// Whether an effect's coordinate is local to the parent or in world space.
	/// </summary>
	public enum CoordinateType
	{
		Local,
		World
	}
}
