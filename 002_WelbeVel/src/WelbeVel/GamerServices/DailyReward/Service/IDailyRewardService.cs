using System;
using WelbeVel.Utility;

namespace WelbeVel.GamerServices.DailyReward.Service
{
	/// <summary>
	/// Keeps the reached day and the time of the last reward, and tells the time.
	/// </summary>
	public interface IDailyRewardService
	{
		/// <summary>
		/// Where the day and time are kept.
		/// </summary>
		ILoadSave LoadSave { get; set; }

		/// <summary>
		/// The day reached, 0 before the first.
		/// </summary>
		int LoadCurrentDay();

		/// <summary>
		/// When the day reached was counted; DateTime.MinValue before the first.
		/// </summary>
		DateTime LoadLastRewardedDay();

		void SaveCurrentDay(int day);
		void SaveLastRewardedDay(DateTime time);

		/// <summary>
		/// The time now, that the days are counted by.
		/// </summary>
		DateTime GetSecureTime();
	}
}
