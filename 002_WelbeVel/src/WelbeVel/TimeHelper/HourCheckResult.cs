namespace WelbeVel.TimeHelper
{
	/// <summary>
	/// The outcome of a time check.
	/// </summary>
	public class HourCheckResult
	{
		/// <summary>
		/// True when the time was checked and can be trusted.
		/// </summary>
		public bool TimeSuccesfullChecked;
	}
}
