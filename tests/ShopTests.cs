/*
 * Tests the rider customization screen. Picking a grid item dresses the Rider as a preview, and
 * the price label and the buy and apply buttons follow what has been picked. Apply charges coins
 * or opens the coin store, and locked parts lead to an unlock prompt or a message. Worn reads the
 * outfit on the Rider in the scene, while GSApp.Character holds the saved outfit, which lets the
 * tests tell a preview from an applied outfit.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// The outfit expected after picking grid item 0, a helmet priced at 200.
    /// </summary>
    private const string WithHelmet2 = "Shoes_8,Gloves_1,Helmet_2,Body_5,Legs_12";

    private static string Worn
    {
        get { return GameObject.Find("Rider").GetComponent<GSCharacter>().config; }
    }

    [Fact]
    public void PickingAPricedPartWearsItAndShowsItsPriceWithBuy()
    {
        Do("UI/menu Upgrade");
        Assert.True(Shown("UI/customize/apply"));
        Do("UI/customize/grid/0 OnClick");
        Assert.Equal(WithHelmet2, Worn);
        Assert.Equal("$200", Label("UI/customize/price"));
        Assert.True(Shown("UI/customize/buy"));
        Assert.False(Shown("UI/customize/apply"));
    }

    [Fact]
    public void ApplyWithEnoughCoinsChargesTheSumMarksThePartsBoughtAndGoesBack()
    {
        GSApp.Moneys = 1000;
        Do("UI/menu Upgrade");
        Do("UI/customize/grid/0 OnClick");
        Do("UI/customize/groupArm OnClick");
        Do("UI/customize/grid/1 OnClick");
        // The helmet costs 200 and the gloves 100, so the price is 300 and Apply with 1000 coins
        // leaves 700.
        Assert.Equal("$300", Label("UI/customize/price"));
        Do("UI/customize Apply");
        Assert.Equal(700, GSApp.Moneys);
        Assert.Equal("Shoes_8,Gloves_4,Helmet_2,Body_5,Legs_12", GSApp.Character);
        Assert.Equal(1, PlayerPrefs.GetInt("RiderPart_Gloves_4"));
        Assert.True(Shown("UI/menu"));
        Do("UI/menu Upgrade");
        // A part that has been bought shows no price, so the screen offers Apply again.
        Assert.Equal(string.Empty, Label("UI/customize/grid/0/price"));
        Assert.True(Shown("UI/customize/apply"));
    }

    [Fact]
    public void ApplyWithoutEnoughCoinsOpensTheCoinStoreAndPutsTheSavedOutfitBack()
    {
        // 150 coins is less than the 200 helmet. Apply opens the store, keeps the coins, puts the
        // saved outfit back and does not record the part as bought.
        GSApp.Moneys = 150;
        Do("UI/menu Upgrade");
        Do("UI/customize/grid/0 OnClick");
        Do("UI/customize Apply");
        Assert.True(Shown("UI/inapp"));
        Assert.Equal(150, GSApp.Moneys);
        Assert.Equal(GSApp.DefaultCharacter, Worn);
        Assert.Equal(0, PlayerPrefs.GetInt("RiderPart_Helmet_2"));
    }

    [Fact]
    public void BackDropsThePreview()
    {
        Do("UI/menu Upgrade");
        Do("UI/customize/grid/0 OnClick");
        Do("UI/customize Back");
        Assert.True(Shown("UI/menu"));
        Assert.Equal(GSApp.DefaultCharacter, Worn);
        Assert.Equal(GSApp.DefaultCharacter, GSApp.Character);
    }

    [Fact]
    public void LockedPartWithBuyoutIsPaidOnYesWithEnoughCoins()
    {
        GSApp.Moneys = 600;
        Do("UI/menu Upgrade");
        Do("UI/customize/grid/1 OnClick");
        // The buyout costs 500, so 600 coins leave 100. Buying only unlocks the part and does not
        // wear it.
        Assert.Equal("Pass Norway 5 to unlock.\nOr unlock now for 500 coins?", Label("UI/quest/text"));
        Do("UI/quest Yes");
        Assert.Equal(100, GSApp.Moneys);
        Assert.True(new UnlockCondition { id = "Helmet_5" }.IsBought);
        Assert.Equal(GSApp.DefaultCharacter, Worn);
        Assert.True(Shown("UI/customize"));
        Assert.Equal("100", Label("UI/customize/moneysLabel"));
        Assert.False(Shown("UI/customize/grid/1/lockIcon"));
    }

    [Fact]
    public void LockedPartWithBuyoutAsksForMoreCoinsWhenShort()
    {
        GSApp.Moneys = 100;
        Do("UI/menu Upgrade");
        Do("UI/customize/grid/1 OnClick");
        Do("UI/quest Yes");
        // With 100 coins the 500 buyout fails and asks for more coins. The second Yes opens the
        // store without charging anything.
        Assert.Equal("You need 500 coins. Get more coins?", Label("UI/quest/text"));
        Do("UI/quest Yes");
        Assert.True(Shown("UI/inapp"));
        Assert.Equal(100, GSApp.Moneys);
        Assert.False(new UnlockCondition { id = "Helmet_5" }.IsBought);
    }

    [Fact]
    public void LockedPartWithoutBuyoutShowsItsCondition()
    {
        Do("UI/menu Upgrade");
        Do("UI/customize/grid/3 OnClick");
        Assert.True(Shown("UI/message"));
        Assert.Equal("Locked", Label("UI/message/title"));
        Assert.Equal("Pass Outback 2 to unlock.", Label("UI/message/text"));
        Assert.Equal(GSApp.DefaultCharacter, Worn);
    }

    [Fact]
    public void PartUnlockedByPassingItsLevelIsWornAndAppliedForFree()
    {
        GSApp.Moneys = 50;
        // A passed level in the profile unlocks grid item 1. That part is then worn and applied
        // with the 50 coins untouched.
        GSApp.UserProfile.Levels = new List<UserProfile.LevelScore>
        {
            new UserProfile.LevelScore { scene = "Norway040", IsPassed = true, BestTime = 30f }
        };
        Do("UI/menu Upgrade");
        Assert.False(Shown("UI/customize/grid/1/lockIcon"));
        Do("UI/customize/grid/1 OnClick");
        Assert.True(Shown("UI/customize/apply"));
        Do("UI/customize Apply");
        Assert.Equal("Shoes_8,Gloves_1,Helmet_5,Body_5,Legs_12", GSApp.Character);
        Assert.Equal(50, GSApp.Moneys);
    }

    [Fact]
    public void PickingAnotherPartOfTheGroupReplacesTheWornOne()
    {
        Do("UI/menu Upgrade");
        Do("UI/customize/grid/0 OnClick");
        // A second pick from the same group replaces the first rather than adding to it. The
        // outfit is back to default with five parts, and the selection mark moves to item 2.
        Do("UI/customize/grid/2 OnClick");
        Assert.Equal(GSApp.DefaultCharacter, Worn);
        Assert.Equal(5, GameObject.Find("Rider").GetComponent<GSCharacter>().GetParts().Length);
        Assert.Equal(string.Empty, Label("UI/customize/price"));
        Assert.True(Shown("UI/customize/grid/2/selection"));
        Assert.False(Shown("UI/customize/grid/0/selection"));
    }

    [Fact]
    public void OnlyTheGroupTapsOfThePlayerAreReported()
    {
        Do("UI/menu Upgrade");
        // Tapping a group prints its event, but opening the screen, which picks the head group by
        // itself, must not print one.
        Assert.Contains("CharacterShopMenu / Click / Arm", Do("UI/customize/groupArm OnClick"));
        Do("UI/customize Back");
        Assert.DoesNotContain("CharacterShopMenu / Click / Head", Do("UI/menu Upgrade"));
    }
}
