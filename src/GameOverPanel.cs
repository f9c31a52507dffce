/*
 * Shows the end-of-round panel with the score, best score and new-record label, tries an
 * interstitial ad shortly after, and handles the leaderboard, share, rate and replay buttons. Rate
 * and share each add rateShareRewardStars to the player's money once per visible reward mark. The
 * share reward is kept in player settings and is re-armed only by a new record. Replay can capture
 * a screenshot as the default share image before the scene reloads.
 */
using System;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOverPanel : MonoBehaviour
{
    public bool IsNewRecordRewardAvailable
    {
        get
        {
            return PlayerSettingRW.GetPlayerBoolValue("IsNewRecordRewardAvailable", false);
        }
        set
        {
            PlayerSettingRW.SetPlayerValue("IsNewRecordRewardAvailable", value);
        }
    }

    private void TryShowAd()
    {
        bool adPlayed = false;
        // Uses the arguments (6, 3) if more than five minutes have passed since the last ad,
        // otherwise (8, 4). adTime is static, so this gap carries across scene reloads.
        if (DateTime.Now - adTime > TimeSpan.FromMinutes(5))
        {
            adPlayed = AdManager.Instance.ShowNormalInsertAd(6, 3);
        }
        else
        {
            adPlayed = AdManager.Instance.ShowNormalInsertAd(8, 4);
        }

        if (adPlayed)
        {
            // When an ad plays, this component is disabled and the five-minute window restarts.
            enabled = false;
            adTime = DateTime.Now;
        }
    }

    public void ShowPanel(bool newRecord)
    {
        if (newRecord)
        {
            // Only a new record overwrites the stored flag; otherwise the earlier value stays.
            IsNewRecordRewardAvailable = this.enabledReward;
        }

        rateRewardMark.SetActive(!RateShareHelper.Rated && this.enabledReward);
        shareRewardMark.SetActive(IsNewRecordRewardAvailable);

        var game = MainGameController.Instance;
        game.gameHUD.gameObject.SetActive(false);
        scoreText.text = game.gameHUD.Score.ToString();
        topScoreText.text = PlayerWarehouse.BestScoreRecord.ToString();
        newRecordLabel.gameObject.SetActive(newRecord);
        this.gameObject.SetActive(true);
        
        this.DelayInvoke(0.2f, TryShowAd);
        AudioManager.PlayEffect(this.GetComponent<AudioSource>());
    }

    public Button rankButton;
    public Button replayButton;
    public Button shareButton;
    public Button rateButton;

    public GameObject newRecordLabel;
    public Text scoreText;
    public Text topScoreText;
    public GameObject moneyLabel;
    public GameObject shareRewardMark;
    public GameObject rateRewardMark;
    public bool enabledReward;

    public int rateShareRewardStars = 100;

    private static DateTime adTime = DateTime.Now;

    #region UI

    public void OnClickRank()
    {
        DreamloSocialPlatform.Instance.ShowLeaderboardUI(GameAppConfig.DreamloLeaderboardIdTopScore);
    }

    public void OnClickScore()
    {
        DreamloSocialPlatform.Instance.ShowLeaderboardUI(GameAppConfig.DreamloLeaderboardIdCombo);
    }

    public void OnClickShare()
    {
        if (shareRewardMark.activeSelf)
        {
            shareRewardMark.SetActive(false);
            // Subscribes only while the reward mark was showing, so a share without the mark
            // grants nothing. The handler unsubscribes itself.
            RateShareHelper.onShareCompleted += OnShareCompleted;
        }
        RateShareHelper.ShareScreenshot(GameAppConfig.GetShareScoreText(PlayerWarehouse.BestScoreRecord));
    }

    public void OnClickReplay()
    {
        // On a new record, or when there is no default share image yet, hides the buttons,
        // captures a screenshot, stores it as the default share image and reloads one second
        // later.
        if (newRecordLabel.activeSelf || !RateShareHelper.IsDefaultShareImageExists)
        {
            rateButton.gameObject.SetActive(false);
            replayButton.gameObject.SetActive(false);
            shareButton.gameObject.SetActive(false);
            Action<Texture2D> onCaptureEnd = delegate (Texture2D tex)
            {
                RateShareHelper.SetDefaultShareTexture(tex);
                this.DelayInvoke(1.0f, ReloadScene);
            };
            StartCoroutine(ImageUtil.CreateScreenshotTexture2D(onCaptureEnd));
        }
        else
        {
            ReloadScene();
        }
    }

    private void ReloadScene()
    {
        AudioManager.StopBGM();
        SceneManager.LoadScene(this.gameObject.scene.name);
    }

    public void OnClickRate()
    {
        if (rateRewardMark.activeSelf)
        {
            rateRewardMark.SetActive(false);
            // Hiding the mark first stops repeat clicks from granting again. The reward follows
            // after a fixed two-second delay.
            this.DelayInvoke(2.0f, () =>
            {
                ShowGotStarRewards("RateUsRewards".GetLocalizedString(), rateShareRewardStars);
            });
        }

        RateShareHelper.OpenRatePage();
    }

    private void OnDestroy()
    {
        // Drops the subscription if the panel is destroyed, for example by a scene reload, before
        // a share completes.
        RateShareHelper.onShareCompleted -= OnShareCompleted;
    }

    private void OnShareCompleted(bool suc, object args)
    {
        RateShareHelper.onShareCompleted -= OnShareCompleted;

        if (suc)
        {
            ShowGotStarRewards("ShareAppRewards".GetLocalizedString(), rateShareRewardStars);
            IsNewRecordRewardAvailable = false;
        }
    }

    private void ShowGotStarRewards(string title, int stars)
    {
        PlayerWarehouse.PlayerMoney += stars;
        // Money is added at once; the label grows to 1.5x over 0.3 s, then plays its sound and
        // shrinks back.
        moneyLabel.transform.DOScale(Vector3.one * 1.5f, 0.3f).onComplete = delegate ()
        {
            AudioManager.PlayEffect(moneyLabel.GetComponent<AudioSource>());
            moneyLabel.transform.DOScale(Vector3.one, 0.3f);
        };
    }

    #endregion
}
