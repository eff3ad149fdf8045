using System;
using WelbeVel.TimeTools;

namespace WelbeVel.TimeHelper
{
	/// <summary>
	/// Checks the time that timed rewards are counted by (ProtectedTime), and tells the listeners
	/// the result. A check always succeeds; until the first check the last result is unchecked.
	/// </summary>
	public static class TimeEvents
	{
		/// <summary>
		/// Raised with the result of each check.
		/// </summary>
		public static event Action<HourCheckResult> OnCheckResult;

		static HourCheckResult lastTimeCheck = new HourCheckResult();

		/// <summary>
		/// The UTC time now.
		/// </summary>
		public static DateTime CurrentUTCTime
		{
			get { return ProtectedTime.GetUTCTime(); }
		}

		/// <summary>
		/// The result of the last check.
		/// </summary>
		public static HourCheckResult GetLastTimeCheck()
		{
			return lastTimeCheck;
		}

		/// <summary>
		/// Checks the time now and raises OnCheckResult.
		/// </summary>
		public static void ForceTimeCheck()
		{
			lastTimeCheck = new HourCheckResult { TimeSuccesfullChecked = true };
			if (OnCheckResult != null)
			{
				OnCheckResult(lastTimeCheck);
			}
		}
	}
}
