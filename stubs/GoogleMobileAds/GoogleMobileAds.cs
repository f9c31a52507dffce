// Plain stand-in for the Google Mobile Ads Unity plugin (GoogleMobileAds.Api): no ad network here;
// banners and interstitials keep their loaded/shown state and log it.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize("Banner");
        readonly string name;
        AdSize(string name) { this.name = name; }
        public override string ToString() { return name; }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        readonly string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            Debug.Log("AdMob banner " + adUnitId + ": created " + adSize + " at " + position);
        }

        // A loaded banner shows itself, as the plugin's does.
        public void LoadAd(AdRequest request) { Debug.Log("AdMob banner " + adUnitId + ": loaded and shown"); }
        public void Show() { Debug.Log("AdMob banner " + adUnitId + ": shown"); }
        public void Hide() { Debug.Log("AdMob banner " + adUnitId + ": hidden"); }
        public void Destroy() { Debug.Log("AdMob banner " + adUnitId + ": destroyed"); }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        /// <summary>
        /// The ad counts as loaded at once here, whereas the plugin loads over the network, so its
        /// IsLoaded stays false until the request completes.
        /// </summary>
        public void LoadAd(AdRequest request) { loaded = true; Debug.Log("AdMob interstitial " + adUnitId + ": loaded"); }
        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            Debug.Log("AdMob interstitial " + adUnitId + (loaded ? ": shown and closed" : ": show requested but not loaded"));
            loaded = false;
        }
    }
}
