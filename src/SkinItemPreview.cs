/*
 * On each skin refresh, shows this object for Both, or only when the item's lock state matches the
 * OnlyLocked or OnlyUnlocked mode.
 */
using UnityEngine;

public class SkinItemPreview : MonoBehaviour
{
    public AppearType appearType = AppearType.Both;

    public enum AppearType
    {
        OnlyLocked,
        OnlyUnlocked,
        Both,
    }

    void OnRefresh(GameSkinItemBase skinItem)
    {
        if (appearType == AppearType.Both)
        {
            gameObject.SetActive(true);
        }
        else if (skinItem.SkinLockState == GameSkinItemBase.LockState.Unlocked)
        {
            // Once hidden, this object is skipped by GetSkinItemPreview's active-only child
            // search.
            gameObject.SetActive(appearType == AppearType.OnlyUnlocked);
        }
        else
        {
            gameObject.SetActive(appearType == AppearType.OnlyLocked);
        }
    }
}
