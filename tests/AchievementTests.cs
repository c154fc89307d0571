/*
 * Each test builds achievement assets through Make, sets their thresholds, then changes player
 * state on GSApp or the user profile and checks Check on each side of a threshold. PassNorway
 * replaces the level scores with the first package's levels, all passed, and lets the caller
 * choose which ones are clear. The duel and top-place cases call Check in sequence on one
 * instance, so their order matters.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AchievementTests : GameTest
{
    /// <summary>
    /// The setter runs before any Check, so thresholds are in place when the test first reads the
    /// result; without a setter every field keeps its default.
    /// </summary>
    private static T Make<T>(System.Action<T> set = null) where T : Achievement
    {
        T achievement = (T)ScriptableObject.CreateInstance(typeof(T));
        if (set != null)
        {
            set(achievement);
        }
        return achievement;
    }

    /// <summary>
    /// Replaces the whole Levels list, so scores from an earlier call do not linger. Every level of
    /// package 0 counts as passed, and the callback decides IsClear for each.
    /// </summary>
    private static void PassNorway(System.Func<LevelInfo, bool> clear)
    {
        GSApp.UserProfile.Levels = ProductInfo.Instance.packages[0].levels
            .Select(l => new UserProfile.LevelScore { scene = l.scene, IsPassed = true, IsClear = clear(l) }).ToList();
    }

    [Fact]
    public void LevelAndPackageAchievementsCountPassedAndClearLevels()
    {
        // Only levels with index 0 and 1 are clear. Each threshold is probed at the count reached
        // and one above it: 11 passed levels meet 11 but not 12, and 2 clear levels meet 2 but not
        // 3.
        PassNorway(l => l.index < 2);
        Assert.True(Make<CompleteLevelAchievement>(a => a.LevelsCount = 11).Check());
        Assert.False(Make<CompleteLevelAchievement>(a => a.LevelsCount = 12).Check());
        Assert.True(Make<ClearCompleteLevelAchievement>(a => a.LevelsCount = 2).Check());
        Assert.False(Make<ClearCompleteLevelAchievement>(a => a.LevelsCount = 3).Check());
        // Package 1 has no scores in the list, so its package achievement must fail.
        Assert.True(Make<Vellatix.CompletePackageAchievement>().Check());
        Assert.False(Make<Vellatix.CompletePackageAchievement>(a => a.PackageIndex = 1).Check());
        Assert.False(Make<Vellatix.ClearCompletePackageAchievement>().Check());
        // Once every level is clear, the clear-package achievement turns true.
        PassNorway(l => true);
        Assert.True(Make<Vellatix.ClearCompletePackageAchievement>().Check());
    }

    [Fact]
    public void DuelAndTopPlaceAchievementsCompareWithTheirThresholds()
    {
        DuelsWinsAchievement duels = Make<DuelsWinsAchievement>(a => a.DuelsWinCount = 2);
        GSApp.DuelsWon = 1;
        Assert.False(duels.Check());
        GSApp.DuelsWon = 2;
        Assert.True(duels.Check());
        ReachTopAnyAchievement top = Make<ReachTopAnyAchievement>(a => a.MinimumTopPlace = 10);
        Assert.True(top.Check(10));
        Assert.False(top.Check(11));
        ReachTopInLevelsAchievement inLevels = Make<ReachTopInLevelsAchievement>(a => { a.LevelsCount = 2; a.MinimumTopPlace = 10; });
        // Only places inside the top 10 are expected to count toward the two levels: 10 counts
        // once, 11 adds nothing and does not reset the count, and the second 10 reaches 2.
        Assert.False(inLevels.Check(10));
        Assert.False(inLevels.Check(11));
        Assert.True(inLevels.Check(10));
    }

    [Fact]
    public void ShopAndSocialAchievementsFollowThePlayersChoices()
    {
        Achievement[] all =
        {
            Make<BuyCharacterItemAchievement>(a => a.ItemGroup = GSRiderPart.Group.Head),
            Make<BuyBikeAchievement>(a => a.BikeName = "Phantom"),
            Make<BuyBikeColorAchievement>(),
            Make<ConnectToFacebookAchievement>(),
            Make<InviteFacebookFriendAchievement>()
        };
        // All five must fail before the character, bike or social flags are set.
        Assert.DoesNotContain(all, a => a.Check());
        GSApp.Character = "Shoes_8,Gloves_1,Helmet_2,Body_5,Legs_12";
        GSApp.Bike = "Phantom_Red";
        GSApp.HasEverLoggedInFb = true;
        GSApp.HasEverInvitedFriend = true;
        Assert.All(all, a => Assert.True(a.Check()));
        // The Body group is expected to fail even though the same string names a Body item, so
        // this check depends on more than the group name appearing in the string.
        Assert.False(Make<BuyCharacterItemAchievement>(a => a.ItemGroup = GSRiderPart.Group.Body).Check());
    }
}
