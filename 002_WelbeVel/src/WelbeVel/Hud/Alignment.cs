namespace WelbeVel.Hud
{
	/// <summary>
	/// The screen edge an objective marker sits at; Bottem also stands for a marker in view.
	/// </summary>
	public enum Alignment
	{
		None,
		Top,
		Bottem,
		Left,
		Right
	}
}
