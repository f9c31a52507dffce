/*
 * Keeps a UI Text showing the player's money: it is set from PlayerWarehouse on enable, then
 * updated from PlayerAssetsCenter changes to PlayerMoney while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObserveMoneyCountText : MonoBehaviour {

    void RefreshMoneyText(int value) {
        GetComponent<Text>().text = value.ToString();
    }

	void OnEnable () {
        PlayerAssetsCenter.playerAssetChanged += PlayerAssetsChanged;
        RefreshMoneyText(PlayerWarehouse.PlayerMoney);
    }
	
	void OnDisable() {
        // Pairs with OnEnable so a disabled label is not left attached to the static event.
        PlayerAssetsCenter.playerAssetChanged -= PlayerAssetsChanged;
    }

    private void PlayerAssetsChanged(PlayerAssetsCenter sender, string itemName, int originValue, int newValue) {
        if (itemName == "PlayerMoney") {
            RefreshMoneyText(newValue);
        }
    }
}
