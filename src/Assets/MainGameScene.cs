// Scene "MainGame" built in code (standing in for the editor's scene file): the controllers, the camera, the item
// generators and the canvas with the home, HUD, game-over, skin and unlock screens. The stage and the player are
// instantiated by MainGameController from the prefabs under Prefabs/Stages and Prefabs/Players.
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using static BuildUtil;

public static class MainGameScene {
    [SceneBuilder("MainGame")]
    static void Build() {
        Go("GameController", null, typeof(GameController));
        MainGameController game = Add<MainGameController>(null, "MainGameController");
        Set(game, "mainCamera", Go("Main Camera", null, typeof(CameraShake)).transform);

        ItemGeneratorsManager items = Add<ItemGeneratorsManager>(null, "ItemGeneratorsManager");
        Set(items, "generators", new ItemGenerator[] {
            Generator<SnakeBallItemGenerator>(items.transform, "Prefabs/Items/SnakeBall"),
            Generator<BlockItemGenerator>(items.transform, "Prefabs/Items/BlockRow"),
            Generator<BlackBoomItemGenerator>(items.transform, "Prefabs/Items/BlackBoom"),
        });
        Set(game, "mItemsGeneratorManager", items);

        Transform canvas = Go("Canvas", null, typeof(Canvas), typeof(CanvasScaler)).transform;
        Text money = Label(canvas, "MoneyText");
        money.gameObject.AddComponent<ObserveMoneyCountText>();
        money.gameObject.AddComponent<AudioSource>().clip = ItemPrefabs.Clip("Coins");
        game.homePanel = HomeScreen(canvas, game);
        game.gameHUD = Add<GameHUD>(canvas, "GameHUD");
        Set(game.gameHUD, "scoreText", Label(game.gameHUD.transform, "ScoreText", "0"));
        game.gameOverPanel = GameOverScreen(canvas, money.gameObject);
        Set(game, "skinPanel", SkinScreen(canvas));
        Set(game, "unlockAlert", UnlockScreen(canvas));

        InAppPurchaseNoAds noAds = Add<InAppPurchaseNoAds>(canvas, "InAppPurchaseNoAds");
        Set(noAds, "IAPIdNoAds", "noads");
        Set(noAds, "NOAdsIAPButtons", new[] { canvas.Find("HomePanel/TopButtons/NoAdsButton").gameObject });
        Add<TryRateApp>(canvas, "TryRateApp");
        Add<BGMStarter>(canvas, "BGMStarter").bgmClip = ItemPrefabs.Clip("BGM");
    }

    /// <summary>A text the code fills through I2 terms with parameters.</summary>
    static Text Loc(Text text) {
        text.gameObject.AddComponent<I2.Loc.Localize>();
        text.gameObject.AddComponent<I2.Loc.LocalizationParamsManager>();
        return text;
    }

    static T Generator<T>(Transform parent, string prefabPath) where T : ItemGenerator {
        T generator = Add<T>(parent, typeof(T).Name);
        Set(generator, "itemPrefab", Resources.Load<GameObject>(prefabPath));
        return generator;
    }

    static HomePanel HomeScreen(Transform canvas, MainGameController game) {
        Transform t = Go("HomePanel", canvas, typeof(Animator)).transform;
        HomePanel home = t.gameObject.AddComponent<HomePanel>();
        home.tipsPanel = Add<TipsPanel>(t, "TipsPanel").gameObject;
        home.startButton = Btn(t, "StartButton", home, "StartGame").gameObject;
        home.startButton.AddComponent<StartGameButton>();

        Transform top = Go("TopButtons", t).transform;
        home.topButtons = top.gameObject;
        Btn(top, "SettingButton", home, "OnClickSetting");
        Btn(top, "SkinButton", game, "OnClickSkins");
        IAPButton noAds = Btn(top, "NoAdsButton", null, null).gameObject.AddComponent<IAPButton>();
        noAds.productId = "noads";
        noAds.onPurchaseComplete.AddPersistentListener(home, "OnIAPPurchased");

        Transform bottom = Go("BottomButtons", t).transform;
        home.bottomButtons = bottom.gameObject;
        Button ballz = Btn(bottom, "BallzButton", null, null);
        home.ballzButton = ballz.gameObject;
        Label(Go("Badge", ballz.transform).transform, "Text");

        GodModePanel god = Add<GodModePanel>(t, "GodModePanel");
        Set(home, "godModePanel", god);
        Set(home, "godmodeButton", Btn(t, "GodModeButton", null, null));

        Transform settings = Go("SettingPanel", t).transform;
        Set(home, "settingPanel", settings);
        foreach (SoundButton.SoundButtonType type in System.Enum.GetValues(typeof(SoundButton.SoundButtonType))) {
            Btn(settings, type + "Button", null, null).gameObject.AddComponent<SoundButton>().type = type;
        }
        IAPButton restore = Btn(settings, "RestoreButton", null, null).gameObject.AddComponent<IAPButton>();
        restore.productId = "noads";
        restore.buttonType = IAPButton.ButtonType.Restore;
        restore.onPurchaseComplete.AddPersistentListener(home, "OnIAPPurchased");
        Set(home, "restoreButton", restore);
        return home;
    }

    static GameOverPanel GameOverScreen(Transform canvas, GameObject moneyLabel) {
        Transform t = Go("GameOverPanel", canvas, typeof(AudioSource)).transform;
        t.GetComponent<AudioSource>().clip = ItemPrefabs.Clip("GameOver");
        GameOverPanel panel = t.gameObject.AddComponent<GameOverPanel>();
        panel.rankButton = Btn(t, "RankButton", panel, "OnClickRank");
        panel.replayButton = Btn(t, "ReplayButton", panel, "OnClickReplay");
        panel.shareButton = Btn(t, "ShareButton", panel, "OnClickShare");
        panel.rateButton = Btn(t, "RateButton", panel, "OnClickRate");
        panel.shareRewardMark = Go("RewardMark", panel.shareButton.transform);
        panel.rateRewardMark = Go("RewardMark", panel.rateButton.transform);
        panel.scoreText = Label(Btn(t, "ScoreButton", panel, "OnClickScore").transform, "ScoreText");
        panel.topScoreText = Label(t, "TopScoreText");
        panel.newRecordLabel = Label(t, "NewRecordLabel", "New record").gameObject;
        panel.moneyLabel = moneyLabel;
        panel.enabledReward = true;
        return panel;
    }

    /// <summary>Balls: the default unlocked, then locked by money, a round score and a number of rounds; stages:
    /// the default and one locked by money.</summary>
    static SkinPanel SkinScreen(Transform canvas) {
        Transform t = Go("SkinPanel", canvas).transform;
        SkinPanel panel = t.gameObject.AddComponent<SkinPanel>();
        panel.navBalls = Tab(t, "BallsTab", panel, "OnClickBalls");
        panel.navStages = Tab(t, "StagesTab", panel, "OnClickStages");
        panel.navButtonSelectedColor = Color.white;
        panel.navButtonNormalColor = Color.gray;
        panel.skinText = Loc(Label(t, "TitleText"));
        Btn(t, "CloseButton", panel, "ClosePanel");
        Transform content = Go("SkinItems", t).transform;
        panel.skinItemsContent = content.gameObject;
        panel.ballsContent = Collection(content, "BallsContent");
        panel.stagesContent = Collection(content, "StagesContent");
        Skin<BallSkinItem>(panel.ballsContent, "Prefabs/Players/PlayerDefault", GameSkinItemBase.LockState.Unlocked, null);
        Skin<BallSkinItem>(panel.ballsContent, "Prefabs/Players/PlayerBlue", GameSkinItemBase.LockState.Money, "100");
        Skin<BallSkinItem>(panel.ballsContent, "Prefabs/Players/PlayerRed", GameSkinItemBase.LockState.RoundTopScore, "50");
        Skin<BallSkinItem>(panel.ballsContent, "Prefabs/Players/PlayerGreen", GameSkinItemBase.LockState.TotalRounds, "5");
        Skin<StageSkinItem>(panel.stagesContent, "Prefabs/Stages/StageDefault", GameSkinItemBase.LockState.Unlocked, null);
        Skin<StageSkinItem>(panel.stagesContent, "Prefabs/Stages/StageNight", GameSkinItemBase.LockState.Money, "200");
        t.gameObject.SetActive(false);
        return panel;
    }

    static GameObject Tab(Transform parent, string name, SkinPanel panel, string method) {
        Button tab = Btn(parent, name, panel, method);
        Add<Image>(tab.transform, "UnderLine");
        Label(tab.transform, "Text", name);
        return tab.gameObject;
    }

    static GameObject Collection(Transform parent, string name) {
        SkinCollectionView view = Add<SkinCollectionView>(parent, name);
        view.contentView = view.gameObject;
        view.itemSelection = SkinCollectionView.ItemSelection.Single;
        return view.gameObject;
    }

    /// <summary>An item named after its prefab: a button with Checked, the lock labels and a preview.</summary>
    static void Skin<T>(GameObject content, string prefabPath, GameSkinItemBase.LockState lockState, string lockInfo) where T : GameSkinItemBase {
        Button button = Btn(content.transform, prefabPath.Substring(prefabPath.LastIndexOf('/') + 1), null, null);
        button.gameObject.AddComponent<SkinItem>();
        T item = button.gameObject.AddComponent<T>();
        Set(item, "skinPrefabResPath", prefabPath);
        Set(item, "lockState", lockState);
        Set(item, "lockInfo", lockInfo);
        Set(item, "borderNormalColor", Color.white);
        Set(item, "borderFlashingColor", Color.yellow);
        Go("Checked", button.transform);
        Label(button.transform, "LockLabelMoney", lockInfo);
        Go("LockLabelLocked", button.transform);
        Add<SkinItemPreview>(button.transform, "Preview");
    }

    static UnlockAlert UnlockScreen(Transform canvas) {
        Transform t = Go("UnlockAlert", canvas).transform;
        UnlockAlert alert = t.gameObject.AddComponent<UnlockAlert>();
        Transform panel = Go("Panel", t).transform;
        Set(alert, "panel", panel);
        Set(alert, "skinContainer", Go("SkinContainer", panel).transform);
        Set(alert, "tipsText", Loc(Label(panel, "TipsText")));
        Set(alert, "progressTipsText", Label(panel, "ProgressText"));
        Set(alert, "lockMarks", new[] { MarkNames.LockMark, MarkNames.MoneyMark, MarkNames.AdMark, MarkNames.GameMark }
            .Select(name => Go(name, panel)).ToArray());
        Set(alert, "unlockButtons", new[] {
            Choice(panel, ButtonNames.UnlockButton, alert, "OnClickUnlock"),
            Choice(panel, ButtonNames.PurchaseButton, alert, "OnPurchase"),
            Choice(panel, ButtonNames.PlayVideoButton, alert, "OnPlayVideoAd"),
            Choice(panel, ButtonNames.DownGameButton, alert, "OnClickPlayGameButton"),
            Choice(panel, ButtonNames.ShareButton, alert, "OnClickShare"),
            Choice(panel, ButtonNames.OKButton, alert, "OnClose"),
        });
        Btn(panel, "CloseButton", alert, "OnClose");
        Set(alert, "unlockEffect", ItemPrefabs.Clip("Unlock"));
        t.gameObject.SetActive(false);
        return alert;
    }

    static GameObject Choice(Transform parent, string name, UnlockAlert alert, string method) {
        Button button = Btn(parent, name, alert, method);
        Loc(Label(button.transform, "Text", name));
        return button.gameObject;
    }
}
