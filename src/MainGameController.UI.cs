using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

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
    /// The home screen's skins button opens the skin panel through this. A player or stage chosen
    /// there is made by reloading the scene when the panel closes.
    /// </summary>
    public void OnClickSkins()
    {
        string playerName = CachedPlayerName;
        string stageName = CachedStageName;
        skinPanel.ShowPanel(() =>
        {
            if (playerName != CachedPlayerName || stageName != CachedStageName)
            {
                SceneManager.LoadScene(gameObject.scene.name);
            }
        });
    }

    private void SkinPanel_onLockedSkinItemClick(SkinPanel sender, GameSkinItemBase skinItem)
    {
        unlockAlert.ShowAlert(skinItem);
    }
}
