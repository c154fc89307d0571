/*
 * Drives whole rides through menu commands and checks what the game shows and stores afterwards.
 * Play opens the first package and picks a scene, and Finish fires the finish trigger and waits
 * out the result screen's count-up. Most tests chain these with crash, pause and restart commands.
 * Ride is read afresh on each use because a restart replaces the controller. The last two tests
 * build a progress bar and a remote trigger from bare GameObjects, without loading a level.
 */
using System;
using UnityEngine;
using Xunit;

public class RideTests : GameTest
{
    /// <summary>
    /// Reads the singleton on every call rather than caching it, because each restart or reload
    /// brings a new controller (the first test asserts NotSame), so values read after a reload come
    /// from the running ride.
    /// </summary>
    private static GSRideController Ride
    {
        get { return GSRideController.instance; }
    }

    /// <summary>
    /// The default scene must sit in the package at grid index 0, and other scenes must be unlocked
    /// first (see the Next test). The half-second wait gives the scene time to load before the
    /// caller asserts on it.
    /// </summary>
    private void Play(string scene = "Norway000")
    {
        Do("show packages");
        Do("UI/packages/grid/0 OnClick");
        Do("UI/levels/grid/" + scene + " OnClick");
        Do("wait 0.5");
    }

    /// <summary>
    /// Formats with a group separator and two decimals, so 1234.5 becomes "1,234.50" in a culture
    /// that uses those symbols, matching the labels on the finish screen.
    /// </summary>
    private static string Secs(float time)
    {
        return time.ToString("#,##0.00");
    }

    /// <summary>
    /// The three-second wait covers the finish screen's count-up. Right after the trigger the time
    /// label still reads 0.00, and only after the wait does it hold the ride time.
    /// </summary>
    private void Finish()
    {
        Do("FinishPoint OnTriggerEnter");
        Do("wait 3");
    }

    [Fact]
    public void LevelLoadsReloadsAndExitsToMenuKeepingOnlyTheUiRoot()
    {
        // Kept to show that the same UI root object survives the level loads and the return to the
        // menu.
        GameObject root = UI.instance.gameObject;
        Play();
        Assert.Equal("Norway000", Application.loadedLevelName);
        Assert.True(Shown("UI/game"));
        GSRideController first = Ride;
        // No wait between finishing and Restart, so the restart is taken while the finish screen
        // is still counting.
        Do("FinishPoint OnTriggerEnter");
        Do("UI/finish Restart");
        Do("wait 0.5");
        Assert.NotSame(first, Ride);
        // A time under one second right after the restart shows that the timer started again
        // instead of carrying on.
        Assert.True(Ride.distanceTime < 1f && Shown("UI/game"));
        Do("Bike OnCollisionEnter");
        Do("UI/fail Exit");
        Do("wait 0.5");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.True(Shown("UI/menu"));
        Assert.Same(root, UI.instance.gameObject);
        // The bike belongs to the level scene, so it is gone once the menu scene has loaded.
        Assert.Null(GameObject.Find("Bike"));
    }

    [Fact]
    public void FinishCountsUpTimeLightsStarsAndCupAndPassesTheLevel()
    {
        Play();
        // Only the second bonus is collected, and the expected star states below light just the
        // middle star. The cup is on because the ride had no crash.
        Do("Bonus2 OnTriggerEnter");
        Do("FinishPoint OnTriggerEnter");
        // Taken at the trigger, before the count-up has moved the label, so it is the value the
        // label must reach after the wait.
        float time = Ride.distanceTime;
        Assert.Equal(Secs(0f), Label("UI/finish/time"));
        Do("wait 3");
        Assert.Equal(Secs(time), Label("UI/finish/time"));
        Assert.Contains("stars0: star_no", screen);
        Assert.Contains("stars1: star_yes", screen);
        Assert.Contains("stars2: star_no", screen);
        Assert.Contains("cup: cup_on", screen);
        LevelInfo level = ProductInfo.Instance.GetLevel("Norway000");
        Assert.True(level.IsPassed && level.IsClearVictory);
        // Exact float equality: the stored best time is expected to be the ride time itself, with
        // no rounding.
        Assert.Equal(time, level.BestTime);
    }

    [Theory]
    [InlineData(1f, "You win!", 1)]
    [InlineData(-1f, "You lose!", 0)]
    [InlineData(0f, "Dead heat!", 0)]
    public void DuelFinishTellsTheResultAndCountsAWin(float lead, string rank, int won)
    {
        Play();
        // The opponent's time is the current ride time plus lead. With lead 1 the opponent is
        // slower, so the result is "You win!" and DuelsWon becomes 1. With lead -1 the player
        // loses, and with 0 the result is a dead heat with no win counted.
        UI.CurrentLevel.OpponentScore = new ScoreInfo { userId = "x", time = Ride.distanceTime + lead };
        Finish();
        Assert.Equal(rank, Label("UI/finish/rank"));
        Assert.Equal(won, GSApp.DuelsWon);
    }

    [Theory]
    [InlineData("Norway000", "Norway005", "UI/game")]
    [InlineData("Factory_010", "MainMenu", "UI/packages")]
    public void NextLoadsTheNextLevelOrThePackagesAtAPackageEnd(string scene, string next, string panel)
    {
        // Factory_010 is not reachable from the start otherwise. As the last level of its package,
        // its Next loads MainMenu with the packages panel instead of a following level.
        LevelInfo.Unlock(ProductInfo.Instance.GetLevel(scene));
        Play(scene);
        Finish();
        Do("UI/finish Next");
        Do("wait 0.5");
        Assert.Equal(next, Application.loadedLevelName);
        Assert.True(Shown(panel));
    }

    [Fact]
    public void ADuelEndsWhenItsLevelIsStartedAgainFromTheList()
    {
        // Starts a duel from the notifications list, then leaves it through pause. The test checks
        // that later playing the duel's level (Norway005) from the normal list counts as a plain
        // ride without a shadow, with the plain "Finish!" rank.
        Do("UI/menu ShowNotifications");
        Do("UI/notifications/Grid/0 Fight");
        Do("wait 0.5");
        Do("show pause");
        Do("UI/pause Exit");
        Do("wait 0.5");
        Play();
        Finish();
        Do("UI/finish Next");
        Do("wait 0.5");
        Assert.Equal("Norway005", Application.loadedLevelName);
        Assert.False(GSApp.isPlayingAgainstShadow);
        Finish();
        Assert.Equal("Finish!", Label("UI/finish/rank"));
    }

    [Fact]
    public void CrashRestartGoesOnFromTheCheckpointUncleanAndStartOverFromZero()
    {
        Play();
        Finish();
        // The best time of a clean run, against which the later unclean finish is compared.
        float best = Ride.distanceTime;
        Do("UI/finish Restart");
        Do("wait 2");
        // The two-second wait lets time build up, so the checkpoint value is nonzero and a later
        // time above it means the ride went on from there.
        Do("Checkpoint OnTriggerEnter");
        float checkpoint = Ride.distanceTime;
        Do("Bike OnCollisionEnter");
        // Restart after a crash resumes from the checkpoint. The ride counts as unclean (cup_no),
        // the points label shows the earlier best, and the stored best and clear victory from the
        // first run stay unchanged.
        Do("UI/fail Restart");
        Do("wait 0.5");
        Finish();
        Assert.True(Ride.distanceTime > checkpoint);
        Assert.Contains("cup: cup_no", screen);
        Assert.Equal(Secs(best), Label("UI/finish/points"));
        LevelInfo level = ProductInfo.Instance.GetLevel("Norway000");
        Assert.Equal(best, level.BestTime);
        Assert.True(level.IsClearVictory);
        Do("UI/finish Restart");
        Do("wait 2");
        Do("Checkpoint OnTriggerEnter");
        Do("Bike OnCollisionEnter");
        // StartOver, unlike Restart, puts the timer back near zero and makes the run clean again,
        // so the cup is lit.
        Do("UI/fail StartOver");
        Do("wait 0.5");
        Finish();
        Assert.True(Ride.distanceTime < 1f);
        Assert.Contains("cup: cup_on", screen);
    }

    [Fact]
    public void EighthCrashAgainstAShadowShowsTheInvite()
    {
        // Launch count and opponent are both set up before the crashes, and the invite is expected
        // to appear only on the eighth crash under these conditions.
        GSApp.TotalLaunches = 3;
        Play();
        UI.CurrentLevel.OpponentScore = new ScoreInfo { userId = "x" };
        // Runs seven crashes (i from 1 to 7), each followed by Restart, and none of them may show
        // the invite.
        for (int i = 1; i < 8; i++)
        {
            Do("Bike OnCollisionEnter");
            Assert.False(Shown("UI/fail/_invite"));
            Do("UI/fail Restart");
            Do("wait 0.5");
        }
        Do("Bike OnCollisionEnter");
        Assert.True(Shown("UI/fail/_invite"));
        // When the invite is shown, the usual fail buttons are hidden.
        Assert.False(Shown("UI/fail/_buttons"));
    }

    [Fact]
    public void PauseFreezesTimeAndMutesUntilContinue()
    {
        Play();
        Do("show pause");
        // Read after the pause panel is shown. With the time scale at zero, the one-second wait
        // must leave it unchanged.
        float time = Ride.distanceTime;
        Do("wait 1");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(time, Ride.distanceTime);
        Do("UI/pause Continue");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, AudioListener.volume);
        Assert.True(Shown("UI/game"));
        // No wait follows Continue, yet the timer is expected to have moved past the paused value.
        Assert.True(Ride.distanceTime > time);
    }

    [Fact]
    public void PauseExitGoesToMenuWithTimeRestoredAndCommitsTheExit()
    {
        Play();
        Do("show pause");
        Do("UI/pause Exit");
        // The exit event is printed on the Exit click itself, before the menu has loaded.
        Assert.Contains("[GA] event LevelEnd / Exit / Norway 1 / 0", screen);
        Do("wait 0.5");
        Assert.True(Shown("UI/menu"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void PauseDieKillsTheBikeAndOpensTheCrashScreen()
    {
        Play();
        Do("show pause");
        Do("UI/pause Die");
        Assert.True(Shown("UI/fail"));
        // Dying from pause marks the ride as not clear and sets the time scale back to 1, even
        // though the pause had frozen it.
        Assert.False(Ride.distanceClear);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PauseRestartRestartsTheLevelRunning()
    {
        Play();
        GSRideController first = Ride;
        Do("show pause");
        Do("UI/pause Restart");
        Do("wait 0.5");
        Assert.NotSame(first, Ride);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, AudioListener.volume);
        Assert.True(Shown("UI/game"));
    }

    /// <summary>
    /// Each difficulty has its own pool of fifteen scene names, and the loaded level only has to be
    /// one of them.
    /// </summary>
    [Theory]
    [InlineData("3", "Norway005 Norway010 Norway020 Norway040 LevelD80 LevelD100 LevelD365 LevelD130 LevelD140 LevelD450 LevelD390 LevelD180 LevelD510 Factory_010 Norway000")]
    [InlineData("6", "Norway150 Norway050 Norway070 Norway090 LevelD840 LevelD160 LevelD120 LevelD368 LevelD430 LevelD470 LevelD490 LevelD170 LevelD600 LevelD520 LevelD550")]
    [InlineData("9", "Norway050_new LevelD133 LevelD150 LevelD380 LevelD480 LevelD400 LevelD500 LevelD430_New LevelD480_new LevelD270 LevelD300 LevelD560 LevelD570 LevelD620 LevelD700")]
    public void SkillzMatchLoadsALevelOfItsDifficulty(string difficulty, string pool)
    {
        // The difficulty is handed over through an environment variable that is set before the
        // menu starts the match.
        Environment.SetEnvironmentVariable("SKILLZ_DIFFICULTY", difficulty);
        Do("UI/menu PlayMulti");
        Do("wait 0.5");
        Assert.Contains(Application.loadedLevelName, pool.Split(' '));
        Assert.True(Shown("UI/game"));
    }

    [Fact]
    public void SkillzMatchWithoutRulesOrOfUnknownDifficultyGoesToMenu()
    {
        // A match-started event without any match set up leaves the menu shown. Difficulty "0" is
        // not one of the three known values, so PlayMulti stays in MainMenu.
        Do("SkillzDelegate SkillzMatchStarted");
        Assert.True(Shown("UI/menu"));
        Environment.SetEnvironmentVariable("SKILLZ_DIFFICULTY", "0");
        Do("UI/menu PlayMulti");
        Do("wait 0.5");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.True(Shown("UI/menu"));
    }

    [Fact]
    public void SkillzFinishHidesButtonsAndNextReportsTheScoreAndEndsTheMatch()
    {
        Do("UI/menu PlayMulti");
        Do("wait 0.5");
        Finish();
        // In a match the finish screen offers neither restart nor back, leaving Next as the way
        // on.
        Assert.False(Shown("UI/finish/restart") || Shown("UI/finish/back") || Shown("UI/finish/skillz"));
        Do("UI/finish Next");
        // Next reports the final ride time as the score, then ends the match and returns to the
        // menu.
        Assert.Contains("Skillz score reported: " + Ride.distanceTime, screen);
        Do("wait 0.5");
        Assert.False(Skillz.IsMatchInProgress());
        Assert.True(Shown("UI/menu"));
    }

    [Fact]
    public void SkillzPauseExitAbortsTheMatch()
    {
        Do("UI/menu PlayMulti");
        Do("wait 0.5");
        Do("show pause");
        Do("UI/pause Exit");
        // The abort is printed on the Exit click, before the menu loads.
        Assert.Contains("Skillz match aborted", screen);
        Do("wait 0.5");
        Assert.False(Skillz.IsMatchInProgress());
        Assert.True(Shown("UI/menu"));
    }

    [Fact]
    public void FinishCommitsLevelEndWithDeathsAndStars()
    {
        Play();
        // One crash and restart, then two bonuses. The end events are expected to carry one death
        // and two stars.
        Do("Bike OnCollisionEnter");
        Do("UI/fail Restart");
        Do("wait 0.5");
        Do("Bonus1 OnTriggerEnter");
        Do("Bonus2 OnTriggerEnter");
        Do("FinishPoint OnTriggerEnter");
        Assert.Contains("[GA] event LevelEnd / Finished / Norway 1 / 1", screen);
        Assert.Contains("[Flurry] Level end Norway 1 {value=deaths 1 stars 2}", screen);
    }

    [Fact]
    public void ClickTrackersPrintTheirLines()
    {
        Do("UI/menu GMGOpen");
        // Do returns what that one command printed, so Contains checks only the lines from this
        // click.
        Assert.Contains("[GA] event Click / Links / Hill Racer / 1", Do("UI/getMoreGame/grid/0 OnClick"));
        Do("show packages");
        GameObject xtreme = Program.Find("UI/packages/grid/3");
        // Both trackers are attached at run time to package 3, and each prints its own line when
        // that package is clicked.
        xtreme.AddComponent<GAIAPChangeLocation>().Shops = GALocal.Shops.ChooseLevelNoFunds;
        xtreme.AddComponent<GAFlurryGetMoreCoins>().Action = GALocal.Actions.FreeShop;
        Do("UI/packages/grid/3 OnClick");
        Assert.Contains("[Flurry] Click Packages click Xtreme {value=FB Not Logged}", screen);
        Assert.Contains("[Flurry] Click get more coins {value=FreeShop}", screen);
        // Set before BuyOne so that the purchase goes through and its event is printed.
        Billing.AnswersPaid = true;
        Assert.Contains("[GA] event Purchase / tx3package7 / ChooseLevelNoFunds / 1", Do("UI/unlockPanel BuyOne"));
    }

    [Fact]
    public void NothingIsCheckedWhileLoggedOutAndTheFirstLoginMigrates()
    {
        Play();
        // Finishing while logged out leaves the first level-end achievement unset. Logging in
        // afterwards sets it and records the migration flag as 1.
        Do("FinishPoint OnTriggerEnter");
        Achievement first = Vellatix.Achievements.Instance.LevelEndList[0];
        Assert.False(first.IsAchieve);
        Do("UI/finish Exit");
        Do("wait 0.5");
        Do("UI/menu GameNetworkLogin");
        Assert.True(first.IsAchieve);
        Assert.Equal(1, PlayerPrefs.GetInt("A_WasMigrated"));
    }

    [Fact]
    public void AchievementsEarnedWhileLoggedInAreReportedToTheGameNetwork()
    {
        // Logs in first, so the achievements earned by the finish and by applying a part are
        // expected in the service's list.
        Do("UI/menu GameNetworkLogin");
        Do("UI/menu Like");
        Play();
        Finish();
        Do("UI/finish Exit");
        Do("wait 0.5");
        Do("UI/menu Upgrade");
        Do("UI/customize/grid/0 OnClick");
        Do("UI/customize Apply");
        Do("UI/menu PlayServiceDrawer");
        Do("UI/menu PlayServiceAchievements");
        Assert.Contains("Play Games: achievements ach_first_finish, ach_new_helmet", screen);
    }

    [Fact]
    public void ProgressPlacesCheckpointsAndPlayerAndHidesTheOpponentAtZero()
    {
        // Start is at the origin and finish at x = 100, so a fraction f places a marker at x =
        // 100·f. For example 0.25 gives 25, 0.75 gives 75 and 0.0625 gives 6.25.
        UIProgress bar = new GameObject("Bar").AddComponent<UIProgress>();
        bar.start = new GameObject("Start").transform;
        bar.finish = new GameObject("Finish").transform;
        bar.finish.position = new Vector3(100f, 0f, 0f);
        bar.checkpoints = new[] { new GameObject("C").transform, new GameObject("C").transform, new GameObject("C").transform };
        bar.player = new GameObject("Player").transform;
        bar.opponent = new GameObject("Opponent").AddComponent<UIWidget>().transform;
        // Two fractions for three checkpoint slots, so the third slot is deactivated.
        bar.Initialize(new[] { 0.25f, 0.5f });
        Assert.Equal(25f, bar.checkpoints[0].position.x);
        Assert.Equal(50f, bar.checkpoints[1].position.x);
        Assert.False(bar.checkpoints[2].gameObject.activeSelf);
        bar.UpdateProgress(0.75f, 0.0625f);
        Assert.Equal(75f, bar.player.position.x);
        Assert.Equal(6.25f, bar.opponent.position.x);
        Assert.True(bar.opponent.gameObject.activeSelf);
        // An opponent fraction of zero hides the opponent marker.
        bar.UpdateProgress(0.1f, 0f);
        Assert.False(bar.opponent.gameObject.activeSelf);
    }

    [Fact]
    public void RemoteTriggerFiresOnTheTargetOncePerClickOrTouchWhileTheTargetIsActive()
    {
        GameObject target = new GameObject("Target");
        target.AddComponent<GAClick>().Label = "Remote";
        // A second collider at x = 20 gives a click something to hit other than the trigger.
        new GameObject("Other").AddComponent<Collider>().transform.position = new Vector3(20f, 3f, 10f);
        GameObject trigger = new GameObject("Trigger");
        // The trigger stays inactive while target, method and camera are set, and is activated
        // only once they are in place.
        trigger.SetActive(false);
        trigger.transform.position = new Vector3(5f, 3f, 10f);
        trigger.AddComponent<Collider>();
        UIRemoteTrigger remote = trigger.AddComponent<UIRemoteTrigger>();
        remote.target = target;
        remote.fireMethod = "OnClick";
        remote.cam = new GameObject("Cam").AddComponent<Camera>();
        trigger.SetActive(true);
        // This click at x = 20 lands on the other collider, so nothing may reach the target.
        Host.Click(new Vector3(20f, 3f, 0f));
        Assert.DoesNotContain("Remote", Do("wait 0.1"));
        Host.Click(new Vector3(5f, 3f, 0f));
        // Splitting on "Remote" and dropping the first piece leaves one piece per occurrence, so
        // Single means the target fired exactly once.
        Assert.Single(Do("wait 0.1").Split("Remote")[1..]);
        // A stationary touch must not fire, while the touch that ends at the same spot fires once.
        Input.touches = new[] { new Touch { position = new Vector2(5f, 3f), phase = TouchPhase.Stationary } };
        Assert.DoesNotContain("Remote", Do("wait 0.1"));
        Input.touches = new[] { new Touch { position = new Vector2(5f, 3f), phase = TouchPhase.Ended } };
        Assert.Single(Do("wait 0.01").Split("Remote")[1..]);
        Input.touches = new Touch[0];
        // With the target inactive, repeated clicks must not print the "no receiver" message.
        target.SetActive(false);
        Host.Click(new Vector3(5f, 3f, 0f));
        Assert.DoesNotContain("no receiver", Do("wait 0.01"));
        Host.Click(new Vector3(5f, 3f, 0f));
        Assert.DoesNotContain("no receiver", Do("wait 0.01"));
    }
}
