namespace BTBase
{
    /// <summary>
    /// The platform binding of the BTBase SDK.
    /// </summary>
    public interface IBTBaseSDKBinding
    {
        bool IsSDKInited { get; }
        bool IsInMemberSubscription { get; }
        bool IsLogined { get; }
        void OpenHome();
        void StartListenNotifications();
        void StartSDK();
        void StopListenNotifications();
        void TryQuickLogin();
    }
}
