using UnityEngine;

/// <summary>
/// The game's protected save values. They are kept through ZPlayerPrefs, the encrypted PlayerPrefs,
/// under the same keys.
/// </summary>
public static class SecurePlayerPrefs
{
	public static int GetInt(string key, int defaultValue = 0)
	{
		return ZPlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		ZPlayerPrefs.SetInt(key, value);
	}

	public static string GetString(string key, string defaultValue = "")
	{
		return ZPlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value)
	{
		ZPlayerPrefs.SetString(key, value);
	}
}
