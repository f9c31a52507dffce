using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Persistent ad manager on the AdManager prefab, beside BTAdsScript, InsertTypeAdHub,
/// HeyzapAdsScript and LocalAd. Shows the Admob banner and interstitial unless the no-ad version
/// is owned.
/// </summary>
public class AdManager : MonoBehaviour
{
    public static AdManager Instance { get; private set; }

    /// <summary>
    /// Kept in PlayerPrefs for the whole device, not per player.
    /// </summary>
    public static bool IsNoAdVersion
    {
        get
        {
            return PlayerPrefs.GetInt("AdManager_IsNoAdVersion", 0) > 0;
        }
        set
        {
            PlayerPrefs.SetInt("AdManager_IsNoAdVersion", value ? 1 : 0);
        }
    }

    [SerializeField]
    private string admobBannerUnitId = "admob-banner";

    [SerializeField]
    private string admobInterstitialUnitId = "admob-interstitial";

    private BannerView bannerView;
    private InterstitialAd interstitial;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        if (Instance == this && !IsNoAdVersion)
        {
            RequestInterstitial();
        }
    }

    /// <summary>
    /// The banner is created once, at the position first asked for.
    /// </summary>
    public void ShowAdmobBanner(AdPosition position)
    {
        if (IsNoAdVersion)
        {
            return;
        }
        if (bannerView == null)
        {
            bannerView = new BannerView(admobBannerUnitId, AdSize.Banner, position);
            bannerView.LoadAd(new AdRequest.Builder().Build());
        }
        bannerView.Show();
    }

    /// <summary>
    /// destroy removes the banner for good (e.g. the no-ad version), otherwise it is only hidden.
    /// </summary>
    public void CloseAdmobBanner(bool destroy)
    {
        if (bannerView == null)
        {
            return;
        }
        if (destroy)
        {
            bannerView.Destroy();
            bannerView = null;
        }
        else
        {
            bannerView.Hide();
        }
    }

    /// <summary>
    /// Shows the interstitial if one is loaded; one still loading is left to finish.
    /// </summary>
    public bool ShowAdmobInterstitialAd()
    {
        if (IsNoAdVersion)
        {
            return false;
        }
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
            // An interstitial shows once, so the next one loads while this one is on screen.
            RequestInterstitial();
            return true;
        }
        if (interstitial == null)
        {
            RequestInterstitial();
        }
        return false;
    }

    void RequestInterstitial()
    {
        interstitial = new InterstitialAd(admobInterstitialUnitId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }
}
