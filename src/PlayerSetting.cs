/*
 * Builds every per-player PlayerPrefs key as the UUID, a colon, then the key, with the UUID
 * falling back to Default. Changing the UUID therefore switches to a separate set of saved values.
 */
using System;
using UnityEngine;

public class PlayerSetting  {

    private static string _uuid = "Default";
    public static string UUID
    {
        get
        {
            return string.IsNullOrEmpty(_uuid) ? "Default" : _uuid;
        }
    }

    public static string GetPlayerSettingKey(string key)
    {
        return string.Format("{0}:{1}", UUID, key);
    }

    /// <summary>
    /// This is an instance method, so callers need a PlayerSetting object. Empty values are
    /// rejected with ArgumentNullException.
    /// </summary>
    public void SetPlayerUUID(string uuid)
    {
        if (string.IsNullOrEmpty(uuid))
            throw new ArgumentNullException("UUID Can Not Be Empty");
        _uuid = uuid;
    }

    public static int PlayerControllerType
    {
        get
        {
            // Reads as 0 when never set.
            return PlayerPrefs.GetInt(GetPlayerSettingKey("ControllerType"), 0);
        }

        set
        {
            PlayerPrefs.SetInt(GetPlayerSettingKey("ControllerType"), value);
        }
    }
}
