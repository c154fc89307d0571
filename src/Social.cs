/*
 * Static wrappers that pass each social action to the FB or PlayGamesPlatform calls and set the
 * matching GSApp "has ever" flag inside their result callbacks, only when the result is success. A
 * successful game-network sign-in is also announced through GameNetwork.OnLoginSuccess, while a
 * Facebook sign-in or a sent invite runs the social achievement check instead. Liking sets its
 * flag at once, since opening a page gives back no result.
 */
using System;
using UnityEngine;

/// <summary>
/// Facebook and the game network (Play Games). Each action records that the player has done it once.
/// </summary>
public static class Social
{
    private const string FacebookPageUrl = "https://www.facebook.com/biketrialgame";

    public class User
    {
        public string Id;
        public string AccessToken;
    }

    public static class GameNetwork
    {
        /// <summary>
        /// Raised on each successful LoginGame; a failed sign-in raises nothing.
        /// </summary>
        public static event Action OnLoginSuccess;

        internal static void LoginSucceeded()
        {
            // Skips the call while no handler is subscribed, since invoking a null event would
            // throw.
            if (OnLoginSuccess != null)
            {
                OnLoginSuccess();
            }
        }
    }

    public static bool IsLoggedIn
    {
        get { return FB.IsLoggedIn; }
    }

    public static bool IsGameLoggedIn
    {
        get { return PlayGamesPlatform.IsAuthenticated; }
    }

    /// <summary>
    /// The signed-in Facebook user; both values are null while logged out.
    /// </summary>
    public static User UserInfo
    {
        // A new User is built on each read, so it keeps the values of that moment and does not
        // follow a later login or logout.
        get { return new User { Id = FB.UserId, AccessToken = FB.AccessToken }; }
    }

    public static void Login()
    {
        FB.Login(delegate(bool success)
        {
            if (success)
            {
                GSApp.HasEverLoggedInFb = true;
                Vellatix.Achievements.CheckAtSocial();
            }
        });
    }

    public static void Logout()
    {
        FB.Logout();
    }

    public static void LoginGame()
    {
        PlayGamesPlatform.Authenticate(delegate(bool success)
        {
            if (success)
            {
                GSApp.HasEverLoggedInGameNetwork = true;
                GameNetwork.LoginSucceeded();
            }
        });
    }

    public static void Like()
    {
        // Set without any check, because opening the page cannot tell whether the player actually
        // liked it.
        GSApp.HasEverLiked = true;
        Application.OpenURL(FacebookPageUrl);
    }

    public static void Invite()
    {
        FB.AppRequest("Come ride with me!", delegate(bool sent)
        {
            if (sent)
            {
                GSApp.HasEverInvitedFriend = true;
                Vellatix.Achievements.CheckAtSocial();
            }
        });
    }

    public static void ShowAchievements()
    {
        PlayGamesPlatform.ShowAchievementsUI();
    }

    public static void ReportAchievement(string id)
    {
        PlayGamesPlatform.ReportProgress(id);
    }

    public static void GetAvatar(string userId, UITexture avatar)
    {
        avatar.mainTexture = FB.GetPicture(userId);
    }
}
