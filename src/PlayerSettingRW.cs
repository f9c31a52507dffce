/*
 * Reads, writes and deletes PlayerPrefs values under the per-player keys built by
 * PlayerSetting.GetPlayerSettingKey, wrapping each PlayerPrefs type in a static method.
 */
using UnityEngine;

public class PlayerSettingRW
{
    public static string GetPlayerString(string key)
    {
        // Returns an empty string for a missing key, which callers such as RateShareHelper treat
        // as unset.
        return PlayerPrefs.GetString(PlayerSetting.GetPlayerSettingKey(key));
    }

    public static int GetPlayerIntValue(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(PlayerSetting.GetPlayerSettingKey(key), defaultValue);
    }

    public static bool GetPlayerBoolValue(string key, bool defaultValue = false)
    {
        // Booleans are stored as ints. The default maps to 1 or 0, and any positive stored value
        // reads as true.
        return GetPlayerIntValue(key, defaultValue ? 1 : 0) > 0;
    }

    public static float GetPlayerFloatValue(string key, float defaultValue = 0)
    {
        return PlayerPrefs.GetFloat(PlayerSetting.GetPlayerSettingKey(key), defaultValue);
    }

    public static void SetPlayerValue(string key, string value)
    {
        PlayerPrefs.SetString(PlayerSetting.GetPlayerSettingKey(key), value);
    }

    public static void SetPlayerValue(string key, int value)
    {
        PlayerPrefs.SetInt(PlayerSetting.GetPlayerSettingKey(key), value);
    }

    public static void SetPlayerValue(string key, bool value)
    {
        SetPlayerValue(key, value ? 1 : 0);
    }

    public static void SetPlayerValue(string key, float value)
    {
        PlayerPrefs.SetFloat(PlayerSetting.GetPlayerSettingKey(key), value);
    }

    /// <summary>
    /// Removes only the current UUID's copy of the key; other players' values stay.
    /// </summary>
    public static void RemoveKey(string key)
    {
        PlayerPrefs.DeleteKey(PlayerSetting.GetPlayerSettingKey(key));
    }
}
