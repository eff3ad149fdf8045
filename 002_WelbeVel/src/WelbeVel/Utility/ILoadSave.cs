namespace WelbeVel.Utility
{
	/// <summary>
	/// A store of named values.
	/// </summary>
	public interface ILoadSave
	{
		/// <summary>
		/// The number kept under key, or defaultValue when there is none.
		/// </summary>
		int GetInt(string key, int defaultValue);

		void SetInt(string key, int value);

		/// <summary>
		/// The text kept under key, or defaultValue when there is none.
		/// </summary>
		string GetString(string key, string defaultValue);

		void SetString(string key, string value);
	}
}
