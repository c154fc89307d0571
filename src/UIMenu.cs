/*
 * Drives the main menu: shows the coin balance, keeps sign-in and reward badges in step with saved
 * flags, and routes button actions to panels, social services and the level list. Activate
 * refreshes the money label, starts a badge-polling coroutine and sets the game-network buttons.
 * It also hides the three Facebook buttons and removes the game-center button. OnEnable and
 * OnDisable pair the MoneysChanged and GameNetwork login subscriptions, so updates arrive only
 * while the menu is enabled. Play hands the chosen package to the levels panel before showing it.
 */
using UnityEngine;
using System.Collections;
using Galaxy.UI;
using Galaxy;
using Skins;

public class UIMenu : MonoBehaviour
{
    public UIButton scores;
    public UIButton facebook;
    public UIButton facebookLike;
    public UIButton facebookInvite;
    public UILabel moneys;
    public UIButton exitButton;
    public UIButton gameCenter;
    public UIButton playServicesSignIn;
    public UIButton playServices;
    public UIButton playServicesLeaderboard;
    public UIButton playServicesAchievements;
    public GameObject facebookMoney;
    public GameObject gameNetworkMoney;
    public GameObject facebookLikeMoney;
    public GameObject facebookInviteMoney;

    /// <summary>
    /// Drawer state for the leaderboard and achievements buttons; it starts closed, only
    /// PlayServiceDrawer toggles it, and OnGooglePlayConnect reapplies it.
    /// </summary>
    private bool isPlayServiceOpen = false;

    public UIGrid TopRightBarGrid;

    public System.Action Callback;

    [HideInInspector]
    public PackageInfo packageInfo;

    public UILevels levels;

    private void Activate()
    {
        UpdateMoney();
        StartCoroutine(checkButtons());
        OnGooglePlayConnect();

        facebook.gameObject.SetActive(false);
        facebookLike.gameObject.SetActive(false);
        facebookInvite.gameObject.SetActive(false);

        // The loop leaves packageInfo set to the last package in the list; with an empty list it
        // keeps its earlier value, which is null on the first run.
        foreach (PackageInfo info in ProductInfo.Instance.packages)
            packageInfo = info;

        // The button's object is destroyed and the field cleared, so later checks of gameCenter
        // see it as gone.
        if (gameCenter)
        {
            Destroy(gameCenter.gameObject);
            gameCenter = null;
        }
    }

    private void OnEnable()
    {
        // Repositioning on enable lays out whichever top-right buttons are currently active.
        TopRightBarGrid.Reposition();
        Messenger.AddListener("MoneysChanged", UpdateMoney);
        // Each subscription is removed in OnDisable with the same method, so a disabled menu gets
        // no callbacks and handlers do not pile up across enable cycles.
        Social.GameNetwork.OnLoginSuccess += OnGooglePlayConnect;
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("MoneysChanged", UpdateMoney);
        Social.GameNetwork.OnLoginSuccess -= OnGooglePlayConnect;
    }

    private void NoInternetConnection()
    {
        UI.instance.Message(string.Empty, Localizator.Get(LocalizatorStrings.NoInternet));
    }

    private void GetMoreCoins()
    {
        GALocal.setIAPLocation(GALocal.Shops.MainMenu);
        UI.instance.GetMoreCoins();
    }

    private void Upgrade()
    {
        GALocal.CharacterShopFromMenu = true;
        UI.instance.ShowCustomization(false);
    }

    private void ShowVideo()
    {

    }

    private void UpgradeBike()
    {
    }

    #region facebook
    private void OnFacebookConnect()
    {

    }
    #endregion

    #region gamenetwok
    private void OnGooglePlayConnect()
    {
		bool isSigned = Social.IsGameLoggedIn;
        // Exactly one of the sign-in and services buttons is visible, depending on login state,
        // while the two sub-buttons follow the drawer flag rather than the login.
        playServicesSignIn.gameObject.SetActive(!isSigned);
        playServices.gameObject.SetActive(isSigned);
        playServicesLeaderboard.gameObject.SetActive(isPlayServiceOpen);
        playServicesAchievements.gameObject.SetActive(isPlayServiceOpen);
        
        // The grid is repositioned after visibility changes so the layout matches the new set of
        // active buttons.
        TopRightBarGrid.Reposition();
    }
    #endregion

    

    /// <summary>
    /// Polls every half second: each reward badge stays visible until its matching GSApp flag
    /// records that action as ever done, and null badges are skipped. The loop runs until the
    /// object's coroutines are stopped, for example when its GameObject is deactivated.
    /// </summary>
    private IEnumerator checkButtons()
    {
        while (true)
        {
            if (facebookMoney != null)
                facebookMoney.SetActive(!GSApp.HasEverLoggedInFb);
            if (facebookLikeMoney != null)
                facebookLikeMoney.SetActive(!GSApp.HasEverLiked);
            if (facebookInviteMoney != null)
                facebookInviteMoney.SetActive(!GSApp.HasEverInvitedFriend);

            if (gameNetworkMoney != null)
                gameNetworkMoney.SetActive(!GSApp.HasEverLoggedInGameNetwork);

            yield return new WaitForSeconds(.5f);
        }
    }

    private void GameNetworkLogin()
    {
        Social.LoginGame();
    }

    private void PlayServiceAchievements()
    {
        Social.ShowAchievements();
    }

    private void PlayServiceDrawer()
    {
        // Flipping the flag shows or hides both sub-buttons together, then the bar is laid out
        // again.
        isPlayServiceOpen = !isPlayServiceOpen;

        playServicesLeaderboard.gameObject.SetActive(isPlayServiceOpen);
        playServicesAchievements.gameObject.SetActive(isPlayServiceOpen);

        TopRightBarGrid.Reposition();
    }

    private void GMGOpen()
    {
        UI.instance.ShowGMG();
    }

    private void ShowScores()
    {
        UI.instance.ShowScores();
    }

    private void ShowUpgrade()
    {
        // Customization gets true only when no Callback has been set.
        UI.instance.ShowCustomization(Callback == null);
    }

    private void ShowNotifications()
    {
        UI.instance.ShowNotifications();
    }

    private void Play()
    {
        levels.package = packageInfo;
        UI.instance.ShowPanel(levels);
    }

    private void PlayMulti()
    {
        Skillz.Launch();
    }

    private void ShowExitDialog()
    {
        UI.instance.Quest(
            Localizator.Get(LocalizatorStrings.Exit),
            Localizator.Get(LocalizatorStrings.ExitRequest),
            answer =>
            {
                // Yes quits the application; no returns to the panel stored as the question
                // dialog's prev.
                if (answer)
                    Application.Quit();
                else
                    UI.instance.ShowPanel(UI.instance.quest.prev);
            }
            , true
        );
    }

    public void UpdateMoney()
    {
        // Runs on Activate and on every MoneysChanged message; ConvertIfTooLarge formats the
        // balance for the label.
        moneys.text = Const.ConvertIfTooLarge(GSApp.Moneys);
    }

    private void FacebookLogin()
    {
		Social.Login();
    }

    private void Like()
    {
		Social.Like();
    }

    private void Invite()
    {
		Social.Invite();
    }
}
