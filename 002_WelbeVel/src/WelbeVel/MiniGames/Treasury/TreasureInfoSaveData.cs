using System;

namespace WelbeVel.MiniGames.Treasury
{
	/// <summary>
	/// The saved state of the treasury.
	/// </summary>
	[Serializable]
	public class TreasureInfoSaveData
	{
	}
}
