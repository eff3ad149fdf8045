namespace WelbeVel
{
	/// <summary>
	/// State of a reward slot or card: not yet reached, claimable, or taken. The daily cards name
	/// a claimable card Current; Unlocked is UnLocked under its other spelling.
	/// </summary>
	public enum RewardState
	{
		None,
		Locked,
		UnLocked,
		Unlocked = UnLocked,
		Collected,
		Current
	}
}
