namespace WelbeVel.MiniGames.Treasury
{
	/// <summary>
	/// One reward of the treasury.
	/// </summary>
	public class TreasureItem
	{
	}
}
