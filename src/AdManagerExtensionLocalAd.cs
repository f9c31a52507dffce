/*
 * Extension methods that find the LocalAd component on the AdManager's GameObject and ask it to
 * play a local ad. A null manager or a missing component gives null or false.
 */
using UnityEngine;


public static class AdManagerExtensionLocalAd
{
    /// <summary>
    /// 获取绑定到指定管理对象上的本地广告脚本。
    /// </summary>
    /// <param name="admanager">广告管理对象。</param>
    /// <returns>本地广告脚本。</returns>
    public static LocalAd GetLocalAd(this AdManager admanager)
    {
        if(admanager == null)
        {
            return null;
        }
        return admanager.GetComponent<LocalAd>();
    }
    /// <summary>
    /// 显示本地广告。
    /// </summary>
    /// <param name="admanager">广告管理对象。</param>
    /// <param name="cancelIfIsNoAdVersion">如果为真，则当游戏为无广告版本时，本次操作自动失败。</param>
    /// <returns>如果广告播放成功，则返回真。</returns>
    public static bool ShowLocalAd(this AdManager admanager, bool cancelIfIsNoAdVersion = true)
    {
        if(admanager == null)
        {
            return false;
        }
        // Looks the component up directly instead of through GetLocalAd; the null manager case has
        // already returned above.
        LocalAd ad = admanager.GetComponent<LocalAd>();
        // The no-ad-version check is done inside LocalAd.PlayAd, not here, so the flag is only
        // passed through.
        return ad != null && ad.PlayAd(cancelIfIsNoAdVersion);
    }
}
