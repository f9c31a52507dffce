/*
 * Keeps a list of in-house ads, filtered to the current store channel, and shows one at random.
 * Each entry is shown at most once per component lifetime. To show it, a canvas prefab is loaded
 * from Resources and instantiated, and the entry is handed to the LocalAdPanel inside it. The
 * panel reports the close through InvokeAdClose, which raises the static reward and close events
 * that InsertTypeAdHub listens to.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;


/// <summary>
/// 本地广告条目的定义。
/// </summary>
[Serializable]
public class LocalAdEntry
{
    /// <summary>
    /// 图像资源。
    /// </summary>
    public Sprite adImage;
    /// <summary>
    /// 广告URL。
    /// </summary>
    public string url;
    /// <summary>
    /// Apple Store的应用程序ID。
    /// </summary>
    public string appStoreId;
    /// <summary>
    /// Android上的应用程序包名。
    /// </summary>
    public string androidPkgId;
    /// <summary>
    /// 发布广告的渠道。
    /// </summary>
    public StoreChannelInfo.Channel[] supportedChannels;
}
/// <summary>
/// 本地广告的广告脚本。
/// </summary>
public class LocalAd : MonoBehaviour
{
    /// <summary>
    /// 广告播放结束的回调。
    /// </summary>
    public delegate void OnAdClosed();
    /// <summary>
    /// 广告播放时，奖励的回调
    /// </summary>
    public delegate void OnAdReward();
    /// <summary>
    /// 广告播放结束的回调事件。
    /// </summary>
    public static event OnAdClosed onAdClosed;
    /// <summary>
    /// 当广告收到奖励时的回调事件。
    /// </summary>
    public static event OnAdReward onAdReward;

    /// <summary>
    /// 本地广告列表。
    /// </summary>
    public LocalAdEntry[] localAds;
    
    /// <summary>
    /// 广告是否已经呈现过。
    /// </summary>
    private bool[] presented;

    /// <summary>
    /// 在脚本初始化，对广告的渠道可用性进行检查。
    /// </summary>
    void Start()
    {
        // Filtering has to come first, because the presented array built next must line up index
        // by index with the filtered localAds.
        RemoveUnsupportedAds();
        presented = new bool[localAds.Length];
        for(int i = 0;i < presented.Length;i++)
        {
            // An entry whose Android package matches this app's identifier is marked as shown, so
            // the app never advertises itself.
            if(Application.identifier == localAds[i].androidPkgId)
            {
                //If Ad is Self, Treat this ad as impressed.
                presented[i] = true;
            }
            else
            {
                presented[i] = false;
            }
        }
    }
    /// <summary>
    /// 对本地广告列表中不可用的广告进行清理，仅保留可用的广告。
    /// </summary>
    void RemoveUnsupportedAds()
    {
        List<LocalAdEntry> list = new List<LocalAdEntry>(localAds);
        List<LocalAdEntry> result = new List<LocalAdEntry>();
        StoreChannelInfo.Channel channel = StoreChannelInfo.StoreChannel;
        foreach(LocalAdEntry entry in list)
        {
            // Only entries whose supportedChannels include the current
            // StoreChannelInfo.StoreChannel are kept, in their original order.
            if(entry.supportedChannels.Contains(channel))
            {
                result.Add(entry);
            }
        }
        // Replaces the serialized array, so later code sees only the kept entries.
        localAds = result.ToArray();
    }
    /// <summary>
    /// 判断是否存在本地的广告。
    /// </summary>
    public bool HasLocalAd
    {
        get
        {
            // Meaningful only after Start has filtered the list.
            return localAds.Length > 0;
        }
    }
    /// <summary>
    /// 执行广告关闭的回调。
    /// </summary>
    /// <param name="clicked">用户是否点击了广告。</param>
    public static void InvokeAdClose(bool clicked)
    {
        // When the ad was clicked, the reward is raised before the close, so listeners see the
        // reward first.
        if(clicked)
        {
            if(onAdReward != null)
            {
                onAdReward();
            }
        }
        if(onAdClosed != null)
        {
            onAdClosed();
        }
    }

    /// <summary>
    /// 执行广告播放。
    /// </summary>
    /// <param name="cancelIfIsNoAdVersion">如果为真，则当为无广告版本时，本次操作自动失败。</param>
    /// <returns>如果广告播放成功，则返回真。</returns>
    public bool PlayAd(bool cancelIfIsNoAdVersion = true)
    {
        if(cancelIfIsNoAdVersion && AdManager.IsNoAdVersion)
        {
            return false;
        }
        // The prefab is loaded from Resources on every call; if it is missing, the call returns
        // false.
        GameObject prefab = Resources.Load<GameObject>("LocalAdCanvas");
        if(prefab != null && localAds.Length > 0)
        {
            // A scene with no Canvas at all makes the call fail before any entry is marked as
            // shown.
            Canvas canvas = FindObjectOfType<Canvas>();
            if(canvas == null)
            {
                return false;
            }
            // Picks a random starting point, then scans forward, wrapping round, to the first
            // entry not yet shown. Example: with 4 ads, a start of 2, and entries 2 and 3 already
            // shown, index 0 is picked.
            int idx = UnityEngine.Random.Range(0, localAds.Length);
            for(int off = 0;off < localAds.Length;off++)
            {
                int testIdx = (idx + off) % localAds.Length;
                if (!presented[testIdx])
                {
                    idx = testIdx;
                    break;
                }
            }
            // If the scan found nothing, idx still points at a shown entry, which means every ad
            // has been presented.
            if(presented[idx])
            {
                //All local Ads had presented.
                return false;
            }
            LocalAdEntry entry = localAds[idx];
            // Marked before the panel is found, so an entry counts as shown even when the prefab
            // has no panel.
            presented[idx] = true;

            GameObject canvasobj = Instantiate(prefab);
            LocalAdPanel panel = canvasobj.GetComponentInChildren<LocalAdPanel>();
            if(panel == null)
            {
                // Without a LocalAdPanel, the instantiated copy is removed and the call returns
                // false.
                Destroy(canvasobj);
            }
            else
            {
                // ShowPanel always returns true, so reaching it means success.
                return panel.ShowPanel(entry);
            }
        }
        return false;
    }
}
