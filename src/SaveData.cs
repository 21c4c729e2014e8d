using UnityEngine;

/// <summary>
/// Saved game values over PlayerPrefs. Booleans are stored as 1 and 0. A last argument of true writes
/// to disk at once; otherwise Save writes everything later.
/// </summary>
public static class SaveData
{
    public static int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value, bool save = false)
    {
        PlayerPrefs.SetInt(key, value);
        if (save) Save();
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    public static void SetBool(string key, bool value, bool save = false)
    {
        SetInt(key, value ? 1 : 0, save);
    }

    public static float GetFloat(string key, float defaultValue)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public static void SetFloat(string key, float value, bool save = false)
    {
        PlayerPrefs.SetFloat(key, value);
        if (save) Save();
    }

    public static void SetString(string key, string value, bool save = false)
    {
        PlayerPrefs.SetString(key, value);
        if (save) Save();
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
