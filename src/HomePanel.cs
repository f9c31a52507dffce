/*
 * Drives the home screen. On Start it hides the game HUD and then either auto-starts a game after
 * 0.5 s, when the static autoStart is set, or tries a startup video ad after 0.2 s, falling back
 * to an AdMob bottom banner. StartGame acts only while the game is preparing: it closes the panel
 * through its animator, counts the round, starts play and destroys the panel one second later. It
 * also toggles settings and stores a badge count for the ballz button.
 */
using UnityEngine;
using I2.Loc;
using GoogleMobileAds.Api;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class HomePanel : MonoBehaviour
{
    /// <summary>
    /// Static, so it survives scene reloads. Start reads it and then clears it, so it affects only
    /// the next home screen.
    /// </summary>
    public static bool autoStart;
    public static int startedGames = 0;

    public GameObject tipsPanel;
    public GameObject startButton;
    public GameObject topButtons;
    public GameObject bottomButtons;
    public GameObject ballzButton;

    [SerializeField]
    private Button godmodeButton;
    [SerializeField]
    private GodModePanel godModePanel;
    [SerializeField]
    private Transform settingPanel;
    [SerializeField]
    private UnityEngine.Purchasing.IAPButton restoreButton;
    [SerializeField]
    private bool openBallz = true;

    public int BallzBadgeNumber
    {
        get
        {
            return PlayerSettingRW.GetPlayerIntValue("HomeBallzBadge", 0);
        }

        // Saves the value, then shows the Badge child with the number if the value is positive, or
        // hides it for zero or below.
        set
        {
            PlayerSettingRW.SetPlayerValue("HomeBallzBadge", value);

            var badge = ballzButton.transform.Find("Badge");
            if (value > 0)
            {
                badge.gameObject.SetActive(true);
                badge.Find("Text").GetComponent<Text>().text = value.ToString();
            }
            else
            {
                badge.gameObject.SetActive(false);
            }
        }
    }

    private void Awake()
    {
        // The god-mode button and panel are removed as soon as the home screen wakes.
        godmodeButton.gameObject.SetActive(false);
        GameObject.Destroy(godModePanel.gameObject);
        GameObject.Destroy(godmodeButton.gameObject);
    }

    void Start()
    {
        settingPanel.gameObject.SetActive(false);
        startButton.SetActive(!autoStart);
        topButtons.SetActive(!autoStart);
        bottomButtons.SetActive(!autoStart);

        var game = MainGameController.Instance;
        game.gameHUD.gameObject.SetActive(false);

        if (autoStart)
        {
            this.DelayInvoke(0.5f, StartGame);
        }
        else
        {
            this.DelayInvoke(0.2f, TryShowOpeningAd);
        }

        autoStart = false;
    }

    private void TryShowOpeningAd()
    {
        BTAdsVideoAd vad = null;
        if (AdManager.Instance.GetBTAds().ShowStartupVideoAd(out vad, true))
        {
            // The banner waits until this video ad closes, and the handler then unsubscribes from
            // that ad.
            vad.OnBTAdsEvent += OnBTAdsEvent;
        }
        else
        {
            AdManager.Instance.ShowAdmobBanner(AdPosition.Bottom);
        }
    }

    private void OnBTAdsEvent(object sender, BTAdsEventArgs args)
    {
        if (args.AdsEventType == BTAdsEventArgs.EventType.OnCloseAd)
        {
            ((BTAdsVideoAd)sender).OnBTAdsEvent -= OnBTAdsEvent;
            AdManager.Instance.ShowAdmobBanner(AdPosition.Bottom);
        }
    }

    public void StartGame()
    {
        GameController game = GameController.Instance;
        // Calls outside PrepareThings are ignored. StartGameButton can call this on every frame a
        // key is held.
        if (game.State == GameController.GameState.PrepareThings)
        {
            settingPanel.gameObject.SetActive(false);
            GetComponent<Animator>().SetTrigger("Close");
            startedGames++;
            PlayerWarehouse.TotalGamePlayRounds++;
            MainGameController.Instance.Play();

            tipsPanel.gameObject.SetActive(false);
            this.DelayInvoke(1, () => { Destroy(this.gameObject); });
        }
    }

    public void OnClickSetting()
    {
        settingPanel.gameObject.SetActive(!settingPanel.gameObject.activeSelf);

        if (settingPanel.gameObject.activeSelf)
        {
            // Restore is greyed out when the no-ads version is already owned.
            restoreButton.GetComponent<Button>().interactable = !AdManager.IsNoAdVersion;
            restoreButton.gameObject.SetActive(true);
        }
    }

    public void OnIAPPurchased(UnityEngine.Purchasing.Product p)
    {
        restoreButton.GetComponent<Button>().interactable = false;
    }
}
