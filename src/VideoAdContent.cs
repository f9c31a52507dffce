/*
 * Video ad settings: an optional link button style, the loop flag, and the local paths of the
 * downloaded video and image.
 */
using System;

[Serializable]
public class BTAdsLinkButton
{
    public String ButtonColor;
    public String TextTerm;
    public String TextColor;
}

[Serializable]
public class VideoAdContent : BTAdsAdContent
{
    public BTAdsLinkButton LinkButton;

    public bool VideoLoop;

    public string VideoLocalUrl;

    public string ImageLocalUrl;
}
