/*
 * Tests the game's ads, social platforms, page bridge and helper classes by driving the test
 * engine and checking the scene by object path, the log, the stored show records and the fake
 * Android device. The two video-ad facts first call ServeAds, which starts a local HttpListener
 * for the JSON config and media and puts the config URL in an environment variable; only then do
 * they launch. Dispose clears that variable and closes the listener, so no fact's ads config
 * reaches the next. The other facts either launch without a server or call the bridge, relay,
 * crypto, localization and pool classes directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using I2.Loc;
using RalveLia;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

/// <summary>Ads, social platforms and the 4399 bridge, helpers.</summary>
public class AdsAndServicesTests : GameTest {
    const string EnvUrl = "BTADS_CONFIG_URL";
    HttpListener server;
    /// <summary>
    /// Ends with a slash, as HttpListener prefixes must. It is also the text that replaces URL/ in
    /// the served JSON, so every media link points back at this server.
    /// </summary>
    string baseUrl;

    /// <summary>
    /// xUnit disposes the class instance after each fact. Closing the listener makes the pending
    /// GetContextAsync throw, which ends the serving loop.
    /// </summary>
    public override void Dispose() {
        Environment.SetEnvironmentVariable(EnvUrl, null);
        if (server != null) {
            server.Close();
        }
        base.Dispose();
    }

    /// <summary>Serves the ads JSON (quotes written as ', "URL/" for this server) and its media on
    /// 127.0.0.1 and points the AdManager prefab at it.</summary>
    void ServeAds(string json) {
        // Port 0 makes the OS pick a free loopback port. The probe is stopped at once so that
        // HttpListener can bind that same port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        baseUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        server = new HttpListener();
        server.Prefixes.Add(baseUrl);
        server.Start();
        byte[] config = Encoding.UTF8.GetBytes(json.Replace('\'', '"').Replace("URL/", baseUrl));
        // The stub encoder gives a blank 8 by 4 PNG, which is enough for the image download to
        // succeed.
        byte[] png = new Texture2D(8, 4).EncodeToPNG();
        // The loop captures this local rather than the field, so it keeps answering on the
        // listener it was started with.
        HttpListener s = server;
        Task.Run(async () => {
            while (true) {
                HttpListenerContext ctx;
                // Any failure to get a request, including a closed listener, ends the loop.
                try { ctx = await s.GetContextAsync(); } catch (Exception) { return; }
                string path = ctx.Request.Url.AbsolutePath;
                // Only three paths are served: the config, the PNG and 256 zero bytes as the
                // video. Any other path gets a 404 with no body.
                byte[] body = path == "/ads.json" ? config : path == "/img.png" ? png : path == "/vid.mp4" ? new byte[256] : null;
                ctx.Response.StatusCode = body == null ? 404 : 200;
                if (body != null) {
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                }
                ctx.Response.Close();
            }
        });
        // The variable is set only after the server is listening, so a launch that reads it finds
        // a live URL.
        Environment.SetEnvironmentVariable(EnvUrl, baseUrl + "ads.json");
    }

    /// <summary>
    /// Builds one video-ad content in the apostrophe form that ServeAds expects. extra is spliced
    /// in before the closing brace, so it must begin with a comma. For example, Content("c1", 1,
    /// "p") gives
    /// {'ContentId':'c1','Priority':1,'Link':{'AndroidPackageId':'p'},'ImageUrl':'URL/img.png','VideoUrl':'URL/vid.mp4'}.
    /// </summary>
    static string Content(string id, int priority, string pkg, string extra = "") {
        return "{'ContentId':'" + id + "','Priority':" + priority + ",'Link':{'AndroidPackageId':'" + pkg +
            "'},'ImageUrl':'URL/img.png','VideoUrl':'URL/vid.mp4'" + extra + "}";
    }

    /// <summary>Steps frames until the media is cached: downloads take real time, not frames.</summary>
    void LaunchAndDownload() {
        Launch();
        // The cached video is named by the MD5 hex of its full URL plus .mp4. The file's existence
        // marks the download as done.
        string video = Path.Combine(data, "Cache", "BTFiles", Crypto.Md5Sum(baseUrl + "vid.mp4") + ".mp4");
        // Waits up to 20 seconds of wall time and steps a frame about every 2 ms, so code waiting
        // on the download can progress. If the file never appears, the assert below fails.
        for (var t = DateTime.Now; !File.Exists(video) && DateTime.Now - t < TimeSpan.FromSeconds(20);) {
            Engine.Step();
            System.Threading.Thread.Sleep(2);
        }
        Assert.True(File.Exists(video));
    }

    /// <summary>
    /// Writes a show record straight into the database, dated hoursAgo before now in ticks, so
    /// limits can be set up without showing ads. For example, 1.5 stores now minus 90 minutes. The
    /// inserted id is ignored.
    /// </summary>
    static void AddShowRecord(string placement, string content, double hoursAgo) {
        long n;
        BTServiceDBManager.SimpleSQLManager.Insert(new ShowAdsRecord { PId = placement, AdCId = content,
            Tk = DateTime.Now.AddHours(-hoursAgo).Ticks }, typeof(ShowAdsRecord), out n);
    }

    // The ads JSON and media come from the server, the startup video shows on the next
    // launch with countdown, mute and link, the show is kept in SQLite and limits the next launch.
    [Fact]
    public void StartupVideoAdIsDownloadedCachedShownAndLimitedPerDay() {
        ServeAds("{'ConfigVersion':1,'VideoAdContents':[" + Content("c1", 1, "com.example.other",
            ",'LinkButton':{'ButtonColor':'#FF0000','TextTerm':'PlayVideoAd','TextColor':'#00FF00'}") +
            "],'Placements':[{'PlacementId':'Startup','Limit':'1/1d'}]}");
        LaunchAndDownload();
        // The downloaded config is also cached under data/BTFiles, named by the MD5 of its URL.
        Assert.True(File.Exists(Path.Combine(data, "BTFiles", Crypto.Md5Sum(baseUrl + "ads.json") + ".json")));

        log.Clear();
        Restart(0.1f);
        // The ad object may take some frames to appear, so up to 300 steps are allowed.
        for (int i = 0; i < 300 && Find("BTAdsVideoAd") == null; i++) {
            Engine.Step();
        }
        const string panel = "BTAdsVideoAd/AdPanel/";
        Assert.True(IsShown(panel + "AdImage"));
        // The banner is not created while the startup video ad is up; it appears only after the ad
        // closes.
        Assert.False(Logged("AdMob banner"));
        Assert.Equal("Watch video", TextOf(panel + "LinkButton/Text"));
        // The config's #FF0000 button colour and #00FF00 text colour come out as Color.red and
        // Color.green.
        Assert.Equal(Color.red, Find(panel + "LinkButton").GetComponent<Image>().color);
        Assert.Equal(Color.green, Find(panel + "LinkButton/Text").GetComponent<Text>().color);
        // The close button starts disabled with a 3-second countdown. After 2.5 s it reads 1, and
        // after 1.5 s more (4 s in all) it is interactable and shows its mark.
        Assert.False(Find(panel + "CloseButton").GetComponent<Button>().interactable);
        Assert.Equal("3", TextOf(panel + "CloseButton/CloseTimingText"));
        Engine.Run(2.5f);
        Assert.Equal("1", TextOf(panel + "CloseButton/CloseTimingText"));
        Assert.True(Find(panel + "VideoPlayer").GetComponent<VideoPlayer>().isPlaying);
        // The starting mute state is not fixed. One click flips the SoundOff and SoundOn icons and
        // the player's direct audio mute on track 0, and a second click restores them.
        bool muted = IsShown(panel + "SoundButton/SoundOff");
        Click(panel + "SoundButton");
        Assert.Equal(!muted, IsShown(panel + "SoundButton/SoundOff"));
        Assert.Equal(muted, IsShown(panel + "SoundButton/SoundOn"));
        Assert.Equal(!muted, Find(panel + "VideoPlayer").GetComponent<VideoPlayer>().GetDirectAudioMute(0));
        Click(panel + "SoundButton");
        Engine.Run(1.5f);
        Assert.True(Find(panel + "CloseButton").GetComponent<Button>().interactable);
        Assert.True(IsShown(panel + "CloseButton/CloseMark"));

        // Following the link closes the ad and starts a market intent for the content's package.
        // The show is stored once, with Opened true.
        Click(panel + "LinkButton", 1);
        Assert.Null(Find("BTAdsVideoAd"));
        Assert.Contains(AndroidDevice.StartedActivities, a => a.Contains("market://details?id=com.example.other"));
        Assert.True(Logged("AdMob banner admob-banner: created"));
        ShowAdsRecord record = BTServiceDBManager.SimpleSQLManager.Query<ShowAdsRecord>("select * from ShowAdsRecord").Single();
        Assert.Equal(("Startup", "c1", true), (record.PId, record.AdCId, record.Opened));

        log.Clear();
        // The stored record reaches the placement's 1/1d limit, so the next launch shows no ad and
        // goes straight to the banner.
        Restart();
        Assert.Null(Find("BTAdsVideoAd"));
        Assert.True(Logged("AdMob banner admob-banner: created"));
        AssertNoException();
    }

    // Placement limits (count per span, interval), time-span suffixes, and which content is
    // picked: priority, content limits, installed apps, this app, no package.
    [Fact]
    public void VideoAdLimitsComeFromShowRecordsAndPickTheBestSuitableContent() {
        // The contents are in descending priority, and all but the last two are ruled out for
        // Hourly. Top is ruled out by 1/1d after a show an hour ago, Installed by its installed
        // package, Self by this app's package, NoPackage by its empty package, and Spaced by its
        // 2h interval after a show 1.5 h ago. Chosen was last shown 1.1 h (66 min) ago, past both
        // its 30 m and 50 m limits, so it is picked.
        ServeAds("{'VideoAdContents':[" +
            Content("Top", 9, "com.example.top", ",'Limit':'1/1d'") + "," +
            Content("Installed", 8, "com.example.installed") + "," +
            Content("Self", 7, "com.example.snake") + "," +
            Content("NoPackage", 6, "") + "," +
            Content("Spaced", 5, "com.example.spaced", ",'IntervalLimit':'2h'") + "," +
            Content("Chosen", 3, "com.example.chosen", ",'Limit':'1/30m','IntervalLimit':'50m'") + "," +
            Content("Lower", 2, "com.example.lower", ",'Limit':'1/1d'") + "],'Placements':[" +
            "{'PlacementId':'Daily','Limit':'2/1d'},{'PlacementId':'Hourly','Limit':'2/1h'}," +
            "{'PlacementId':'Gap','IntervalLimit':'3h'},{'PlacementId':'GapSec','IntervalLimit':'7200s'}," +
            "{'PlacementId':'GapTicks','IntervalLimit':'" + TimeSpan.FromHours(3).Ticks + "t'}," +
            "{'PlacementId':'Odd','IntervalLimit':'5w'}]}");
        LaunchAndDownload();
        // Placement results follow from these records. Daily has 2 shows inside 1d against 2/1d,
        // so it is full. Hourly has none in the last hour, so it is free. Gap is 2.5 h against 3h,
        // so it is blocked. GapSec is 2.4 h against 7200s (2 h), so it is free. GapTicks is 2.3 h
        // against 3 h in ticks, so it is blocked. Odd's unknown w suffix sets no gap.
        AddShowRecord("Daily", "Top", 1);
        AddShowRecord("Daily", "Spaced", 1.5);
        AddShowRecord("Hourly", "Chosen", 1.1);
        AddShowRecord("Hourly", "x", 2);
        AddShowRecord("Gap", "x", 2.5);
        AddShowRecord("GapSec", "x", 2.4);
        AddShowRecord("GapTicks", "x", 2.3);
        AddShowRecord("Odd", "x", 0.1);

        // Resets and relaunches so the ads code reads the records written above. The installed
        // package must be added before the launch.
        Engine.Reset(data);
        AndroidDevice.InstalledPackages.Add("com.example.installed");
        Launch(2);
        IBTAdsProvider ads = BTAds.Instance.VideoAdsProvider;
        Assert.Equal("Chosen", ads.GetPlacement("Hourly").GetAdContent().ContentId);
        var loaded = new[] { "Daily", "Hourly", "Gap", "GapSec", "GapTicks", "Odd", "Missing" }.Where(ads.IsAdLoaded);
        Assert.Equal(new[] { "Hourly", "GapSec", "Odd" }, loaded);
        // With the no-ads state on, even a loaded placement refuses to show.
        AdManager.IsNoAdVersion = true;
        Assert.False(AdManager.Instance.ShowBTAdsVideoAd("Odd"));
        AdManager.IsNoAdVersion = false;

        // A show that reaches a content's limit hands the placement to the next content in the
        // same run, and to none when all are limited.
        foreach (string next in new[] { "Lower", null }) {
            Assert.True(AdManager.Instance.ShowBTAdsVideoAd("Hourly"));
            Engine.Run(4);
            Click("BTAdsVideoAd/AdPanel/CloseButton", 1);
            Assert.Equal(next, ads.GetPlacement("Hourly").GetAdContent()?.ContentId);
        }
        // Odd's interval never blocks, but it no longer has a suitable content, so it is not
        // loaded.
        Assert.False(ads.IsAdLoaded("Odd"));

        // A second copy of the database manager gives way to the live one.
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("BTServiceDBManager"));
        Engine.Step();
        Assert.NotEmpty(BTServiceDBManager.SimpleSQLManager.Query<ShowAdsRecord>("select * from ShowAdsRecord"));
        AssertNoException();
    }

    // The ad hub plays the ad network, falls back to the local promos (market page or URL,
    // each once), keeps its interval, and the no-ads state suppresses every ad.
    [Fact]
    public void AdHubPlaysTheNetworkThenLocalPromosAndNoAdsSuppressesAds() {
        Launch();
        InsertTypeAdHub hub = AdManager.Instance.GetInsertTypeAdHub();
        var events = new List<string>();
        hub.onVideoAdRewarded += (s, a) => events.Add("reward");
        hub.onVideoAdClosed += (s, a) => events.Add("closed");
        // The first normal video goes to the ad network, and no local promo canvas appears.
        Assert.True(hub.PlayNormalAdVideo());
        Assert.True(Logged("Heyzap: interstitial show"));
        Assert.Null(Find("LocalAdCanvas(Clone)"));

        for (int i = 0; i < 2; i++) {
            // Each pass falls back to a local promo. It shows the canvas, hides the banner, and a
            // click on the image opens the promo and removes the canvas. The false call on the
            // second pass plays even though the 3600 s interval was set on the first pass.
            Assert.True(i == 0 ? hub.PlayNormalAdVideo() : hub.PlayNormalAdVideo(false));
            Engine.Step();
            Assert.True(IsShown("LocalAdCanvas(Clone)/LocalAdPanel"));
            Assert.True(Logged("AdMob banner admob-banner: hidden"));
            Click("LocalAdCanvas(Clone)/LocalAdPanel/AdImage");
            Assert.Null(Find("LocalAdCanvas(Clone)"));
            hub.normalVideoAdIntervalSec = 3600;
            Assert.False(hub.PlayNormalAdVideo());
        }
        // Only the two promos raised reward and closed; the network show added no events here.
        Assert.Equal(new[] { "reward", "closed", "reward", "closed" }, events);
        Assert.Contains(AndroidDevice.StartedActivities, a => a.Contains("market://details?id=com.example.snakepromo"));
        Assert.Equal(new[] { "https://example.com/promo" }, Application.OpenedUrls);
        int shown = 0;
        hub.onInsertTypeAdShown += (s, a) => shown++;
        // With both promos used once, the call fails and raises no shown event.
        Assert.False(hub.PlayNormalAdVideo(false));
        Assert.Equal(0, shown);

        // The no-ads state blocks the interstitial at once. After a restart it also keeps every
        // banner, hub video and local promo from starting.
        AdManager.IsNoAdVersion = true;
        Assert.False(AdManager.Instance.ShowAdmobInterstitialAd());
        log.Clear();
        Restart();
        Assert.False(Logged("AdMob"));
        Assert.False(AdManager.Instance.GetInsertTypeAdHub().PlayNormalAdVideo());
        Assert.False(AdManager.Instance.ShowLocalAd());
        Assert.False(Logged("Heyzap: interstitial show"));
        Assert.Null(Find("LocalAdCanvas(Clone)"));
    }

    // The insert-ad cadence: interstitial first on every 3rd try, video first on every 6th, other
    // tries only count; a failed ad turn is tried again on the next call.
    [Fact]
    public void InsertAdCadenceShowsOnThirdAndSixthTriesAndRetriesFailedTurns() {
        Launch();
        AdManager ads = AdManager.Instance;
        // Aligning the counter to 1 mod 6 makes the third and sixth of the following tries the ad
        // turns, as the expected results show.
        while (ads.GetTryShowInsertAdTimes() % 6 != 1) {
            ads.IncTryShowInsertAdTimes();
        }
        int start = ads.GetTryShowInsertAdTimes();
        var shown = new List<bool>();
        for (int i = 0; i < 6; i++) {
            shown.Add(ads.ShowNormalInsertAd(6, 3));
            // On the third try only the interstitial shows. The network interstitial first appears
            // on the sixth try.
            if (i == 2) {
                Assert.True(Logged("AdMob interstitial admob-interstitial: shown"));
                Assert.False(Logged("Heyzap: interstitial show"));
            }
        }
        Assert.Equal(new[] { false, false, true, false, false, true }, shown);
        Assert.True(Logged("Heyzap: interstitial show"));
        Assert.Equal(start + 6, ads.GetTryShowInsertAdTimes());

        // With no ads every turn fails: ad turns (3, then 6) stay until an ad shows.
        foreach (int turn in new[] { 8, 11 }) {
            AdManager.IsNoAdVersion = true;
            while (ads.GetTryShowInsertAdTimes() < start + turn) {
                Assert.False(ads.ShowNormalInsertAd(6, 3));
            }
            Assert.False(ads.ShowNormalInsertAd(6, 3));
            Assert.Equal(start + turn, ads.GetTryShowInsertAdTimes());
            AdManager.IsNoAdVersion = false;
            Assert.True(ads.ShowNormalInsertAd(6, 3));
            Assert.Equal(start + turn + 1, ads.GetTryShowInsertAdTimes());
        }
    }

    // The launch activates dreamlo and signs in; boards show by id; ranks are cached per
    // player and board; Google Play Games takes over show-by-id when activated.
    [Fact]
    public void SocialCenterActivatesDreamloSignsInShowsBoardsAndCachesRanks() {
        Launch();
        // The launch leaves DreamloSocialPlatform as Social.Active and signs in.
        Assert.Same(DreamloSocialPlatform.Instance, Social.Active);
        Assert.True(SocialPlatformCenter.IsAuthenticated);
        Assert.True(Logged("Social Login Success"));
        SocialPlatformCenter.ShowLeaderboard(GameAppConfig.LeaderboardIdTopScore);
        // Half a second lets the leaderboard panel open. It is looked for among all the root
        // objects.
        Engine.Run(0.5f);
        Assert.NotNull(Engine.Roots.FirstOrDefault(r => r.GetComponentInChildren<CustomLeaderboardPanel>() != null));

        // An uncached board reads 0. A cached rank survives a restart and is kept per board.
        Assert.Equal(0, SocialPlatformCenter.GetPlayerCachedRanking("board-a"));
        SocialPlatformCenter.CachePlayerRanking("board-a", 7);
        Restart();
        Assert.Equal(7, SocialPlatformCenter.GetPlayerCachedRanking("board-a"));
        Assert.Equal(0, SocialPlatformCenter.GetPlayerCachedRanking("board-b"));

        SocialPlatformCenter.Instance.ActivateGoogleGamePlay();
        SocialPlatformCenter.ShowLeaderboard("play-board");
        Assert.True(Logged("Play Games: show leaderboard play-board"));
        // After an engine reset the Social stub has cleared its platform, so SignIn finds none and
        // only logs it.
        Engine.Reset(data);
        SocialPlatformCenter.SignIn();
        Assert.True(Logged("No Social Platform Activated"));
    }

    // The 4399 portal bridge: score report and rank callbacks from JSON, the rank panel
    // text for data, failure and no data, and a malformed message that breaks nothing.
    [Fact]
    public void Portal4399BridgeAnswersReportsAndFillsTheRankPanel() {
        var calls = new List<string>();
        // Records each call to the page as name:args, joined by commas. The finally block removes
        // the hook.
        Application.ExternalCallHook = (fn, args) => calls.Add(fn + ":" + string.Join(",", args));
        try {
            Game4399Bridge bridge = new GameObject("Game4399Bridge").AddComponent<Game4399Bridge>();
            Social4399Platform platform = new GameObject("Social4399").AddComponent<Social4399Platform>();
            var results = new List<bool>();
            platform.Authenticate(platform.localUser, ok => results.Add(ok));
            platform.ReportScore(123, "any", ok => results.Add(ok));
            Assert.Contains("reportScore:123", calls);
            // This first callback resolves the pending report as true. The next callback has no
            // pending report and adds nothing. Code 500 then fails the second report, so the
            // results read true (Authenticate), true, false.
            bridge.FromH5ReportScoreCallback("{\"code\":10000,\"data\":{\"rank\":3,\"score\":123}}");
            bridge.FromH5ReportScoreCallback("{\"code\":10000}");
            platform.ReportScore(5, "any", ok => results.Add(ok));
            bridge.FromH5ReportScoreCallback("{\"code\":500,\"message\":\"busy\"}");
            Assert.Equal(new[] { true, true, false }, results);

            string[] replies = {
                "{\"code\":10000,\"data\":[{\"rank\":1,\"score\":90},{\"rank\":2,\"score\":80}]}",
                "{\"code\":500,\"message\":\"down\"}",
                "{\"code\":10000,\"data\":[]}",
            };
            string[] texts = { "Score:90,Rank:1\nScore:80,Rank:2\n", "Fail To Load Data", "No Data" };
            // Each new panel shows Loading... and sends getRank with no arguments. The reply then
            // fills it with Score:s,Rank:r lines for data, Fail To Load Data for a code other than
            // 10000, and No Data for an empty list.
            for (int i = 0; i < replies.Length; i++) {
                Text text = RankPanel();
                Assert.Equal("Loading...", text.text);
                bridge.FromH5GetRankCallback(replies[i]);
                Assert.Equal(texts[i], text.text);
            }
            Assert.Equal(3, calls.Count(c => c == "getRank:"));

            Text waiting = RankPanel();
            calls.Clear();
            // A truncated reply leaves the waiting panel unchanged and only logs to the page
            // console. The next good reply still fills the panel.
            bridge.FromH5GetRankCallback("{\"code\":10000,\"data\":[{\"rank\":");
            Assert.Equal("Loading...", waiting.text);
            Assert.Single(calls, c => c.StartsWith("console.log:"));
            bridge.FromH5GetRankCallback(replies[0]);
            Assert.Equal(texts[0], waiting.text);
        } finally {
            Application.ExternalCallHook = null;
        }
    }

    static Text RankPanel() {
        // Built inactive so that rankListText is set before the panel's enable logic runs. The one
        // frame after activation lets it send its rank request.
        GameObject go = new GameObject("LeaderboardPanel4399");
        go.SetActive(false);
        LeaderboardPanel4399 panel = go.AddComponent<LeaderboardPanel4399>();
        panel.rankListText = go.AddComponent<Text>();
        go.SetActive(true);
        Engine.Step();
        return panel.rankListText;
    }

    // The message relay hands a JSON message to the receiver named in it; Crypto digests
    // and Base64; BTJsonUtil round trip.
    [Fact]
    public void MessageRelayCryptoAndJsonHelpers() {
        // The center must be initialized before receivers are added. OnGameStart leaves the target
        // active. OnGameOver deactivates it, and the extra field x does not matter.
        UNotificationCenter.Init();
        var target = new GameObject("Target");
        var receiver = UNotificationCenter.AddUMessageReceiver<ActivateTargetsOnGameOver>();
        receiver.action = ActivateTargetsOnMessage.Action.Deactivate;
        SerializedFields.Set(receiver, "targets", new[] { target });
        UNotificationCenter.Instance.SendMessage("OnUnityMessageReceive", "{\"messageName\":\"OnGameStart\"}");
        Assert.True(target.activeSelf);
        UNotificationCenter.Instance.SendMessage("OnUnityMessageReceive", "{\"messageName\":\"OnGameOver\",\"x\":1}");
        Assert.False(target.activeSelf);
        AssertNoException();

        // These are the known digests of "abc". Passing true to Md5Sum gives upper-case hex.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Crypto.Md5Sum("abc"));
        Assert.Equal("900150983CD24FB0D6963F7D28E17F72", Crypto.Md5Sum("abc", true));
        Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", Crypto.StringToSHA1("abc"));
        Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", Crypto.StringToSHA256("abc"));
        Assert.Equal("5pu+5pa56IeqIQ==", Crypto.EncodeBASE64String("曾方自!"));
        Assert.Equal("曾方自!", Crypto.DecodeBASE64String("5pu+5pa56IeqIQ=="));

        var rank = new Game4399Bridge.GetRankResult { code = 1, data = new[] { new Game4399Bridge.RankInfo { rank = 2, score = 3 } } };
        // By default, null members are left out (no message) and data is written before code.
        // Passing false keeps the nulls.
        Assert.Equal("{\"data\":[{\"rank\":2,\"score\":3}],\"code\":1}", BTJsonUtil.Serialize(rank));
        Assert.Contains("\"message\":null", BTJsonUtil.Serialize(rank, false));
        Assert.Equal(3, BTJsonUtil.DeserializeAs<Game4399Bridge.GetRankResult>(BTJsonUtil.Serialize(rank)).data[0].score);
        Assert.Equal(2, (int)BTJsonUtil.DeserializeAsJObject("{\"a\":{\"b\":2}}")["a"]["b"]);
    }

    // Localization: a missing term falls back to itself, the Text extensions set terms and
    // parameters only where the components exist; language codes from the system language.
    [Fact]
    public void LocalizationFallsBackToTheTermAndLanguageCodesFollowTheSystem() {
        // An unknown term comes back unchanged and logs that it is null or empty.
        Assert.Equal("Done!", "TaskFinished".GetLocalizedString());
        Assert.Equal("NoSuchTerm", "NoSuchTerm".GetLocalizedString());
        Assert.True(Logged("GetLocalizedString:(NoSuchTerm) Is Null Or Empty"));

        Text plain = new GameObject("Plain").AddComponent<Text>();
        plain.text = "x";
        // Without Localize and LocalizationParamsManager, both extensions return false and leave
        // the text as it was.
        Assert.False(plain.SetLocalizedTerm("Unlock"));
        Assert.False(plain.SetLocalizedTerm("SkinUnlockTips_MoneyXBuy", "NUM0", 5));
        Assert.Equal("x", plain.text);
        Text label = new GameObject("Label", typeof(Text), typeof(Localize), typeof(LocalizationParamsManager)).GetComponent<Text>();
        Assert.True(label.SetLocalizedTerm("SkinUnlockTips_MoneyXBuy", "NUM0", 250));
        Assert.Equal("Buy this skin for 250 coins", label.text);
        Assert.True(label.SetLocalizedParameter("NUM0", 40));
        Assert.Equal("Buy this skin for 40 coins", label.text);

        // The private static detector is called by reflection after each system language is set.
        // Unknown and English both give en.
        MethodInfo detect = typeof(ApplicationLangHelper).GetMethod("CheckAndSetUserLanguage", BindingFlags.NonPublic | BindingFlags.Static);
        var expected = new Dictionary<SystemLanguage, string> {
            [SystemLanguage.ChineseSimplified] = "zh_Hans", [SystemLanguage.ChineseTraditional] = "zh_Hant",
            [SystemLanguage.Japanese] = "ja", [SystemLanguage.Finnish] = "fi", [SystemLanguage.Unknown] = "en", [SystemLanguage.English] = "en" };
        foreach (var pair in expected) {
            Application.systemLanguage = pair.Key;
            detect.Invoke(null, null);
            Assert.Equal(pair.Value, ApplicationLangHelper.SystemLanguageCode);
        }
    }

    /// <summary>
    /// Serves both strategies: an int item's priority is its own value, and a pooled object is
    /// available while it is inactive.
    /// </summary>
    class Weighted : ItemSpawn<int>.ItemSpawnPriority, ItemPool<GameObject>.IsItemAvailable {
        public int GetPriority(int item) { return item; }
        public bool IsItemAvailable(GameObject item) { return !item.activeSelf; }
    }

    // Pools hand out an inactive instance of the asked prefab; weighted spawn picks by weight and
    // never picks a zero weight.
    [Fact]
    public void PoolReusesInactiveItemsAndSpawnFollowsWeights() {
        // Prefab 0 gets a and b, and prefab 1 gets c. New objects start active, so nothing is
        // available until one is deactivated.
        var pool = new ItemPool<GameObject>(2, 4, new Weighted());
        GameObject a = new GameObject("a"), b = new GameObject("b"), c = new GameObject("c");
        pool.PushNewItemInstance(0, a);
        pool.PushNewItemInstance(0, b);
        pool.PushNewItemInstance(1, c);
        Assert.Null(pool.GetAvailableItem(0));
        b.SetActive(false);
        c.SetActive(false);
        // Of prefab 0's two objects only b is inactive, so b is returned.
        Assert.Same(b, pool.GetAvailableItem(0));
        Assert.Same(c, pool.GetAvailableItem(1));

        // The weights 2, 0, 3 and 5 sum to 10. Over 2000 seeded draws the expected counts are 400,
        // 0, 600 and 1000, and each range below allows 100 either way.
        var spawn = new ItemSpawn<int>(new[] { 2, 0, 3, 5 }, new Weighted());
        Assert.Equal(10, spawn.SumPriority);
        var counts = new int[4];
        UnityEngine.Random.InitState(7);
        for (int i = 0; i < 2000; i++) {
            counts[spawn.GetPrefab()]++;
        }
        Assert.Equal(0, counts[1]);
        Assert.InRange(counts[0], 300, 500);
        Assert.InRange(counts[2], 500, 700);
        Assert.InRange(counts[3], 900, 1100);
    }
}
