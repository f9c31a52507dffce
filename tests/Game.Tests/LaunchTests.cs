/*
 * Starts at AppEntry and checks the loading slider, arrival at the MainGame home screen, the
 * first-launch counters, the manager objects that outlive the entry scene, and the social login.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LaunchTests : GameTest {
    [Fact]
    public void LaunchReachesTheHomeScreenAndCountsLaunches() {
        SceneManager.LoadScene("AppEntry");
        Engine.Run(0.1f);
        Assert.Equal("AppEntry", SceneManager.GetActiveScene().name);
        // After 0.1 s the loading slider is partway, strictly between its ends.
        Assert.InRange(Find("AppEntry/Slider").GetComponent<Slider>().value, 0.01f, 0.99f);
        Engine.Run(3);
        Assert.Equal("MainGame", SceneManager.GetActiveScene().name);
        Assert.True(IsShown("Canvas/HomePanel/StartButton"));
        Assert.Equal(1, GameInfo.LaunchTimes);
        Assert.Equal(1, GameInfo.TotalLaunchedDays);
        Assert.Equal(1, GameInfo.ContinuousLaunchedDays);
        // The delegate's managers and the preloaded prefabs outlive the entry scene.
        foreach (string manager in new[] { "Game", "AudioManager", "PlayerAssetsCenter", "SocialPlatformCenter", "RateShareHelper" }) {
            // These root objects are found active after the scene switch, so they were carried
            // over from AppEntry.
            Assert.True(IsShown(manager), manager);
        }
        Assert.True(AdManager.Instance != null);
        Assert.True(DreamloSocialPlatform.Instance != null);
        // The preloaded Dreamlo platform is installed as Social.Active.
        Assert.Same(DreamloSocialPlatform.Instance, Social.Active);
        Assert.True(Logged("Social Login Success"));
        AssertNoException();
    }
}
