/*
 * Checks notifications, duels started from them, profile sync, the billboard ad cache, an image
 * panel read from a settings file, and a menu item that moves aside for ads. Some tests use
 * reflection on private static fields, either to edit the server data or to clear the billboard's
 * id cache so that a new billboard loads its ids again. The helpers create files under dataPath or
 * build objects under the menu, and then act on them through commands.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using Facebook;
using UnityEngine;
using Xunit;

public class ServicesTests : GameTest
{
    /// <summary>
    /// Flags for looking up the private static fields reached by reflection.
    /// </summary>
    private const BindingFlags StaticField = BindingFlags.Static | BindingFlags.NonPublic;
    /// <summary>
    /// Base64 image data that ShowBriviVo writes as the panel's image file.
    /// </summary>
    private const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC";

    [Fact]
    public void NotificationsListTheRequestsAndMarkThemRead()
    {
        Do("UI/menu ShowNotifications");
        Assert.Equal("Alex beat you in Norway 2!", Label("UI/notifications/Grid/0/Text"));
        Assert.Equal("Sam beat you in Norway 3!", Label("UI/notifications/Grid/1/Text"));
        // Opening the list marks every notification as read.
        Assert.All(NotificationController.Notifications, n => Assert.True(n.readed));
    }

    [Fact]
    public void RemovedRequestIsGoneWhenTheListOpensAgain()
    {
        Do("UI/menu ShowNotifications");
        Do("UI/notifications/Grid/0 Remove");
        Do("show notifications");
        Assert.DoesNotContain("Alex", screen);
        Assert.Equal("Sam beat you in Norway 3!", Label("UI/notifications/Grid/0/Text"));
        // After removing the first entry only one notification is left, the one with id 2.
        Assert.Equal(2, NotificationController.Notifications.Single().id);
    }

    [Fact]
    public void FightLoadsTheLevelWithTheOpponentsRide()
    {
        Do("UI/menu ShowNotifications");
        Do("UI/notifications/Grid/0 Fight");
        Do("wait 1");
        LevelInfo level = ProductInfo.Instance.GetLevel("Norway005");
        Assert.Equal("friend-1", level.OpponentScore.userId);
        // Fight puts the request's user and time into the level's opponent score before loading
        // the level.
        Assert.Equal(25.5f, level.OpponentScore.time);
        Assert.Equal("Norway005", Application.loadedLevelName);
        Assert.True(GSApp.isPlayingAgainstShadow);
    }

    [Fact]
    public void ProfileSyncWithoutSignInEndsInErrorAndGoesBack()
    {
        Do("show profileSync");
        // Without a sign-in the sync shows its error state at once, and after a second it returns
        // to the menu.
        Assert.Equal("Error.", Label("UI/profileSync/State"));
        Do("wait 1");
        Assert.True(Shown("UI/menu"));
    }

    [Fact]
    public void ProfileSyncMergesTheStoredProfileThenSavesIt()
    {
        // The local profile has Norway000 not passed, Norway005 clean at 45 and Norway010 passed
        // at 50. The expected values show the stored profile adding Norway000's pass and replacing
        // the 45 with a better 40.2, while the local-only Norway010 shows up in the saved profile.
        GSApp.UserProfile.Levels = new List<UserProfile.LevelScore>
        {
            new UserProfile.LevelScore { scene = "Norway000" },
            new UserProfile.LevelScore { scene = "Norway005", IsPassed = true, IsClear = true, BestTime = 45f },
            new UserProfile.LevelScore { scene = "Norway010", IsPassed = true, BestTime = 50f }
        };
        Do("UI/menu FacebookLogin");
        Do("show profileSync");
        Assert.Equal("Classic_Blue", GSApp.Bike);
        Assert.Equal("Shoes_8,Gloves_1,Helmet_2,Body_5,Legs_12", GameObject.Find("Rider").GetComponent<GSCharacter>().config);
        LevelInfo first = ProductInfo.Instance.GetLevel("Norway000");
        LevelInfo second = ProductInfo.Instance.GetLevel("Norway005");
        Assert.True(first.IsPassed && first.IsClearVictory);
        Assert.Equal(31.5f, first.BestTime);
        Assert.True(second.IsClearVictory);
        Assert.Equal(40.2f, second.BestTime);
        string saved = null;
        // The assert right after reads saved, so the test relies on the callback running before
        // LoadProfile returns.
        Server.LoadProfile(FB.UserId, FB.AccessToken, json => saved = json, null);
        Assert.Contains("\"scene\":\"Norway010\"", saved);
        Assert.False(UIProfileSync.InProgress);
        Do("wait 1");
        Assert.True(Shown("UI/menu"));
    }

    [Fact]
    public void BillboardShowsASeededAdAndCachesItsIdsAndImage()
    {
        // The billboard's texture name is the chosen ad id. Both ids are cached joined by '|',
        // together with today's day of the year and the image file under dataPath/ads.
        string id = GameObject.Find("Billboard").renderer.material.mainTexture.name;
        Assert.Contains(id, new[] { "ad1", "ad2" });
        Assert.Equal("ad1|ad2", PlayerPrefs.GetString("ads_ids"));
        Assert.Equal(DateTime.Now.DayOfYear, PlayerPrefs.GetInt("ads_updated_at"));
        Assert.True(File.Exists(Path.Combine(dataPath, "ads", id + ".png")));
    }

    [Fact]
    public void NewBillboardOnTheSameDayUsesTheCachedIds()
    {
        // Same day, so the cached "ad1" is used even though the server data now offers only "ad2",
        // and the cache stays as it was.
        PlayerPrefs.SetString("ads_ids", "ad1");
        ((JsonObject)typeof(Server).GetField("data", StaticField).GetValue(null))["ads"] = new JsonArray("ad2");
        Assert.Equal("ad1", NewBillboard());
        Assert.Equal("ad1", PlayerPrefs.GetString("ads_ids"));
    }

    [Fact]
    public void FetchingIdsAnewDeletesCachedImagesOfTheReceivedIds()
    {
        string ads = Path.Combine(dataPath, "ads");
        foreach (string name in new[] { "ad1", "ad2", "old" })
        {
            File.WriteAllText(Path.Combine(ads, name + ".png"), "stale");
        }
        // DayOfYear is always between 1 and 366, so 0 never matches today and forces a new fetch.
        PlayerPrefs.SetInt("ads_updated_at", 0);
        NewBillboard();
        // Only images of the received ids are replaced. "old.png" is not among them and does not
        // match the "ad*" pattern below.
        Assert.True(File.Exists(Path.Combine(ads, "old.png")));
        Assert.DoesNotContain(Directory.GetFiles(ads, "ad*.png"), f => File.ReadAllText(f) == "stale");
    }

    [Fact]
    public void BriviVoPanelShowsTheImageOfItsSettings()
    {
        // Hidden first, so that Shown afterwards proves the panel turned the content on.
        Program.Find("UI/briviVoPanel/content").SetActive(false);
        ShowBriviVo("*https://example.com/app*x");
        Do("wait 1");
        UITexture texture = Program.Find("UI/briviVoPanel/texture").GetComponent<UITexture>();
        Assert.True(Shown("UI/briviVoPanel/content"));
        Assert.Equal(1, texture.mainTexture.width);
    }

    [Fact]
    public void BriviVoDownloadOpensTheLinkAndEndsTheShows()
    {
        string url = ShowBriviVo("*https://example.com/app*x");
        Do("UI/briviVoPanel Download");
        Assert.Contains("OpenURL https://example.com/app", screen);
        // Download sets the show counter to 3, its limit, and hides the content.
        Assert.Equal(3, PlayerPrefs.GetInt("ADS_LOCATION" + url));
        Assert.False(Shown("UI/briviVoPanel/content"));
    }

    [Fact]
    public void BriviVoCloseCountsUpToThreeShows()
    {
        string url = ShowBriviVo("*https://example.com/app*x");
        Do("UI/briviVoPanel Close");
        Assert.Equal(1, PlayerPrefs.GetInt("ADS_LOCATION" + url));
        for (int i = 0; i < 3; i++)
        {
            Do("UI/briviVoPanel Close");
        }
        // Four closes in total still leave the counter at 3, so it stops counting there.
        Assert.Equal(3, PlayerPrefs.GetInt("ADS_LOCATION" + url));
    }

    [Fact]
    public void BriviVoSettingsWithAnotherFieldCountNeverShowTheImage()
    {
        ShowBriviVo("*https://example.com/app");
        Do("wait 1");
        Assert.Null(Program.Find("UI/briviVoPanel/texture").GetComponent<UITexture>().mainTexture);
    }

    [Fact]
    public void AdsEvaderMovesDownWhileAdsShowAndBackWhenDisabled()
    {
        // Placed at local y 100, the item moves to 45 while ads show and returns to 100 when it is
        // disabled.
        Transform item = NewEvader();
        Assert.Equal(45f, item.localPosition.y);
        item.gameObject.SetActive(false);
        Assert.Equal(100f, item.localPosition.y);
    }

    [Fact]
    public void AdsEvaderStaysWithAPurchaseOwned()
    {
        PlayerPrefs.SetInt("Bought_tx3allpacks", 1);
        Assert.Equal(100f, NewEvader().localPosition.y);
    }

    private string NewBillboard()
    {
        // Clearing the static id cache makes the new billboard load its ids again from prefs or
        // the server. The wait lets it choose and apply a texture.
        typeof(GSAd).GetField("ids", StaticField).SetValue(null, null);
        GameObject billboard = new GameObject("Billboard2");
        billboard.AddComponent<GSAdSpace>();
        Do("wait 0.1");
        return billboard.renderer.material.mainTexture.name;
    }

    /// <summary>
    /// Writes the image and the settings "image*rest" into the data folder, then shows the panel on them.
    /// </summary>
    private string ShowBriviVo(string rest)
    {
        string image = Path.Combine(dataPath, "brivivo.png");
        string settings = Path.Combine(dataPath, "brivivo.txt");
        File.WriteAllBytes(image, Convert.FromBase64String(Png));
        // The settings are a single line. Its first field is the image URL, and the rest decides
        // whether the image is shown (see the test with one field fewer).
        File.WriteAllText(settings, "file://" + image + rest);
        Do("show briviVoPanel");
        Do("UI/briviVoPanel InitAndShow file://" + settings);
        // The returned settings URL is also the suffix of the prefs key that counts the shows.
        return "file://" + settings;
    }

    private static Transform NewEvader()
    {
        // The evader is put under the menu at local y 100 before its component is added, so the
        // tests can see whether that component moves it.
        Transform item = new GameObject("Evader").transform;
        item.parent = Program.Find("UI/menu").transform;
        item.localPosition = new Vector3(0, 100, 0);
        item.gameObject.AddComponent<UIAdsEvader>();
        return item;
    }
}
