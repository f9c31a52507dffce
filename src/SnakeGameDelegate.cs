using UnityEngine;

/// <summary>
/// The game's delegate on the GameEntry prefab: starts the managers at launch, turns all audio on
/// at the first launch and activates the dreamlo leaderboards once the main scene runs.
/// </summary>
public class SnakeGameDelegate : BTGameDelegate
{
    protected override void OnGameWillLaunch()
    {
        AudioManager.Init();
        PlayerAssetsCenter.Init();
        SocialPlatformCenter.Init();
        RateShareHelper.Init();
    }

    /// <summary>
    /// Saved settings default to off, so only the first launch switches sound, music and
    /// vibration on; later launches keep the player's choice.
    /// </summary>
    protected override void OnFirstLaunch()
    {
        AudioManager.EnableAllAudioEffects();
    }

    /// <summary>
    /// The DreamloSocialPlatform prefab is preloaded by the entry scene.
    /// </summary>
    protected override void OnMainGameSceneStarted()
    {
        if (DreamloSocialPlatform.Instance == null)
        {
            Debug.LogWarning("DreamloSocialPlatform Not Loaded");
            return;
        }
        SocialPlatformCenter.Instance.ActivateDreamlo();
        SocialPlatformCenter.SignIn();
    }
}
