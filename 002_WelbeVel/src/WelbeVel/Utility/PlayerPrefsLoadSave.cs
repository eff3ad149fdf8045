/*
 * A thin ILoadSave backed by Unity's PlayerPrefs: each getter returns the stored value or the
 * given default, and each setter writes the value under its key.
 */
using UnityEngine;

namespace WelbeVel.Utility
{
	/// <summary>
	/// Keeps the values in PlayerPrefs.
	/// </summary>
	public class PlayerPrefsLoadSave : ILoadSave
	{
		public int GetInt(string key, int defaultValue)
		{
			return PlayerPrefs.GetInt(key, defaultValue);
		}

		public void SetInt(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
		}

		public string GetString(string key, string defaultValue)
		{
			return PlayerPrefs.GetString(key, defaultValue);
		}

		public void SetString(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
		}
	}
}
