/*
 * Checks the state right after launch: one launch counted, the main menu shown without packages,
 * zero money, and full screen.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartCountsTheLaunchAndShowsTheMainMenu()
    {
        // Both counters must be exactly one, so any extra launch before this point fails the test.
        Assert.Equal(1, GSApp.TotalLaunches);
        Assert.Equal(1, GSApp.LaunchCount);
        Assert.True(Shown("UI/menu"));
        Assert.False(Shown("UI/packages"));
        Assert.Equal("0", Label("UI/menu/moneys"));
        Assert.True(Screen.fullScreen);
    }
}
