/*
 * Drives the game from the GameTest base to check launch-day counting in GameInfo, the entry
 * scene's preload list, the home settings panel, the game-over panel's replay, share and rate
 * buttons, and the rate alert. Each test clicks UI paths, runs the engine, then reads saved values
 * back after Restart, which relaunches on the same data folder. NewProcess clears static caches
 * that Engine.Reset leaves set, so RestartProcess stands for a full quit. SeededLaunch with
 * PlayRound gives a repeatable round with a positive score, which the share, rate and replay tests
 * need for a new record.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TheNextFlow.UnityPlugins;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Launch-day counting, the home screen's settings and opening ad, replay, share and rate.</summary>
public class HomeAndLaunchTests : GameTest {
    /// <summary>
    /// Both prefixes end in '/' so child names can be appended; TrimEnd('/') gives the panel
    /// itself.
    /// </summary>
    const string Over = "Canvas/GameOverPanel/";
    const string Settings = "Canvas/HomePanel/SettingPanel/";

    /// <summary>What a real quit clears and Engine.Reset does not: the statics of src that live for one app run.</summary>
    static void NewProcess() {
        // Each field gets -1 converted to its own declared type, because FieldInfo.SetValue
        // rejects a boxed int for a field of another type.
        foreach (string name in new[] { "cachedMusicVolume", "cachedSoundVolume", "cachedVibrationEnabled" }) {
            FieldInfo f = typeof(AudioManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
            f.SetValue(null, Convert.ChangeType(-1, f.FieldType));
        }
        // Clearing this flag lets the rate alert come up again on the next launch within the same
        // test.
        typeof(RateShareHelper).GetField("rateAlertShown", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
    }

    void RestartProcess() {
        // Statics are cleared before Restart so the relaunch reads the saved settings rather than
        // values cached by the earlier launch.
        NewProcess();
        Restart();
    }

    /// <summary>Seeded, so the first unsteered round always ends with the same score above zero.</summary>
    void SeededLaunch() {
        // Fixing the UnityEngine.Random sequence before Launch makes the generated road, and so
        // the round's score, the same on every run.
        UnityEngine.Random.InitState(1);
        Launch();
    }

    /// <summary>Starts a round with the start button and runs until the unsteered snake dies.</summary>
    static void PlayRound() {
        Click("Canvas/HomePanel/StartButton");
        // Polls in one-second steps for at most 40 seconds; a longer round fails the assertion
        // below.
        for (int i = 0; i < 40 && GameController.Instance.State != GameController.GameState.Over; i++) {
            Engine.Run(1);
        }
        Assert.Equal(GameController.GameState.Over, GameController.Instance.State);
        // The extra half second lets the game-over screen settle before callers inspect it.
        Engine.Run(0.5f);
    }

    static int MarketIntents() {
        // Each trip to the store adds one started activity carrying the market link for this app
        // id, so the count equals the number of rate visits.
        return AndroidDevice.StartedActivities.Count(a => a.Contains("market://details?id=" + Application.identifier));
    }

    [Fact]
    public void LaunchDaysCountCalendarDaysAndOnlyTheNextDayExtendsTheStreakAGapRestartsIt() {
        Launch();
        DateTime first = GameInfo.FirstLaunchDateTime;
        Assert.Equal(DateTime.Now.Date, first.Date);

        // 23:00 on the previous date is still "the next day" after the relaunch: days are counted
        // by calendar date, so both totals become 2.
        GameInfo.LastLaunchDateTime = DateTime.Now.Date.AddDays(-1).AddHours(23);
        Restart();
        Assert.Equal(2, GameInfo.TotalLaunchedDays);
        Assert.Equal(2, GameInfo.ContinuousLaunchedDays);
        Assert.Equal(DateTime.Now.Date, GameInfo.LastLaunchDateTime.Date);

        // Three days back breaks the streak: the total becomes 3, the streak drops to 1, and the
        // first launch date stays as it was.
        GameInfo.LastLaunchDateTime = DateTime.Now.AddDays(-3);
        Restart();
        Assert.Equal(3, GameInfo.TotalLaunchedDays);
        Assert.Equal(1, GameInfo.ContinuousLaunchedDays);
        Assert.Equal(first, GameInfo.FirstLaunchDateTime);
        Assert.Equal(3, GameInfo.LaunchTimes);
    }

    [Fact]
    public void EntrySceneWaitsForDelayedPreloadsAndSkipsDisabledOrEmptyEntries() {
        // Replaces the GameEntry asset's list with one entry delayed by 2 s, one disabled and one
        // naming no prefab.
        SerializedFields.Set(Resources.Load<BTGameDelegate>("GameEntry"), "preloadEntires", new[] {
            new BTGameDelegate.PreInstantiateEntry { resPath = "AdManager", delay = 2 },
            new BTGameDelegate.PreInstantiateEntry { resPath = "DreamloSocialPlatform", enabled = false },
            new BTGameDelegate.PreInstantiateEntry { resPath = "NoSuchPrefab" } });
        // At 1.5 s the 2 s delayed entry is still pending, so the scene has not switched and
        // AdManager does not exist yet.
        Launch(1.5f);
        Assert.Equal("AppEntry", SceneManager.GetActiveScene().name);
        Assert.True(AdManager.Instance == null);
        // After 2.5 s in all, the delayed prefab is loaded and MainGame is active, while the
        // disabled entry was never instantiated.
        Engine.Run(1);
        Assert.Equal("MainGame", SceneManager.GetActiveScene().name);
        Assert.True(AdManager.Instance != null);
        Assert.True(DreamloSocialPlatform.Instance == null);
        Assert.True(Logged("Preload Entry(1) Is Empty Entry"));
        Assert.True(Logged("DreamloSocialPlatform Not Loaded"));
    }

    [Fact]
    public void HomeSettingsTogglesAreSavedAndTheOpeningAdFallsBackToTheBanner() {
        // Clearing the cached volumes first keeps values from an earlier test from hiding the
        // first-launch defaults.
        NewProcess();
        Launch();
        Assert.True(Logged("AdMob banner admob-banner: created Banner at Bottom"));
        // The settings panel stays hidden until SettingButton opens it.
        Assert.False(IsShown(Settings + "SoundOnButton"));
        Click("Canvas/HomePanel/TopButtons/SettingButton");
        Assert.True(IsShown(Settings + "RestoreButton"));
        foreach (string kind in new[] { "Sound", "Music", "Vibration" }) {
            Assert.True(IsShown(Settings + kind + "OnButton"), kind + " is on at the first launch");
            Assert.False(IsShown(Settings + kind + "OffButton"));
        }
        // Pressing an On button turns that setting off and swaps in its Off button.
        Click(Settings + "SoundOnButton");
        Click(Settings + "VibrationOnButton");
        Assert.True(IsShown(Settings + "SoundOffButton"));
        Assert.False(IsShown(Settings + "SoundOnButton"));
        Assert.False(AudioManager.IsVibrationOn);

        // After a full relaunch, sound and vibration are still off and music is still on.
        RestartProcess();
        Click("Canvas/HomePanel/TopButtons/SettingButton");
        Assert.True(IsShown(Settings + "SoundOffButton"));
        Assert.True(IsShown(Settings + "MusicOnButton"));
        Assert.True(IsShown(Settings + "VibrationOffButton"));
        Click(Settings + "SoundOffButton");
        Click(Settings + "MusicOnButton");
        // Pressing SettingButton a second time closes the panel.
        Click("Canvas/HomePanel/TopButtons/SettingButton");
        Assert.False(IsShown(Settings.TrimEnd('/')));

        RestartProcess();
        Assert.True(AudioManager.IsSoundOn);
        Assert.False(AudioManager.IsMusicOn);
        Assert.False(AudioManager.IsVibrationOn);
        AssertNoException();
    }

    [Fact]
    public void ReplayKeepsTheScreenshotAsShareImageAndReloadsForANewRound() {
        // With seed 1 the first round sets a record, and no share image exists until Replay is
        // pressed.
        SeededLaunch();
        PlayRound();
        GameController firstRound = GameController.Instance;
        Assert.True(IsShown(Over + "ReplayButton"));
        Assert.False(RateShareHelper.IsDefaultShareImageExists);

        // Replay hides the share button at once; after 1.5 s the screenshot is saved in the data
        // folder and MainGame is reloaded with a new GameController.
        Click(Over + "ReplayButton");
        Assert.False(IsShown(Over + "ShareButton"));
        Engine.Run(1.5f);
        string image = Path.Combine(data, "ShareHelperDefaultImage.png");
        Assert.True(File.Exists(image));
        Assert.True(GameController.Instance != null);
        Assert.NotSame(firstRound, GameController.Instance);
        Assert.True(IsShown("Canvas/HomePanel/StartButton"));
        Assert.False(IsShown(Over.TrimEnd('/')));
        // The saved share texture is as wide as the screen.
        Assert.Equal(Screen.width, RateShareHelper.GetDefaultShareTexture().width);

        // A round without a new record reloads at once and keeps the saved image.
        PlayerWarehouse.BestScoreRecord = 100000;
        // An old write time marks the file, so an unchanged time below shows that Replay without a
        // record did not rewrite the image.
        File.SetLastWriteTime(image, new DateTime(2001, 1, 1));
        PlayRound();
        Assert.False(IsShown(Over + "NewRecordLabel"));
        Click(Over + "ReplayButton");
        Assert.Equal(new DateTime(2001, 1, 1), File.GetLastWriteTime(image));
        Assert.True(IsShown("Canvas/HomePanel/StartButton"));
        Click("Canvas/HomePanel/StartButton");
        Assert.Equal(GameController.GameState.Gaming, GameController.Instance.State);
        AssertNoException();
    }

    [Fact]
    public void ShareAndRateFromTheGameOverPanelGrantTheirRewardOnce() {
        // The seeded round is a record, so both buttons show their reward mark.
        SeededLaunch();
        PlayRound();
        Assert.True(IsShown(Over + "NewRecordLabel"));
        Assert.True(IsShown(Over + "ShareButton/RewardMark"));
        Assert.True(IsShown(Over + "RateButton/RewardMark"));
        int money = PlayerWarehouse.PlayerMoney;

        // The first share pays 100 and starts a SEND intent; a second share is counted in
        // ShareCompletedTimes but pays nothing more.
        Click(Over + "ShareButton", 1);
        Assert.Equal(money + 100, PlayerWarehouse.PlayerMoney);
        Assert.Contains(AndroidDevice.StartedActivities, a => a.Contains("action=android.intent.action.SEND"));
        Assert.False(IsShown(Over + "ShareButton/RewardMark"));
        Click(Over + "ShareButton", 1);
        Assert.Equal(money + 100, PlayerWarehouse.PlayerMoney);
        Assert.Equal(2, RateShareHelper.ShareCompletedTimes);

        // The first rate opens the store, sets Rated and pays another 100; a second rate opens the
        // store again with no reward.
        Click(Over + "RateButton", 2.5f);
        Assert.Equal(1, MarketIntents());
        Assert.True(RateShareHelper.Rated);
        Assert.Equal(money + 200, PlayerWarehouse.PlayerMoney);
        Click(Over + "RateButton", 2.5f);
        Assert.Equal(2, MarketIntents());
        Assert.Equal(money + 200, PlayerWarehouse.PlayerMoney);

        // The next game-over panel without a new record offers neither reward again.
        Click(Over + "ReplayButton", 1.5f);
        // A best score no round can reach makes the next game-over panel a non-record one.
        PlayerWarehouse.BestScoreRecord = 100000;
        PlayRound();
        Assert.False(IsShown(Over + "ShareButton/RewardMark"));
        Assert.False(IsShown(Over + "RateButton/RewardMark"));
        AssertNoException();
    }

    [Fact]
    public void RateAlertAsksEveryFourthLaunchOncePerRunAndEachButtonTakesItsPath() {
        // Launch raises LaunchTimes to 3, so there is no alert; the Restart makes it 4 and the
        // three-button alert comes up.
        GameInfo.LaunchTimes = 2;
        NewProcess();
        Launch();
        Assert.Null(MobileNativePopups.PendingButtons);

        Restart();
        Assert.Equal(new[] { "Rate", "Never", "Later" }, MobileNativePopups.PendingButtons);
        Assert.True(MobileNativePopups.Choose("Later"));
        Assert.False(RateShareHelper.Rated);
        // Reloading MainGame without NewProcess keeps the static flag set, so the same run does
        // not ask a second time.
        SceneManager.LoadScene("MainGame");
        Engine.Run(1);
        Assert.Null(MobileNativePopups.PendingButtons);

        GameInfo.LaunchTimes = 7;
        // The count reaches 8 here, an alert turn; Never sets Rated without visiting the store.
        RestartProcess();
        Assert.True(MobileNativePopups.Choose("Never"));
        Assert.True(RateShareHelper.Rated);
        Assert.Equal(0, MarketIntents());

        GameInfo.LaunchTimes = 11;
        RestartProcess();
        // At 12 there is no alert; with RateHelper_LastRatedDate removed, the alert returns at 16
        // and Rate opens the store.
        Assert.Null(MobileNativePopups.PendingButtons);

        PlayerSettingRW.RemoveKey("RateHelper_LastRatedDate");
        GameInfo.LaunchTimes = 15;
        RestartProcess();
        Assert.True(MobileNativePopups.Choose("Rate"));
        Assert.Equal(1, MarketIntents());
        Assert.True(RateShareHelper.Rated);
        AssertNoException();
    }

    [Fact]
    public void RateAlertPanelShowsItsMessageAndBothButtonsCloseItOnlyYesRates() {
        GameObject panel = RatePanel();
        // The inner panel is hidden as soon as the component is added, before any frame runs.
        Assert.False(IsShown("RatePanel/Panel"));
        // An empty message keeps the text already in the Text child; a non-empty one replaces it.
        panel.GetComponent<RateAlertPanel>().ShowPanel("");
        Assert.Equal("Rate us", TextOf("RatePanel/Panel/Text"));
        panel.GetComponent<RateAlertPanel>().ShowPanel("Like it?");
        Assert.True(IsShown("RatePanel/Panel"));
        Assert.Equal("Like it?", TextOf("RatePanel/Panel/Text"));
        panel.GetComponent<RateAlertPanel>().OnCloseClicked();
        Engine.Step();
        // Unity's overloaded == reports a destroyed object as null only after the frame step
        // above, and Assert.Null would check the raw reference instead.
        Assert.True(panel == null);
        Assert.False(RateShareHelper.Rated);

        panel = RatePanel();
        panel.GetComponent<RateAlertPanel>().OnClickYes();
        Engine.Step();
        Assert.True(panel == null);
        Assert.True(RateShareHelper.Rated);
        Assert.Equal(1, MarketIntents());
    }

    /// <summary>RateAlertPanel is in no scene: on a new object with the children it looks up.</summary>
    static GameObject RatePanel() {
        // Builds RatePanel/Panel/Text, with "Rate us" preset so the empty-message case has text to
        // keep.
        GameObject root = new GameObject("RatePanel");
        GameObject panel = new GameObject("Panel");
        panel.transform.SetParent(root.transform);
        GameObject text = new GameObject("Text", typeof(UnityEngine.UI.Text));
        text.transform.SetParent(panel.transform);
        text.GetComponent<UnityEngine.UI.Text>().text = "Rate us";
        root.AddComponent<RateAlertPanel>();
        return root;
    }
}
