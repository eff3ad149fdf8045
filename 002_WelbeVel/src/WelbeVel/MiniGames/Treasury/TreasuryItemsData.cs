using UnityEngine;

namespace WelbeVel.MiniGames.Treasury
{
	/// <summary>
	/// The rewards that the treasury can give.
	/// </summary>
	public class TreasuryItemsData : ScriptableObject
	{
	}
}
