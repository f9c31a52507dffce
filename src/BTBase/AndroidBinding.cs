/*
 * Android side of IBTBaseSDKBinding where no SDK work happens. Every method and property only logs
 * that the BTBase SDK is not implemented on Android. All three status properties return false, so
 * callers see the SDK as not started, not logged in and without a member subscription.
 */
using UnityEngine;

namespace BTBase
{
    class AndroidBinding : IBTBaseSDKBinding
    {
        public bool IsSDKInited { get { Debug.Log("BTBaseSDK Not Implemented In Android"); return false; } }

        public bool IsInMemberSubscription { get { Debug.Log("BTBaseSDK Not Implemented In Android"); return false; } }

        public bool IsLogined { get { Debug.Log("BTBaseSDK Not Implemented In Android"); return false; } }

        public void OpenHome()
        {
            Debug.Log("BTBaseSDK Not Implemented In Android");
        }

        public void StartListenNotifications()
        {
            Debug.Log("BTBaseSDK Not Implemented In Android");
        }

        public void StartSDK()
        {
            Debug.Log("BTBaseSDK Not Implemented In Android");
        }

        public void StopListenNotifications()
        {
            Debug.Log("BTBaseSDK Not Implemented In Android");
        }

        public void TryQuickLogin()
        {
            Debug.Log("BTBaseSDK Not Implemented In Android");
        }
    }
}
