// Scene "MainGame" built in code (standing in for the editor's scene file): the controllers, the camera, the item
// generators and the canvas with the home, HUD, game-over, skin and unlock screens. The stage and the player are
// instantiated by MainGameController from the prefabs under Prefabs/Stages and Prefabs/Players.
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using static BuildUtil;

/// <summary>
/// Scene references are wired by SetField with field-name strings and by Resources.Load paths, so
/// both must stay in step with the component fields and the ResourceBuilder paths.
/// </summary>
public static class MainGameScene {
    [SceneBuilder("MainGame")]
    static void Build() {
        NewObject("GameController", null, typeof(GameController));
        MainGameController game = AddChild<MainGameController>(null, "MainGameController");
        // The camera object carries CameraShake, but only its transform is handed to the
        // controller.
        SetField(game, "mainCamera", NewObject("Main Camera", null, typeof(CameraShake)).transform);

        ItemGeneratorsManager items = AddChild<ItemGeneratorsManager>(null, "ItemGeneratorsManager");
        // The three generators are listed ball, block row, then boom. Each loads the prefab built
        // under the same path in ItemPrefabs.
        SetField(items, "generators", new ItemGenerator[] {
            Generator<SnakeBallItemGenerator>(items.transform, "Prefabs/Items/SnakeBall"),
            Generator<BlockItemGenerator>(items.transform, "Prefabs/Items/BlockRow"),
            Generator<BlackBoomItemGenerator>(items.transform, "Prefabs/Items/BlackBoom"),
        });
        // The manager is handed over after its generators are set.
        SetField(game, "mItemsGeneratorManager", items);

        Transform canvas = NewObject("Canvas", null, typeof(Canvas), typeof(CanvasScaler)).transform;
        Text money = AddLabel(canvas, "MoneyText");
        money.gameObject.AddComponent<ObserveMoneyCountText>();
        // The money label also holds the "Coins" clip on its own AudioSource.
        money.gameObject.AddComponent<AudioSource>().clip = ItemPrefabs.Clip("Coins");
        // HomeScreen receives the controller because its skin button calls the controller's
        // OnClickSkins.
        game.homePanel = HomeScreen(canvas, game);
        game.gameHUD = AddChild<GameHUD>(canvas, "GameHUD");
        SetField(game.gameHUD, "scoreText", AddLabel(game.gameHUD.transform, "ScoreText", "0"));
        // The money label object is passed in, so the game-over panel refers to the same object
        // shown on the canvas.
        game.gameOverPanel = GameOverScreen(canvas, money.gameObject);
        SetField(game, "skinPanel", SkinScreen(canvas));
        SetField(game, "unlockAlert", UnlockScreen(canvas));

        InAppPurchaseNoAds noAds = AddChild<InAppPurchaseNoAds>(canvas, "InAppPurchaseNoAds");
        // "noads" matches the productId given to both IAP buttons in HomeScreen.
        SetField(noAds, "IAPIdNoAds", "noads");
        // The Find path relies on the names HomeScreen gives the panel, its TopButtons child and
        // the NoAdsButton. It works only because HomeScreen ran above.
        SetField(noAds, "NOAdsIAPButtons", new[] { canvas.Find("HomePanel/TopButtons/NoAdsButton").gameObject });
        AddChild<TryRateApp>(canvas, "TryRateApp");
        AddChild<BGMStarter>(canvas, "BGMStarter").bgmClip = ItemPrefabs.Clip("BGM");
    }

    /// <summary>A text the code fills through I2 terms with parameters.</summary>
    static Text Loc(Text text) {
        // Both components go on the label's object. Localize holds the term, and the params
        // manager holds values filled into it.
        text.gameObject.AddComponent<I2.Loc.Localize>();
        text.gameObject.AddComponent<I2.Loc.LocalizationParamsManager>();
        return text;
    }

    static T Generator<T>(Transform parent, string prefabPath) where T : ItemGenerator {
        // The child is named after the generator type, e.g. "SnakeBallItemGenerator".
        T generator = AddChild<T>(parent, typeof(T).Name);
        SetField(generator, "itemPrefab", Resources.Load<GameObject>(prefabPath));
        return generator;
    }

    static HomePanel HomeScreen(Transform canvas, MainGameController game) {
        Transform t = NewObject("HomePanel", canvas, typeof(Animator)).transform;
        HomePanel home = t.gameObject.AddComponent<HomePanel>();
        home.tipsPanel = AddChild<TipsPanel>(t, "TipsPanel").gameObject;
        // Clicking calls home.StartGame. StartGameButton is added to the same object.
        home.startButton = AddButton(t, "StartButton", home, "StartGame").gameObject;
        home.startButton.AddComponent<StartGameButton>();

        Transform top = NewObject("TopButtons", t).transform;
        home.topButtons = top.gameObject;
        AddButton(top, "SettingButton", home, "OnClickSetting");
        AddButton(top, "SkinButton", game, "OnClickSkins");
        // This button gets no click listener. Its IAPButton reports a completed purchase to
        // home.OnIAPPurchased.
        IAPButton noAds = AddButton(top, "NoAdsButton", null, null).gameObject.AddComponent<IAPButton>();
        noAds.productId = "noads";
        noAds.onPurchaseComplete.AddPersistentListener(home, "OnIAPPurchased");

        Transform bottom = NewObject("BottomButtons", t).transform;
        home.bottomButtons = bottom.gameObject;
        Button ballz = AddButton(bottom, "BallzButton", null, null);
        home.ballzButton = ballz.gameObject;
        GameObject badge = NewObject("Badge", ballz.transform);
        AddLabel(badge.transform, "Text");
        // The ballz badge and its text start inactive.
        badge.SetActive(false);

        GodModePanel god = AddChild<GodModePanel>(t, "GodModePanel");
        SetField(home, "godModePanel", god);
        // The god mode button is created without a listener and handed to the home panel.
        SetField(home, "godmodeButton", AddButton(t, "GodModeButton", null, null));

        Transform settings = NewObject("SettingPanel", t).transform;
        SetField(home, "settingPanel", settings);
        // One button is made per SoundButtonType value, named after the value with "Button"
        // appended, so the count follows the enum.
        foreach (SoundButton.SoundButtonType type in System.Enum.GetValues(typeof(SoundButton.SoundButtonType))) {
            AddButton(settings, type + "Button", null, null).gameObject.AddComponent<SoundButton>().type = type;
        }
        // The restore button uses the same product and the same purchase callback as the no-ads
        // button, but its type is Restore.
        IAPButton restore = AddButton(settings, "RestoreButton", null, null).gameObject.AddComponent<IAPButton>();
        restore.productId = "noads";
        restore.buttonType = IAPButton.ButtonType.Restore;
        restore.onPurchaseComplete.AddPersistentListener(home, "OnIAPPurchased");
        SetField(home, "restoreButton", restore);
        return home;
    }

    static GameOverPanel GameOverScreen(Transform canvas, GameObject moneyLabel) {
        Transform t = NewObject("GameOverPanel", canvas, typeof(AudioSource)).transform;
        // The panel root holds its own AudioSource with the "GameOver" clip.
        t.GetComponent<AudioSource>().clip = ItemPrefabs.Clip("GameOver");
        GameOverPanel panel = t.gameObject.AddComponent<GameOverPanel>();
        panel.rankButton = AddButton(t, "RankButton", panel, "OnClickRank");
        panel.replayButton = AddButton(t, "ReplayButton", panel, "OnClickReplay");
        panel.shareButton = AddButton(t, "ShareButton", panel, "OnClickShare");
        panel.rateButton = AddButton(t, "RateButton", panel, "OnClickRate");
        // Each RewardMark sits under the button it marks: share, then rate.
        panel.shareRewardMark = NewObject("RewardMark", panel.shareButton.transform);
        panel.rateRewardMark = NewObject("RewardMark", panel.rateButton.transform);
        // The score text is a label inside ScoreButton, so clicking the score calls OnClickScore.
        panel.scoreText = AddLabel(AddButton(t, "ScoreButton", panel, "OnClickScore").transform, "ScoreText");
        panel.topScoreText = AddLabel(t, "TopScoreText");
        panel.newRecordLabel = AddLabel(t, "NewRecordLabel", "New record").gameObject;
        panel.moneyLabel = moneyLabel;
        panel.enabledReward = true;
        return panel;
    }

    /// <summary>The share icons a share-locked skin can name, each with its mark in the unlock popup.</summary>
    static readonly string[] ShareIcons = { "Facebook", "Twitter" };

    /// <summary>The default ball and stage unlocked, then one skin for each lock kind.</summary>
    static SkinPanel SkinScreen(Transform canvas) {
        Transform t = NewObject("SkinPanel", canvas).transform;
        SkinPanel panel = t.gameObject.AddComponent<SkinPanel>();
        // Each tab calls its panel method. The selected and normal colours below tint the tabs.
        panel.navBalls = Tab(t, "BallsTab", panel, "OnClickBalls");
        panel.navStages = Tab(t, "StagesTab", panel, "OnClickStages");
        panel.navButtonSelectedColor = Color.white;
        panel.navButtonNormalColor = Color.gray;
        panel.skinText = Loc(AddLabel(t, "TitleText"));
        AddButton(t, "CloseButton", panel, "ClosePanel");
        Transform content = NewObject("SkinItems", t).transform;
        panel.skinItemsContent = content.gameObject;
        // Both collections sit under SkinItems, which is the object handed over as
        // skinItemsContent.
        panel.ballsContent = Collection(content, "BallsContent");
        panel.stagesContent = Collection(content, "StagesContent");
        // Each lockInfo string is read according to its lock kind. Unlocked and VideoAd items get
        // null.
        Skin<BallSkinItem>(panel.ballsContent, "Prefabs/Players/PlayerDefault", GameSkinItemBase.LockState.Unlocked, null);
        Skin<BallSkinItem>(panel.ballsContent, "Prefabs/Players/PlayerBlue", GameSkinItemBase.LockState.Money, "100");
        Skin<BallSkinItem>(panel.ballsContent, "Prefabs/Players/PlayerRed", GameSkinItemBase.LockState.RoundTopScore, "50");
        Skin<BallSkinItem>(panel.ballsContent, "Prefabs/Players/PlayerGreen", GameSkinItemBase.LockState.TotalRounds, "5");
        Skin<BallSkinItem>(panel.ballsContent, "Prefabs/Players/PlayerYellow", GameSkinItemBase.LockState.VideoAd, null);
        Skin<BallSkinItem>(panel.ballsContent, "Prefabs/Players/PlayerPurple", GameSkinItemBase.LockState.TotalScore, "500");
        // DownloadGame takes a JSON string with apkBundleId and tapUrl.
        Skin<BallSkinItem>(panel.ballsContent, "Prefabs/Players/PlayerOrange", GameSkinItemBase.LockState.DownloadGame,
            "{\"apkBundleId\":\"com.example.pipegame\",\"tapUrl\":\"https://example.com/pipegame\"}");
        // ShareToSns names "Twitter", one of ShareIcons, so the item's share label has a matching
        // child.
        Skin<BallSkinItem>(panel.ballsContent, "Prefabs/Players/PlayerPink", GameSkinItemBase.LockState.ShareToSns, "Twitter");
        Skin<BallSkinItem>(panel.ballsContent, "Prefabs/Players/PlayerGold", GameSkinItemBase.LockState.UnlockSkinItems, "Player:3");
        Skin<StageSkinItem>(panel.stagesContent, "Prefabs/Stages/StageDefault", GameSkinItemBase.LockState.Unlocked, null);
        Skin<StageSkinItem>(panel.stagesContent, "Prefabs/Stages/StageNight", GameSkinItemBase.LockState.Money, "200");
        Skin<StageSkinItem>(panel.stagesContent, "Prefabs/Stages/StageDesert", GameSkinItemBase.LockState.AppLaunchedDays, "3");
        Skin<StageSkinItem>(panel.stagesContent, "Prefabs/Stages/StageSnow", GameSkinItemBase.LockState.AppContinuousLaunchDays, "3");
        Skin<StageSkinItem>(panel.stagesContent, "Prefabs/Stages/StageSpace", GameSkinItemBase.LockState.AgeOfPlayerDays, "7");
        // The skin panel starts inactive. The unlock alert below does the same.
        t.gameObject.SetActive(false);
        return panel;
    }

    static GameObject Tab(Transform parent, string name, SkinPanel panel, string method) {
        Button tab = AddButton(parent, name, panel, method);
        // Each tab gets an UnderLine image and a Text label showing the tab's own name.
        AddChild<Image>(tab.transform, "UnderLine");
        AddLabel(tab.transform, "Text", name);
        return tab.gameObject;
    }

    static GameObject Collection(Transform parent, string name) {
        SkinCollectionView view = AddChild<SkinCollectionView>(parent, name);
        // The collection is its own content view and allows a single selection.
        view.contentView = view.gameObject;
        view.itemSelection = SkinCollectionView.ItemSelection.Single;
        return view.gameObject;
    }

    /// <summary>An item named after its prefab: a button with Checked, the lock labels (a share-locked one also its
    /// share icons) and a preview.</summary>
    static void Skin<T>(GameObject content, string prefabPath, GameSkinItemBase.LockState lockState, string lockInfo) where T : GameSkinItemBase {
        // The item is named after the part after the last '/': "Prefabs/Players/PlayerBlue"
        // becomes "PlayerBlue". A path with no '/' gives -1 + 1 = 0, the whole path.
        Button button = AddButton(content.transform, prefabPath.Substring(prefabPath.LastIndexOf('/') + 1), null, null);
        button.gameObject.AddComponent<SkinItem>();
        T item = button.gameObject.AddComponent<T>();
        SetField(item, "skinPrefabResPath", prefabPath);
        SetField(item, "lockState", lockState);
        SetField(item, "lockInfo", lockInfo);
        SetField(item, "borderNormalColor", Color.white);
        SetField(item, "borderFlashingColor", Color.yellow);
        NewObject("Checked", button.transform);
        // LockLabelMoney shows lockInfo as given, which is null for Unlocked and VideoAd items.
        AddLabel(button.transform, "LockLabelMoney", lockInfo);
        NewObject("LockLabelLocked", button.transform);
        // Only share-locked items get the share label, with one child per ShareIcons entry.
        if (lockState == GameSkinItemBase.LockState.ShareToSns) {
            Transform share = AddChild<LockLabelShareToSns>(button.transform, "LockLabelShareToSns").transform;
            foreach (string icon in ShareIcons) {
                NewObject(icon, share);
            }
        }
        AddChild<SkinItemPreview>(button.transform, "Preview");
    }

    static UnlockAlert UnlockScreen(Transform canvas) {
        Transform t = NewObject("UnlockAlert", canvas).transform;
        UnlockAlert alert = t.gameObject.AddComponent<UnlockAlert>();
        Transform panel = NewObject("Panel", t).transform;
        SetField(alert, "panel", panel);
        SetField(alert, "skinContainer", NewObject("SkinContainer", panel).transform);
        SetField(alert, "tipsText", Loc(AddLabel(panel, "TipsText")));
        SetField(alert, "progressTipsText", AddLabel(panel, "ProgressText"));
        // Six marks in this order: the four named marks, then "ShareMark_Facebook" and
        // "ShareMark_Twitter". ToArray forces the lazy Select to create them here under the panel.
        SetField(alert, "lockMarks", new[] { MarkNames.LockMark, MarkNames.MoneyMark, MarkNames.AdMark, MarkNames.GameMark }
            .Concat(ShareIcons.Select(icon => "ShareMark_" + icon)).Select(name => NewObject(name, panel)).ToArray());
        // The six buttons keep this order. Both the OK button and the separate CloseButton below
        // call OnClose, but CloseButton is not in the array.
        SetField(alert, "unlockButtons", new[] {
            Choice(panel, ButtonNames.UnlockButton, alert, "OnClickUnlock"),
            Choice(panel, ButtonNames.PurchaseButton, alert, "OnPurchase"),
            Choice(panel, ButtonNames.PlayVideoButton, alert, "OnPlayVideoAd"),
            Choice(panel, ButtonNames.PlayGameButton, alert, "OnClickPlayGameButton"),
            Choice(panel, ButtonNames.ShareButton, alert, "OnClickShare"),
            Choice(panel, ButtonNames.OKButton, alert, "OnClose"),
        });
        AddButton(panel, "CloseButton", alert, "OnClose");
        SetField(alert, "unlockEffect", ItemPrefabs.Clip("Unlock"));
        t.gameObject.SetActive(false);
        return alert;
    }

    static GameObject Choice(Transform parent, string name, UnlockAlert alert, string method) {
        Button button = AddButton(parent, name, alert, method);
        // The button's label uses the button name as its text and is localized.
        Loc(AddLabel(button.transform, "Text", name));
        return button.gameObject;
    }
}
