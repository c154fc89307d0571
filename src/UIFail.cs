/*
 * Drives the crash screen. Activate sets the buttons according to whether a Skillz match is
 * running, counts fails on the same level while racing a shadow, plays music and crowd sound, and
 * starts a coroutine that eases the main camera toward the crashed target. The level name and fail
 * count are static, so they outlast this panel and reset only when the loaded level name changes.
 * Restart keeps checkpoint data, while StartOver, Exit and Upgrade clear it first.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class UIFail : MonoBehaviour
{
    private static string _failLevel;
    private static int _failCount;


    public AudioClip music;
    public AudioClip[] crowd;

    public UIButton restart;
    public UIPanel game;
    public UIPanel menu;
    public UIButton videoShare;

    public UIButton FreeGameButton;
    public UIButton updradeButton;

    [SerializeField]
    private GameObject _buttons;

    [SerializeField]
    private GameObject _invite;

    public void Activate()
    {

        // For example, failing twice on one level gives a count of 2, and loading a different
        // level resets it to 0 before counting.
        if (_failLevel != Application.loadedLevelName)
        {
            _failLevel = Application.loadedLevelName;
            _failCount = 0;
        }

        // The free-game and upgrade buttons are hidden in both branches; restart is hidden as well
        // only during a match.
        if (Skillz.IsMatchInProgress())
        {
            FreeGameButton.gameObject.SetActive(false);
            updradeButton.gameObject.SetActive(false);
            restart.gameObject.SetActive(false);
        } else
        {
            FreeGameButton.gameObject.SetActive(false);
            updradeButton.gameObject.SetActive(false);
        }

        if (GSApp.isPlayingAgainstShadow)
        {
            GALocal.lastEvent = "Crash dual";

            _failCount++;
            print("!!!!! fail count is " + _failCount);
        }
        else
        {
            GALocal.lastEvent = "Crash alone";
        }

        Music.PlayMusic(music);
        SfxQueue.PlayClipAtPoint(crowd, target.transform.position);
        StartCoroutine(updateCamera(target));

        // showInvite is checked on every Activate, and when it is true the invite block replaces
        // the normal buttons until SkipInvite.
        if (showInvite())
        {
            GALocal.FlurryEvent("upgrade gear");
            _buttons.gameObject.SetActive(false);
            _invite.gameObject.SetActive(true);
        } else
        {
            _buttons.gameObject.SetActive(true);
            _invite.gameObject.SetActive(false);
        }
    }

    private bool showInvite()
    {
        print("!!!!! show invite lunch count " + GSApp.TotalLaunches);
        // All conditions must hold: the launch count is divisible by 3, the current bike is not
        // the coolest, and the shadow fail count is a positive multiple of 8, such as 8 or 16.
        if (GSApp.TotalLaunches % 3 == 0 && !GSApp.IsCurrentBikeIsCoolest ()
            && _failCount > 0 && _failCount % 8 == 0)
        {
            return true;
        }
        
        return false;
    }

    private void SkipInvite()
    {
        _buttons.gameObject.SetActive(true);
        _invite.gameObject.SetActive(false);
    }

    protected void OnDisable()
    {
        StopAllCoroutines();
    }

    public void Restart()
    {
        UI.instance.ReloadLevel();
    }

    public void StartOver()
    {
        // Unlike Restart, clears checkpointData before reloading.
        GSRideController.checkpointData = null;
        UI.instance.ReloadLevel();
    }

    public void Exit()
    {
        Messenger.Invoke("OnForceLevelExit");
        GSRideController.checkpointData = null;//если психанули сразу после фейла
        // During a Skillz match the match is aborted instead of loading the main menu.
        if (Skillz.IsMatchInProgress())
        {
            Skillz.AbortMatch();
        }
        else
        {
            UI.instance.LoadMainMenu();
        }
    }

    public Transform target;

    private static System.Action improvedAction = null;
    public UIPanel upgradePanel;

    /// <summary>
    /// On each fixed step the camera moves a fraction, 3 × fixedDeltaTime, toward a point 3 units
    /// along x and 2 up from the target, and turns toward the target with an extra 25° yaw. The
    /// loop ends when either transform is destroyed, and OnDisable also stops it.
    /// </summary>
    private IEnumerator updateCamera(Transform target)
    {
        Vector3 offset = new Vector3(3, 2, 0);
        Camera mainCamera = Camera.main;
        Transform cameraTransform = mainCamera.transform;
        Quaternion rot = Quaternion.AngleAxis(25f, Vector3.up);
        while (cameraTransform && target)
        {
            Vector3 newPos = target.position + offset;
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, newPos, Time.fixedDeltaTime * 3f);
            Quaternion newRot = Quaternion.LookRotation(target.position - cameraTransform.position) * rot;
            cameraTransform.rotation = Quaternion.Lerp(cameraTransform.rotation, newRot, Time.fixedDeltaTime);
            yield return new WaitForFixedUpdate();
        }
    }

    void Upgrade()
    {
        GALocal.PopUpGo ("Upgrade gear");
        GSRideController.checkpointData = null;
        LevelInfo level = UI.CurrentLevel;
        UI.instance.uprgade.Callback = () =>
        {
        };
        UI.instance.ShowUpgrade();
    }

    void VideoShare()
    {
    }


    void FreeGame()
    {
    }

}
