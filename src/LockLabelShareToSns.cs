/*
 * On each refresh, shows only the child icon named by the skin's lock info, or the first child
 * when that info is empty, and remembers its index.
 */
using UnityEngine;

public class LockLabelShareToSns : MonoBehaviour {

    private int shareIconIndex = 0;

    public string ShareIconName {
        get {
            // If the lock info names no child, the index stays 0, so this reports the first
            // child's name even though every child is hidden.
            return transform.GetChild(shareIconIndex).gameObject.name;
        }
    }

    void OnRefresh(GameSkinItemBase skinItem) {
        shareIconIndex = 0;
        for (int i = 0; i < transform.childCount; i++) {
            if (string.IsNullOrEmpty(skinItem.SkinLockInfo)) {
                transform.GetChild(i).gameObject.SetActive(i == shareIconIndex);
            }
            else {
                if (transform.GetChild(i).gameObject.name == skinItem.SkinLockInfo) {
                    shareIconIndex = i;
                    transform.GetChild(i).gameObject.SetActive(true);
                }
                else {
                    transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
    }
}
