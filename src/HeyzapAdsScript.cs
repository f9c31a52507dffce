using Heyzap;
using System;
using UnityEngine;

/// <summary>
/// 使用Heyzap广告网络的广告脚本。
/// </summary>
public class HeyzapAdsScript : MonoBehaviour, InsertTypeAdHub.AdAdapter
{
    /// <summary>
    /// 判断Heyzap广告是否已经完成初始化。
    /// </summary>
    public bool Inited
    {
        get;
        private set;
    }
    /// <summary>
    /// 判断Heyzap广告是否启用了。
    /// </summary>
    public bool IsHeyzapAdsEnabled
    {
        get
        {
            return heyzapAdsEnabled;
        }
        set
        {
            heyzapAdsEnabled = value;
        }
    }

    /// <summary>
    /// 判断插入广告是否已经加载完成。
    /// </summary>
    public bool IsInterstitialAdAvailable
    {
        get
        {
            // Both the enabled flag and the SDK's availability must hold.
            return IsHeyzapAdsEnabled && HZInterstitialAd.IsAvailable();
        }
    }
    /// <summary>
    /// 判断奖励广告是否加载完成。
    /// </summary>
    public bool IsRewardAdAvailable
    {
        get
        {
            return IsHeyzapAdsEnabled && HZIncentivizedAd.IsAvailable();
        }
    }

    /// <summary>
    /// 广告播放结束的回调委托。
    /// </summary>
    /// <param name="sender">回调来源对象。</param>
    /// <param name="adTag">广告Tag参数。</param>
    public delegate void OnInsertTypeAdClosed(object sender, string adTag);
    /// <summary>
    /// 广告准备完毕的回调委托。
    /// </summary>
    /// <param name="sender">回调来源对象。</param>
    /// <param name="adTag">广告Tag参数。</param>
    public delegate void OnInsertTypeAdReady(object sender, string adTag);
    /// <summary>
    /// 广告开始播放的回调委托。
    /// </summary>
    /// <param name="sender">回调来源对象。</param>
    /// <param name="adTag">广告Tag参数。</param>
    public delegate void OnInsertTypeAdStart(object sender, string adTag);
    /// <summary>
    /// 奖励广告播放完成的回调委托。
    /// </summary>
    /// <param name="sender">回调来源对象。</param>
    /// <param name="adTag">广告Tag参数。</param>
    public delegate void OnRewardAdRewarded(object sender, string adTag);
    /// <summary>
    /// 广告播放结束的回调事件。
    /// </summary>
    public event OnInsertTypeAdClosed onInsertTypeAdClosed;
    /// <summary>
    /// 广告准备完毕的回调事件。
    /// </summary>
    public event OnInsertTypeAdReady onInsertTypeAdReady;
    /// <summary>
    /// 广告开始播放的回调事件。
    /// </summary>
    public event OnInsertTypeAdStart onInsertTypeAdStart;
    /// <summary>
    /// 奖励广告播放完成的回调事件。
    /// </summary>
    public event OnRewardAdRewarded onRewardAdRewarded;

    /// <summary>
    /// 广告的优先级。
    /// </summary>
    public int adHubPriority;

    /// <summary>
    /// Heyzap广告应用程序ApiKey。
    /// </summary>
    [SerializeField]
    private string appkey = "Replacement";
    /// <summary>
    /// 是否启用了Heyzap广告。
    /// </summary>
    [SerializeField]
    private bool heyzapAdsEnabled = true;

    /// <summary>
    /// Set by InitAdapter and cleared by DeinitAdapter; the forwarding handlers rely on it being
    /// set.
    /// </summary>
    private InsertTypeAdHub adHub;


    /// <summary>
    /// 在脚本初始化时，进行初始化工作。
    /// </summary>
    void Start()
    {
        // When disabled, Inited stays false, so the hub gives this adapter zero weight and never
        // plays it.
        if(IsHeyzapAdsEnabled)
        {
            //回调处理
            HZIncentivizedAd.AdDisplayListener incentivizedListener = delegate (string adState, string adTag)
            {
                DoInsertAdEvent(adState, adTag, true);
            };

            HZInterstitialAd.AdDisplayListener interstitialListener = delegate (string adState, string adTag)
            {
                DoInsertAdEvent(adState, adTag, false);
            };

            // Listeners are set before the SDK starts so no early display callback is missed.
            HZInterstitialAd.SetDisplayListener(interstitialListener);
            HZIncentivizedAd.SetDisplayListener(incentivizedListener);
            // 初始化应用
            HeyzapAds.Start(appkey, HeyzapAds.FLAG_NO_OPTIONS);

            //启动Ad加载
            HZInterstitialAd.Fetch();
            // Both kinds of ad are fetched up front so they can be ready when first requested.
            HZIncentivizedAd.Fetch();
            Inited = true;
            Debug.Log("Heyzap Ads Start....");
        }
    }
    /// <summary>
    /// 执行系统回调。
    /// </summary>
    public void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // The SDK may consume Back to close its own ad; only otherwise does Back quit the app.
            if (HeyzapAds.OnBackPressed())
            {
                return;
            }
            Application.Quit();
        }
    }
    /// <summary>
    /// 显示插入广告。
    /// </summary>
    /// <returns>如果已展示插入广告，则返回真。</returns>
    public bool ShowInterstitialAd()
    {
        if (IsInterstitialAdAvailable)
        {
            HZInterstitialAd.Show();
            return true;
        }
        return false;
    }
    /// <summary>
    /// 显示奖励广告。
    /// </summary>
    /// <returns>如果展示了奖励广告，则返回真。</returns>
    public bool ShowRewardAd()
    {
        if (IsRewardAdAvailable)
        {
            HZIncentivizedAd.Show();
            return true;
        }
        return false;
    }

    /// <summary>
    /// 响应Heyzap广告的回调事件。
    /// </summary>
    /// <param name="adState">广告状态。</param>
    /// <param name="adTag">广告标签。</param>
    /// <param name="isReward">广告是否是奖励广告。</param>
    private void DoInsertAdEvent(string adState, string adTag,bool isReward)
    {
        if (isReward)
        {
            // Only a fully watched incentivized video raises the reward event.
            if (adState.Equals("incentivized_result_complete"))
            {
                // The user has watched the entire video and should be given the reward you promised.
                if(onRewardAdRewarded != null)
                {
                    onRewardAdRewarded(this, adTag);
                }
            }
            if (adState.Equals("incentivized_result_incomplete"))
            {
                // Do not reward the user for watching the video.
            }
        }
        // State checks are independent ifs; the show, hide and available events fire for both
        // interstitial and rewarded ads.
        if (adState.Equals("show"))
        {
            // Called when a fullscreen message is shown on the screen. Use this event to pause your game.
            if(onInsertTypeAdStart != null)
            {
                onInsertTypeAdStart(this, adTag);
            }
        }
        if (adState.Equals("hide"))
        {
            // Called when a fullscreen message is removed from the screen. Use this event to continue your game.
            if(onInsertTypeAdClosed != null)
            {
                onInsertTypeAdClosed(this, adTag);
            }
        }
        if (adState.Equals("click"))
        {
            // Called when the video or interstitial that has been loaded is clicked.
        }
        if (adState.Equals("failed"))
        {
            // Error encountered.
        }
        if (adState.Equals("available"))
        {
            // A video has been loaded from the server and the SDK is ready to show it
            if(onInsertTypeAdReady != null)
            {
                onInsertTypeAdReady(this, adTag);
            }
        }
        if (adState.Equals("fetch_failed"))
        {
            // The video failed to load from the server
        }
        if (adState.Equals("audio_starting"))
        {
            // About to start playing a video with sound
        }
        if (adState.Equals("audio_finished"))
        {
            // A video with sound has just finished playing
        }
    }
    /// <summary>
    /// 初始化广告适配器。
    /// </summary>
    /// <param name="adHub">广告适配器中心。</param>
    public void InitAdapter(InsertTypeAdHub adHub)
    {
        this.adHub = adHub;
        // Handlers are only hooked when the SDK has started; if InitAdapter ran before Start, this
        // adapter would never forward events.
        if(Inited)
        {
            onInsertTypeAdClosed += OnHzInsertTypeAdClosed;
            onInsertTypeAdReady += OnHzInsertTypeAdReady;
            onInsertTypeAdStart += OnHzInsertTypeAdStart;
            onRewardAdRewarded += OnHzRewardAdRewarded;
        }
    }
    /// <summary>
    /// 反初始化广告适配器。
    /// </summary>
    public void DeinitAdapter()
    {
        adHub = null;
        onInsertTypeAdClosed -= OnHzInsertTypeAdClosed;
        onInsertTypeAdReady -= OnHzInsertTypeAdReady;
        onInsertTypeAdStart -= OnHzInsertTypeAdStart;
        onRewardAdRewarded -= OnHzRewardAdRewarded;
    }
    /// <summary>
    /// 获取广告的优先等级。
    /// </summary>
    /// <returns>优先等级；如果广告脚本处于禁用状态，则返回0。</returns>
    public int GetPriorityOfAdHub()
    {
        // Zero priority removes this adapter from the hub's weighted choice.
        return Inited ? adHubPriority : 0;
    }
    /// <summary>
    /// 判断广告加载是否已经完成。
    /// </summary>
    /// <param name="rewardVideoAd">是判断插入广告还是奖励广告。</param>
    /// <returns>如果广告加载完成，则返回真。</returns>
    public bool IsVideoLoaded(bool rewardVideoAd)
    {
        if (Inited)
        {
            if (rewardVideoAd ? IsRewardAdAvailable : IsInterstitialAdAvailable)
            {
                InsertTypeAdHub.AdHubDebugLog("HeyZap Video Ad Ready");
                return true;
            }
        }
        InsertTypeAdHub.AdHubDebugLog("HeyZap Video Ad Not Ready");
        return false;
    }
    /// <summary>
    /// 播放广告。
    /// </summary>
    /// <param name="isReward">如果为真，则播放奖励广告，否则播放插入广告。</param>
    /// <returns>如果广告，则返回真。</returns>
    public bool PlayAd(bool isReward)
    {
        if (Inited)
        {
            if (isReward)
            {
                if (ShowRewardAd())
                {
                    InsertTypeAdHub.AdHubDebugLog("HeyZap Delegate Played");
                    return true;
                }
            }
            else
            {
                if (ShowInterstitialAd())
                {
                    InsertTypeAdHub.AdHubDebugLog("HeyZap Delegate Played");
                    return true;
                }
            }
        }
        InsertTypeAdHub.AdHubDebugLog("HeyZap Delegate Not Play");
        return false;
    }
    /// <summary>
    /// 广告播放结束的回调。
    /// </summary>
    /// <param name="sender">广告脚本。</param>
    /// <param name="adTag">广告标签。</param>
    private void OnHzInsertTypeAdClosed(object sender,string adTag)
    {
        // Forwards as the generic closed event only, so the hub's video-closed event is not raised
        // for Heyzap ads.
        adHub.RaiseInsertTypeAdClosedEvent(sender);
    }
    /// <summary>
    /// 广告准备完成的回调。
    /// </summary>
    /// <param name="sender">广告脚本。</param>
    /// <param name="adTag">广告标签。</param>
    private void OnHzInsertTypeAdReady(object sender,string adTag)
    {
        adHub.RaiseVideoAdReady(sender);
    }
    /// <summary>
    /// 广告播放开始的回调。
    /// </summary>
    /// <param name="sender">广告脚本。</param>
    /// <param name="adTag">广告标签。</param>
    private void OnHzInsertTypeAdStart(object sender,string adTag)
    {
        adHub.RaiseInsertTypeAdShownEvent(sender);
    }
    /// <summary>
    /// 奖励广告播放完成的回调。
    /// </summary>
    /// <param name="sender">广告脚本。</param>
    /// <param name="adTag">广告标签。</param>
    private void OnHzRewardAdRewarded(object sender,string adTag)
    {
        adHub.RaiseVideoAdRewarded(sender);
    }
}
