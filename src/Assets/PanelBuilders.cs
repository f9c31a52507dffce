// Builders for the pop-up prefabs loaded by path (video ad, local ad, ranking), standing in for the
// Unity editor's prefab files.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using I2.Loc;
using Mosframe;
using static BuildUtil;

/// <summary>
/// Each builder returns the root object for its resource path. Component references go through
/// SetField by name, or by direct assignment where the field is public.
/// </summary>
public static class PanelBuilders {
    /// <summary>
    /// Unlike Loc in MainGameScene, this adds only Localize, with no parameter manager.
    /// </summary>
    static Text LocLabel(Transform parent, string name) {
        Text text = AddLabel(parent, name);
        text.gameObject.AddComponent<Localize>();
        return text;
    }

    [ResourceBuilder("BTAdsVideoAd")]
    static GameObject BTAdsVideoAd() {
        GameObject go = NewObject("BTAdsVideoAd", null, typeof(Canvas), typeof(BTAdsVideoAdCanvas), typeof(Animator));
        BTAdsVideoAdCanvas c = go.GetComponent<BTAdsVideoAdCanvas>();
        Animator anim = go.GetComponent<Animator>();
        // Both animator events fire at 0.5. The close event also passes "Close".
        anim.AddEvent("OnShowAnimFinished", 0.5f);
        anim.AddEvent("OnCloseAnimFinished", 0.5f, "Close");
        Transform panel = NewObject("AdPanel", go.transform).transform;
        SetField(c, "adPanel", panel);
        SetField(c, "videoPlayer", AddChild<VideoPlayer>(panel, "VideoPlayer"));
        // A 720x1280 texture with no depth buffer, for the video player to render into.
        SetField(c, "adVideoRenderTexture", new RenderTexture(720, 1280, 0) { name = "AdVideoRenderTexture" });
        SetField(c, "adImage", AddChild<Image>(panel, "AdImage"));
        Button link = AddButton(panel, "LinkButton", c, "OnClickOpenUrl");
        LocLabel(link.transform, "Text");
        SetField(c, "linkButton", link);
        Button close = AddButton(panel, "CloseButton", c, "OnClickClose");
        SetField(c, "closeButton", close);
        // The countdown text and the close mark both sit inside the close button.
        SetField(c, "closeTimingText", AddLabel(close.transform, "CloseTimingText"));
        SetField(c, "closeMark", AddChild<Image>(close.transform, "CloseMark"));
        Button sound = AddButton(panel, "SoundButton", c, "OnClickSoundButton");
        Image soundOff = AddChild<Image>(sound.transform, "SoundOff");
        // SoundOff starts inactive and SoundOn active, so the panel opens in the sound-on state.
        soundOff.gameObject.SetActive(false);
        SetField(c, "soundOffImage", soundOff);
        SetField(c, "soundOnImage", AddChild<Image>(sound.transform, "SoundOn"));
        return go;
    }

    [ResourceBuilder("LocalAdCanvas")]
    static GameObject LocalAdCanvas() {
        GameObject go = NewObject("LocalAdCanvas", null, typeof(Canvas));
        LocalAdPanel panel = NewObject("LocalAdPanel", go.transform, typeof(Image), typeof(LocalAdPanel)).GetComponent<LocalAdPanel>();
        // The ad image is the Image that AddButton puts on the button object, so clicking the
        // picture calls OnClickPanel.
        panel.adImageView = AddButton(panel.transform, "AdImage", panel, "OnClickPanel").GetComponent<Image>();
        AddButton(panel.transform, "CloseButton", panel, "OnClickClose");
        return go;
    }

    [ResourceBuilder("CustomLeaderboardCanvas")]
    static GameObject CustomLeaderboardCanvas() {
        GameObject go = NewObject("CustomLeaderboardCanvas", null, typeof(Canvas));
        CustomLeaderboardPanel p = NewObject("CustomLeaderboardPanel", go.transform, typeof(Image), typeof(CustomLeaderboardPanel)).GetComponent<CustomLeaderboardPanel>();
        Transform t = p.transform;
        LocLabel(t, "TitleText");
        LocLabel(t, "TipsText");
        AddButton(t, "CloseButton", p, "OnClickClose");
        AddButton(t, "EditNameButton", p, "OnClickEditPlayerName");
        DynamicScrollView view = AddChild<DynamicScrollView>(t, "RankingScrollView");
        // The single row is a child of the scroll view and serves as its prototype. Its dataSource
        // is the panel's transform.
        PlayerRankItem row = AddChild<PlayerRankItem>(view.transform, "PlayerRankItem");
        row.dataSource = t;
        AddChild<Image>(row.transform, "PlatformImage");
        AddLabel(row.transform, "PlayerInfoText");
        AddLabel(row.transform, "RankText");
        view.itemPrototype = row.transform;
        // The name editor is nested inside the ranking panel, and its confirm button calls the
        // editor's own OnClickConfirm.
        EditPlayerNamePanel edit = NewObject("EditPlayerNamePanel", t, typeof(Image), typeof(EditPlayerNamePanel)).GetComponent<EditPlayerNamePanel>();
        edit.inputField = AddChild<InputField>(edit.transform, "InputField");
        AddButton(edit.transform, "ConfirmButton", edit, "OnClickConfirm");
        p.editPlayerNamePanel = edit;
        return go;
    }
}
