/*
 * Shows a pop-up for a locked skin. ShowAlert stores the item, replaces the preview, slides the
 * panel up and calls Refresh, which chooses a mark, a button and tip texts from the item's lock
 * state. Each button handler goes through UnlockItem and then OnClose. OnClose slides the panel
 * down and, once that finishes, runs an optional completion, removes the share and ad handlers,
 * drops the item and preview, and hides the alert. ButtonNames and MarkNames hold the object names
 * that ShowButton and ShowMark match.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UnlockAlert : MonoBehaviour
{
    [SerializeField]
    private Transform panel;
    [SerializeField]
    private Transform skinContainer;
    [SerializeField]
    private Text tipsText;
    [SerializeField]
    private Text progressTipsText;
    [SerializeField]
    private GameObject[] lockMarks;
    [SerializeField]
    private GameObject[] unlockButtons;

    /// <summary>
    /// Set in ShowAlert and cleared only inside the closing tween's completion.
    /// </summary>
    private GameSkinItemBase skinItem;

    /// <summary>
    /// Preview instance from ShowAlert, destroyed when the alert closes.
    /// </summary>
    private GameObject skin;

    [SerializeField]
    private AudioClip unlockEffect;

    public void ShowAlert(GameSkinItemBase skinItem)
    {
        this.skinItem = skinItem;
        gameObject.SetActive(true);

        //instantiate the skin
        for (int i = 0; i < skinContainer.childCount; i++)
        {
            var child = skinContainer.GetChild(i);
            // Destroy takes effect only after the current update, so childCount does not shrink
            // during this loop and every old preview is removed.
            Destroy(child.gameObject);
        }


        skin = Instantiate(skinItem.GetSkinItemPreview().gameObject, skinContainer);
        skin.layer = gameObject.layer;
        // The list includes the root's own Transform, so every object in the preview takes the
        // alert's layer.
        Transform[] trans = skin.GetComponentsInChildren<Transform>();
        foreach (var tran in trans)
        {
            tran.gameObject.layer = gameObject.layer;
        }

        // Starts 600 units below its rest position and slides there in 0.2 seconds; OnClose runs
        // the reverse move.
        panel.transform.localPosition = Vector3.down * 600;
        panel.DOLocalMove(Vector3.zero, 0.2f);
        Refresh();
    }

    /// <summary>
    /// A lock state with no case, such as Unlocked, leaves the marks, buttons and texts as they
    /// were.
    /// </summary>
    private void Refresh()
    {
        switch (skinItem.SkinLockState)
        {
            case GameSkinItemBase.LockState.Money:
                RefreshMoneyType();
                break;
            case GameSkinItemBase.LockState.RoundTopScore:
                RefreshRoundTopScoreType();
                break;
            case GameSkinItemBase.LockState.TotalScore:
                RefreshTotalScoreType();
                break;
            case GameSkinItemBase.LockState.VideoAd:
                RefreshVideoAdType();
                break;
            case GameSkinItemBase.LockState.DownloadGame:
                RefreshDownloadGameType();
                break;
            case GameSkinItemBase.LockState.AppContinuousLaunchDays:
                RefreshAppContinuousLaunchDays();
                break;
            case GameSkinItemBase.LockState.AppLaunchedDays:
                RefreshAppLaunchedDays();
                break;
            case GameSkinItemBase.LockState.TotalRounds:
                RefreshTotalRounds();
                break;
            case GameSkinItemBase.LockState.AgeOfPlayerDays:
                RefreshAgeOfPlayerDays();
                break;
            case GameSkinItemBase.LockState.ShareToSns:
                RefreshShareToSNS();
                break;
            case GameSkinItemBase.LockState.UnlockSkinItems:
                RefreshUnlockSkinItems();
                break;
        }
    }

    /// <summary>
    /// SkinLockInfo reads as category:count, for example Player:5. Names are matched by substring
    /// and the tally starts at 1, so three matching names give 4/5 with the OK button, and a fourth
    /// offers Unlock. Only the Player and Road categories set a tip.
    /// </summary>
    private void RefreshUnlockSkinItems()
    {
        int count = 1;
        string[] strings = skinItem.SkinLockInfo.Split(":".ToCharArray());
        string itemCategory = strings[0];
        int requiredCount = int.Parse(strings[1]);
        foreach (var skinName in PlayerWarehouse.UnlockedSkinItems)
        {
            count += skinName.Contains(itemCategory) ? 1 : 0;
        }
        ShowMark(MarkNames.LockMark);
        if (count >= requiredCount)
        {
            var button = ShowButton(ButtonNames.UnlockButton);
            button.interactable = true;
            button.GetComponentInChildren<Text>().SetLocalizedTerm("Unlock");
            progressTipsText.text = I2.Loc.LocalizationManager.GetTranslation("TaskFinished"); 
        }
        else
        {
            ShowButton(ButtonNames.OKButton);
            progressTipsText.text = string.Format("{0}/{1}", count, requiredCount);
        }
        if (itemCategory == "Player")
        {
            tipsText.SetLocalizedTerm("SkinUnlockTips_UnlockXPlayerSkin", "NUM0", requiredCount);
        }
        else if (itemCategory == "Road")
        {
            tipsText.SetLocalizedTerm("SkinUnlockTips_UnlockXRoadSkin", "NUM0", requiredCount);
        }
    }

    private void RefreshShareToSNS()
    {
        // If no lock mark has the built name, ShowMark leaves every mark hidden.
        string shareIconName = "ShareMark_" + skinItem.GetComponentInChildren<LockLabelShareToSns>().ShareIconName;
        ShowMark(shareIconName);
        ShowButton(ButtonNames.ShareButton);
        tipsText.SetLocalizedTerm("SkinUnlockTips_ShareToSNS");
        progressTipsText.text = null;
    }

    /// <summary>
    /// Unsubscribes first, so one share completes at most one unlock; after a failed share the
    /// alert stays open and a new tap on share is needed.
    /// </summary>
    private void OnShareCompleted(bool suc, object args)
    {
        RateShareHelper.onShareCompleted -= OnShareCompleted;
        if (suc)
        {
            UnlockItem();
            OnClose();
        }
    }

    private void RefreshDownloadGameType()
    {
        ShowMark(MarkNames.GameMark);
        ShowButton(ButtonNames.PlayGameButton);
        tipsText.SetLocalizedTerm("SkinUnlockTips_AfterPlayNewGame");
        progressTipsText.text = null;
    }

    public void OnClickPlayGameButton()
    {
        OpenGamePage();
    }

    /// <summary>
    /// Unlocks at once, before any game page opens. The delegate runs before OnClose clears
    /// skinItem, so it can still read the download lock info.
    /// </summary>
    private void OpenGamePage()
    {
        UnlockItem();
        OnClose(delegate
        {
            var lockInfo = skinItem.GetSkinLockInfoObject<DownloadGameLockInfo>();

            if (AppInstallStatus.IsAndroidAppInstalled(lockInfo.apkBundleId))
            {
                AndroidMarketHelper.OpenPackage(lockInfo.apkBundleId);
            }
            else
            {
                Application.OpenURL(lockInfo.tapUrl);
            }
        });
    }

    private void RefreshVideoAdType()
    {
        ShowMark(MarkNames.AdMark);
        var button = ShowButton(ButtonNames.PlayVideoButton);
        // The label shows whether a reward video is loaded at the moment Refresh runs; nothing
        // here updates it later.
        string term = AdManager.Instance.GetInsertTypeAdHub().IsRewardVideoLoaded ? "PlayVideoAd" : "VideoAdLoading";
        button.GetComponentInChildren<Text>().SetLocalizedTerm(term);
        tipsText.SetLocalizedTerm("SkinUnlockTips_PlayVideoAd");

        progressTipsText.text = null;
    }

    private void RefreshAgeOfPlayerDays()
    {
        int required = int.Parse(skinItem.SkinLockInfo);
        ShowMark(MarkNames.LockMark);
        int days = (int)(DateTime.Now.Date - GameInfo.FirstLaunchDateTime.Date).TotalDays;
        if (days >= required)
        {
            var button = ShowButton(ButtonNames.UnlockButton);
            button.interactable = true;
            button.GetComponentInChildren<Text>().SetLocalizedTerm("Unlock");
            progressTipsText.text = I2LocalizationStringExtension.GetLocalizedString("TaskFinished");
            tipsText.SetLocalizedTerm("SkinUnlockTips_CanGetReward");
        }
        else
        {
            ShowButton(ButtonNames.OKButton);
            progressTipsText.text = null;
            // With required=7, days=6 shows "tomorrow", and days=5 shows "2 days later".
            if (required - days == 1)
            {
                tipsText.SetLocalizedTerm("SkinUnlockTips_TomorrowCanGetReward");
            }
            else
            {
                tipsText.SetLocalizedTerm("SkinUnlockTips_XDayLaterCanGetReward", "NUM0", required - days);
            }
        }
    }

    /// <summary>
    /// Count-task pattern: parse the target, show the lock mark, and offer Unlock once the stat
    /// reaches the target; otherwise show OK and current/target text, for example 12/20 rounds.
    /// </summary>
    private void RefreshTotalRounds()
    {
        int required = int.Parse(skinItem.SkinLockInfo);
        ShowMark(MarkNames.LockMark);
        if (PlayerWarehouse.TotalGamePlayRounds >= required)
        {
            var button = ShowButton(ButtonNames.UnlockButton);
            button.interactable = true;
            button.GetComponentInChildren<Text>().SetLocalizedTerm("Unlock");
            progressTipsText.text = I2LocalizationStringExtension.GetLocalizedString("TaskFinished");
        }
        else
        {
            ShowButton(ButtonNames.OKButton);
            progressTipsText.text = string.Format("{0}/{1}", PlayerWarehouse.TotalGamePlayRounds, required);
        }
        tipsText.SetLocalizedTerm("SkinUnlockTips_PlayTotalRoundsX", "NUM0", required);
    }

    /// <summary>
    /// Same pattern, using total launched days.
    /// </summary>
    private void RefreshAppLaunchedDays()
    {
        int required = int.Parse(skinItem.SkinLockInfo);
        ShowMark(MarkNames.LockMark);
        if (GameInfo.TotalLaunchedDays >= required)
        {
            var button = ShowButton(ButtonNames.UnlockButton);
            button.interactable = true;
            button.GetComponentInChildren<Text>().SetLocalizedTerm("Unlock");
            progressTipsText.text = I2LocalizationStringExtension.GetLocalizedString("TaskFinished");
        }
        else
        {
            ShowButton(ButtonNames.OKButton);
            progressTipsText.text = string.Format("{0}/{1}", GameInfo.TotalLaunchedDays, required);
        }
        tipsText.SetLocalizedTerm("SkinUnlockTips_TotalLaunchedDaysX", "NUM0", required);
    }

    /// <summary>
    /// Same pattern, using continuous launched days.
    /// </summary>
    private void RefreshAppContinuousLaunchDays()
    {
        int required = int.Parse(skinItem.SkinLockInfo);
        ShowMark(MarkNames.LockMark);
        if (GameInfo.ContinuousLaunchedDays >= required)
        {
            var button = ShowButton(ButtonNames.UnlockButton);
            button.interactable = true;
            button.GetComponentInChildren<Text>().SetLocalizedTerm("Unlock");
            progressTipsText.text = I2LocalizationStringExtension.GetLocalizedString("TaskFinished");
        }
        else
        {
            ShowButton(ButtonNames.OKButton);
            progressTipsText.text = string.Format("{0}/{1}", GameInfo.ContinuousLaunchedDays, required);
        }
        tipsText.SetLocalizedTerm("SkinUnlockTips_ContinuousLaunchedDaysX", "NUM0", required);
    }

    /// <summary>
    /// Same pattern, using total score.
    /// </summary>
    private void RefreshTotalScoreType()
    {
        int required = int.Parse(skinItem.SkinLockInfo);
        ShowMark(MarkNames.LockMark);
        if (PlayerWarehouse.PlayerTotalScore >= required)
        {
            var button = ShowButton(ButtonNames.UnlockButton);
            button.interactable = true;
            button.GetComponentInChildren<Text>().SetLocalizedTerm("Unlock");
            progressTipsText.text = I2LocalizationStringExtension.GetLocalizedString("TaskFinished");
        }
        else
        {
            ShowButton(ButtonNames.OKButton);
            progressTipsText.text = string.Format("{0}/{1}", PlayerWarehouse.PlayerTotalScore, required);
        }
        tipsText.SetLocalizedTerm("SkinUnlockTips_GetTotalScoreX", "NUM0", required);
    }

    /// <summary>
    /// Same pattern, using the best round score.
    /// </summary>
    private void RefreshRoundTopScoreType()
    {
        int required = int.Parse(skinItem.SkinLockInfo);
        ShowMark(MarkNames.LockMark);
        if (PlayerWarehouse.BestScoreRecord >= required)
        {
            var button = ShowButton(ButtonNames.UnlockButton);
            button.interactable = true;
            button.GetComponentInChildren<Text>().SetLocalizedTerm("Unlock");
            progressTipsText.text = I2LocalizationStringExtension.GetLocalizedString("TaskFinished");
        }
        else
        {
            ShowButton(ButtonNames.OKButton);
            progressTipsText.text = string.Format("{0}/{1}", PlayerWarehouse.BestScoreRecord, required);
        }
        tipsText.SetLocalizedTerm("SkinUnlockTips_GetRoundTopScoreX", "NUM0", required);
    }

    /// <summary>
    /// The button stays visible but is disabled below the price; with 80 money and a price of 100
    /// it reads 80/100. OnPurchase checks the funds again.
    /// </summary>
    private void RefreshMoneyType()
    {
        int price = int.Parse(skinItem.SkinLockInfo);
        ShowMark(MarkNames.MoneyMark);
        var button = ShowButton(ButtonNames.PurchaseButton);
        button.interactable = PlayerWarehouse.PlayerMoney >= price;
        progressTipsText.text = string.Format("{0}/{1}", PlayerWarehouse.PlayerMoney, price);
        button.GetComponentInChildren<Text>().text = price.ToString();
        tipsText.SetLocalizedTerm("SkinUnlockTips_MoneyXBuy", "NUM0", price);
    }

    /// <summary>
    /// Only the mark whose name equals the argument stays active; an unknown name hides every mark.
    /// </summary>
    private void ShowMark(string mark)
    {
        foreach (var m in lockMarks)
        {
            m.gameObject.SetActive(m.name == mark);
        }
    }

    /// <summary>
    /// Activates only the object with the matching name and returns its Button, or null when no
    /// name matches; with duplicate names, the last match is returned.
    /// </summary>
    private Button ShowButton(string button)
    {
        Button bt = null;
        foreach (var b in unlockButtons)
        {
            if (b.name == button)
            {
                b.SetActive(true);
                bt = b.GetComponent<Button>();
            }
            else
            {
                b.SetActive(false);
            }
        }
        return bt;
    }

    /// <summary>
    /// Subscribes before sharing; OnClose also unsubscribes, so a share that finishes after the
    /// alert closes unlocks nothing.
    /// </summary>
    public void OnClickShare()
    {
        RateShareHelper.onShareCompleted += OnShareCompleted;
        RateShareHelper.ShareTexture(RateShareHelper.GetDefaultShareTexture(), GameAppConfig.GetShareScoreText(PlayerWarehouse.BestScoreRecord));
    }

    public void OnClickUnlock()
    {
        UnlockItem();
        OnClose();
    }

    /// <summary>
    /// Subscribes before playing so the reward event is not missed, and removes the handler again
    /// when PlayRewardAdVideo returns false.
    /// </summary>
    public void OnPlayVideoAd()
    {
        var adHub = AdManager.Instance.GetInsertTypeAdHub();
        adHub.onVideoAdRewarded += OnVideoAdRewarded;
        if (!adHub.PlayRewardAdVideo())
        {
            adHub.onVideoAdRewarded -= OnVideoAdRewarded;
        }
    }

    private void OnVideoAdRewarded(InsertTypeAdHub sender, object adSender)
    {
        sender.onVideoAdRewarded -= OnVideoAdRewarded;
        UnlockItem();
        OnClose();
    }

    /// <summary>
    /// Deducts the price before unlocking; with too little money nothing happens and the alert
    /// stays open.
    /// </summary>
    public void OnPurchase()
    {
        int money = int.Parse(skinItem.SkinLockInfo);
        if (PlayerWarehouse.PlayerMoney >= money)
        {
            PlayerWarehouse.PlayerMoney -= money;
            UnlockItem();
            OnClose();
        }
    }

    /// <summary>
    /// Every unlock path calls this before closing: it selects the item, records its name in
    /// PlayerWarehouse, lets the item update itself and plays unlockEffect.
    /// </summary>
    private void UnlockItem()
    {
        skinItem.GetComponent<SkinItem>().Selected = true;
        PlayerWarehouse.UnlockItemSkin(skinItem.SkinName);
        skinItem.Unlock();

        //play effect
        AudioManager.PlayEffect(unlockEffect, 1f);
    }

    public void OnClose()
    {
        OnClose(null);
    }

    /// <summary>
    /// All cleanup waits for the slide-out. The completion runs first, while skinItem is still set.
    /// </summary>
    public void OnClose(System.Action completion)
    {
        panel.DOLocalMove(Vector3.down * 600, 0.2f).onComplete = (() =>
        {
            if (completion != null) completion();

            RateShareHelper.onShareCompleted -= OnShareCompleted;
            AdManager.Instance.GetInsertTypeAdHub().onVideoAdRewarded -= OnVideoAdRewarded;

            skinItem = null;
            Destroy(skin);
            skin = null;
            gameObject.SetActive(false);
        });
    }
}

/// <summary>
/// Values must equal object names in unlockButtons; PlayVideoButton maps to PlayVideoAdButton.
/// </summary>
public static class ButtonNames
{
    public const string UnlockButton = "UnlockButton";
    public const string PurchaseButton = "PurchaseButton";
    public const string PlayVideoButton = "PlayVideoAdButton";
    public const string PlayGameButton = "PlayGameButton";
    public const string ShareButton = "ShareButton";
    public const string OKButton = "OKButton";
}

/// <summary>
/// Values must equal object names in lockMarks; share marks are named at runtime instead.
/// </summary>
public static class MarkNames
{
    public const string LockMark = "LockMark";
    public const string MoneyMark = "MoneyMark";
    public const string AdMark = "AdMark";
    public const string GameMark = "GameMark";
}
