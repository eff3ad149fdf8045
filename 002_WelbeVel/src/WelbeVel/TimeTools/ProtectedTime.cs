using System;

namespace WelbeVel.TimeTools
{
	/// <summary>
	/// The time that daily resets are measured against. No time server is named, so it is this
	/// machine's clock.
	/// </summary>
	public static class ProtectedTime
	{
		/// <summary>
		/// The current UTC time.
		/// </summary>
		public static DateTime GetUTCTime()
		{
			return DateTime.UtcNow;
		}
	}
}
