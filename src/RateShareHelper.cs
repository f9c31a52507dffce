/*
 * Runs the app-rating prompt and screenshot or texture sharing through static methods backed by
 * one object, which Init creates with a SocialSharing component and which survives scene loads.
 * Rating state is a tick string in a per-player key, written on rate or decline. Any stored value
 * makes Rated true and stops TryShowRateAlert, which also shows at most once per process. Share
 * calls count attempts, and the completion callbacks count finished shares, log them and raise
 * onShareCompleted. A default share image can be kept as a PNG in persistent data.
 */
using System;
using System.Collections.Generic;
using PririRix.SocialSharing;
using UnityEngine;

public class RateShareHelper : MonoBehaviour {

    public class IOSShareCallbackResult
    {
        public bool completed;
        public string activityType;
    }

    /// <summary>
    /// Set only by the first Init call; later calls leave it unchanged.
    /// </summary>
    public static string iOSAppId = null;
    private static RateShareHelper instance;
    private static bool rateAlertShown = false;

    public delegate void OnShareCompleted(bool suc,object args);

    public static event OnShareCompleted onShareCompleted;

    public static void Init(string iOSAppId = null)
    {
        if (instance == null) 
        {
            instance = new GameObject("RateShareHelper",
                typeof(RateShareHelper), typeof(PririRix.SocialSharing.SocialSharing)).GetComponent<RateShareHelper>();
            DontDestroyOnLoad(instance.gameObject);
            RateShareHelper.iOSAppId = iOSAppId;
            Debug.Log("RateShareHelper Inited");
        }
        else
        {
            Debug.Log("RateShareHelper Was Inited");
        }
    }

    public static DateTime LastRatedDate
    {
        get
        {
            var str = PlayerSettingRW.GetPlayerString("RateHelper_LastRatedDate");
            // No stored value reads as DateTime.MinValue. A stored value must parse as long ticks.
            if (string.IsNullOrEmpty(str)) return DateTime.MinValue;
            long ticks = long.Parse(str);
            return new DateTime(ticks);
        }

        set
        {
            PlayerSettingRW.SetPlayerValue("RateHelper_LastRatedDate", value.Ticks.ToString());
        }
    }

    public static bool Rated
    {
        get
        {
            // True once any value is stored, so declining counts the same as rating.
            return !string.IsNullOrEmpty(PlayerSettingRW.GetPlayerString("RateHelper_LastRatedDate"));
        }
    }

    public static void OpenRatePage()
    {
        AnalyticsHelper.LogEvent("OpenRatePage");
        AndroidMarketHelper.ShowAppProductDetailPage();
        // DateTime.Now stores local-time ticks.
        LastRatedDate = DateTime.Now;
    }

    public static void Rateus()
    {
        OpenRatePage();
    }

    public static void ShowRateAlert(string msg)
    {
        ShowAskRateUsSystemAlertPanel(msg);
    }

    static void ShowAskRateUsSystemAlertPanel(string msg)
    {
        string title = I2LocalizationStringExtension.GetLocalizedString("RateShareHelperRateTitle");
        string actionRate = I2LocalizationStringExtension.GetLocalizedString("RateShareHelperActionRate");
        string actionDecline = I2LocalizationStringExtension.GetLocalizedString("RateShareHelperActionDecline");
        string actionLater = I2LocalizationStringExtension.GetLocalizedString("RateShareHelperActionLater");

        // Rate opens the store page, decline records the current time so the prompt stops, and
        // later only logs, leaving the prompt to be offered on a later launch.
        BTAlertHelper.OpenAlertDialog(title, msg, actionRate, actionDecline, actionLater
            , () => Rateus()
            ,() =>
           {
               LastRatedDate = DateTime.Now;
           }
            , () =>
           {
               Debug.Log("Rate Later");
           }
            );
    }

    public static void ShareScreenshot(string shareText)
    {
        ShowShareAlertTimes++;
        AnalyticsHelper.LogEvent("ShowShareAlert");
        // instance is set only by Init, so sharing requires Init to have run.
        instance.GetComponent<PririRix.SocialSharing.SocialSharing>().ShareScreenshot(shareText);
    }

    public static void ShareTexture(Texture2D texture,string shareText)
    {
        ShowShareAlertTimes++;
        AnalyticsHelper.LogEvent("ShowShareAlert");
        instance.GetComponent<PririRix.SocialSharing.SocialSharing>().ShareTexture2D(shareText,texture);
    }

    public static void TryShowRateAlert(string msg)
    {
        // rateAlertShown is static and not saved, so it resets each launch.
        if (!rateAlertShown && !Rated)
        {
            ShowRateAlert(msg);
            rateAlertShown = true;
        }
    }

    public static int ShowShareAlertTimes
    {
        get
        {
            // These counters use plain keys without the UUID prefix, so all players share them.
            return PlayerPrefs.GetInt("ShareHelper_ShowShareAlertTimes", 0);
        }

        set
        {
            PlayerPrefs.SetInt("ShareHelper_ShowShareAlertTimes", value);
        }
    }

    public static int ShareCompletedTimes
    {
        get
        {
            return PlayerPrefs.GetInt("ShareHelper_ShareCompletedTimes", 0);
        }

        set
        {
            PlayerPrefs.SetInt("ShareHelper_ShareCompletedTimes", value);
        }
    }

    public void OnIOSShareCompletion(string jsonObject)
    {
        // The JSON is parsed into IOSShareCallbackResult, and the whole result object is passed as
        // the event argument.
        IOSShareCallbackResult result = BTJsonUtil.DeserializeAs<IOSShareCallbackResult>(jsonObject);
        if (result.completed)
        {
            ShareCompletedTimes++;
            AnalyticsHelper.LogEvent("ShareCompleted");
        }
        if (onShareCompleted != null)
        {
            onShareCompleted(result.completed, result);
        }
    }

    public void OnAndroidShareCompletion(object dict)
    {
        // The argument must be a Dictionary<string, object> holding a bool under completed.
        // Listeners receive the raw dictionary, not a parsed result.
        Dictionary<string, object> dictResult = (Dictionary<string, object>)dict;
        bool result = (bool)dictResult["completed"];
        if (result)
        {
            ShareCompletedTimes++;
            AnalyticsHelper.LogEvent("ShareCompleted");
        }
        if (onShareCompleted != null)
        {
            onShareCompleted(result, dict);
        }
    }

    private static string DefaultShareImagePath
    {
        get
        {
            return System.IO.Path.Combine(Application.persistentDataPath, "ShareHelperDefaultImage.png");
        }
    }

    public static bool IsDefaultShareImageExists
    {
        get
        {
            return System.IO.File.Exists(DefaultShareImagePath);
        }
    }

    public static void SetDefaultShareTexture(Texture2D texture)
    {
        // Overwrites any existing default image with the texture's PNG encoding.
        byte[] bytes = texture.EncodeToPNG();
        System.IO.File.WriteAllBytes(DefaultShareImagePath, bytes);
    }

    public static Texture2D GetDefaultShareTexture()
    {
        if (IsDefaultShareImageExists)
        {
            byte[] bytes = System.IO.File.ReadAllBytes(DefaultShareImagePath);
            return ImageUtil.GetTextureFromBytes(bytes);
        }
        // Returns null when no default image has been saved.
        return null;
    }
}
