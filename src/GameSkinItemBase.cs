/*
 * Backs a skin-choice tile with a prefab that is loaded lazily and a lock state whose details come
 * from a JSON lockInfo string. Refresh rewrites a DownloadGame state that has no tapUrl to
 * VideoAd. It then broadcasts OnRefresh to this object and its children, so this component,
 * LockLabelShareToSns and SkinItemPreview all update from the same state. Clicks relayed by
 * SkinItem select the tile when it is unlocked and raise onLockedSkinItemClick otherwise. When a
 * locked tile's task is finished, Update pulses the border color.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Filled from the lockInfo JSON when the state is DownloadGame; Refresh reads only tapUrl.
/// </summary>
public class DownloadGameLockInfo {
    public string appId;
    public string bundleId;
    public string urlScheme;
    public string apkBundleId;
    public string gpUrl;
    public string tapUrl;
}

public class GameSkinItemBase : MonoBehaviour {
	[SerializeField]
	private string skinPrefabResPath;
    
	private GameObject skinPrefab;

    [SerializeField]
    private Color borderNormalColor;
    [SerializeField]
    private Color borderFlashingColor;

    public delegate void OnLockedSkinItemClick(GameSkinItemBase skinItem);

    public event OnLockedSkinItemClick onLockedSkinItemClick;

    public delegate void OnSkinItemUnlocked(GameSkinItemBase skinItem);

    public event OnSkinItemUnlocked onSkinItemUnlocked;
    public string SkinName {
        get {
            return SkinPrefab == null ? null : SkinPrefab.name;
        }
    }

    public GameObject SkinPrefab {
        get {
            // The prefab is loaded on first access. If the path loads nothing, the field stays
            // null, so every later access calls Resources.Load again.
            if (skinPrefab == null && skinPrefabResPath != null) {
                skinPrefab = Resources.Load<GameObject>(skinPrefabResPath);
            }
            return skinPrefab;
        }
    }

    [SerializeField]
    protected LockState lockState = LockState.Unlocked;

    [SerializeField]
    protected string lockInfo;

    public enum LockState {
        Unlocked = 0,
        RoundTopScore = 1,
        VideoAd = 2,
        Money = 3,
        TotalScore = 4,
        DownloadGame = 5,
        TotalRounds = 6,
        AppLaunchedDays = 7,
        AppContinuousLaunchDays = 8,
        AgeOfPlayerDays = 9,
        ShareToSns = 10,
        UnlockSkinItems = 11,
    }

    public LockState SkinLockState {
        get { return lockState; }
        // Setting the state always calls Refresh, so labels and previews follow the new state at
        // once.
        set {
            lockState = value;
            Refresh();
        }
    }

    public string SkinLockInfo {
        get { return lockInfo; }
    }

    public T GetSkinLockInfoObject<T>() {
        return BTJsonUtil.DeserializeAs<T>(lockInfo);
    }

    public void Refresh() {
        if (lockState == LockState.DownloadGame) {
            var info = GetSkinLockInfoObject<DownloadGameLockInfo>();
            // For example, with lockInfo {"tapUrl":""} a DownloadGame tile becomes VideoAd before
            // the labels are chosen.
            lockState = string.IsNullOrEmpty(info.tapUrl) ? LockState.VideoAd : lockState;
        }
        BroadcastMessage("OnRefresh", this, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// isFlashingBorder means the border should pulse; flashingBorder means a tween is running, so
    /// FlashingBorder starts at most one tween at a time.
    /// </summary>
    bool isFlashingBorder = false;
    bool flashingBorder = false;

    void OnRefresh(GameSkinItemBase skinItem) {
        GameObject activeLockLabel = null;
        for (int i = 0; i < transform.childCount; i++) {
            var child = transform.GetChild(i).gameObject;
            if (child.name.StartsWith("LockLabel")) {
                // A child named LockLabelVideoAd matches VideoAd. LockLabelLocked matches no enum
                // name, so this loop always hides it and only the fallback below shows it.
                if (child.name.Replace("LockLabel", string.Empty) == lockState.ToString()) {
                    child.SetActive(true);
                    activeLockLabel = child;
                } else {
                    child.SetActive(false);
                }
            }
        }
        isFlashingBorder = false;
        GetComponent<Image>().color = borderNormalColor;
        // A locked state with no label of its own needs a child named LockLabelLocked.
        if (lockState != LockState.Unlocked && activeLockLabel == null) {
            activeLockLabel = transform.Find("LockLabelLocked").gameObject;
            activeLockLabel.SetActive(true);
            if (SkinValueTaskFinishedChecker.IsSkinItemValueTaskFinished(this)) {
                isFlashingBorder = true;
                // Cleared so that the next Update starts the first pulse.
                flashingBorder = false;
            }
        }
    }

    void Update() {
        FlashingBorder();
    }

    void FlashingBorder() {
        if (isFlashingBorder && !flashingBorder) {
            flashingBorder = true;
            var image = GetComponent<Image>();
            // The tween heads toward whichever color the image is not showing now. Its completion
            // clears the flag, so the next frame tweens back, alternating every 0.5 s.
            image.DOColor(image.color == borderNormalColor ? borderFlashingColor : borderNormalColor, 0.5f).onComplete =
                () => {
                    flashingBorder = false;
                };
        }
    }

    public SkinItemPreview GetSkinItemPreview() {
        return GetComponentInChildren<SkinItemPreview>(false);
    }
    /// <summary>
    /// Call by <see cref="SkinItem"/>
    /// </summary>
    protected void OnClickSkinItem(SkinItem item) {
        if (lockState == LockState.Unlocked) {
            item.Selected = true;
        } else {
            var skinPreview = GetSkinItemPreview();
            // Only a warning: the locked-click event below is still raised.
            if (skinPreview == null) Debug.LogWarning("Need to add component SkinItemPreview to the preview object");
            if (onLockedSkinItemClick != null) onLockedSkinItemClick(this);
        }
    }

    public void Unlock() {
        // The state goes through the property so Refresh runs before the unlock listeners hear of
        // it.
        SkinLockState = LockState.Unlocked;
        if (onSkinItemUnlocked != null) onSkinItemUnlocked(this);
    }
}
