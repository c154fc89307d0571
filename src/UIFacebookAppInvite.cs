/*
 * Offers an app invite. Connect records that the invite was sent, saves PlayerPrefs, opens the
 * game's app-centre page and returns to the main menu, while NoThanks only returns. NeedToShow
 * always reports false.
 */
using UnityEngine;
using mobi;

public class UIFacebookAppInvite : MonoBehaviour
{

    private const string _facebookGameURI = "http://facebook.com/appcenter/trialxtreme_iii/?m2w";
    
    public UIMenu main;

    public UILabel ActionButton;

    public UIFacebookAppInvite()
    {
        ;
    }

    void Connect()
    {
        GSApp.FBAppInviteWasSent = true;
        PlayerPrefs.Save();
        UnityEngine.Application.OpenURL(_facebookGameURI);
        UI.instance.ShowPanel(main);
    }

    void NoThanks()
    {
        UI.instance.ShowPanel(main);
    }

    public static bool NeedToShow()
    {
        return false;
    }
}
