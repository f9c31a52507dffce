/*
 * Paces interstitial-style ads with one static counter shared by every AdManager. Each call tests
 * the counter against two divisors to choose which ad source to try first. The counter advances
 * when an ad shows, or when neither divisor matches.
 */
using UnityEngine;


public static class AdManagerExtensionNormalInsertAds
{
    /// <summary>
    /// Starts at 1 and is never saved, so the pacing starts over each time the app runs.
    /// </summary>
    static int tryShowAdTimes = 1;
    /// <summary>
    /// 获取插入广告显示次数(显示重试次数)。
    /// </summary>
    /// <param name="admanager">不使用。</param>
    /// <returns>重试次数。</returns>
    public static int GetTryShowInsertAdTimes(this AdManager admanager)
    {
        return tryShowAdTimes;
    }
    /// <summary>
    /// 增加插入广告的显示次数（显示重试次数）。
    /// </summary>
    /// <param name="admanager">不使用。</param>
    /// <returns>增加后的显示次数。</returns>
    public static int IncTryShowInsertAdTimes(this AdManager admanager)
    {
        return ++tryShowAdTimes;
    }
    /// <summary>
    /// 显示常规插入式广告，在广告显示失败后会重试。
    /// </summary>
    /// <param name="admanager">不使用。</param>
    /// <param name="videoIndex">视频广告显示位置。</param>
    /// <param name="interstitialIndex">插入式广告显示位置。</param>
    /// <returns>如果广告显示成功（或请求已发送），则返回真，否则返回假。</returns>
    public static bool ShowNormalInsertAd(this AdManager admanager,int videoIndex = 6, int interstitialIndex = 3)
    {
        if(admanager == null)
        {
            return false;
        }

        bool shown = false;
        // With the defaults, counter values 6, 12, 18 try the hub video first and then an Admob
        // interstitial, while 3, 9, 15 try Admob first. If nothing shows, the counter stays where
        // it is, so the next call retries the same slot. The calls go through AdManager.Instance,
        // and a divisor of 0 throws DivideByZeroException.
        if (tryShowAdTimes % videoIndex == 0)
        {
            shown = AdManager.Instance.GetInsertTypeAdHub().PlayNormalAdVideo() || AdManager.Instance.ShowAdmobInterstitialAd();
            if (shown)
            {
                tryShowAdTimes++;
            }
        }
        else if (tryShowAdTimes % interstitialIndex == 0)
        {
            shown = AdManager.Instance.ShowAdmobInterstitialAd() || AdManager.Instance.GetInsertTypeAdHub().PlayNormalAdVideo();
            if (shown)
            {
                tryShowAdTimes++;
            }
        }
        else
        {
            // Any other value just advances: from the start, the first call moves 1 to 2 and
            // returns false, the second moves 2 to 3, and the third call makes a real attempt.
            tryShowAdTimes++;
            shown = false;
        }
        return shown;
    }
}
