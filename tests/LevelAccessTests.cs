/*
 * Drives the menus with Do, which takes commands such as "show packages" or "wait 1", or an object
 * path followed by a method name, and reads results back through Shown, Label, GSApp and
 * ProductInfo. The tests cover package tiles and their locks, paid and unpaid purchases through
 * Billing, the special offer, locked-level messages and coin prices for single levels.
 * Billing.AnswersPaid decides whether a purchase succeeds, so tests that buy must set it before
 * they click.
 */
using UnityEngine;
using Xunit;

public class LevelAccessTests : GameTest
{
    /// <summary>
    /// Tile 0 of the package grid is the Norway package, whose levels screen has the title
    /// "Norway".
    /// </summary>
    private void OpenNorway()
    {
        Do("show packages");
        Do("UI/packages/grid/0 OnClick");
    }

    [Fact]
    public void PackagesShowATilePerPackageLockedUntilBought()
    {
        Do("show packages");
        // Four tiles: tile 0 is unlocked, while tiles 1 and 3 show a lock.
        Assert.Equal(4, Program.Find("UI/packages/grid").transform.childCount);
        Assert.False(Shown("UI/packages/grid/0/lockIcon"));
        Assert.True(Shown("UI/packages/grid/1/lockIcon") && Shown("UI/packages/grid/3/lockIcon"));
        // A locked tile opens the unlock panel rather than the levels, and the goods text names
        // that pack's level count.
        Do("UI/packages/grid/3 OnClick");
        Assert.True(Shown("UI/unlockPanel"));
        Assert.Contains("9 levels of Xtreme", Label("UI/unlockPanel/labelGoods"));
        // The package list is shown again first, because the unlock panel is still covering it.
        Do("show packages");
        Do("UI/packages/grid/0 OnClick");
        Assert.Equal("Norway", Label("UI/levels/title"));
    }

    [Fact]
    public void UnpaidPurchaseErrsAndPaidOneUnlocksThePack()
    {
        Do("show packages");
        Do("UI/packages/grid/2 OnClick");
        // Billing.AnswersPaid has not been set yet, and the purchase is expected to end in "Error"
        // with no pack, no coins and nothing marked as bought.
        Do("UI/unlockPanel BuyAll");
        Assert.Equal("Error", Label("UI/unlockPanel/inProgress/labelState"));
        Assert.False(ProductInfo.Instance.unlockAllPacks.IsBought);
        Assert.Equal(0, GSApp.Moneys);
        Billing.AnswersPaid = true;
        Do("UI/unlockPanel Back");
        Do("UI/packages/grid/2 OnClick");
        // A paid single purchase unlocks only pack 2, adds 10000 coins and turns ads off; tile 1
        // keeps its lock.
        Do("UI/unlockPanel BuyOne");
        Assert.Equal("Done!", Label("UI/unlockPanel/inProgress/labelState"));
        Assert.True(ProductInfo.Instance.packages[2].IsBought);
        Assert.Equal(10000, GSApp.Moneys);
        Assert.False(ProductInfo.Instance.IsShowAd);
        Assert.False(Shown("UI/packages/grid/2/lockIcon"));
        Assert.True(Shown("UI/packages/grid/1/lockIcon"));
    }

    [Fact]
    public void PaidSpecialOfferOpensEveryPack()
    {
        Billing.AnswersPaid = true;
        Do("show packages");
        Do("UI/packages/grid/1 OnClick");
        Do("UI/unlockPanel ShowSpecialOffer");
        // Buying all with the special offer returns to the package list with 25000 coins, and
        // every lock is gone, including the lock on the first Xtreme level.
        Do("UI/unlockPanel BuyAll");
        Assert.True(Shown("UI/packages"));
        Assert.Equal(25000, GSApp.Moneys);
        Assert.False(Shown("UI/packages/grid/1/lockIcon") || Shown("UI/packages/grid/3/lockIcon"));
        Do("UI/packages/grid/3 OnClick");
        Assert.Equal("Xtreme", Label("UI/levels/title"));
        Assert.False(Shown("UI/levels/grid/LevelD490/lockIcon"));
    }

    [Fact]
    public void SpecialOfferListsAllPacksAndBackReturnsToTheSingleView()
    {
        Do("show packages");
        Do("UI/packages/grid/3 OnClick");
        Do("UI/unlockPanel ShowSpecialOffer");
        Assert.True(Shown("UI/unlockPanel/unlockAll") && !Shown("UI/unlockPanel/unlockOne"));
        Assert.Equal("- Unlock all 26 levels\n- Remove ads\n- 25,000 coins", Label("UI/unlockPanel/labelGoods"));
        // Back steps out one view at a time: first from the all-packs offer to the single-pack
        // view, then to the package list.
        Do("UI/unlockPanel Back");
        Assert.True(Shown("UI/unlockPanel/unlockOne") && !Shown("UI/unlockPanel/unlockAll"));
        Do("UI/unlockPanel Back");
        Assert.True(Shown("UI/packages"));
    }

    [Fact]
    public void OutbackUnlockShowsItsOwnText()
    {
        Do("show packages");
        Do("UI/packages/grid/1 OnClick");
        // Tile 1 uses its own title and goods label, and it hides the standard goods label and the
        // special-offer button.
        Assert.Equal("Warning!", Label("UI/unlockPanel/title"));
        Assert.Equal("* 10,000 coins\n* Remove ads", Label("UI/unlockPanel/labelUluruGoods"));
        Assert.False(Shown("UI/unlockPanel/labelGoods") || Shown("UI/unlockPanel/specialOfferButton"));
    }

    [Fact]
    public void UnmetConditionShowsTheLockedMessageAndOkReturns()
    {
        OpenNorway();
        // This level's unlock condition is not met, so a message replaces the levels screen, and
        // Ok brings the screen back.
        Do("UI/levels/grid/Norway050_new OnClick");
        Assert.Equal("Locked", Label("UI/message/title"));
        Assert.Equal("Pass Norway 9 to unlock.", Label("UI/message/text"));
        Assert.False(Shown("UI/levels"));
        Do("UI/message Ok");
        Assert.True(Shown("UI/levels"));
        Assert.False(Shown("UI/message"));
    }

    [Fact]
    public void LockedLevelWithEnoughCoinsIsBoughtAndLoaded()
    {
        // 300 coins cover the price of 250, leaving 50. The wait gives the level load time to
        // finish before loadedLevelName is read.
        GSApp.Moneys = 300;
        OpenNorway();
        Do("UI/levels/grid/Factory_010 OnClick");
        Assert.Equal("Unlock this level for 250 coins?", Label("UI/quest/text"));
        Do("UI/quest Yes");
        Do("wait 1");
        Assert.Equal(50, GSApp.Moneys);
        Assert.Equal("Factory_010", Application.loadedLevelName);
    }

    [Fact]
    public void LockedLevelWithoutEnoughCoinsOffersTheCoinStore()
    {
        // 99 coins fall short of 100, so Yes opens the coin store and the balance stays at 99.
        GSApp.Moneys = 99;
        OpenNorway();
        Do("UI/levels/grid/Norway005 OnClick");
        Assert.Equal("You need 100 coins. Get more coins?", Label("UI/quest/text"));
        Do("UI/quest Yes");
        Assert.True(Shown("UI/inapp"));
        Assert.Equal(99, GSApp.Moneys);
    }

    [Fact]
    public void PaidLevelOfAnUnboughtPackOpensTheUnlockPanelAndLoadsNothing()
    {
        Do("show packages");
        Do("UI/packages/grid/1 OnClick");
        // The unlock panel is dismissed first so the level click starts from the levels list.
        // After the wait the scene is still MainMenu, which shows that nothing was loaded.
        Do("UI/unlockPanel Back");
        Do("show levels");
        Do("UI/levels/grid/LevelD130 OnClick");
        Do("wait 1");
        Assert.True(Shown("UI/unlockPanel"));
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}
