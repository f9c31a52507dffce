/*
 * When this skin tile is selected, its prefab goes to MainGameController.PreparePlayer;
 * unselecting does nothing.
 */
using UnityEngine;

public class BallSkinItem : GameSkinItemBase {
	void OnSkinItemSelected(SkinItem item) {
        MainGameController.Instance.PreparePlayer(SkinPrefab);
    }

    void OnSkinItemUnselected(SkinItem item) {
        
    }
}
