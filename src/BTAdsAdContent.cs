/*
 * Serializable base for ad content: an id plus the link the ad leads to.
 */
using System;

[Serializable]
public class BTAdsAdContent
{
    public string ContentId;
    public BTAdsLink Link;
}
