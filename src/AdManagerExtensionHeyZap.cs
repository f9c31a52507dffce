/*
 * Extension method that looks up the HeyzapAdsScript component on the AdManager's GameObject. It
 * returns null for a null manager or when the component is missing.
 */
using UnityEngine;


public static class AdManagerExtensionHeyZap
{
    /// <summary>
    /// 获取绑定在指定管理对象上的HeyZap广告脚本。
    /// </summary>
    /// <param name="admanager">广告管理对象。</param>
    /// <returns>HeyZap广告脚本。</returns>
    public static HeyzapAdsScript GetHeyZapAds(this AdManager admanager)
    {
        if(admanager == null)
        {
            return null;
        }
        return admanager.GetComponent<HeyzapAdsScript>();
    }
}
