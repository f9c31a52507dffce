/// <summary>
/// Extensions on BTAdsLink that use only AndroidPackageId. GetAppIdentifier returns it, and Open
/// passes it to AndroidMarketHelper to show that app's product detail page.
/// </summary>
public static class BTAdsLinkExtension
{
    public static string GetAppIdentifier(this BTAdsLink link)
    {
        return link.AndroidPackageId;
    }

    public static void Open(this BTAdsLink link)
    {
        ShowAppProductDetailPageWithPackageName(link.AndroidPackageId);
    }

    static void ShowAppProductDetailPageWithPackageName(string pkgName)
    {
        AndroidMarketHelper.ShowAppProductDetailPageWithPackageName(pkgName);
    }
}
