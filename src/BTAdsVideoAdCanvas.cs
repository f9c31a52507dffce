/*
 * Plays one video ad in a prefab instantiated from Resources. Assigning VideoAd fills the panel
 * with the content's video, image, loop flag and link button style. After the show animation, the
 * image fades out, the video starts, and Update runs a countdown that unlocks the close button.
 * Closing raises OnCloseAd, preceded by OnOpenAd when the link was tapped, and fires the Close
 * animation. When that animation ends, the panel opens the link if it was tapped, releases the
 * render texture, detaches the ad and destroys itself. The mute flag is static, so it carries over
 * to later panels.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using System;
using System.IO;
using System.Collections;

using I2.Loc;
using DG.Tweening;

public class BTAdsVideoAdCanvas : MonoBehaviour
{
    BTAdsVideoAd videoAd;

    /// <summary>
    /// Setting this rebuilds the panel, so AdPlacement must already be set on the ad.
    /// </summary>
    public BTAdsVideoAd VideoAd 
    {
        get { return videoAd; }
        set
        {
            videoAd = value;
            RefreshAdPanel();
        }
    }

    static bool isMute = false;

    [SerializeField]
    Transform adPanel;

    [SerializeField]
    VideoPlayer videoPlayer;

    [SerializeField]
    Image soundOffImage;

    [SerializeField]
    Image soundOnImage;

    [SerializeField]
    RenderTexture adVideoRenderTexture;

    [SerializeField]
    Image adImage;

    [SerializeField]
    Button linkButton;

    [SerializeField]
    Button closeButton;

    [SerializeField]
    Text closeTimingText;

    [SerializeField]
    Image closeMark;

    /// <summary>
    /// Seconds left on the close countdown. It starts at 3 and only Update decreases it.
    /// </summary>
    float closeButtonTiming = 3;

    /// <summary>
    /// Set by OnClickOpenUrl and read after the close animation to decide whether to open the link.
    /// </summary>
    bool isClickedUrl = false;

    private void Awake()
    {
        // Update is disabled until OnShowAnimFinished, so the countdown does not run during the
        // show animation. The video and image stay hidden until RefreshAdPanel finds their files.
        ResetCloseButton();

        enabled = false;
        videoPlayer.loopPointReached += OnVideoPlayerLoopPointReached;

        //重置
        ResetAdImage();
        ResetVideoPlayer();
    }

    /// <summary>
    /// When a non-looping video ends, the ad image fades back in after a 0.5 s delay over 0.5 s.
    /// </summary>
    private void OnVideoPlayerLoopPointReached(VideoPlayer source)
    {
        if (!source.isLooping)
        {
            StartCoroutine(ShowAdImage(0.5f, 0.5f));
        }
    }

    /// <summary>
    /// Link button settings are applied only when LinkButton is present; otherwise the prefab's
    /// defaults remain.
    /// </summary>
    void RefreshAdPanel()
    {
        this.isClickedUrl = false;
        var adContent = videoAd.AdPlacement.GetAdContent() as VideoAdContent;

        SetVideoClip(adContent.VideoLocalUrl);
        SetAdImage(adContent.ImageLocalUrl);
        SetVideoLooping(adContent.VideoLoop);
        if (adContent.LinkButton != null)
        {
            SetLinkButtonTerm(adContent.LinkButton.TextTerm);
            SetLinkButtonColor(adContent.LinkButton.ButtonColor);
            SetLinkButtonTextColor(adContent.LinkButton.TextColor);
        }
    }
    

    void SetLinkButtonTerm(string textTerm)
    {
        if (!string.IsNullOrEmpty(textTerm))
        {
            linkButton.GetComponentInChildren<Localize>().SetTerm(textTerm);
        }
    }

    /// <summary>
    /// Accepts what ColorUtility.TryParseHtmlString accepts, such as #FF8800. An unparsable string
    /// leaves the current color unchanged.
    /// </summary>
    void SetLinkButtonColor(string colorHexString)
    {
        Color color = Color.white;
        if (ColorUtility.TryParseHtmlString(colorHexString, out color))
        {
            linkButton.GetComponent<Image>().color = color;
        }
    }

    void SetLinkButtonTextColor(string colorHexString)
    {
        Color color = Color.white;
        if (ColorUtility.TryParseHtmlString(colorHexString, out color))
        {
            linkButton.GetComponentInChildren<Text>().color = color;
        }
    }

    void SetVideoLooping(bool isLooping)
    {
        videoPlayer.isLooping = isLooping;
    }

    /// <summary>
    /// An empty path or a missing file leaves the video object inactive, so only the image shows.
    /// </summary>
    void SetVideoClip(string clipLocalUrl)
    {
        if (!string.IsNullOrEmpty(clipLocalUrl) && File.Exists(clipLocalUrl))
        {
            videoPlayer.url = clipLocalUrl;
            videoPlayer.gameObject.SetActive(true);
        }
    }

    void RefreshSoundButton()
    {
        soundOffImage.gameObject.SetActive(isMute);
        soundOnImage.gameObject.SetActive(!isMute);
        StartCoroutine(DoSoundImageColor(isMute ? soundOffImage:soundOnImage));
    }

    /// <summary>
    /// Makes the icon fully opaque for one second, then tweens it to 10% alpha over 0.5 s.
    /// </summary>
    IEnumerator DoSoundImageColor(Image soundImage)
    {
        var endColor = soundImage.color;
        endColor.a = 1f;
        soundImage.color = endColor;
        yield return new WaitForSeconds(1f);
        endColor.a = 0.1f;
        soundImage.DOColor(endColor, 0.5f);
    }

    void ResetCloseButton()
    {
        closeTimingText.text = ((int)closeButtonTiming).ToString();
        closeButton.interactable = false;
        closeTimingText.gameObject.SetActive(true);
        closeMark.gameObject.SetActive(false);
    }

    void ResetVideoPlayer()
    {
        videoPlayer.Stop();
        videoPlayer.gameObject.SetActive(false);
    }

    /// <summary>
    /// LoadImage resizes the 1x1 texture to the file's dimensions, and the sprite spans the whole
    /// texture with a centered pivot.
    /// </summary>
    void SetAdImage(string imageLocalUrl)
    {
        if (!string.IsNullOrEmpty(imageLocalUrl) && File.Exists(imageLocalUrl))
        {
            Texture2D remoteImageTexture = new Texture2D(1, 1);
            this.adImage.preserveAspect = false;
            remoteImageTexture.LoadImage(File.ReadAllBytes(imageLocalUrl));
            adImage.sprite = Sprite.Create(remoteImageTexture, new Rect(0, 0, remoteImageTexture.width, remoteImageTexture.height), Vector2.one * 0.5f);
            adImage.gameObject.SetActive(true);
        }
    }

    IEnumerator HideAdImage(float delay, float disappearDuration, TweenCallback onComplete = null)
    {
        yield return new WaitForSeconds(delay);
        this.adImage.DOColor(Color.clear, disappearDuration).onComplete = onComplete;
    }

    IEnumerator ShowAdImage(float delay, float appearDuration, TweenCallback onComplete = null)
    {
        yield return new WaitForSeconds(delay);
        this.adImage.DOColor(Color.white, appearDuration).onComplete = onComplete;
    }

    void ResetAdImage()
    {
        this.adImage.sprite = null;
        this.adImage.gameObject.SetActive(false);
    }

    //Action
    public void OnClickSoundButton()
    {
        // Toggles the shared mute flag, applies it to the player's audio tracks and shows the
        // matching icon.
        isMute = !isMute;
        this.SetVideoPlayMute(isMute);
        this.RefreshSoundButton();
    }

    void SetVideoPlayMute(bool isMute)
    {
        // Mutes or unmutes each audio track the player controls; with no tracks, nothing changes.
        for (ushort i = 0; i < videoPlayer.controlledAudioTrackCount; i++)
        {
            videoPlayer.SetDirectAudioMute(i, isMute);
        }
    }

    /// <summary>
    /// Raises OnOpenAd before OnClickClose raises OnCloseAd, so the stored record is marked opened.
    /// The link itself opens only after the close animation.
    /// </summary>
    public void OnClickOpenUrl()
    {
        this.isClickedUrl = true;
        VideoAd.OnOpenAdLink();
        OnClickClose();
    }

    /// <summary>
    /// Stops the video and hides the close button. Teardown waits for OnCloseAnimFinished.
    /// </summary>
    public void OnClickClose()
    {
        videoPlayer.Stop();
        VideoAd.OnAdClose();
        GetComponent<Animator>().SetTrigger("Close");
        closeButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Turns on Update for the close countdown. The video starts after 1.5 s with the current mute
    /// applied, and the image starts fading out after 2 s.
    /// </summary>
    void OnShowAnimFinished()
    {
        this.enabled = true;
        StartCoroutine(HideAdImage(2f, 0.5f));
        StartCoroutine(PlayVideo(1.5f));
    }

    IEnumerator PlayVideo(float delay)
    {
        yield return new WaitForSeconds(delay);
        this.videoPlayer.Play();
        this.SetVideoPlayMute(isMute);
        this.RefreshSoundButton();
    }

    /// <summary>
    /// Final teardown: VideoAd.Destroy unsubscribes from the provider, the GameObject is destroyed,
    /// and then unused assets are unloaded.
    /// </summary>
    void OnCloseAnimFinished()
    {
        if (isClickedUrl)
        {
            VideoAd.AdPlacement.GetAdContent().Link.Open();
        }
        adVideoRenderTexture.Release();

        VideoAd.Destroy();

        Destroy(gameObject);
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Countdown from 3: the label reads 3 for one frame, then 2 for about a second, then 1 for
    /// about a second. Once the value drops below 1, after roughly two seconds, the close button
    /// becomes interactable, the close mark replaces the label and Update turns itself off.
    /// </summary>
    private void Update()
    {
        if (closeButtonTiming >= 1f)
        {
            closeTimingText.text = ((int)closeButtonTiming).ToString();
            closeButtonTiming -= Time.deltaTime;
        }
        else
        {
            closeButton.interactable = true;
            closeTimingText.gameObject.SetActive(false);
            closeMark.gameObject.SetActive(true);
            this.enabled = false;
        }
    }

    /// <summary>
    /// Loads the BTAdsVideoAd prefab, which must carry this component and an Animator, and binds
    /// the ad, which fills the panel at once.
    /// </summary>
    public static BTAdsVideoAdCanvas ShowAdPanel(BTAdsVideoAd videoAd)
    {
        var prefab = Resources.Load<GameObject>("BTAdsVideoAd");
        var videoAdCanvas = Instantiate(prefab, Vector3.zero, Quaternion.identity).GetComponent<BTAdsVideoAdCanvas>();

        videoAdCanvas.name = "BTAdsVideoAd";
        videoAdCanvas.VideoAd = videoAd;

        return videoAdCanvas;
    }
}
