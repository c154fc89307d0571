/*
 * Stores the player's coins, bike, outfit, one-time flags and launch counters in PlayerPrefs under
 * fixed keys, reading and writing on each access rather than caching. Changing coins broadcasts
 * "MoneysChanged" through Messenger. Flags are kept as ints where only 1 means true. The
 * social-task flags also pay TaskReward coins when they turn from false to true. The user profile
 * is the only value held in memory, and it is created on first use.
 */
using System;
using UnityEngine;

/// <summary>
/// The player's state, kept in PlayerPrefs.
/// </summary>
public static class GSApp
{
    /// <summary>
    /// Entries follow CharacterParts' slot order, and each names a prefab within its slot's group.
    /// </summary>
    public const string DefaultCharacter = "Shoes_8,Gloves_1,Helmet_8,Body_5,Legs_12";
    public const string DefaultBike = "Classic_Default";
    public const string CoolestBike = "Phantom";
    /// <summary>
    /// Coins paid the first time the player does a social task (login, like, invite, rate, subscribe).
    /// </summary>
    public const int TaskReward = 100;

    private static UserProfile userProfile;

    public static int Moneys
    {
        // Reads 0 when no coins were ever stored.
        get { return PlayerPrefs.GetInt("Moneys", 0); }
        set
        {
            // Writes before notifying, so listeners that read Moneys see the new amount.
            PlayerPrefs.SetInt("Moneys", value);
            Messenger.Invoke("MoneysChanged");
        }
    }

    public static void Buy(int price)
    {
        // Goes through the setter, so buying also raises MoneysChanged; e.g. 250 coins and price
        // 100 leave 150.
        Moneys -= price;
    }

    public static bool HaveEnoughMoney(int price)
    {
        return Moneys >= price;
    }

    /// <summary>
    /// "name_colour", e.g. "Classic_Default".
    /// </summary>
    public static string Bike
    {
        get { return PlayerPrefs.GetString("Bike", DefaultBike); }
        set { PlayerPrefs.SetString("Bike", value); }
    }

    /// <summary>
    /// The rider's outfit: part names in slot order, comma separated.
    /// </summary>
    public static string Character
    {
        get { return PlayerPrefs.GetString("Character", DefaultCharacter); }
        set { PlayerPrefs.SetString("Character", value); }
    }

    /// <summary>
    /// Slots: 0 feet, 1 gloves, 2 head, 3 body, 4 legs.
    /// </summary>
    public static string[] CharacterParts
    {
        // Split anew on every read; with the default outfit, index 2 is "Helmet_8".
        get { return Character.Split(','); }
    }

    public static UserProfile UserProfile
    {
        get
        {
            // Created on first access and then reused for the rest of the run.
            if (userProfile == null)
            {
                userProfile = new UserProfile();
            }
            return userProfile;
        }
    }

    public static bool HasEverLoggedInFb
    {
        get { return getFlag("HasEverLoggedInFb"); }
        // Goes through setTaskFlag, so the first login pays TaskReward.
        set { setTaskFlag("HasEverLoggedInFb", value); }
    }

    public static bool HasEverLoggedInGameNetwork
    {
        get { return getFlag("HasEverLoggedInGameNetwork"); }
        set { setTaskFlag("HasEverLoggedInGameNetwork", value); }
    }

    public static bool HasEverInvitedFriend
    {
        get { return getFlag("HasEverInvitedFriend"); }
        set { setTaskFlag("HasEverInvitedFriend", value); }
    }

    public static bool HasEverLiked
    {
        get { return getFlag("HasEverLiked"); }
        set { setTaskFlag("HasEverLiked", value); }
    }

    public static bool HasEverRated
    {
        get { return getFlag("HasEverRated"); }
        set { setTaskFlag("HasEverRated", value); }
    }

    public static bool HasEverSubscribedYoutube
    {
        get { return getFlag("HasEverSubscribedYoutube"); }
        set { setTaskFlag("HasEverSubscribedYoutube", value); }
    }

    public static bool HasEverTutorialShow
    {
        get { return getFlag("HasEverTutorialShow"); }
        // Plain flags like this one pay nothing when set.
        set { setFlag("HasEverTutorialShow", value); }
    }

    public static bool HasDefaultControlChoised
    {
        get { return getFlag("HasDefaultControlChoised"); }
        set { setFlag("HasDefaultControlChoised", value); }
    }

    public static bool FBAppInviteWasSent
    {
        get { return getFlag("FBAppInviteWasSent"); }
        set { setFlag("FBAppInviteWasSent", value); }
    }

    public static bool FacebookAutoConnect
    {
        get { return getFlag("FacebookAutoConnect"); }
        set { setFlag("FacebookAutoConnect", value); }
    }

    public static int TotalLaunches
    {
        get { return PlayerPrefs.GetInt("TotalLaunches"); }
        set { PlayerPrefs.SetInt("TotalLaunches", value); }
    }

    public static int TotalLaunchesSinceUpdate
    {
        get { return PlayerPrefs.GetInt("TotalLaunchesSinceUpdate"); }
        set { PlayerPrefs.SetInt("TotalLaunchesSinceUpdate", value); }
    }

    public static int TotalLaunchesSinceOctoberUpdate
    {
        get { return PlayerPrefs.GetInt("TotalLaunchesSinceOctoberUpdate"); }
        set { PlayerPrefs.SetInt("TotalLaunchesSinceOctoberUpdate", value); }
    }

    public static int LaunchCount
    {
        get { return PlayerPrefs.GetInt("LaunchCount"); }
        set { PlayerPrefs.SetInt("LaunchCount", value); }
    }

    public static int GmgShowCount
    {
        get { return PlayerPrefs.GetInt("GmgShowCount"); }
        set { PlayerPrefs.SetInt("GmgShowCount", value); }
    }

    public static int FacebookInviteCount
    {
        get { return PlayerPrefs.GetInt("FacebookInviteCount"); }
        set { PlayerPrefs.SetInt("FacebookInviteCount", value); }
    }

    public static int DuelsWon
    {
        get { return PlayerPrefs.GetInt("DuelsWon"); }
        set { PlayerPrefs.SetInt("DuelsWon", value); }
    }

    public static bool GameClicked(LinkInfo link)
    {
        // One flag per link, keyed by "GameClicked_" followed by the link's url.
        return getFlag("GameClicked_" + link.url);
    }

    public static void ClickGame(LinkInfo link)
    {
        setFlag("GameClicked_" + link.url, true);
    }

    /// <summary>
    /// True while the level being played has an opponent's recorded ride.
    /// </summary>
    public static bool isPlayingAgainstShadow
    {
        // False when no level is current, or when the current level has no opponent score.
        get { return UI.CurrentLevel != null && UI.CurrentLevel.OpponentScore != null; }
    }

    public static bool IsCurrentBikeIsCoolest()
    {
        // Compares only the name before the first underscore; "Phantom_Red" counts as the coolest
        // bike, "Classic_Default" does not.
        return Bike.Split('_')[0] == CoolestBike;
    }

    private static bool getFlag(string key)
    {
        // A missing key reads as 0, so an unset flag is false.
        return PlayerPrefs.GetInt(key) == 1;
    }

    private static void setFlag(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    private static void setTaskFlag(string key, bool value)
    {
        // The old value is read before writing, so reward is paid only on a change from false to
        // true. Setting true twice pays 100 once, while clearing the flag and setting it again
        // pays again.
        bool done = getFlag(key);
        setFlag(key, value);
        if (value && !done)
        {
            Moneys += TaskReward;
        }
    }
}
