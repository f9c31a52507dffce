using UnityEngine;

public partial class MainGameController : SnakeGameController
{
    [SerializeField]
    private SkinPanel skinPanel;
    [SerializeField]
    private UnlockAlert unlockAlert;

    void OnEnable()
    {
        skinPanel.onLockedSkinItemClick += SkinPanel_onLockedSkinItemClick;
    }

    void OnDisable()
    {
        skinPanel.onLockedSkinItemClick -= SkinPanel_onLockedSkinItemClick;
    }

    /// <summary>
    /// The home screen's skins button opens the skin panel through this.
    /// </summary>
    public void OnClickSkins()
    {
        skinPanel.ShowPanel();
    }

    private void SkinPanel_onLockedSkinItemClick(SkinPanel sender, GameSkinItemBase skinItem)
    {
        unlockAlert.ShowAlert(skinItem);
    }
}
