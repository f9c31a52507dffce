/*
 * Created for each show by BTAds.ShowVideoAd. ShowVideoAd presents the ad at most once, and only
 * when the provider reports the placement loaded. It captures the placement, raises OnAdWillStart,
 * and then opens the canvas. The canvas reports a link tap and closing back through OnOpenAdLink
 * and OnAdClose, which raise events on the provider, and it calls Destroy when finished.
 */
using System;
/// <summary>
/// One presentation of a video ad. It relays the provider's events to its own subscribers until
/// Destroy detaches it.
/// </summary>
public class BTAdsVideoAd
{
    /// <summary>
    /// Subscribers receive every event the provider raises, not only this ad's, with this object as
    /// the sender.
    /// </summary>
    public IBTAdsProvider.BTAdsEvent OnBTAdsEvent;
    private string placementId;

    private IBTAdsProvider adsProvider;

    public BTAdsVideoAd(IBTAdsProvider adsProvider, string placementId)
    {
        // A null provider is rejected here, so later calls can use it until Destroy.
        if (adsProvider == null)
        {
            throw new Exception("Ads Provider Can Not Be Null");
        }
        this.placementId = placementId;
        this.adsProvider = adsProvider;
        this.adsProvider.OnBTAdsEvent += OnBTAdsEventRaised;
        IsAdPresented = false;
    }

    void OnBTAdsEventRaised(object sender, BTAdsEventArgs args)
    {
        if (this.OnBTAdsEvent != null)
        {
            this.OnBTAdsEvent(this, args);
        }
    }

    /// <summary>
    /// Asks the provider on every read; the answer is not cached.
    /// </summary>
    public bool IsAdLoaded { get { return adsProvider.IsAdLoaded(placementId); } }

    public VideoAdPlacement AdPlacement { get; internal set; }

    public bool IsAdPresented { get; private set; }

    public void ShowVideoAd()
    {
        if (IsAdLoaded && !IsAdPresented)
        {
            // AdPlacement is set before the event and the canvas, because both of them read it.
            this.AdPlacement = adsProvider.GetPlacement(placementId) as VideoAdPlacement;
            adsProvider.RaiseBTAdsEvent(new BTAdsEventArgs
            {
                AdsEventType = BTAdsEventArgs.EventType.OnAdWillStart,
                Placement = this.AdPlacement,
                State = this
            });
            BTAdsVideoAdCanvas.ShowAdPanel(this);
            // Set only after the canvas is created, so a second ShowVideoAd call on this object
            // does nothing.
            IsAdPresented = true;
        }
    }

    /// <summary>
    /// After this, OnOpenAdLink and OnAdClose have no provider to raise on.
    /// </summary>
    public void Destroy()
    {
        adsProvider.OnBTAdsEvent -= OnBTAdsEventRaised;
        this.adsProvider = null;
    }

    internal void OnOpenAdLink()
    {
        adsProvider.RaiseBTAdsEvent(new BTAdsEventArgs
        {
            AdsEventType = BTAdsEventArgs.EventType.OnOpenAd,
            Placement = this.AdPlacement,
            State = this
        });
    }

    internal void OnAdClose()
    {
        adsProvider.RaiseBTAdsEvent(new BTAdsEventArgs
        {
            AdsEventType = BTAdsEventArgs.EventType.OnCloseAd,
            Placement = this.AdPlacement,
            State = this
        });
    }
}
