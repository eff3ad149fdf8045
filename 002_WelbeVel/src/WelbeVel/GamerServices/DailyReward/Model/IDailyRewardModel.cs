namespace WelbeVel.GamerServices.DailyReward.Model
{
	/// <summary>
	/// The daily reward cards' data: how many days there are, which day is reached and which cards
	/// were claimed.
	/// </summary>
	public interface IDailyRewardModel
	{
		/// <summary>
		/// Number of cards (days) in the set.
		/// </summary>
		int MaxDays { get; set; }

		/// <summary>
		/// Days reached so far; cards 0 to CurrentDay - 1 can be claimed.
		/// </summary>
		int CurrentDay { get; set; }

		/// <summary>
		/// Loads the claimed flags.
		/// </summary>
		void Init();

		/// <summary>
		/// Loads the claimed flags again and tells the listeners.
		/// </summary>
		void LoadData();

		/// <summary>
		/// True when the card of that index was claimed.
		/// </summary>
		bool RewardClaimed(int index);

		/// <summary>
		/// Records the card of that index as claimed.
		/// </summary>
		void ClaimReward(int index);
	}
}
