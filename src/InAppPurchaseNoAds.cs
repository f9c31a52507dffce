/*
 * Manages the no-ads purchase buttons on an IAPListener that is not kept across scene loads. Start
 * hides every listed button. In the no-ad version, it also asks AdManager to close the AdMob
 * banner.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class InAppPurchaseNoAds : IAPListener {
    [SerializeField]
    private GameObject[] NOAdsIAPButtons;

    [SerializeField]
    private string IAPIdNoAds;

    public InAppPurchaseNoAds() {
        dontDestroyOnLoad = false;
    }

    private void SetNoAdsIAPButtonActive(bool active) {
        foreach (var btn in NOAdsIAPButtons) {
            // Empty slots in the array are skipped.
            if (btn != null)
                btn.SetActive(active);
        }
    }

    void Start() {
        if (AdManager.IsNoAdVersion) {
            SetNoAdsIAPButtonActive(false);
            AdManager.Instance.CloseAdmobBanner(true);
        }

        SetNoAdsIAPButtonActive(false);
    }
}
