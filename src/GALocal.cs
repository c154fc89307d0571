/*
 * Reports player activity to two analytics services: GoogleAnalytics gets screens and events with
 * a category, action, label and number, and Flurry gets named events with at most one "value"
 * parameter. The last page passed to SetPage is kept as the label for session-end, last-event and
 * coins-spent reports, and as the base of the no-funds store location. A store location must be
 * set before Purchase, which sends it with the product id; until then it is empty.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's analytics: pages and events go to Google Analytics, the rest to Flurry.
/// </summary>
public static class GALocal
{
    public enum Actions
    {
        Packages,
        Links,
        FreeShop
    }

    public enum Shops
    {
        MainMenu,
        ChooseLevelNoFunds
    }

    /// <summary>
    /// What the player did last; reported when the session ends or resumes after a long pause.
    /// </summary>
    public static string lastEvent = string.Empty;

    /// <summary>
    /// Picks CharacterShopClick's category: "CharacterShopMenu" when true, "CharacterShopGame"
    /// otherwise.
    /// </summary>
    public static bool CharacterShopFromMenu;
    public static bool BikeShopFromMenu;

    /// <summary>
    /// Empty until SetPage is first called.
    /// </summary>
    private static string page = string.Empty;
    private static string iapLocation = string.Empty;

    public static void Start()
    {
        GoogleAnalytics.LogEvent("Session", "Start", "Launch " + GSApp.TotalLaunches, 0);
    }

    public static void End()
    {
        GoogleAnalytics.LogEvent("Session", "End", page, 0);
    }

    public static void GameModeControls()
    {
        GoogleAnalytics.LogEvent("Controls", UserPrefs.Get(UserPrefs.Options.Accelerometer) ? "Accelerometer" : "Buttons", string.Empty, 0);
    }

    public static void SetPage(string name)
    {
        page = name;
        GoogleAnalytics.LogScreen(name);
    }

    public static void reportLastEvent()
    {
        GoogleAnalytics.LogEvent("LastEvent", lastEvent, page, 0);
    }

    public static void FlurryEvent(string name, string parameter = null)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        // Without a parameter Flurry gets an empty dictionary, not a null one.
        if (parameter != null)
        {
            parameters["value"] = parameter;
        }
        Flurry.LogEvent(name, parameters);
    }

    public static void FlurryClick(string name, string parameter = null)
    {
        FlurryEvent("Click " + name, parameter);
    }

    public static void ClickCount(Actions action, string label)
    {
        GoogleAnalytics.LogEvent("Click", action.ToString(), label, 1);
    }

    /// <summary>
    /// Where the coin store was opened from, reported with the purchase.
    /// </summary>
    public static void setIAPLocation(Shops shop)
    {
        iapLocation = shop.ToString();
    }

    public static void setIAPLocationNoFunds()
    {
        // E.g. page "ChooseLevel" gives "ChooseLevelNoFunds".
        iapLocation = page + "NoFunds";
    }

    public static void Purchase(string productId)
    {
        GoogleAnalytics.LogEvent("Purchase", productId, iapLocation, 1);
    }

    public static void CharacterShopClick(string label)
    {
        GoogleAnalytics.LogEvent(CharacterShopFromMenu ? "CharacterShopMenu" : "CharacterShopGame", "Click", label, 1);
    }

    public static void LevelEndInfoCommit(bool finished, string level, int deaths, int stars)
    {
        // Deaths go as the event's number, while Flurry gets deaths and stars in one string, e.g.
        // "deaths 2 stars 3".
        GoogleAnalytics.LogEvent("LevelEnd", finished ? "Finished" : "Exit", level, deaths);
        FlurryEvent("Level end " + level, "deaths " + deaths + " stars " + stars);
    }

    public static void PopUpGo(string name)
    {
        FlurryEvent("Pop up go", name);
    }

    public static void LoadProfileTimer(long milliseconds)
    {
        GoogleAnalytics.LogEvent("Profile", "Load", "ms", milliseconds);
    }

    public static void CustomizeUpgradeCount(string item, int price)
    {
        GoogleAnalytics.LogEvent("Customize", item, "price", price);
    }

    public static void CoinsSpentByUser(int coins)
    {
        GoogleAnalytics.LogEvent("Coins", "Spent", page, coins);
    }

    public static void BuyPackageCount(string package)
    {
        GoogleAnalytics.LogEvent("Package", "Buy", package, 1);
    }
}
