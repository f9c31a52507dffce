/*
 * Event data raised through IBTAdsProvider: what happened, on which placement, and a free State
 * object.
 */
using System;

public class BTAdsEventArgs : EventArgs
{
    public enum EventType
    {
        OnPlacementFileLoaded,
        OnLoadPlacementFileFailed,
        OnAdWillStart,
        OnOpenAd,
        OnCloseAd
    }

    public EventType AdsEventType;
    public BTAdsPlacement Placement;
    public object State;
}
