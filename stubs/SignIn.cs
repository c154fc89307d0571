// Stand-in for the Facebook and Play Games sign-in SDKs: a sign-in succeeds at once for the local player,
// whose id is the setting PLAYER_ID (an environment variable, "local-player" when unset). Achievements
// reported are kept in memory for this run.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FB
{
    public static bool IsLoggedIn { get; private set; }
    public static string UserId { get; private set; }
    public static string AccessToken { get; private set; }

    public static void Login(Action<bool> onResult)
    {
        UserId = Environment.GetEnvironmentVariable("PLAYER_ID") ?? "local-player";
        AccessToken = Guid.NewGuid().ToString("N");
        IsLoggedIn = true;
        onResult(true);
    }

    public static void Logout()
    {
        IsLoggedIn = false;
        UserId = null;
        AccessToken = null;
    }

    /// <summary>
    /// The friend request dialog: sent when the player is logged in.
    /// </summary>
    public static void AppRequest(string message, Action<bool> onResult)
    {
        Debug.Log("Facebook request: " + message);
        onResult(IsLoggedIn);
    }

    /// <summary>
    /// The profile picture of a user: a blank placeholder.
    /// </summary>
    public static Texture2D GetPicture(string userId)
    {
        Texture2D picture = new Texture2D(50, 50);
        picture.name = userId;
        return picture;
    }
}

public static class PlayGamesPlatform
{
    private static List<string> reported = new List<string>();

    public static bool IsAuthenticated { get; private set; }

    public static void Authenticate(Action<bool> onResult)
    {
        IsAuthenticated = true;
        onResult(true);
    }

    public static void ReportProgress(string achievementId)
    {
        reported.Add(achievementId);
    }

    public static void ShowAchievementsUI()
    {
        Debug.Log("Play Games: achievements " + string.Join(", ", reported));
    }
}
