/*
 * Prompt panel that logs in through Social or its game login and then returns to the main menu
 * panel. Each Activate shows the Android view, increments GSApp's invite counter and resets the
 * local click count.
 */
using UnityEngine;
using mobi;

public class UIFacebookConnection : MonoBehaviour
{
    public UIMenu main;

    private int clicks = 0;

    public GameObject AndroidView;
    public GameObject iOSView;

    public UIFacebookConnection()
    {
        ;
    }

    void Activate()
    {
        AndroidView.SetActive(true);
        GSApp.FacebookInviteCount++;
        clicks = 0;
    }

    void Connect()
    {
        Social.Login();
        UI.instance.ShowPanel(main);
    }

    void ConnectGPGS()
    {
        Social.LoginGame();
        UI.instance.ShowPanel(main);
    }

    void NoThanks()
    {
        UI.instance.ShowPanel(main);
    }

}
