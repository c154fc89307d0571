/*
 * Drives the main menu and its side panels through Do and checks the labels, the visible objects,
 * GSApp flags and the screen text, which includes the OpenURL lines and checkbox states. The tests
 * cover the exit dialog, Play, coin label formatting, one-time social and link rewards, options
 * (clearing data, audio settings kept across a relaunch, logout), the rate dialog, the social
 * dialogs, the first control choice and the free shop. One options test quits and calls Launch, so
 * the saved settings must survive a restart.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void ExitDialogNoReturnsToTheMenuAndYesQuits()
    {
        // No closes the question and leaves QuitRequested false; only Yes sets it.
        Do("UI/menu ShowExitDialog");
        Assert.Equal("Do you really want to quit?", Label("UI/quest/text"));
        Do("UI/quest No");
        Assert.True(Shown("UI/menu"));
        Assert.False(Shown("UI/quest"));
        Assert.False(Host.QuitRequested);
        Do("UI/menu ShowExitDialog");
        Do("UI/quest Yes");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void PlayOpensTheLevelsOfTheLastPackage()
    {
        // Play opens the last package, whose first tile is titled "Xtreme 1".
        Do("UI/menu Play");
        Assert.True(Shown("UI/levels"));
        Assert.Equal("Xtreme", Label("UI/levels/title"));
        Assert.Equal("Xtreme 1", Label("UI/levels/grid/LevelD490/title"));
    }

    [Fact]
    public void CoinsLabelFollowsMoneyChanges()
    {
        // 250 shows in full and 1000 gets a thousands separator, but 1001 already shows as "1k".
        // The cutoff is therefore strictly above 1000, and the remainder below a thousand is
        // dropped.
        GSApp.Moneys = 250;
        Assert.Equal("250", Label("UI/menu/moneys"));
        GSApp.Moneys = 1000;
        Assert.Equal("1,000", Label("UI/menu/moneys"));
        GSApp.Moneys = 1001;
        Assert.Equal("1k", Label("UI/menu/moneys"));
    }

    [Fact]
    public void SocialTasksSetTheirFlagsPayTheirRewardOnceAndTheMarkersGo()
    {
        Assert.True(Shown("UI/menu/facebookMoney"));
        // Each social task adds 100 coins, giving 100, 200, 300 and then 400 after the game
        // network login. Like also opens the page link, which is read from the screen text.
        Do("UI/menu FacebookLogin");
        Assert.Equal("100", Label("UI/menu/moneys"));
        Do("UI/menu Like");
        Assert.Contains("OpenURL https://www.facebook.com/biketrialgame", screen);
        Assert.Equal("200", Label("UI/menu/moneys"));
        Do("UI/menu Invite");
        Assert.Equal("300", Label("UI/menu/moneys"));
        Assert.True(GSApp.HasEverLoggedInFb && GSApp.HasEverLiked && GSApp.HasEverInvitedFriend);
        // The reward markers are only expected to be gone after half a second of simulated time,
        // not at once.
        Do("wait 0.5");
        Assert.False(Shown("UI/menu/facebookMoney"));
        Assert.False(Shown("UI/menu/facebookLikeMoney"));
        Assert.False(Shown("UI/menu/facebookInviteMoney"));
        Assert.True(Shown("UI/menu/gameNetworkMoney"));
        Do("UI/menu GameNetworkLogin");
        Assert.Equal("400", Label("UI/menu/moneys"));
        // Running all four tasks again leaves the total at 400, so each reward is paid once.
        foreach (string task in new[] { "FacebookLogin", "Like", "Invite", "GameNetworkLogin" })
        {
            Do("UI/menu " + task);
        }
        Assert.Equal("400", Label("UI/menu/moneys"));
    }

    [Fact]
    public void GameNetworkLoginSwapsTheSignInButton()
    {
        Assert.True(Shown("UI/menu/playServicesSignIn"));
        Assert.False(Shown("UI/menu/playServices"));
        Do("UI/menu GameNetworkLogin");
        Assert.False(Shown("UI/menu/playServicesSignIn"));
        Assert.True(Shown("UI/menu/playServices"));
        Assert.True(GSApp.HasEverLoggedInGameNetwork);
    }

    /// <summary>
    /// Each menu button hides the menu and shows its own panel.
    /// </summary>
    [Theory]
    [InlineData("GMGOpen", "getMoreGame")]
    [InlineData("ShowNotifications", "notifications")]
    [InlineData("Upgrade", "customize")]
    public void MenuButtonsOpenTheirPanels(string button, string panel)
    {
        Do("UI/menu " + button);
        Assert.True(Shown("UI/" + panel));
        Assert.False(Shown("UI/menu"));
    }

    [Fact]
    public void MoreGamesLinkOpensEveryTimeButPaysOnce()
    {
        Do("UI/menu GMGOpen");
        Assert.True(Shown("UI/getMoreGame/grid/0/plusCoins"));
        // Two clicks open the link both times, but the balance stays at 100 and the coin marker
        // stays hidden after the first click.
        for (int i = 0; i < 2; i++)
        {
            Do("UI/getMoreGame/grid/0 OnClick");
            Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.hillracer", screen);
            Assert.Equal(100, GSApp.Moneys);
            Assert.False(Shown("UI/getMoreGame/grid/0/plusCoins"));
        }
    }

    [Fact]
    public void OptionsClearAllDataKeepsOnlyPurchases()
    {
        // The setup marks a level as passed, unlocks one level, buys a package through its
        // PlayerPrefs key and sets two one-time flags, so that each kind of data can be checked
        // after clearing.
        GSApp.UserProfile.Levels = new System.Collections.Generic.List<UserProfile.LevelScore>
        {
            new UserProfile.LevelScore { scene = "Norway000", IsPassed = true }
        };
        PlayerPrefs.SetInt("LevelUnlocked_Factory_010", 1);
        PlayerPrefs.SetInt("Bought_tx3package5", 1);
        GSApp.HasDefaultControlChoised = true;
        GSApp.HasEverTutorialShow = true;
        Do("show options");
        Do("UI/options ClearAllData");
        Do("UI/quest Yes");
        Assert.Equal("All progress has been cleared.", Label("UI/message/text"));
        ProductInfo info = ProductInfo.Instance;
        // After clearing, Norway005 can no longer be played once Norway000 is not passed, and the
        // bought level is locked again. The purchase key set above is expected to keep packages[1]
        // bought.
        Assert.False(info.GetLevel("Norway000").IsPassed);
        Assert.False(info.GetLevel("Norway005").CanPlay);
        Assert.False(info.GetLevel("Factory_010").CanPlay);
        Assert.True(info.packages[1].IsBought);
        Assert.False(GSApp.HasDefaultControlChoised || GSApp.HasEverTutorialShow);
        Do("UI/message Ok");
        Assert.True(Shown("UI/options"));
    }

    [Fact]
    public void OptionsCheckboxesKeepMusicOffAfterARestartWhileEffectsPlay()
    {
        Do("show options");
        Assert.Contains("music: checked", screen);
        Assert.Contains("effects: checked", screen);
        Assert.Contains("accel: checked", screen);
        // Only music is turned off. The test then quits and calls Launch, so the unchecked state
        // must come from saved settings.
        Do("UI/options/music OnClick");
        Do("show menu");
        Do("quit");
        Launch();
        Do("show options");
        Assert.Contains("music: unchecked", screen);
        Assert.Contains("effects: checked", screen);
        Do("show packages");
        Do("UI/packages/grid/0 OnClick");
        Do("UI/levels/grid/Norway000 OnClick");
        Do("wait 0.5");
        // The collision should start an effect sound, shown by the "One shot audio" object, while
        // the music source stays silent.
        Do("Bike OnCollisionEnter");
        Assert.False(GameObject.Find("Music").GetComponent<AudioSource>().isPlaying);
        Assert.NotNull(GameObject.Find("One shot audio"));
    }

    [Fact]
    public void OptionsFacebookLogoutLogsOutAndHidesItsButton()
    {
        Do("UI/menu FacebookLogin");
        Do("show options");
        Assert.True(Shown("UI/options/facebookLogout"));
        Do("UI/options FacebookLogout");
        Assert.False(Social.IsLoggedIn);
        Assert.False(Shown("UI/options/facebookLogout"));
    }

    [Fact]
    public void RateNowOpensTheStoreAndAskMeLaterResetsLaunches()
    {
        Do("show rate");
        // RateNow opens the store link, marks the game as rated and returns to the menu.
        // AskMeLater resets LaunchCount to 0.
        Do("UI/rate RateNow");
        Assert.Contains("OpenURL market://details?id=com.example.biketrial", screen);
        Assert.True(GSApp.HasEverRated);
        Assert.True(Shown("UI/menu"));
        Do("show rate");
        Do("UI/rate AskMeLater");
        Assert.Equal(0, GSApp.LaunchCount);
        Assert.True(Shown("UI/menu"));
    }

    [Fact]
    public void FacebookConnectionCountsShowsAndConnectLogsIn()
    {
        Do("show facebookConnection");
        // Showing this panel once is expected to leave FacebookInviteCount at 1.
        Assert.Equal(1, GSApp.FacebookInviteCount);
        Do("UI/facebookConnection Connect");
        Assert.True(Social.IsLoggedIn);
        Assert.True(Shown("UI/menu"));
    }

    [Fact]
    public void AppInviteConnectMarksItSentAndOpensTheAppPage()
    {
        Do("show facebookAppInvite");
        Do("UI/facebookAppInvite Connect");
        Assert.True(GSApp.FBAppInviteWasSent);
        Assert.Contains("OpenURL http://facebook.com/appcenter/", screen);
        Assert.True(Shown("UI/menu"));
    }

    [Fact]
    public void NoVideoOkReturnsToTheMenu()
    {
        Do("show noVideo");
        Do("UI/noVideo OK");
        Assert.True(Shown("UI/menu"));
        Assert.False(Shown("UI/noVideo"));
    }

    [Fact]
    public void ChoosingButtonsTurnsAccelerometerOffAndStartsTheFirstLevel()
    {
        Do("show defaultControlChoice");
        // The wait lets the first level load. The buttons choice turns the accelerometer option
        // off and marks the control choice as made.
        Do("UI/defaultControlChoice ChoiceButtons");
        Do("wait 1");
        Assert.False(UserPrefs.Get(UserPrefs.Options.Accelerometer));
        Assert.True(GSApp.HasDefaultControlChoised);
        Assert.Equal("Norway000", Application.loadedLevelName);
        Assert.True(Shown("UI/game"));
    }

    [Fact]
    public void FreeShopListsTheTasksLeftAndTheLinksNotClicked()
    {
        Do("show freeShop");
        // At first only the connect task shows and the grid holds two link tiles. After login the
        // like and invite tasks appear.
        Assert.True(Shown("UI/freeShop/facebookConnect"));
        Assert.False(Shown("UI/freeShop/facebookLike"));
        Assert.Equal(2, Program.Find("UI/freeShop/grid").transform.childCount);
        Do("UI/freeShop FacebookLogin");
        Assert.False(Shown("UI/freeShop/facebookConnect"));
        Assert.True(Shown("UI/freeShop/facebookLike") && Shown("UI/freeShop/facebookInviteFriend"));
        // With the subscribed flag set, the YouTube task hides. Clicking link tile 0 removes it
        // and leaves one tile, which moves to index 0.
        GSApp.HasEverSubscribedYoutube = true;
        Do("UI/freeShop/grid/0 OnClick");
        Assert.False(Shown("UI/freeShop/subscribeYoutube"));
        Assert.Equal(1, Program.Find("UI/freeShop/grid").transform.childCount);
        Assert.Equal("Moto Stunts", Label("UI/freeShop/grid/0/title"));
    }
}
