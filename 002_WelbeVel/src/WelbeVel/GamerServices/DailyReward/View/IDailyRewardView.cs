using System;
using WelbeVel.GamerServices.DailyReward.Model;

namespace WelbeVel.GamerServices.DailyReward.View
{
	/// <summary>
	/// Shows the daily reward cards of a model.
	/// </summary>
	public interface IDailyRewardView
	{
		IDailyRewardModel Model { get; set; }

		/// <summary>
		/// Raised with a card index when that card's reward is to be claimed.
		/// </summary>
		event Action<int> ClaimReward;

		/// <summary>
		/// Sets up a card for each reward.
		/// </summary>
		void SetRewards(RewardModel[] rewards);

		/// <summary>
		/// Shows each card as claimed, claimable or locked.
		/// </summary>
		void UpdateView();

		/// <summary>
		/// Shows the rewards that can be claimed now.
		/// </summary>
		void ShowAvailable();
	}
}
