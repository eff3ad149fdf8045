using System;
using UnityEngine;
using WelbeVel.GamerServices.DailyReward.Model;
using WelbeVel.GamerServices.DailyReward.Service;
using WelbeVel.GamerServices.DailyReward.View;

namespace WelbeVel.GamerServices.DailyReward.Controller
{
	/// <summary>
	/// Makes one more card claimable on each new calendar day that the game is opened.
	/// </summary>
	public class DailyRewardController : IDailyRewardController
	{
		public IDailyRewardModel Model { get; set; }
		public IDailyRewardView View { get; set; }
		public IDailyRewardService Service { get; set; }

		public event Action<int> OnRewarded;
		public event Action<bool> OnRewardedResult;

		/// <summary>
		/// On a new day the reached day goes up by one, up to maxDays. A missed day (with
		/// resetAfterAbscence) or a new day after the last card (with resetAfterMaxDays) starts the
		/// set again from the first card, with no card claimed.
		/// </summary>
		public void Init(int maxDays, bool resetAfterAbscence, bool resetAfterMaxDays)
		{
			DateTime now = Service.GetSecureTime();
			DateTime last = Service.LoadLastRewardedDay();
			int day = Service.LoadCurrentDay();
			bool rewarded = now.Date > last.Date;

			if (rewarded)
			{
				if ((resetAfterAbscence && day > 0 && (now.Date - last.Date).Days > 1) || (resetAfterMaxDays && day >= maxDays))
				{
					day = 0;
					SecurePlayerPrefs.SetString("claimedRewards", string.Empty);
					Model.LoadData();
				}
				day = Mathf.Min(day + 1, maxDays);
				Service.SaveCurrentDay(day);
				Service.SaveLastRewardedDay(now);
			}
			Model.CurrentDay = day;

			if (rewarded && OnRewarded != null)
			{
				OnRewarded(day);
			}
			if (OnRewardedResult != null)
			{
				OnRewardedResult(rewarded);
			}
			View.UpdateView();
		}
	}
}
