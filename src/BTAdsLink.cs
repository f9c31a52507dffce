/*
 * Serializable ad target; the client and the link extension read only AndroidPackageId.
 */
using System;

[Serializable]
public class BTAdsLink
{
    public String Url;
    public String AndroidPackageId;
    public string IOSUrlScheme;
    public string IOSAppId;
    public string IOSPackageId;
}
