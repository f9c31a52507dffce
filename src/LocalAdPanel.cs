/*
 * UI behaviour of an instantiated local ad. ShowPanel fills the image from an entry and activates
 * the panel. Both click handlers destroy the panel's parent object and report the close to
 * LocalAd, with the clicked flag deciding the reward.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 本地广告控制脚本。
/// </summary>
public class LocalAdPanel : MonoBehaviour
{
    /// <summary>
    /// 广告图片。
    /// </summary>
    public Image adImageView;
    /// <summary>
    /// 广告Entry。
    /// </summary>
    private LocalAdEntry adEntry;
    /// <summary>
    /// 点击关闭按钮产生的事件。
    /// </summary>
    public void OnClickClose()
    {
        // Closing without a click raises no reward.
        ClosePanel(false);
    }
    /// <summary>
    /// 关闭广告界面。
    /// </summary>
    /// <param name="clicked">广告是否已被点击。</param>
    private void ClosePanel(bool clicked)
    {
        // Destroys the parent object, so the panel must sit directly under the object that has to
        // be removed. Destroy takes effect at the end of the frame, so the rest of this method and
        // its caller still run.
        Destroy(transform.parent.gameObject);
        LocalAd.InvokeAdClose(clicked);
    }
	/// <summary>
    /// 用户点击了广告。
    /// </summary>
    public void OnClickPanel()
    {
        if(adEntry != null)
        {
            // Closes with clicked set to true, so the reward event fires before the store page or
            // URL is opened.
            ClosePanel(true);
            // A package name takes precedence over the URL. An entry with neither still closes and
            // rewards, but opens nothing.
            if(!string.IsNullOrEmpty(adEntry.androidPkgId))
            {
                AndroidMarketHelper.ShowAppProductDetailPageWithPackageName(adEntry.androidPkgId);
                AnalyticsHelper.LogEvent("OpenLocalAd", "marketPkg", adEntry.androidPkgId);
            }
            else if (!string.IsNullOrEmpty(adEntry.url))
            {
                Application.OpenURL(adEntry.url);
                AnalyticsHelper.LogEvent("OpenLocalAd", "url", adEntry.url);
            }
        }
        else
        {
            Debug.Log("No URL Ad");
        }
    }
    /// <summary>
    /// 显示广告界面。
    /// </summary>
    /// <param name="adEntry">广告Entry。</param>
    /// <returns>总是返回真。</returns>
    public bool ShowPanel(LocalAdEntry adEntry)
    {
        this.adEntry = adEntry;
        // The image is set to keep its aspect ratio before the panel becomes visible.
        adImageView.sprite = adEntry.adImage;
        adImageView.preserveAspect = true;
        gameObject.SetActive(true);
        AnalyticsHelper.LogEvent("ShowLocalAd");
        return true;
    }
}
