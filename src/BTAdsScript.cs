using UnityEngine;

/// <summary>
/// Starts BTAds on the AdManager prefab with a video ad client fed by the ads JSON file at
/// btadsJsonUrl (empty: no ads config, no video ads).
/// </summary>
public class BTAdsScript : MonoBehaviour
{
    [SerializeField]
    private string btadsJsonUrl;

    [SerializeField]
    private string startupPlacementId = "Startup";

    void Start()
    {
        BTAds.InitBTAds();
        if (BTAds.Instance.VideoAdsProvider == null && !string.IsNullOrEmpty(btadsJsonUrl))
        {
            BTAds.Instance.VideoAdsProvider = new BTAdsGithubVideoAdClient(btadsJsonUrl, 0);
        }
    }

    /// <summary>
    /// Shows the startup placement's video ad; vad is the shown ad, else null.
    /// </summary>
    public bool ShowStartupVideoAd(out BTAdsVideoAd vad, bool cancelIfIsNoAdVersion)
    {
        vad = null;
        if (cancelIfIsNoAdVersion && AdManager.IsNoAdVersion)
        {
            return false;
        }
        return ShowVideoAd(startupPlacementId, out vad);
    }

    public bool ShowBTAdsVideoAd(string placement)
    {
        BTAdsVideoAd vad;
        return ShowVideoAd(placement, out vad);
    }

    /// <summary>
    /// Only a loaded placement is shown, so no wrapper is left subscribed for nothing.
    /// </summary>
    bool ShowVideoAd(string placement, out BTAdsVideoAd vad)
    {
        vad = null;
        if (BTAds.Instance == null || BTAds.Instance.VideoAdsProvider == null || !BTAds.Instance.VideoAdsProvider.IsAdLoaded(placement))
        {
            return false;
        }
        vad = BTAds.Instance.ShowVideoAd(placement);
        return vad.IsAdPresented;
    }
}
