/*
 * Drives the skin panel, the unlock popup, the ranking panel, item cooldowns and stored player
 * data through the launched game. It clicks UI paths, sets stored values and checks the texts,
 * buttons, lock states and data that result, often again after Restart so that persisted state is
 * exercised. The path constants and helpers build on one another: ShowLocked clicks a skin and
 * returns AlertChoice, which reads the popup's visible marks and buttons, and RowTexts reads the
 * ranking rows. ShieldCD counts the hooks that the cooldown manager calls, and NewCDManager hands
 * it to a new manager before Awake.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;
using Lock = GameSkinItemBase.LockState;

/// <summary>Jobs 5 (skins and unlocks), 6 (leaderboard) and 9 (cooldowns, player data), then the rules they rest on.</summary>
public class SkinsAndDataTests : GameTest {
    /// <summary>
    /// Balls and Alert are built from the panel paths, so helpers can join an item or button name
    /// straight onto them.
    /// </summary>
    const string Skins = "Canvas/SkinPanel/", Balls = Skins + "SkinItems/BallsContent/", Alert = "Canvas/UnlockAlert/Panel/";
    /// <summary>
    /// The ranking panel lives under an instantiated prefab, which is why the path contains
    /// "(Clone)".
    /// </summary>
    const string Ranking = "CustomLeaderboardCanvas(Clone)/CustomLeaderboardPanel/";

    /// <summary>A game's own cooldown: ItemCDProcessor leaves the id and the hooks to the game.</summary>
    class ShieldCD : ItemCDProcessor {
        /// <summary>
        /// NonSerialized keeps these counters out of Unity serialization. Each new ShieldCD starts
        /// at zero, which lets a test tell what a new manager's processor did after a restart.
        /// </summary>
        [NonSerialized] public int ticked, finished;
        public override string GetProcessorId() { return "Shield"; }
        public override void OnProcessTicking() { ticked++; }
        public override void OnProcessFinished() { finished++; }
    }

    /// <summary>The manager with its processor set before it wakes, as a scene would hold it.</summary>
    static ItemCDManager NewCDManager() {
        // The object is inactive while components are added, so that ItemCDManager's Awake already
        // sees processorList when the object is switched on.
        GameObject go = new GameObject("ItemCDManager");
        go.SetActive(false);
        ItemCDManager cd = go.AddComponent<ItemCDManager>();
        cd.processorList = new ItemCDProcessor[] { go.AddComponent<ShieldCD>() };
        go.SetActive(true);
        return cd;
    }

    static GameSkinItemBase Item(string name) {
        return Find(Balls + name).GetComponent<GameSkinItemBase>();
    }

    static bool Interactable(string path) {
        return Find(path).GetComponent<Button>().interactable;
    }

    /// <summary>The shown buttons and marks of the unlock popup, e.g. "LockMark,OKButton".</summary>
    static string AlertChoice() {
        // && binds tighter than ||, so the CloseButton exclusion applies only to buttons and every
        // active "Mark" child is always listed. Names are joined in the popup's hierarchy order.
        return string.Join(",", Find(Alert.TrimEnd('/')).transform.Cast<Transform>()
            .Where(t => t.gameObject.activeSelf && (t.name.Contains("Mark") || t.name.EndsWith("Button") && t.name != "CloseButton"))
            .Select(t => t.name));
    }

    /// <summary>Clicks the locked skin at path; returns the popup's choice.</summary>
    static string ShowLocked(string path) {
        // The 0.3 s wait covers the popup opening before it is read.
        Click(path, 0.3f);
        return AlertChoice();
    }

    static void CloseAlert() {
        Click(Alert + "CloseButton", 0.3f);
        Assert.False(IsShown("Canvas/UnlockAlert"));
    }

    static dreamloLeaderBoard TopScoreBoard() {
        // Single throws unless exactly one board on the platform object carries the top-score
        // code.
        return DreamloSocialPlatform.Instance.GetComponents<dreamloLeaderBoard>().Single(b => b.publicCode == GameAppConfig.DreamloLeaderboardIdTopScore);
    }

    /// <summary>The ranking rows shown, as "rank|info".</summary>
    static string[] RowTexts() {
        // Only active rows are read, and each row becomes rank and player info joined by "|".
        return Find(Ranking + "RankingScrollView").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf)
            .Select(t => t.Find("RankText").GetComponent<Text>().text + "|" + t.Find("PlayerInfoText").GetComponent<Text>().text).ToArray();
    }

    // ---- skins ----

    [Fact]
    public void SkinsBuyingASkinSelectsItForTheNextRoundAndTheUnlockPersists() {
        // One of nine ball skins and one of five stage skins start unlocked, and the default ball
        // is the one checked.
        Launch();
        Click("Canvas/HomePanel/TopButtons/SkinButton");
        Assert.Equal("Unlocked 1/9", TextOf(Skins + "TitleText"));
        Click(Skins + "StagesTab");
        Assert.Equal("Unlocked 1/5", TextOf(Skins + "TitleText"));
        Assert.True(IsShown(Skins + "SkinItems/StagesContent/StageNight/LockLabelMoney"));
        Click(Skins + "BallsTab");
        Assert.True(IsShown(Balls + "PlayerDefault/Checked"));

        Click(Balls + "PlayerBlue", 0.3f);
        Assert.Equal("MoneyMark,PurchaseButton", AlertChoice());
        // The player has no money at first, so the purchase button is shown but disabled, and the
        // progress reads 0 of the 100-coin price.
        Assert.False(Interactable(Alert + "PurchaseButton"));
        Assert.Equal("0/100", TextOf(Alert + "ProgressText"));
        Assert.Equal("Buy this skin for 100 coins", TextOf(Alert + "TipsText"));
        CloseAlert();

        PlayerWarehouse.PlayerMoney = 130;
        Click(Balls + "PlayerBlue", 0.3f);
        Assert.True(Interactable(Alert + "PurchaseButton"));
        // 130 coins minus the 100 price leaves 30. Buying also closes the popup and moves the
        // check mark to the skin just bought.
        Click(Alert + "PurchaseButton", 0.3f);
        Assert.False(IsShown("Canvas/UnlockAlert"));
        Assert.Equal(30, PlayerWarehouse.PlayerMoney);
        Assert.Equal("Unlocked 2/9", TextOf(Skins + "TitleText"));
        Assert.False(IsShown(Balls + "PlayerBlue/LockLabelMoney"));
        Assert.True(IsShown(Balls + "PlayerBlue/Checked"));
        Assert.False(IsShown(Balls + "PlayerDefault/Checked"));
        // The tabs were switched three times: the unlock is still reported once.
        Assert.Single(log, line => line.Contains("UnlockSkin"));

        // Closing the panel makes the chosen skin, so the round started next plays it.
        Click(Skins + "CloseButton", 0.5f);
        Assert.False(IsShown("Canvas/SkinPanel"));
        // Starting a round right after closing the panel must spawn exactly one player, and it
        // must be the new skin.
        Click("Canvas/HomePanel/StartButton");
        Assert.Equal(GameController.GameState.Gaming, GameController.Instance.State);
        Assert.Equal("PlayerBlue(Clone)", GameController.Instance.player.name);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<PlayerBase>());
        AssertNoException();

        // After the restart the bought skin is still unlocked and selected. Clicking it opens no
        // popup.
        Restart();
        Assert.Equal("PlayerBlue(Clone)", GameController.Instance.player.name);
        Click("Canvas/HomePanel/TopButtons/SkinButton");
        Assert.Equal("Unlocked 2/9", TextOf(Skins + "TitleText"));
        Click(Balls + "PlayerBlue");
        Assert.False(IsShown("Canvas/UnlockAlert"));
        // Closing without a change keeps the scene.
        PlayerBase player = GameController.Instance.player;
        // Nothing changed, so closing the panel must keep the same player instance instead of
        // rebuilding it.
        Click(Skins + "CloseButton", 0.5f);
        Assert.Same(player, GameController.Instance.player);
    }

    // ---- leaderboard ----

    [Fact]
    public void RankButtonShowsTheBoardWithTheOwnEntryFirstAndTheNameCanBeEdited() {
        Launch();
        string me = DreamloSocialPlatform.playerName;
        // The service already holds an earlier best of this player and a better one of Ann's.
        TopScoreBoard().AddScore(DreamloSocialPlatform.playerId, 500, 0, me);
        // The own entry is stored at 500 and the other one at 999, so the own entry ranks second.
        TopScoreBoard().AddScore("Dreamlo_ann", 999, 0, "Ann");
        // A fixed seed makes the round play the same way each time. The loop gives it up to 30
        // seconds to reach game over.
        UnityEngine.Random.InitState(1);
        Click("Canvas/HomePanel/StartButton");
        for (int i = 0; i < 30 && !IsShown("Canvas/GameOverPanel"); i++) {
            Engine.Run(1);
        }

        Click("Canvas/GameOverPanel/RankButton", 0.2f);
        Assert.False(IsShown(Ranking + "TipsText"));
        string own = "2|<color=#DB9019>Me(" + me + ")</color>\n500";
        // The own row is pinned first with the colour markup, and it appears again at its real
        // rank of 2. The round did not raise the stored 500.
        Assert.Equal(new[] { own, "1|Ann\n999", own }, RowTexts());

        Click(Ranking + "EditNameButton");
        Assert.True(IsShown(Ranking + "EditPlayerNamePanel"));
        InputField field = Find(Ranking + "EditPlayerNamePanel/InputField").GetComponent<InputField>();
        // The field opens filled with the current name. Confirming changes the platform's player
        // name, and the pinned row shows the new name when the panel is opened again.
        Assert.Equal(me, field.text);
        field.text = "Bob";
        Click(Ranking + "EditPlayerNamePanel/ConfirmButton");
        Assert.False(IsShown(Ranking + "EditPlayerNamePanel"));
        Assert.Equal("Bob", DreamloSocialPlatform.playerName);

        Click(Ranking + "CloseButton");
        Assert.Null(Find("CustomLeaderboardCanvas(Clone)"));
        Click("Canvas/GameOverPanel/RankButton", 0.2f);
        Assert.Equal("2|<color=#DB9019>Me(Bob)</color>\n500", RowTexts()[0]);
        AssertNoException();
    }

    // ---- cooldowns and player data ----

    [Fact]
    public void CooldownAndMoneyOutliveARestartAndTheMoneyTextFollows() {
        Launch();
        PlayerWarehouse.PlayerMoney = 40;
        // The money text follows the stored value without any click in between.
        Assert.Equal("40", TextOf("Canvas/MoneyText"));
        ItemCDManager cd = NewCDManager();
        // A one-hour cooldown starts, and the processor's tick hook runs during the next frames.
        Assert.True(cd.StartItemCD<ShieldCD>(TimeSpan.FromHours(1)));
        Engine.Run(0.5f);
        Assert.True(cd.GetProcessor<ShieldCD>().ticked > 0);

        Restart();
        // The money and the running cooldown both come back from storage after the restart, and
        // the hour has not passed, so the finish hook has not run.
        Assert.Equal("40", TextOf("Canvas/MoneyText"));
        cd = NewCDManager();
        Assert.True(cd.IsItemOnCDTicking<ShieldCD>());
        Engine.Run(0.5f);
        Assert.True(cd.GetProcessor<ShieldCD>().ticked > 0);
        Assert.Equal(0, cd.GetProcessor<ShieldCD>().finished);
        AssertNoException();
    }

    // ---- the rules under them ----

    [Fact]
    public void UnlockPopupShowsEachValueTaskWithProgressAndUnlocksWhenItIsMet() {
        Launch();
        Click("Canvas/HomePanel/TopButtons/SkinButton");
        // 49 is one short of the 50-point goal. The popup offers only OK and shows 49 of 50.
        PlayerWarehouse.BestScoreRecord = 49;
        Click(Balls + "PlayerRed", 0.3f);
        Assert.Equal("LockMark,OKButton", AlertChoice());
        Assert.Equal("49/50", TextOf(Alert + "ProgressText"));
        Assert.Equal("Score 50 points in one round to get this skin", TextOf(Alert + "TipsText"));
        Click(Alert + "OKButton", 0.3f);
        Assert.True(IsShown(Balls + "PlayerRed/LockLabelLocked"));
        Assert.False(IsShown(Balls + "PlayerRed/LockLabelMoney"));
        // A white border means the task has not been met. Once met, the colour changes after the
        // tab is refreshed.
        Assert.Equal(Color.white, Find(Balls + "PlayerRed").GetComponent<Image>().color);

        // A met value task makes the border flash once the panel refreshes; the popup then unlocks.
        PlayerWarehouse.BestScoreRecord = 50;
        Click(Skins + "BallsTab", 0.3f);
        Assert.NotEqual(Color.white, Find(Balls + "PlayerRed").GetComponent<Image>().color);
        Click(Balls + "PlayerRed", 0.3f);
        Assert.Equal("LockMark,UnlockButton", AlertChoice());
        Assert.Equal("Done!", TextOf(Alert + "ProgressText"));
        // Unlocking records the skin, selects it, and raises the ball count to two of nine.
        Click(Alert + "UnlockButton", 0.3f);
        Assert.True(PlayerWarehouse.IsSkinUnlocked("PlayerRed"));
        Assert.True(IsShown(Balls + "PlayerRed/Checked"));
        Assert.Equal("Unlocked 2/9", TextOf(Skins + "TitleText"));

        // Unlocked ball skins: the default one counts, and so does PlayerRed recorded above.
        Assert.Equal("LockMark,OKButton", ShowLocked(Balls + "PlayerGold"));
        // Two ball skins are unlocked so far, the default and the red one, out of the three
        // needed.
        Assert.Equal("2/3", TextOf(Alert + "ProgressText"));
        Assert.Equal("Unlock 3 ball skins to get this skin", TextOf(Alert + "TipsText"));
        CloseAlert();

        const string stages = Skins + "SkinItems/StagesContent/";
        var tasks = new (string skin, int num, Action<int> set, string tips)[] {
            (Balls + "PlayerPurple", 500, v => PlayerWarehouse.PlayerTotalScore = v, "Score 500 points in total to get this skin"),
            (Balls + "PlayerGreen", 5, v => PlayerWarehouse.TotalGamePlayRounds = v, "Play 5 rounds to get this skin"),
            (stages + "StageDesert", 3, v => GameInfo.TotalLaunchedDays = v, "Play on 3 different days to get this skin"),
            (stages + "StageSnow", 3, v => GameInfo.ContinuousLaunchedDays = v, "Play 3 days in a row to get this skin"),
        };
        // Each task is first set one short of its goal, to check the progress text and the tip,
        // and then set exactly to the goal, which makes the unlock button appear.
        foreach (var task in tasks) {
            Click(task.skin.StartsWith(Balls) ? Skins + "BallsTab" : Skins + "StagesTab");
            task.set(task.num - 1);
            Assert.Equal("LockMark,OKButton", ShowLocked(task.skin));
            Assert.Equal(task.num - 1 + "/" + task.num, TextOf(Alert + "ProgressText"));
            Assert.Equal(task.tips, TextOf(Alert + "TipsText"));
            CloseAlert();
            task.set(task.num);
            Assert.Equal("LockMark,UnlockButton", ShowLocked(task.skin));
            Click(Alert + "UnlockButton", 0.3f);
        }
        // The default stage plus the desert and snow stages unlocked in the loop give three of
        // five.
        Assert.Equal("Unlocked 3/5", TextOf(Skins + "TitleText"));

        // Days since the first launch: seven are asked; one short is "tomorrow", more counts the days.
        Assert.Equal("LockMark,OKButton", ShowLocked(stages + "StageSpace"));
        // With the first launch today, seven days are still needed.
        Assert.Equal("Come back in 7 days to get this skin", TextOf(Alert + "TipsText"));
        CloseAlert();
        // Six days back is one short, which the tip words as tomorrow. Seven days back meets the
        // goal.
        GameInfo.FirstLaunchDateTime = DateTime.Now.AddDays(-6);
        ShowLocked(stages + "StageSpace");
        Assert.Equal("Come back tomorrow to get this skin", TextOf(Alert + "TipsText"));
        CloseAlert();
        GameInfo.FirstLaunchDateTime = DateTime.Now.AddDays(-7);
        Assert.Equal("LockMark,UnlockButton", ShowLocked(stages + "StageSpace"));
        CloseAlert();

        // Three ball skins are unlocked now.
        Click(Skins + "BallsTab");
        // The purple and green balls unlocked in the loop bring the count of unlocked balls to at
        // least three, so the popup now offers the unlock.
        Assert.Equal("LockMark,UnlockButton", ShowLocked(Balls + "PlayerGold"));
        Click(Alert + "UnlockButton", 0.3f);
        Assert.Equal(Lock.Unlocked, Item("PlayerGold").SkinLockState);
        Assert.True(PlayerWarehouse.IsSkinUnlocked("PlayerGold"));
        AssertNoException();
    }

    [Fact]
    public void VideoDownloadAndShareLocksUnlockThroughTheirOwnAction() {
        Launch();
        Click("Canvas/HomePanel/TopButtons/SkinButton");
        // A skipped video unlocks nothing, and a later reward from another ad goes to no popup.
        Heyzap.HZIncentivizedAd.ViewerSkips = true;
        // With the viewer skipping, playing the video leaves the yellow skin locked.
        ShowLocked(Balls + "PlayerYellow");
        Click(Alert + "PlayVideoAdButton", 0.5f);
        CloseAlert();
        ShowLocked(Balls + "PlayerPink");
        // The reward from the local ad must not reach the popup that is open for the pink skin,
        // which stays locked for sharing.
        Assert.True(AdManager.Instance.ShowLocalAd());
        Engine.Step();
        Click("LocalAdCanvas(Clone)/LocalAdPanel/AdImage");
        Assert.True(IsShown("Canvas/UnlockAlert"));
        Assert.Equal(Lock.ShareToSns, Item("PlayerPink").SkinLockState);
        CloseAlert();
        Assert.Equal(Lock.VideoAd, Item("PlayerYellow").SkinLockState);

        Restart();
        Click("Canvas/HomePanel/TopButtons/SkinButton");
        // A video lock shows the ad mark and the play-video button.
        Assert.Equal("AdMark,PlayVideoAdButton", ShowLocked(Balls + "PlayerYellow"));
        Assert.True(IsShown(Balls + "PlayerYellow/LockLabelLocked"));
        Click(Alert + "PlayVideoAdButton", 0.5f);
        Assert.False(IsShown("Canvas/UnlockAlert"));
        Assert.Equal(Lock.Unlocked, Item("PlayerYellow").SkinLockState);

        // The new game's store page, or the game itself once its package is on the device.
        Assert.Equal("GameMark,PlayGameButton", ShowLocked(Balls + "PlayerOrange"));
        // The first press opens the store page once and unlocks the skin.
        Click(Alert + "PlayGameButton", 0.3f);
        Assert.Equal(Lock.Unlocked, Item("PlayerOrange").SkinLockState);
        Assert.Equal(new[] { "https://example.com/pipegame" }, Application.OpenedUrls);
        // With the package installed and the lock reset, the same button starts the game's
        // activity and opens no second URL.
        AndroidDevice.InstalledPackages.Add("com.example.pipegame");
        Item("PlayerOrange").SkinLockState = Lock.DownloadGame;
        Click(Balls + "PlayerOrange", 0.3f);
        Click(Alert + "PlayGameButton", 0.3f);
        Assert.Single(Application.OpenedUrls);
        Assert.Contains(AndroidDevice.StartedActivities, a => a.Contains("com.example.pipegame"));

        // The share label shows the icon named by the lock info, and the popup its mark.
        Transform label = Find(Balls + "PlayerPink/LockLabelShareToSns").transform;
        // Only the icon named by the lock info is shown on the label, and the popup's mark carries
        // the same name.
        Assert.Equal("ShareMark_Twitter,ShareButton", ShowLocked(Balls + "PlayerPink"));
        Assert.False(label.Find("Facebook").gameObject.activeSelf);
        Assert.True(label.Find("Twitter").gameObject.activeSelf);
        Assert.False(IsShown(Balls + "PlayerPink/LockLabelLocked"));
        Click(Alert + "ShareButton", 0.3f);
        Assert.False(IsShown("Canvas/UnlockAlert"));
        Assert.Equal(Lock.Unlocked, Item("PlayerPink").SkinLockState);
        // Sharing unlocks the skin and hides its share label.
        Assert.False(label.gameObject.activeSelf);
        AssertNoException();
    }

    [Fact]
    public void SkinPanelKeepsOneSelectionPerTabAndARecordedUnlockWins() {
        Launch();
        PlayerWarehouse.UnlockItemSkin("StageNight");
        // Unlocking the same skin twice keeps a single record.
        PlayerWarehouse.UnlockItemSkin("StageNight");
        Assert.Equal(new[] { "StageNight" }, PlayerWarehouse.UnlockedSkinItems);
        Click("Canvas/HomePanel/TopButtons/SkinButton");
        // A tab's items register (and clear their marks) on its first frame shown, so visit it twice.
        Click(Skins + "StagesTab");
        // Visiting the stages tab a second time lets its items pick up the recorded unlock of the
        // night stage.
        Click(Skins + "BallsTab");
        Click(Skins + "StagesTab");
        const string stages = Skins + "SkinItems/StagesContent/";
        Assert.Equal("Unlocked 2/5", TextOf(Skins + "TitleText"));
        Assert.False(IsShown(stages + "StageNight/LockLabelMoney"));
        Assert.True(IsShown(stages + "StageDefault/Checked"));
        // An unlocked stage is selected directly, without a popup, and it takes the check mark
        // from the default stage.
        Click(stages + "StageNight");
        Assert.True(IsShown(stages + "StageNight/Checked"));
        Assert.False(IsShown(stages + "StageDefault/Checked"));
        Assert.False(IsShown("Canvas/UnlockAlert"));

        // The balls tab keeps its own selection; a locked ball opens the popup and selects nothing.
        Click(Skins + "BallsTab");
        Assert.True(IsShown(Balls + "PlayerDefault/Checked"));
        // Clicking a locked ball opens the popup but leaves both the check mark and the cached
        // player name on the default ball.
        Click(Balls + "PlayerBlue", 0.3f);
        Assert.True(IsShown("Canvas/UnlockAlert"));
        Assert.True(IsShown(Balls + "PlayerDefault/Checked"));
        Assert.False(IsShown(Balls + "PlayerBlue/Checked"));
        Assert.Equal("PlayerDefault", MainGameController.CachedPlayerName);

        Restart();
        // The stage selected before the restart is the one the new scene builds.
        Assert.NotNull(Find("StageNight(Clone)"));
        Assert.Null(Find("StageDefault(Clone)"));
    }

    [Fact]
    public void PlayerAssetsClampAtZeroReportOldAndNewValuesAndAreKeptPerPlayer() {
        Launch();
        var changes = new System.Collections.Generic.List<string>();
        // Each change is recorded as item, old value, new value, and whether the sender is the
        // live PlayerAssetsCenter instance.
        PlayerAssetsCenter.PlayerAssetChanged note = (sender, item, from, to) => changes.Add(item + ":" + from + ">" + to + (sender == PlayerAssetsCenter.Instance && sender != null));
        PlayerAssetsCenter.playerAssetChanged += note;
        try {
            PlayerWarehouse.PlayerMoney = 5;
            // 5 − 8 = −3 is clamped to 0, and the event reports the change from 5 to 0.
            Assert.Equal(0, PlayerAssetsCenter.AddPlayerItem("PlayerMoney", -8));
            Assert.Equal("0", TextOf("Canvas/MoneyText"));
            // Diamonds are stored under their own item key, so the money text does not change.
            Assert.Equal(4, PlayerAssetsCenter.AddDiamonds(1, 4));
            Assert.Equal("0", TextOf("Canvas/MoneyText"));
            Assert.Equal(new[] { "PlayerMoney:0>5True", "PlayerMoney:5>0True", "diamond_1:0>4True" }, changes);

            // Best scores only rise and raise no event.
            Assert.Equal(120, PlayerAssetsCenter.SetBestScore("MainGame", 120));
            // 90 is below the stored 120, so 120 stays and is returned. Neither call adds an
            // event.
            Assert.Equal(120, PlayerAssetsCenter.SetBestScore("MainGame", 90));
            Assert.Equal(3, changes.Count);

            // A hidden money text catches up when it is shown again.
            Find("Canvas/MoneyText").SetActive(false);
            PlayerWarehouse.PlayerMoney = 77;
            Find("Canvas/MoneyText").SetActive(true);
            // The text reads the stored value again when it is re-enabled, so a change made while
            // it was hidden still shows.
            Assert.Equal("77", TextOf("Canvas/MoneyText"));

            // Another player's data is kept apart under its own key prefix.
            PlayerSetting setting = new PlayerSetting();
            // An empty id is rejected. Switching to "p2" reads a separate store, where the money
            // is 0.
            Assert.Throws<ArgumentNullException>(() => setting.SetPlayerUUID(""));
            setting.SetPlayerUUID("p2");
            Assert.Equal(0, PlayerWarehouse.PlayerMoney);
            setting.SetPlayerUUID("Default");
            Assert.Equal(77, PlayerWarehouse.PlayerMoney);
        } finally {
            PlayerAssetsCenter.playerAssetChanged -= note;
            // The finally block unhooks the handler and switches back to the default player, so
            // later tests read the default player's data.
            new PlayerSetting().SetPlayerUUID("Default");
        }
    }

    [Fact]
    public void CooldownStartsOnceEndsOnceWhenItsEndIsMovedAndStaysEndedAfterARestart() {
        Launch();
        ItemCDManager cd = NewCDManager();
        ShieldCD shield = cd.GetProcessor<ShieldCD>();
        Assert.True(cd.StartItemCD<ShieldCD>(TimeSpan.FromHours(1)));
        long start = shield.StartTicks;
        // A second start while the cooldown is running is refused, and the end stays at the first
        // start plus one hour.
        Assert.False(cd.StartItemCD<ShieldCD>(TimeSpan.FromHours(2)));
        Assert.Equal(start + TimeSpan.FromHours(1).Ticks, shield.EndTicks);

        ItemCDManager copy = NewCDManager();
        // A second manager removes itself on the next step, and the first one stays the instance.
        Engine.Step();
        Assert.True(copy == null);
        Assert.Same(cd, ItemCDManager.Instance);

        // The end moves from the original start, which stays.
        Assert.True(cd.ResetCDFinishedTime<ShieldCD>(TimeSpan.Zero));
        // Moving the end by zero puts it on the original start, so the cooldown is already over.
        // It finishes exactly once within a second.
        Assert.Equal(start, shield.StartTicks);
        Assert.Equal(start, shield.EndTicks);
        Engine.Run(1);
        Assert.Equal(1, shield.finished);
        Assert.False(cd.IsItemOnCDTicking<ShieldCD>());

        Restart();
        cd = NewCDManager();
        // After the restart a finished cooldown stays finished. The new processor gets no tick or
        // finish call, and a new cooldown can start.
        Engine.Run(0.5f);
        Assert.False(cd.IsItemOnCDTicking<ShieldCD>());
        Assert.Equal(0, cd.GetProcessor<ShieldCD>().finished + cd.GetProcessor<ShieldCD>().ticked);
        Assert.True(cd.StartItemCD<ShieldCD>(TimeSpan.FromMinutes(1)));
    }

    [Fact]
    public void RankingShowsEmptyBoardsAPlaceholderForAnUnrankedPlayerAndKeepsTheNameOnAnEmptyEdit() {
        Launch();
        // The combo board has no entries, so the tip is shown and the row list stays hidden.
        SocialPlatformCenter.ShowLeaderboard(GameAppConfig.DreamloLeaderboardIdCombo);
        Engine.Run(0.2f);
        Assert.Equal("No scores yet", TextOf(Ranking + "TipsText"));
        Assert.False(IsShown(Ranking + "RankingScrollView"));
        Click(Ranking + "CloseButton");

        string me = DreamloSocialPlatform.playerName;
        TopScoreBoard().AddScore("TapTap_ann", 999, 0, "Ann");
        SocialPlatformCenter.ShowLeaderboard(GameAppConfig.DreamloLeaderboardIdTopScore);
        Engine.Run(0.2f);
        // The player is not on the board, so the pinned own row has an empty rank and a
        // placeholder in place of the score.
        Assert.Equal(new[] { "|<color=#DB9019>Me(" + me + ")</color>\nNot ranked yet", "1|Ann\n999" }, RowTexts());

        Click(Ranking + "EditNameButton");
        Find(Ranking + "EditPlayerNamePanel/InputField").GetComponent<InputField>().text = "";
        // Confirming an empty name keeps the previous name.
        Click(Ranking + "EditPlayerNamePanel/ConfirmButton");
        Assert.Equal(me, DreamloSocialPlatform.playerName);
        Click(Ranking + "CloseButton");

        // The service's dates read the same on a device whose culture orders days first.
        CultureInfo culture = CultureInfo.CurrentCulture;
        try {
            // A culture that writes the day first must still parse the service's date as today.
            // The panel then lists the own row and the two entries.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            TopScoreBoard().AddScore("TapTap_cy", 7, 0, "Cy");
            var scores = new List<IScore>();
            DreamloSocialPlatform.Instance.LoadScores(GameAppConfig.DreamloLeaderboardIdTopScore, s => scores.AddRange(s));
            Assert.Equal(DateTime.Now.Date, scores.Last().date.Date);
            SocialPlatformCenter.ShowLeaderboard(GameAppConfig.DreamloLeaderboardIdTopScore);
            Engine.Run(0.2f);
            Assert.Equal(3, RowTexts().Length);
            Click(Ranking + "CloseButton");
        } finally {
            CultureInfo.CurrentCulture = culture;
        }

        // A board that cannot be reached says so once the load times out.
        TopScoreBoard().offline = true;
        // With the board offline, the load does not return. After the 6 s wait the panel shows the
        // failure text.
        SocialPlatformCenter.ShowLeaderboard(GameAppConfig.DreamloLeaderboardIdTopScore);
        Engine.Run(6);
        Assert.Equal("Could not load the ranking", TextOf(Ranking + "TipsText"));
        AssertNoException();
    }
}
