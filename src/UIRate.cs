/*
 * Rate prompt: all three choices return to the main menu, and AskMeLater also resets
 * GSApp.LaunchCount to 0.
 */
using UnityEngine;

public class UIRate : MonoBehaviour
{   
    public UIMenu main;

    void Start()
    {
        useGUILayout = false;
    }

    void RateNow()
    {
        UI.instance.RateNow();
        UI.instance.ShowPanel(main);
    }

    void AskMeLater()
    {
        GSApp.LaunchCount = 0;
        UI.instance.ShowPanel(main);
    }

    void NoThanks()
    {
        UI.instance.ShowPanel(main);
    }
}
