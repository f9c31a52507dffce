/*
 * Abstract placement keyed by PlacementId; subclasses decide what GetAdContent returns.
 */
using System;

[Serializable]
public abstract class BTAdsPlacement
{
    public String PlacementId;
    public abstract BTAdsAdContent GetAdContent();
}
