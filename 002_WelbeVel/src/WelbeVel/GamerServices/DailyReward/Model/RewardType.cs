namespace WelbeVel.GamerServices.DailyReward.Model
{
	/// <summary>
	/// What a daily reward card grants: soft currency, hard currency or a ship.
	/// </summary>
	public enum RewardType
	{
		Money,
		Gold,
		Ship1
	}
}
