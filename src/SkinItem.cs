/*
 * Skin tile item that keeps a child named Checked in step with its selection. It forwards clicks
 * and selection changes by SendMessage to components on the same object.
 */
using SimpleSQL;
using UnityEngine;

public class SkinItem : CollectionItem<SkinItem> {

	void Awake() {
        SetCheckedMark(Selected);
    }

    void SetCheckedMark(bool active) {
        transform.Find("Checked").gameObject.SetActive(active);
    }

    protected override void OnItemClicked() {
        SendMessage("OnClickSkinItem", this);
    }

    protected override void OnSelected() {
        SetCheckedMark(Selected);
        SendMessage("OnSkinItemSelected", this);
    }

    protected override void OnUnselected() {
        SetCheckedMark(Selected);
        SendMessage("OnSkinItemUnselected", this);
    }

    /// <summary>
    /// These empty receivers keep SendMessage, which requires a receiver by default, from reporting
    /// an error when no other component handles the message.
    /// </summary>
    void OnClickSkinItem(SkinItem item) {

    }

    void OnSkinItemSelected(SkinItem item) {

    }

    void OnSkinItemUnselected(SkinItem item) {

    }
}
