/*
 * Once, on its first LateUpdate, offers the rate prompt when the launch count is a multiple of
 * tryShowRateAlertAtLaunchTime, such as launches 4, 8 and 12 by default.
 */
using UnityEngine;

public class TryRateApp : MonoBehaviour {

    [SerializeField]
    int tryShowRateAlertAtLaunchTime = 4;

    void LateUpdate () {
        this.enabled = false;
        if (GameInfo.LaunchTimes % tryShowRateAlertAtLaunchTime == 0)
        {
            RateShareHelper.TryShowRateAlert(GameAppConfig.RateAlertMessage);
        }
    }
}
