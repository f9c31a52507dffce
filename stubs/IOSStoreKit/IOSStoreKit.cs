// Plain stand-in for the iOS StoreKit bridge (IOSStoreKit): no iOS here, so no app URL scheme opens.
public static class IOSStoreKit
{
    public static bool CanOpenAppUrlScheme(string urlScheme)
    {
        return false;
    }
}
