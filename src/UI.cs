/*
 * Singleton MonoBehaviour that survives scene loads and routes every screen change: it tracks one
 * current panel, deactivates the registered panels and activates the requested one, and in the
 * main scene glides the main camera to that panel's frame. Scene changes go through loadScene,
 * which shows white faders, loads asynchronously, hides the faders and, for the main scene, resets
 * the camera and opens the menu before running an optional callback. Level selection checks
 * purchase, play and unlock state and asks the player through the question or message dialogs
 * before spending coins. The app lifecycle hooks keep launch counters, pause time and screen sleep
 * timeouts.
 */
using UnityEngine;
using System.Collections;
using System;

// Design pattern: singleton
public class UI : MonoBehaviour {
    // ------- Static Fields
    public static UI instance;
    /// <summary>
    /// Cached level for the loaded scene; LoadMainMenu clears it so the getter looks it up again.
    /// </summary>
    private static LevelInfo currentLevel;

    public static LevelInfo CurrentLevel {
        get {
            if (currentLevel == null) {
                // Lookup happens lazily on the first read after clearing; if it returns null,
                // every later read retries it.
                currentLevel = ProductInfo.Instance.GetLevel(Application.loadedLevelName);
            }
            return currentLevel;
        }
        set { currentLevel = value; }
    }

    // ------- Fields
    // Dialogs
    public UIQuestion quest;
    public UIMessage message;

    // Panels
    public UIPanel[] panels;
    public UIPanel initialPanel;
    /// <summary>
    /// Panel last passed to ShowPanelNow; the Show methods store it as their back target before
    /// switching, so it must be read before the switch replaces it.
    /// </summary>
    private UIPanel currentPanel;
    /// <summary>
    /// Counter of camera moves started; each moveCamera keeps its own number and gives up once a
    /// newer move has raised the counter.
    /// </summary>
    private int cameraMoves;
    public bool IsOnInitialScreen {
	get { return currentPanel == initialPanel; }
    }

    public UIMenu menu;
    public UIPackages packages;
    public UIGame game;
    public UIInapp inapp;
    public UICustomize customize;
    public UIBikeCustomize bikeCustomize;
    public UIFacebookConnection facebookConnection;
    public UIFacebookAppInvite facebookAppInvite;
    public UIScores scores;
    public UILevelScores levelScores;
    public UINotifications notifications;
    public UILevels levels;
    public UIPause pause;
    public UIDefaultControlChoice defaultControlChoice;
    public UIProfileSync profileSync;

    // Faders
    public UIWidget[] faders;

    // Main camera positions
    public Transform mainCameraPos;

    //Teaser
    public UITeaser teaser;

    public UIPackageUnlock unlockPanel;
    public UIUpgrade uprgade;
    public UILinks getMoreGame;
    public UIUpdate updatePanel;
    
    public UIBriviVoPanel briviVoPanel;

    public UINoVideo noVideo;

    //--------------------------------------------------------------------------

    protected void Awake() {
        // Only the first instance becomes the singleton and persists across scenes; a copy created
        // when a scene holding this object loads again destroys itself at once.
        if (!instance) {
            useGUILayout = false;
            instance = this;
            DontDestroyOnLoad(gameObject);

            if (GSApp.TotalLaunches == 0) { // first time
            }
            // Counters rise once per process, because only the surviving first instance reaches
            // this branch.
            GSApp.TotalLaunches++;
            GSApp.TotalLaunchesSinceUpdate++;
            GSApp.TotalLaunchesSinceOctoberUpdate++;
        } else {
            DestroyImmediate(gameObject);
        }
    }

    IEnumerator Start() {

        GALocal.GameModeControls();

        GSApp.LaunchCount++;

        Vellatix.Achievements.Initialize();

        GALocal.SetPage("MainMenu");

        // Faders are reset to white and hidden so the first scene load starts from a known state.
        foreach (UIWidget fader in faders) {
            fader.color = Color.white;
            fader.gameObject.SetActive(false);
        }

        foreach (UIPanel panel in panels) {
            panel.gameObject.SetActive(false);
        }

        // Goes through ShowPanel so the initial panel's name is also reported as the current page.
        ShowPanel(initialPanel);

        yield return new WaitForSeconds(0.1f);

        Screen.fullScreen = true;
    }

    protected void OnEnable() {
        // Paired with the removals in OnDisable so a disabled or destroyed instance stops
        // receiving these events.
        Messenger<GSRideController>.AddListener("ControllerStarted", controllerStart);
        Messenger<string>.AddListener("Hint", Hint);
    }

    protected void OnDisable() {
        Messenger<GSRideController>.RemoveListener("ControllerStarted", controllerStart);
        Messenger<string>.RemoveListener("Hint", Hint);
    }

    protected void Update() {
        // Orientation follows the device only in the main scene and only for the two landscape
        // readings; any other reading leaves the screen orientation unchanged.
        if (Application.loadedLevelName == ProductInfo.Instance.mainScene && (Input.deviceOrientation == DeviceOrientation.LandscapeLeft || Input.deviceOrientation == DeviceOrientation.LandscapeRight)) {
            if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft) {
                Screen.orientation = ScreenOrientation.LandscapeLeft;
            } else if (Input.deviceOrientation == DeviceOrientation.LandscapeRight) {
                Screen.orientation = ScreenOrientation.LandscapeRight;
            }
        }

        // Forces a collection on every 30th frame, e.g. frames 30, 60, 90.
        if (Time.frameCount % 30 == 0)
        {
            GC.Collect();
        }
    }

    private void OnApplicationQuit() {
        PlayerPrefs.Save();
        GALocal.reportLastEvent();
    }

    protected void OnApplicationPause(bool pause) {
        GC.Collect();
        if (pause) {
            print("^^^^^^^^^^^^^^^ Application paused");
            Screen.sleepTimeout = 180;
            // Pause time is saved as a string of seconds since startup, so the resume branch can
            // measure how long the app was away.
            PlayerPrefs.SetString("PauseExitTime", Time.realtimeSinceStartup + string.Empty);
            PlayerPrefs.Save();
        } else {
            print("^^^^^^^^^^^^^^^ Application un paused");
            float lastTime;
            // Reports only if the stored time parses and at least 1800 seconds passed, e.g. paused
            // at 100 s and resumed at 1950 s gives 1850. If parsing fails, nothing is reported.
            if (float.TryParse(PlayerPrefs.GetString("PauseExitTime"), out lastTime) && Time.realtimeSinceStartup - lastTime >= 1800) {
                GALocal.reportLastEvent();
            }
            Screen.sleepTimeout = 15;
        }
    }

    protected void OnApplicationFocus(bool focus) {
        if (focus) {
            Screen.sleepTimeout = 180;
        } else {
            print("^^^^^^^^^^^^^^^ Application out focus");
            Screen.sleepTimeout = 15;
        }
    }

    // ------- Messages

    public void ShowPanel(GameObject obj) {
        ShowPanel(obj.GetComponent<UIPanel>());
    }

    public void ShowPanel(Component comp) {
        ShowPanel(comp.GetComponent<UIPanel>());
    }

    /// <summary>
    /// Панель с сообщением крупно по центру
    /// </summary>
    public void ShowMessagePanel(UIMessage message) {
        // The message is laid over the screen by hiding the current panel instead of switching, so
        // currentPanel stays set and HideMessagePanel can bring it back.
        message.gameObject.SetActive(true);
        currentPanel.gameObject.SetActive(false);
    }

    public void HideMessagePanel() {
        currentPanel.gameObject.SetActive(true);
    }

    public void ShowPanel(UIPanel panel) {
        print("!!!!!!!Show pannel " + panel.name);
        // Reports the page name first; ShowPanelNow performs the switch without reporting.
        GALocal.SetPage(panel.name);
        ShowPanelNow(panel);
    }

    public void ShowPanelNow(UIPanel panel) {
        UICameraRotator oldRotator = null;

        // The old panel's rotator is captured before currentPanel is overwritten, so its
        // rotate-back can run before the camera moves.
        if (currentPanel) {
            oldRotator = currentPanel.GetComponent<UICameraRotator>();
            currentPanel.SendMessage("OnClose", SendMessageOptions.DontRequireReceiver);
        }

        currentPanel = panel;

        UIFrame frame = currentPanel.GetComponent<UIFrame>();
        // Only panels with a UIFrame in the main scene move the camera; the four branches choose
        // whether the old rotator turns back first and whether the new rotator initializes after
        // arrival.
        if (frame && Application.loadedLevelName == ProductInfo.Instance.mainScene) {
            UICameraRotator rotator = currentPanel.GetComponent<UICameraRotator>();
            if (oldRotator) {
                if (rotator) {
                    StartCoroutine(moveCamera(frame.cameraPos, frame.duration, oldRotator.C_RotateToInitial(), rotator.Initialize));
                } else {
                    StartCoroutine(moveCamera(frame.cameraPos, frame.duration, oldRotator.C_RotateToInitial(), null));
                }
            } else {
                if (rotator) {
                    StartCoroutine(moveCamera(frame.cameraPos, frame.duration, null, rotator.Initialize));
                } else {
                    StartCoroutine(moveCamera(frame.cameraPos, frame.duration, null, null));
                }
            }
        }

        // Every registered panel is deactivated, the new one included when listed, and the new one
        // is reactivated just below.
        foreach (UIPanel p in panels) {
            p.gameObject.SetActive(false);
        }

        if (currentPanel) {
            panel.gameObject.SetActive(true);
            panel.enabled = true;
            // Panels may optionally handle Activate; a missing receiver is ignored.
            panel.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Fades child widget alpha from 0 to 1 over 0.3 s of real time, so it also runs while time is
    /// scaled to zero; e.g. 0.15 s in, alpha is 0.5. Widgets tagged Hidden are left alone.
    /// </summary>
    private IEnumerator showPanel(UIPanel panel) {
        print("!!!!!!!Show pannel " + panel.name);

        float duration = .3f;

        if (!panel)
            yield break;

        panel.gameObject.SetActive(true);
        panel.enabled = true;
        panel.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);

        float start = 0;
        float end = 1;

        float startTime = Time.realtimeSinceStartup;
        float currentTime = Time.realtimeSinceStartup;

        while (currentTime - startTime < duration) {
            currentTime = Time.realtimeSinceStartup;

            float alpha = Mathf.Lerp(start, end, (currentTime - startTime) / duration);
            foreach (UIWidget widget in panel.GetComponentsInChildren<UIWidget>()) {
                if (widget.gameObject.tag != "Hidden") {
                    widget.alpha = alpha;
                }
            }

            yield return 0;
        }

        // The last loop step can stop just short of full alpha, so the end value is set exactly
        // here.
        foreach (UIWidget widget in panel.widgets) {
            if (widget.gameObject.tag != "Hidden") {
                widget.alpha = end;
            }
        }
    }

    /// <summary>
    /// Mirror of showPanel: stops coroutines on the panel's children, disables the panel, fades
    /// alpha from 1 to 0 and deactivates the object once the fade ends.
    /// </summary>
    private IEnumerator hidePanel(UIPanel panel) {
        float duration = .3f;

        if (!panel)
            yield break;

        float start = 1;
        float end = 0;

        panel.gameObject.BroadcastMessage("StopAllCoroutines", SendMessageOptions.DontRequireReceiver);
        panel.enabled = false;

        float startTime = Time.realtimeSinceStartup;
        float currentTime = Time.realtimeSinceStartup;

        while (currentTime - startTime < duration) {
            currentTime = Time.realtimeSinceStartup;

            float alpha = Mathf.Lerp(start, end, (currentTime - startTime) / duration);
            foreach (UIWidget widget in panel.GetComponentsInChildren<UIWidget>()) {
                if (widget.gameObject.tag != "Hidden") {
                    widget.alpha = alpha;
                }
            }

            yield return 0;
        }

        foreach (UIWidget widget in panel.widgets) {
            if (widget.gameObject.tag != "Hidden") {
                widget.alpha = end;
            }
        }

        panel.gameObject.SetActive(false);
    }

    private IEnumerator moveCamera(Transform target, float duration, IEnumerator prevTransition = null, Action callback = null) {
        // The move number is taken before waiting on the previous transition, so a newer move
        // started during that wait cancels this one.
        int move = ++cameraMoves;
        if (prevTransition != null) {
            yield return StartCoroutine(prevTransition);
        }

        float time = 0;
        // Camera.main is read again on each frame and at the end, so a replaced main camera is
        // still the one moved.
        Transform cameraTrans = Camera.main.transform;
        Vector3 startPosition = cameraTrans.position;
        Quaternion startRotation = cameraTrans.rotation;

        // Uses scaled deltaTime, so the move stalls while the game is paused. The final position
        // is set exactly after the loop; a newer move stops this one.
        while (time < duration && move == cameraMoves) {
            cameraTrans = Camera.main.transform;
            // Interpolates from the pose at move start, e.g. duration 0.5 and time 0.25 place the
            // camera halfway.
            cameraTrans.position = Vector3.Lerp(startPosition, target.position, time / duration);
            cameraTrans.rotation = Quaternion.Lerp(startRotation, target.rotation, time / duration);
            time += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        if (move != cameraMoves) {
            yield break;
        }

        cameraTrans = Camera.main.transform;
        cameraTrans.position = target.position;
        cameraTrans.rotation = target.rotation;

        // The callback runs only after a move completes, never for one superseded by a newer move.
        if (callback != null) {
            callback();
        }
    }

    public void Quest(string title, string text, Action handler, bool dontCloseOnAgree = false) {
        // Adapts the plain handler so it runs only when the player agrees.
        Quest(title, text, delegate(bool res) {
            if (res && handler != null) {
                handler();
            }
        },dontCloseOnAgree);
    }

    public void Quest(string title, string text, Action<bool> handler, bool dontCloseOnAgree = false) {
        quest.text.text = text;
        quest.title.text = title;
        // The previous panel is recorded before ShowPanel replaces currentPanel, so the dialog can
        // return to it.
        quest.prev = currentPanel;
        quest.handler = handler;
        quest.dontCloseOnAgree = dontCloseOnAgree;
        ShowPanel(quest.GetComponent<UIPanel>());
    }

    public void Message(string title, string text, Action handler = null) {
        message.text.text = text;
        message.title.text = title;
        message.prev = currentPanel;
        message.handler = handler;
        // Unlike Quest, this does not switch panels, so currentPanel still refers to the screen
        // under the message.
        ShowMessagePanel(message);
    }

    public void Hint(string message) {
    }

    private void controllerStart(GSRideController controller) {
        // Switches straight to the game panel without reporting a page.
        ShowPanelNow(game.GetComponent<UIPanel>());
    }

    // ------------------------------------------------------------------------

    public void LoadMainMenu() {
        // Clearing the cache makes CurrentLevel look the level up again after the menu scene
        // loads.
        currentLevel = null;
        StartCoroutine(loadScene(ProductInfo.Instance.mainScene));
        GSRideController.restartDistanceTime = 0;
    }

    public void LoadLevel(LevelInfo info, bool isNew) {
        Debug.Log("++++++++++++++++ LoadLevel " + (info != null ? info.scene : "null"));

        if (info == null) {
            LoadMainMenu();
        } else {

            if (isNew && Skillz.IsMatchInProgress()) {
            }
            currentLevel = info;

            // Stops every coroutine on this object, such as camera moves or an earlier load,
            // before the new load starts.
            StopAllCoroutines();

            Debug.Log("++++++++++++++++ " + info.scene);
            StartCoroutine(loadScene(currentLevel.scene));
        }
        GC.Collect();
    }

    /// <summary>
    /// Both passes run in the same frame: faders are shown with the start color, then given the
    /// target color and hidden if requested.
    /// </summary>
    private void setFaderColor(Color start, Color target, bool hideAfter) {
        foreach (UIWidget fader in faders) {
            fader.color = start;
            fader.gameObject.SetActive(true);
        }

        foreach (UIWidget fader in faders) {
            fader.color = target;
            if (hideAfter) {
                fader.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Waits two end-of-frames after showing the faders so they are drawn before loading begins.
    /// Requires currentPanel to be set. For the main scene the menu is shown before the callback,
    /// so a callback that shows a panel replaces the menu.
    /// </summary>
    private IEnumerator loadScene(string sceneName, Action callback = null) {
        Debug.Log("loadScene " + sceneName);

        currentPanel.gameObject.SetActive(false);
        fadeOut(callback);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        AsyncOperation loading = Application.LoadLevelAsync(sceneName);
        yield return loading;

        fadeIn(callback);

        if (sceneName == ProductInfo.Instance.mainScene) {
            Transform cam = Camera.main.transform;
            cam.position = mainCameraPos.position;
            cam.rotation = mainCameraPos.rotation;

            ShowPanel(menu);
        }

        if (callback != null) {
            callback();
        }
    }

    private void fadeOut(Action callback) {
        foreach (UIWidget fader in faders) {
            fader.color = Color.white;
            fader.gameObject.SetActive(true);
        }
    }

    private void fadeIn(Action callback) {
        foreach (UIWidget fader in faders) {
            fader.color = Color.white;
            fader.gameObject.SetActive(false);
        }
    }

    public void ReloadLevel() {
        GSRideController.restart = true;
        LoadLevel(currentLevel, false);
    }

    /// <summary>
    /// Moves to the next level of the same package, or to the package list after the last one; e.g.
    /// index 4 in a five-level package gives nextIndex 5, which is not less than 5, so packages are
    /// shown. A null level does nothing.
    /// </summary>
    public void CheckNextLevel(LevelInfo current) {
        if (current != null) {
            PackageInfo pack = current.package;
            int nextIndex = current.index + 1;
            if (pack.levels.Length > nextIndex) {
                CheckLevel(pack.levels[nextIndex]);
            } else {
                ShowPackages();
            }
        }
    }

    public void CheckLevel(LevelInfo info) {
        // Clears the stored opponent score and loads the level as a new run once the checks pass.
        CheckLevel(info, () => { info.OpponentScore = null; LoadLevel(info, true); });
    }

    public void UnlockPackage(PackageInfo pack) {
        // Opens the unlock panel only for packages not yet bought; ShowUnlockPanel opens it
        // without this check.
        if (!pack.IsBought) {
            unlockPanel.package = pack;
            unlockPanel.back = currentPanel.gameObject;
            ShowPanel(unlockPanel);
        }
    }

    public void ShowUnlockPanel(PackageInfo pInfo) {
        unlockPanel.package = pInfo;
        unlockPanel.back = currentPanel.gameObject;
        ShowPanel(unlockPanel);
    }

    /// <summary>
    /// Checks run in order: not bought opens the unlock panel; playable runs the handler; not yet
    /// passed shows the unlock condition, an offer to get coins, or an unlock price question. A
    /// bought, passed level that cannot be played does nothing.
    /// </summary>
    public void CheckLevel(LevelInfo level, Action handler) {
        if (!level.IsBought) {
            unlockPanel.package = level.package;
            unlockPanel.back = currentPanel.gameObject;
            ShowPanel(unlockPanel);
        } else {
            if (level.CanPlay) {
                if (handler != null) {
                    handler();
                }
            } else if (!level.IsPassed) {
                int unlockPrice = level.GetUnlockPrice();
                if (level.UnlockCondition.IsInitialized) {
                    instance.Message(Localizator.Get(LocalizatorStrings.Locked), level.UnlockCondition.GetDescription(), null);
                } else if (GSApp.Moneys < unlockPrice) {
                    instance.Quest(Localizator.Get(LocalizatorStrings.GetMoreCoins), string.Format(Localizator.Get(LocalizatorStrings.UnlockMoreCoinsRequest), unlockPrice), delegate(bool res) {
                        GALocal.FlurryEvent("Need more coins pop up", "level");
                        if (res) {
                            GALocal.setIAPLocation(GALocal.Shops.ChooseLevelNoFunds);
                            instance.GetMoreCoins();
                        }
                    },false);
                } else {
                    instance.Quest(Localizator.Get(LocalizatorStrings.Unlock), string.Format(Localizator.Get(LocalizatorStrings.UnlockLevel), unlockPrice), delegate (bool res) {
                        if (res) {
                            GALocal.FlurryEvent("Coins spent", "levels");
                            // The level is unlocked before the coins are charged, and the handler
                            // runs only if the level is now playable.
                            LevelInfo.Unlock(level);
                            GSApp.Buy(unlockPrice);
                            GALocal.CoinsSpentByUser(unlockPrice);
                            if (handler != null && level.CanPlay) {
                                handler();
                            }
                        }
                    }, false);
                }
            }
        }
    }

    public void GetMoreCoins() {
        // The shop's back target is the screen that asked for coins.
        inapp.back = currentPanel.gameObject;
        instance.ShowPanel(inapp);
    }

    // ------------------------------------------------------------------------

    public void ShowPackages() {
        if (Application.loadedLevelName != ProductInfo.Instance.mainScene) {
            // Outside the main scene the menu scene is loaded first, and the packages panel
            // replaces the menu in the load callback.
            StartCoroutine(loadScene(ProductInfo.Instance.mainScene, delegate() {
                instance.ShowPanel(packages);
            }));
        } else {
            if (GSApp.HasDefaultControlChoised) {
                instance.ShowPanel(packages);
            } else {
                instance.ShowPanel(packages);
            }
        }
    }

    public void ShowCustomization(bool goToInitial = false) {
        if (Application.loadedLevelName != ProductInfo.Instance.mainScene) {
            StartCoroutine(loadScene(ProductInfo.Instance.mainScene, delegate() {
                // Read inside the callback after loading, so the back target is the menu panel
                // that loadScene has just shown.
                customize.back = currentPanel.gameObject;
                instance.ShowPanel(customize);
            }));
        } else {
            // With goToInitial set, leaving customization returns to the initial panel instead of
            // the current one.
            customize.back = goToInitial ? initialPanel.gameObject : currentPanel.gameObject;
            instance.ShowPanel(customize);
        }
    }

    public void ShowBikeCustomization(bool goToInitial = false) {
        if (Application.loadedLevelName != ProductInfo.Instance.mainScene) {
            StartCoroutine(loadScene(ProductInfo.Instance.mainScene, delegate() {
                bikeCustomize.back = currentPanel.gameObject;
                instance.ShowPanel(bikeCustomize);
            }));
        } else {
            bikeCustomize.back = goToInitial ? initialPanel.gameObject : currentPanel.gameObject;
            instance.ShowPanel(bikeCustomize);
        }
    }

    public void BackFromLevelScores() {
        if (Application.loadedLevelName != ProductInfo.Instance.mainScene) {
            StartCoroutine(loadScene(ProductInfo.Instance.mainScene, delegate() {
                instance.ShowPanel(levels);
            }));
        } else {
            instance.ShowPanel(levels);
        }
    }

    public void ShowScores() {
        scores.back = currentPanel.gameObject;
        instance.ShowPanel(scores);
    }

    public void ShowUpgrade() {
        if (Application.loadedLevelName != ProductInfo.Instance.mainScene) {
            StartCoroutine(loadScene(ProductInfo.Instance.mainScene, delegate() {
                uprgade.back = currentPanel.gameObject;
                instance.ShowPanel(uprgade);
            }));
        } else {
            uprgade.back = currentPanel.gameObject;
            instance.ShowPanel(uprgade);
        }
    }

    public void ShowGMG() {
        if (Application.loadedLevelName != ProductInfo.Instance.mainScene) {
            StartCoroutine(loadScene(ProductInfo.Instance.mainScene, delegate() {
                getMoreGame.back = currentPanel.gameObject;
                instance.ShowPanel(getMoreGame);
            }));
        } else {
            getMoreGame.back = currentPanel.gameObject;
            instance.ShowPanel(getMoreGame);
        }
    }

    public void ShowNotifications() {
        notifications.Back = currentPanel.gameObject;
        instance.ShowPanel(notifications);
    }

    public void RateNow() {
        // The flag is set before the store page is opened.
        GSApp.HasEverRated = true;

        string url = ProductInfo.Instance.GetFullVersionUrl();

        Application.OpenURL(url);
    }

    public void SubscribeYoutube() {
        // The flag is set before the external page is opened.
        GSApp.HasEverSubscribedYoutube = true;
        Application.OpenURL("http://www.youtube.com/QuaravoMS");
    }
    
    public void ShowInternetWarning(Action callback)
    {
        // Shown through Message with no title, so the screen under it stays current and the
        // callback goes to the message dialog.
        Message(string.Empty, Localizator.Get(LocalizatorStrings.NoInternet), callback);
    }
    
    public void ShowSync()
    {
    }

    public void ShowLevelsScore()
    {
        print("!!!!!!!!!!!!!!!!!! ShowLevelsScore");
        // Switches directly to the level scores panel without setting a back target.
        instance.ShowPanel(levelScores);    
    }

    public void showNoVideo() { 
        // Switches directly to the no-video panel without setting a back target.
        instance.ShowPanel(noVideo);
    }
}
