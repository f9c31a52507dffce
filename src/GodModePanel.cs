/*
 * Debug actions: close the panel, add 100 to the player's money, and share a screenshot with the
 * default share text.
 */
using UnityEngine;

public class GodModePanel : MonoBehaviour
{
    public void OnClose()
    {
        this.gameObject.SetActive(false);
    }

    public void UnlockAllSkins()
    {
    }

    public void AddMoney100()
    {
        PlayerWarehouse.PlayerMoney += 100;
    }

    public void TestShareScreenshot()
    {
        RateShareHelper.ShareScreenshot(GameAppConfig.shareText);
    }
}
