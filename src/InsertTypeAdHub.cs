/*
 * Hub that collects every component on its GameObject implementing AdAdapter, one second after
 * Start. When a reward or normal ad is requested, it picks among the adapters at random, weighted
 * by priority. Adapters report playback back through the Raise methods, which pass it on to the
 * hub's events and catch listener exceptions, logging them only when enabled. Normal ads are
 * spaced by normalVideoAdIntervalSec and fall back to the local ad when no adapter plays. Local ad
 * close and reward notices arrive through LocalAd's static events, which the hub subscribes to in
 * Init and unsubscribes from in OnDestroy.
 */
using System;

using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// 插入类型广告中心脚本。
/// </summary>
public class InsertTypeAdHub : MonoBehaviour
{
    /// <summary>
    /// 插入类型广告适配器接口。
    /// </summary>
    public interface AdAdapter
    {
        /// <summary>
        /// 初始化广告适配器。
        /// </summary>
        /// <param name="adHub">广告中心脚本。</param>
        void InitAdapter(InsertTypeAdHub adHub);
        /// <summary>
        /// 反初始化广告的适配器。
        /// </summary>
        void DeinitAdapter();
        /// <summary>
        /// 判断广告是否已经加载完成。
        /// </summary>
        /// <param name="rewardVideoAd">如果为真表示加载奖励广告，否则表示加载插入广告。</param>
        /// <returns>如果广告加载完成，则为真。</returns>
        bool IsVideoLoaded(bool rewardVideoAd);
        /// <summary>
        /// 播放广告。
        /// </summary>
        /// <param name="isReward">如果为真表示播放奖励广告，否则播放插入广告。</param>
        /// <returns>如果已成功播放广告，则为真，否则为假。</returns>
        bool PlayAd(bool isReward);
        /// <summary>
        /// 获取广告的优先等级。
        /// </summary>
        /// <returns>广告优先等级。如果广告脚本处于禁用状态，应当返回值0。</returns>
        int GetPriorityOfAdHub();
    }
    /// <summary>
    /// 广告在显示结束后的回调委托。
    /// </summary>
    /// <param name="sender">广告回调委托。</param>
    /// <param name="adSender">广告适配器对象。</param>
    public delegate void OnInsertTypeAdClosed(InsertTypeAdHub sender,object adSender);
    /// <summary>
    /// 广告在开始播放时的回调委托。
    /// </summary>
    /// <param name="sender">当前广告委托脚本。</param>
    /// <param name="adSender">广告适配器对象。</param>
    public delegate void OnInsertTypeAdShown(InsertTypeAdHub sender, object adSender);
    /// <summary>
    /// 奖励广告播放结束回调委托。
    /// </summary>
    /// <param name="sender">此广告中心脚本。</param>
    /// <param name="adSender">奖励广告来源的广告适配器。</param>
    public delegate void OnVideoAdClosed(InsertTypeAdHub sender, object adSender);
    /// <summary>
    /// 广告准备完毕的回调委托。
    /// </summary>
    /// <param name="sender">广告中心脚本。</param>
    /// <param name="adSender">广告适配器脚本。</param>
    public delegate void OnVideoAdReadyToPlay(InsertTypeAdHub sender, object adSender);
    /// <summary>
    /// 奖励广告回调委托。
    /// </summary>
    /// <param name="sender">广告中心脚本。</param>
    /// <param name="adSender">广告适配器脚本。</param>
    public delegate void OnVideoAdRewarded(InsertTypeAdHub sender, object adSender);
    /// <summary>
    /// 广告开始回调委托。
    /// </summary>
    /// <param name="sender">广告中心脚本。</param>
    /// <param name="adSender">广告适配器脚本。</param>
    public delegate void OnVideoAdStarted(InsertTypeAdHub sender, object adSender);
    /// <summary>
    /// 广告开始播放的回调事件。
    /// </summary>
    public event OnInsertTypeAdShown onInsertTypeAdShown;
    /// <summary>
    /// 广告播放结束的回调事件。
    /// </summary>
    public event OnInsertTypeAdClosed onInsertTypeAdClosed;
    /// <summary>
    /// 广告准备完毕的回调事件。
    /// </summary>
    public event OnVideoAdReadyToPlay onVideoAdReadyToPlay;
    /// <summary>
    /// 奖励广告的回调事件。
    /// </summary>
    public event OnVideoAdRewarded onVideoAdRewarded;
    /// <summary>
    /// 广告播放结束回调时间。
    /// </summary>
    public event OnVideoAdClosed onVideoAdClosed;
    /// <summary>
    /// 广告开始播放的回调事件。
    /// </summary>
    public event OnVideoAdStarted onVideoAdStarted;

    /// <summary>
    ///  获取按广告脚本的优先级排序的广告适配器列表。
    /// </summary>
    public AdAdapter[] SortedAdAdapters
    {
        get
        {
            // Copies the list, so callers can sort or change the result without touching
            // adAdapters.
            AdAdapter[] tmp = adAdapters.ToArray();
            // Sorts in descending priority: priorities 1, 5 and 3 come out as 5, 3 and 1.
            Array.Sort(tmp, (AdAdapter a, AdAdapter b) => { return b.GetPriorityOfAdHub() - a.GetPriorityOfAdHub(); });
            return tmp;
        }
    }
    /// <summary>
    /// Minimum number of seconds between two normal ads shown by PlayNormalAdVideo; 0 means no
    /// wait.
    /// </summary>
    public int normalVideoAdIntervalSec = 0;
    /// <summary>
    /// DateTime.Now ticks of the last successful normal ad. 0 means none yet, so the first request
    /// is never held back by the interval.
    /// </summary>
    long lastPresentVideoAdTicks = 0;
    /// <summary>
    /// Set by Init so that adapters are collected only once.
    /// </summary>
    bool inited;


    /// <summary>
    /// 插入广告是否加载完毕。
    /// </summary>
    public bool IsVideoLoaded
    {
        get
        {
            // False until Init has run, because the adapter list is empty before then.
            return IsAdapterVideoAdLoaded(false);
        }
    }
    /// <summary>
    /// 奖励广告是否已经加载完毕。
    /// </summary>
    public bool IsRewardVideoLoaded
    {
        get
        {
            return IsAdapterVideoAdLoaded(true);
        }
    }



    /// <summary>
    /// Empty until Init runs one second after Start. Before then the loaded checks report false and
    /// PlayRandomVideoAd finds no adapter.
    /// </summary>
    List<AdAdapter> adAdapters = new List<AdAdapter>();
    /// <summary>
    /// 是否允许记录日志。
    /// </summary>
    public static bool isEnableLog = false;

    /// <summary>
    /// 判断某些广告适配器的某种广告是否已经加载完成。
    /// </summary>
    /// <param name="isReward">如果为真，则判断奖励广告是否完成，否则判断插入广告是否加载完成。</param>
    /// <returns>如果加载完成，则返回真。</returns>
    bool IsAdapterVideoAdLoaded(bool isReward)
    {
        // True as soon as any adapter has that kind of ad loaded, checked in list order; with no
        // adapters the result is false.
        for (int i = 0; i < adAdapters.Count; i++)
        {
            if (adAdapters[i].IsVideoLoaded(isReward))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 报告广告播放开始。
    /// </summary>
    /// <param name="sender">广告脚本。</param>
    public void RaiseInsertTypeAdShownEvent(object sender)
    {
        if(onInsertTypeAdShown != null)
        {
            // A throwing listener is caught so the adapter's callback path keeps running.
            // Listeners after it in the invocation list are skipped, and the exception is logged
            // only when isEnableLog is true.
            try
            {
                onInsertTypeAdShown(this, sender);
            }
            catch (Exception ex)
            {
                AdHubDebugLogException(ex);
            }
        }
    }

    /// <summary>
    /// 报告广告播放关闭。
    /// </summary>
    /// <param name="sender">广告适配器。</param>
    public void RaiseInsertTypeAdClosedEvent(object sender)
    {
        if(onInsertTypeAdClosed != null)
        {
            try
            {
                onInsertTypeAdClosed(this, sender);
            }
            catch(Exception ex)
            {
                AdHubDebugLogException(ex);
            }
        }
    }
    /// <summary>
    /// 报告视频即将播放。
    /// </summary>
    /// <param name="sender">广告中心脚本。</param>
    public void RaiseVideoAdStartEvent(object sender)
    {
        if (onVideoAdStarted != null)
        {
            try
            {
                // Passes the hub itself as adSender, whatever the sender argument is.
                onVideoAdStarted(this, this);
            }
            catch (Exception ex)
            {
                AdHubDebugLogException(ex);
            }
        }

        // Also raises the generic shown event with the hub as sender, so onInsertTypeAdShown
        // listeners hear of every video the hub starts.
        RaiseInsertTypeAdShownEvent(this);
    }
    /// <summary>
    /// 报告视频即将关闭。
    /// </summary>
    /// <param name="adSender">广告适配器脚本。</param>
    public void RaiseVideoAdCloseEvent(object adSender)
    {
        if(onVideoAdClosed != null)
        {
            try
            {
                onVideoAdClosed(this, adSender);
            }
            catch(Exception ex)
            {
                AdHubDebugLogException(ex);
            }
        }
        // Every video close also raises the generic closed event with the same sender.
        RaiseInsertTypeAdClosedEvent(adSender);
    }
    /// <summary>
    /// 报告奖励广告发生。
    /// </summary>
    /// <param name="sender">广告适配器脚本。</param>
    public void RaiseVideoAdRewarded(object sender)
    {
        if(onVideoAdRewarded != null)
        {
            try
            {
                // Rewards go only to onVideoAdRewarded; no generic event is raised for them.
                onVideoAdRewarded(this, sender);
            }
            catch(Exception ex)
            {
                AdHubDebugLogException(ex);
            }
        }
    }
    /// <summary>
    /// 报告广告已经准备完毕。
    /// </summary>
    /// <param name="sender">广告适配器脚本。</param>
    public void RaiseVideoAdReady(object sender)
    {
        if(onVideoAdReadyToPlay != null)
        {
            try
            {
                onVideoAdReadyToPlay(this, sender);
            }
            catch(Exception ex)
            {
                AdHubDebugLogException(ex);
            }
        }
    }
    // Use this for initialization
    void Start()
    {
        
        // Init runs one second later. HeyzapAdsScript.InitAdapter hooks its callbacks only if its
        // own Start has already set Inited, and the delay lets that happen first.
        Invoke("Init",1);
    }
    /// <summary>
    /// 相关初始化操作。
    /// </summary>
    void Init()
    {
        // Prevents a second call from adding the same adapters twice.
        if (inited)
        {
            return;
        }
        inited = true;
        lastPresentVideoAdTicks = 0;
        //初始化适配器
        adAdapters.AddRange(GetComponents<AdAdapter>());
        for (int i = 0; i < adAdapters.Count; i++)
        {
            // Each adapter receives the hub so it can call the Raise methods later.
            adAdapters[i].InitAdapter(this);
        }
        // Subscribes to LocalAd's static events only after the adapters are set up.
        InitLocalAd();
    }
    /// <summary>
    /// 在对象被删除前完成清理工作。
    /// </summary>
    void OnDestroy()
    {
        // If the object is destroyed before Init runs, the list is empty. Removing local ad
        // handlers that were never added leaves those events unchanged.
        for (int i = 0; i < adAdapters.Count; i++)
        {
            adAdapters[i].DeinitAdapter();

        }
        DeinitLocalAd();
    }
    /// <summary>
    /// 播放随机广告。
    /// </summary>
    /// <param name="isReward">是否是奖励广告。</param>
    bool PlayRandomVideoAd(bool isReward)
    {
        // SortedAdAdapters returns a new array, so the re-sort below does not reorder adAdapters.
        AdAdapter[] adapters = SortedAdAdapters;
        int totalWeight = 0;
        for(int i = 0;i < adapters.Length;i++)
        {
            totalWeight += adapters[i].GetPriorityOfAdHub();
        }
        // The total is zero when there are no adapters or when every adapter reports priority 0,
        // which HeyzapAdsScript does before it is initialized.
        if(totalWeight == 0)
        {
            //广告脚本都未初始化
            return false;
        }
        // Random.Range with int arguments excludes the upper bound, so the draw lies between 0 and
        // totalWeight minus 1.
        int indexRandom = UnityEngine.Random.Range(0, totalWeight);
        // Sorted ascending for the weighted walk. Example: priorities 1 and 3 give a total of 4. A
        // draw of 0 picks the first adapter; draws 1 to 3 pass it, subtracting 1, and pick the
        // second.
        Array.Sort(adapters, (AdAdapter a, AdAdapter b) => { return a.GetPriorityOfAdHub() - b.GetPriorityOfAdHub(); });
        for(int i = 0;i < adapters.Length;i++)
        {
            if(adapters[i].GetPriorityOfAdHub() > indexRandom)
            {
                // From here on, indexRandom holds the chosen adapter's position instead of the
                // remaining weight.
                indexRandom = i;
                break;
            }
            indexRandom -= adapters[i].GetPriorityOfAdHub();
        }
        // Starts at the chosen adapter and tries the rest in ascending order, wrapping round,
        // until one accepts the request.
        for (int i = 0; i < adapters.Length; i++)
        {
            if (adapters[(indexRandom + i) % adapters.Length].PlayAd(isReward))
            {
                // The start event is raised only after an adapter has accepted the request.
                RaiseVideoAdStartEvent(this);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 随机选择广告网络播放奖励广告。
    /// </summary>
    /// <returns>如果成功展示奖励广告，则返回真，否则返回假。</returns>
    public bool PlayRewardAdVideo()
    {
        return PlayRandomVideoAd(true);
    }

    /// <summary>
    /// 随机展示插入类型广告。
    /// </summary>
    /// <param name="cancelInDelayInterval">如果为真,则在两次展示间隔小于[normalVideoAdIntervalSec]定义的时间时不展示广告。</param>
    /// <param name="cancelIfNoAdVersion">如果为真，且为无广告版本时，则展示广告失败。</param>
    /// <returns>如果展示广告成功，则返回真，否则返回假。</returns>
    public bool PlayNormalAdVideo(bool cancelInDelayInterval = true, bool cancelIfNoAdVersion = true)
    {
        if(cancelInDelayInterval)
        {
            // With normalVideoAdIntervalSec 30 and the last ad at time T, requests before T plus
            // 30 seconds fail. The check uses wall-clock time, so changing the device clock moves
            // the window.
            if(lastPresentVideoAdTicks + TimeSpan.FromSeconds(normalVideoAdIntervalSec).Ticks > DateTime.Now.Ticks)
            {
                return false;
            }
        }
        // Checked before any adapter or the local ad is asked.
        if(cancelIfNoAdVersion && AdManager.IsNoAdVersion)
        {
            return false;
        }
        // Uses the same weighted pick as reward ads, but for the interstitial kind.
        bool result = PlayRandomVideoAd(false);
        if(!result)
        {
            //拉本地AD
            result = AdManager.Instance.ShowLocalAd(true);
            if (result)
            {
                // The shown event is raised with the local ad as sender only when it played.
                RaiseInsertTypeAdShownEvent(AdManager.Instance.GetLocalAd());
                AdHubDebugLog("LocalAd Played");
                // Once the local ad is up, AdManager is asked to close its Admob banner.
                AdManager.Instance.CloseAdmobBanner(false);
            }
            else
            {
                AdHubDebugLog("LocalAd Not Play");
            }
        }

        if (result)
        {
            // Only a successful showing, from an adapter or the local ad, restarts the interval.
            lastPresentVideoAdTicks = DateTime.Now.Ticks;
            
        }

        return result;
    }
    /// <summary>
    /// 广告脚本记录日志。
    /// </summary>
    /// <param name="log">日志内容。</param>
    public static void AdHubDebugLog(string log)
    {
        // Both logging helpers do nothing unless the static isEnableLog is set.
        if(isEnableLog)
        {
            Debug.Log("AdHub:" + log);
        }
    }
    /// <summary>
    /// 广告脚本输出异常。
    /// </summary>
    /// <param name="ex">异常。</param>
    public static void AdHubDebugLogException(Exception ex)
    {
        if(isEnableLog)
        {
            Debug.Log("AdHub Exception:");
            Debug.LogException(ex);
        }
    }
    #region LocalAd

    void InitLocalAd()
    {
        // LocalAd's events are static, so the hub hears closes and rewards from any LocalAd
        // instance.
        LocalAd.onAdClosed += OnLocalAdClosed;
        LocalAd.onAdReward += OnLocalAdRewarded;
    }
    void OnLocalAdClosed()
    {
        // A local ad close goes through the video close path, so both onVideoAdClosed and
        // onInsertTypeAdClosed fire with the LocalAd component as sender.
        RaiseVideoAdCloseEvent(AdManager.Instance.GetLocalAd());
    }
    void DeinitLocalAd()
    {
        LocalAd.onAdClosed -= OnLocalAdClosed;
        LocalAd.onAdReward -= OnLocalAdRewarded;
    }
    void OnLocalAdRewarded()
    {
        // A local ad reward, raised when the panel was clicked, is reported the same way as an
        // adapter reward.
        RaiseVideoAdRewarded(AdManager.Instance.GetLocalAd());
    }
    #endregion
}
