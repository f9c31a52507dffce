using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LaunchTests : GameTest {
    [Fact]
    public void LaunchReachesTheHomeScreenAndCountsLaunches() {
        Launch();
        Assert.Equal("MainGame", SceneManager.GetActiveScene().name);
        Assert.True(IsShown("Canvas/HomePanel/StartButton"));
        Assert.Equal(1, GameInfo.LaunchTimes);
        AssertNoException();
        Restart();
        Assert.Equal(2, GameInfo.LaunchTimes);
    }
}
