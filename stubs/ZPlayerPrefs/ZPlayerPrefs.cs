// Stand-in for ZPlayerPrefs (encrypted PlayerPrefs).
using UnityEngine;

/// <summary>
/// Protected prefs; here they keep their values through PlayerPrefs under the same keys, without
/// encryption.
/// </summary>
public static class ZPlayerPrefs
{
    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static string GetString(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    /// <summary>Writes the prefs to disk.</summary>
    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
