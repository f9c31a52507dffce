/*
 * Extension methods on AdManager that find the BTAdsScript component on the same GameObject and
 * pass a video ad request on to it. A request fails early for a null manager or, by default, for
 * the no-ad version.
 */
using UnityEngine;


public static class AdManagerExtensionBTAds
{
    /// <summary>
    /// 获取绑定在指定管理对象上的BTAds广告脚本。
    /// </summary>
    /// <param name="admanager">广告管理对象。</param>
    /// <returns>BTAds广告脚本。</returns>
    public static BTAdsScript GetBTAds(this AdManager admanager)
    {
        if(admanager == null)
        {
            return null;
        }
        return admanager.GetComponent<BTAdsScript>();
    }
    /// <summary>
    /// 显示BTAds广告视频。
    /// </summary>
    /// <param name="admanager">广告管理对象。</param>
    /// <param name="placement">广告位置信息。</param>
    /// <param name="cancelIfIsNoAdVersion">如果为真，则当游戏为无广告版本时，本次操作自动失败。</param>
    /// <returns>如果广告显示成功（或请求已经发出），则返回true，否则返回false。</returns>
    public static bool ShowBTAdsVideoAd(this AdManager admanager, string placement = null, bool cancelIfIsNoAdVersion = true)
    {
        // IsNoAdVersion is a static flag, so this check gives the same answer whichever manager is
        // passed. Passing false for cancelIfIsNoAdVersion skips the check entirely.
        if(admanager == null ||(cancelIfIsNoAdVersion && AdManager.IsNoAdVersion))
        {
            return false;
        }
        BTAdsScript ads = admanager.GetBTAds();
        // A manager without a BTAdsScript component gives false instead of throwing.
        return ads != null && ads.ShowBTAdsVideoAd(placement);
    }
}
