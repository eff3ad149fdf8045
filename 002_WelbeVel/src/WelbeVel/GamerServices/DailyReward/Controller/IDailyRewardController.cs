using System;
using WelbeVel.GamerServices.DailyReward.Model;
using WelbeVel.GamerServices.DailyReward.Service;
using WelbeVel.GamerServices.DailyReward.View;

namespace WelbeVel.GamerServices.DailyReward.Controller
{
	/// <summary>
	/// Counts the days for the daily reward cards and tells the model and view which day is
	/// reached.
	/// </summary>
	public interface IDailyRewardController
	{
		IDailyRewardModel Model { get; set; }
		IDailyRewardView View { get; set; }
		IDailyRewardService Service { get; set; }

		/// <summary>
		/// Raised with the day reached when a new day's card becomes claimable.
		/// </summary>
		event Action<int> OnRewarded;

		/// <summary>
		/// Raised by Init: true when a new day was counted.
		/// </summary>
		event Action<bool> OnRewardedResult;

		/// <summary>
		/// Counts today, if it is a new day, and shows the cards.
		/// </summary>
		void Init(int maxDays, bool resetAfterAbscence, bool resetAfterMaxDays);
	}
}
