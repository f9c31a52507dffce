/*
 * Runs a skin selection panel with a balls tab and a stages tab. ShowPanel stores an optional
 * close callback and opens the balls tab. Each tab switch toggles the two content roots, restyles
 * the nav buttons and calls UpdateProgress, which wires item events, syncs lock states with
 * PlayerWarehouse, selects the item matching the cached name and refreshes the unlocked-per-total
 * title. ClosePanel hides everything and fires the stored callback once.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SkinPanel : MonoBehaviour
{
    public enum EnumSkinItemType
    {
        Player,
        Stage
    }

    /// <summary>
    /// Raised with this panel and the clicked item; UpdateProgress is what connects the items to
    /// it.
    /// </summary>
    public delegate void OnLockedSkinItemClick(SkinPanel sender, GameSkinItemBase skinItem);

    public event OnLockedSkinItemClick onLockedSkinItemClick;

    public GameObject navBalls;

    public GameObject navStages;

    public GameObject ballsContent;

    public GameObject stagesContent;

    public GameObject skinItemsContent;

    public Color navButtonSelectedColor;

    public Color navButtonNormalColor;

    public Text skinText;

    private System.Action closedCallback;

    /// <summary>
    /// Number of items found under the active tab by the last UpdateProgress, which RefreshTitle
    /// shows as the total.
    /// </summary>
    private int totalSkins;

    private int unlockedBallSkins
    {
        get { return GetUnlockedSkinsCount(BallSkins); }
    }

    private int unlockedStageSkins
    {
        get { return GetUnlockedSkinsCount(StageSkins); }
    }

    /// <summary>
    /// Passing true includes inactive children, so this list and the unlocked counts cover items
    /// even while their root is hidden.
    /// </summary>
    public GameSkinItemBase[] BallSkins
    {
        get { return ballsContent.GetComponentsInChildren<GameSkinItemBase>(true); }
    }

    public GameSkinItemBase[] StageSkins
    {
        get { return stagesContent.GetComponentsInChildren<GameSkinItemBase>(true); }
    }

    void Awake()
    {
        stagesContent.gameObject.SetActive(true);
        ballsContent.gameObject.SetActive(true);
    }

    public void OnClickBalls()
    {
        SetNavButton(navBalls, true);
        SetNavButton(navStages, false);

        stagesContent.gameObject.SetActive(false);
        ballsContent.gameObject.SetActive(true);

        UpdateProgress(MainGameController.CachedPlayerName);
    }

    public GameSkinItemBase GetStageSkin(string name)
    {
        foreach (var skin in StageSkins)
        {
            if (name == skin.SkinName) return skin;
        }
        return null;
    }

    public GameSkinItemBase GetPlayerSkin(string name)
    {
        foreach (var skin in BallSkins)
        {
            if (name == skin.SkinName) return skin;
        }
        return null;
    }

    private int GetUnlockedSkinsCount(GameSkinItemBase[] skins)
    {
        int unlocked = 0;
        foreach (var skin in skins)
        {
            if (skin.SkinLockState == GameSkinItemBase.LockState.Unlocked)
                unlocked++;
        }
        return unlocked;
    }

    public void OnClickStages()
    {
        SetNavButton(navStages, true);
        SetNavButton(navBalls, false);

        stagesContent.gameObject.SetActive(true);
        ballsContent.gameObject.SetActive(false);

        UpdateProgress(MainGameController.CachedStageName);
    }

    /// <summary>
    /// Expects children named UnderLine and Text; only the selected button shows its underline, and
    /// both parts take its color.
    /// </summary>
    private void SetNavButton(GameObject navButton, bool active)
    {
        navButton.transform.Find("UnderLine").gameObject.SetActive(active);
        navButton.transform.Find("Text").GetComponent<Text>().color = active ? navButtonSelectedColor : navButtonNormalColor;
        navButton.transform.Find("UnderLine").GetComponent<Image>().color = active ? navButtonSelectedColor : navButtonNormalColor;
    }

    /// <summary>
    /// Replaces any earlier callback that never fired, and always opens on the balls tab.
    /// </summary>
    public void ShowPanel(System.Action closedCallback = null)
    {
        this.closedCallback = closedCallback;
        gameObject.SetActive(true);
        skinItemsContent.gameObject.SetActive(true);

        OnClickBalls();
    }

    /// <summary>
    /// Must run after the wanted content root is activated, because the container is picked by
    /// ballsContent.activeSelf.
    /// </summary>
    private void UpdateProgress(string selectedItemName)
    {
        GameObject container = ballsContent.activeSelf ? ballsContent : stagesContent;
        // With no includeInactive argument, only active items are wired and counted here.
        GameSkinItemBase[] skinItems = container.GetComponentsInChildren<GameSkinItemBase>();
        totalSkins = skinItems.Length;
        foreach (var item in skinItems)
        {
            // Removing before adding keeps each handler attached once, however often the tabs are
            // switched.
            item.onLockedSkinItemClick -= Item_OnLockedSkinItemClick;
            item.onSkinItemUnlocked -= Item_OnSkinItemUnlocked;
            item.onLockedSkinItemClick += Item_OnLockedSkinItemClick;
            item.onSkinItemUnlocked += Item_OnSkinItemUnlocked;

            // An item recorded in PlayerWarehouse is forced to Unlocked; any other item only
            // redraws itself.
            if (item.SkinLockState == GameSkinItemBase.LockState.Unlocked || PlayerWarehouse.IsSkinUnlocked(item.SkinName))
            {
                item.SkinLockState = GameSkinItemBase.LockState.Unlocked;
            }
            else
            {
                item.Refresh();
            }
            // Only the item whose SkinName equals the passed name is selected; all others are
            // deselected.
            item.GetComponent<SkinItem>().Selected = selectedItemName == item.SkinName;
        }

        RefreshTitle();
    }

    /// <summary>
    /// Logs the unlocked item and the visible tab's new unlocked count.
    /// </summary>
    void Item_OnSkinItemUnlocked(GameSkinItemBase skinItem)
    {
        AnalyticsHelper.LogEvent("UnlockSkin", "name", skinItem.name);
        RefreshTitle();
        if (ballsContent.activeSelf)
        {
            AnalyticsHelper.LogEvent("UnlockedBallsCount", "cnt", unlockedBallSkins);
        }
        else
        {
            AnalyticsHelper.LogEvent("UnlockedStagesCount", "cnt", unlockedStageSkins);
        }
    }

    private void RefreshTitle()
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        // UNLOCKED and TOTAL fill the SkinUnlockedPerTotal term, for example 3 of 12.
        dictionary["UNLOCKED"] = ballsContent.activeSelf ? unlockedBallSkins : unlockedStageSkins;
        dictionary["TOTAL"] = totalSkins;
        skinText.SetLocalizedTerm("SkinUnlockedPerTotal", dictionary);
    }

    void Item_OnLockedSkinItemClick(GameSkinItemBase skinItem)
    {
        if (onLockedSkinItemClick != null) onLockedSkinItemClick(this, skinItem);
    }

    /// <summary>
    /// Returns early when the panel is already hidden. The field is cleared before the call, so a
    /// callback that calls ShowPanel keeps its new callback.
    /// </summary>
    public void ClosePanel()
    {
        if (!gameObject.activeSelf) return;

        skinItemsContent.gameObject.SetActive(false);
        gameObject.SetActive(false);
        if (closedCallback != null)
        {
            var cb = closedCallback;
            closedCallback = null;
            cb();
        }
    }

    public void DestoryPanel()
    {
        Destroy(skinItemsContent.gameObject);
        Destroy(gameObject);
    }
}
