/*
 * Abstract base for ad sources. Subclasses answer placement queries, and ads and providers raise
 * the shared event through RaiseBTAdsEvent for any subscriber.
 */
using System;
using UnityEngine;

public abstract class IBTAdsProvider
{
    public delegate void BTAdsEvent(object sender, BTAdsEventArgs args);
    public event BTAdsEvent OnBTAdsEvent;

    public abstract bool IsAdLoaded(string placementId);

    public abstract void LoadPlacement(string placementId);

    public abstract BTAdsPlacement GetPlacement(string placementId);

    /// <summary>
    /// Handler exceptions are logged and not rethrown, so the flow that raised the event carries
    /// on.
    /// </summary>
    internal void RaiseBTAdsEvent(BTAdsEventArgs args)
    {
        if (OnBTAdsEvent != null)
        {
            try
            {
                this.OnBTAdsEvent(this, args);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
