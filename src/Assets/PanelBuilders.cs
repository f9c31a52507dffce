// Builders for the pop-up prefabs loaded by path (video ad, local ad, ranking), standing in for the
// Unity editor's prefab files.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using I2.Loc;
using Mosframe;
using static BuildUtil;

public static class PanelBuilders {
    static Text LocLabel(Transform parent, string name) {
        Text text = Label(parent, name);
        text.gameObject.AddComponent<Localize>();
        return text;
    }

    [ResourceBuilder("BTAdsVideoAd")]
    static GameObject BTAdsVideoAd() {
        GameObject go = Go("BTAdsVideoAd", null, typeof(Canvas), typeof(BTAdsVideoAdCanvas), typeof(Animator));
        BTAdsVideoAdCanvas c = go.GetComponent<BTAdsVideoAdCanvas>();
        Animator anim = go.GetComponent<Animator>();
        anim.AddEvent("OnShowAnimFinished", 0.5f);
        anim.AddEvent("OnCloseAnimFinished", 0.5f, "Close");
        Transform panel = Go("AdPanel", go.transform).transform;
        Set(c, "adPanel", panel);
        Set(c, "videoPlayer", Add<VideoPlayer>(panel, "VideoPlayer"));
        Set(c, "adVideoRenderTexture", new RenderTexture(720, 1280, 0) { name = "AdVideoRenderTexture" });
        Set(c, "adImage", Add<Image>(panel, "AdImage"));
        Button link = Btn(panel, "LinkButton", c, "OnClickOpenUrl");
        LocLabel(link.transform, "Text");
        Set(c, "linkButton", link);
        Button close = Btn(panel, "CloseButton", c, "OnClickClose");
        Set(c, "closeButton", close);
        Set(c, "closeTimingText", Label(close.transform, "CloseTimingText"));
        Set(c, "closeMark", Add<Image>(close.transform, "CloseMark"));
        Button sound = Btn(panel, "SoundButton", c, "OnClickSoundButton");
        Image soundOff = Add<Image>(sound.transform, "SoundOff");
        soundOff.gameObject.SetActive(false);
        Set(c, "soundOffImage", soundOff);
        Set(c, "soundOnImage", Add<Image>(sound.transform, "SoundOn"));
        return go;
    }

    [ResourceBuilder("LocalAdCanvas")]
    static GameObject LocalAdCanvas() {
        GameObject go = Go("LocalAdCanvas", null, typeof(Canvas));
        LocalAdPanel panel = Go("LocalAdPanel", go.transform, typeof(Image), typeof(LocalAdPanel)).GetComponent<LocalAdPanel>();
        panel.adImageView = Btn(panel.transform, "AdImage", panel, "OnClickPanel").GetComponent<Image>();
        Btn(panel.transform, "CloseButton", panel, "OnClickClose");
        return go;
    }

    [ResourceBuilder("CustomLeaderboardCanvas")]
    static GameObject CustomLeaderboardCanvas() {
        GameObject go = Go("CustomLeaderboardCanvas", null, typeof(Canvas));
        CustomLeaderboardPanel p = Go("CustomLeaderboardPanel", go.transform, typeof(Image), typeof(CustomLeaderboardPanel)).GetComponent<CustomLeaderboardPanel>();
        Transform t = p.transform;
        LocLabel(t, "TitleText");
        LocLabel(t, "TipsText");
        Btn(t, "CloseButton", p, "OnClickClose");
        Btn(t, "EditNameButton", p, "OnClickEditPlayerName");
        DynamicScrollView view = Add<DynamicScrollView>(t, "RankingScrollView");
        PlayerRankItem row = Add<PlayerRankItem>(view.transform, "PlayerRankItem");
        row.dataSource = t;
        Add<Image>(row.transform, "PlatformImage");
        Label(row.transform, "PlayerInfoText");
        Label(row.transform, "RankText");
        view.itemPrototype = row.transform;
        EditPlayerNamePanel edit = Go("EditPlayerNamePanel", t, typeof(Image), typeof(EditPlayerNamePanel)).GetComponent<EditPlayerNamePanel>();
        edit.inputField = Add<InputField>(edit.transform, "InputField");
        Btn(edit.transform, "ConfirmButton", edit, "OnClickConfirm");
        p.editPlayerNamePanel = edit;
        return go;
    }
}
