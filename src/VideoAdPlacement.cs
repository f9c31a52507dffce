/*
 * Video placement whose content is held in AdContent, which the client overwrites with its current
 * pick.
 */
using System;

[Serializable]
public class VideoAdPlacement : BTAdsPlacement
{
    internal VideoAdContent AdContent;

    public override BTAdsAdContent GetAdContent()
    {
        return AdContent;
    }
}
