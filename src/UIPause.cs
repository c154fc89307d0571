/*
 * Pause panel for a running level: Activate hides the free-game and upgrade buttons, and also
 * hides restart during a Skillz match. It freezes play by setting the time scale and listener
 * volume to 0. Exit, Die, Continue and Upgrade each set both back to 1. Exit broadcasts
 * OnForceLevelExit and clears checkpoint data, then aborts the match or loads the main menu.
 */
using UnityEngine;

public class UIPause : MonoBehaviour
{
    public UIButton restart;
    public UIPanel menu;
    public UIPanel game;
    public UIButton videoShare;
    public UIButton FreeGameButton;
    public UIButton updradeButton;

    protected void Activate()
    {
        if (Skillz.IsMatchInProgress())
        {
            FreeGameButton.gameObject.SetActive(false);
            updradeButton.gameObject.SetActive(false);
            restart.gameObject.SetActive(false);
        }
        else
        {
            FreeGameButton.gameObject.SetActive(false);
            updradeButton.gameObject.SetActive(false);
        }

        Time.timeScale = 0;
        AudioListener.volume = 0f;
    }

    public void Exit()
    {
        Messenger.Invoke("OnForceLevelExit");

        GSRideController.checkpointData = null;
        Time.timeScale = 1;
        AudioListener.volume = 1f;
        if (Skillz.IsMatchInProgress())
        {
            Skillz.AbortMatch();
        }
        else
        {
            UI.instance.LoadMainMenu();
        }        
    }

    public void Restart()
    {
        GSRideController.instance.Restart();
    }

    public void Die()
    {
        print("^^^^^^^^^ Die");
        Time.timeScale = 1;
        AudioListener.volume = 1f;
        // Time is resumed and the game panel shown before BikeDiedPause is sent, so listeners run
        // with normal time.
        UI.instance.ShowPanel(game);

        Messenger.Invoke("BikeDiedPause");
    }

    public void Continue()
    {
        Time.timeScale = 1;
        AudioListener.volume = 1f;
        UI.instance.ShowPanel(game);
    }

    private void Upgrade()
    {
        GSRideController.checkpointData = null;
        LevelInfo currentLevel = UI.CurrentLevel;
        UI.instance.uprgade.Callback = () => 
        {
        };
        UI.instance.ShowUpgrade();
        Time.timeScale = 1;
        AudioListener.volume = 1f;
    }

    void VideoShare()
    {

    }

    private void FreeGame()
    {

    }
}
