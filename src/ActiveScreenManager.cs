/*
 * Switches the viewer between Cardboard VR and a flat touch mode, keeping the choice in the static
 * enableVR/enableHT flags and the "VRMode"/"HTMode" PlayerPrefs. Start runs StartVR, which replays
 * the saved mode through prepVR or prepNonVR. Those methods chain orientation coroutines by
 * callback into makeGvr, which loads the "Cardboard" or "None" VR device and activates the
 * matching event system. In flat mode, OnGUI draws the icon menu and sets static flags that other
 * scripts read. Update re-finds the main camera, shows its child mesh at certain pitches in VR,
 * and maps Escape to sendToNonVRMode.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.VR;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using Assets.Scripts.UI;

/// <summary>
/// The functions of this class are to determine VR vs non VR mode and prepare the viewer accordingly. It also programs the icons.
/// </summary>
public class ActiveScreenManager : Queueable
{
    /// <summary>
    /// Refetched in Update whenever it is null or its object is inactive, so the camera that later
    /// coroutines use can differ from the one found in Awake.
    /// </summary>
    private Camera cam;
    public GoogleAnalyticsV4 googleAnalytics;
    /// <summary>
    /// The step repeat-buttons in OnGUI set these to true while held; this class never clears them.
    /// </summary>
    public static bool walkForwardOn, walkBackwardsOn;
    public static string sendSceneName;
    /// <summary>
    /// Static, so shared by every instance and across scenes; setVRMode always writes both flags
    /// with the same value. The value stays true until StartVR applies the saved preference, and
    /// OnGUI and CanvasManager branch on enableVR.
    /// </summary>
    public static bool enableVR = true;
    public static bool enableHT = true;

    // Icons for the ontop menu
    private Texture settingsIcon, ToVRIcon, FromVRIcon, galleryIcon, vCADIcon, closeIcon, moveBackIcon, moveForwardIcon;
    /// <summary>
    /// Public so other scripts can read the note texture, but hidden from the Inspector because
    /// Awake loads it from Resources.
    /// </summary>
    [UnityEngine.HideInInspector]
    public Texture noteIcon;
    private Texture measureIcon, laserPointerIcon, screenshareIcon;
    /// <summary>
    /// Flipped by the laser button in OnGUI and mirrored into CameraMove.openedMenu.
    /// </summary>
    public static bool showLaser;
    /// <summary>
    /// Event system for touch and mouse input; setVRMode and makeGvr keep exactly one of this and
    /// VREventSystem active.
    /// </summary>
    [UnityEngine.SerializeField]
    private GameObject nonVREventSystem;
    [UnityEngine.SerializeField]
    private GameObject VREventSystem;
    // Used during editing time to function without rotating to landscape
    private bool boolEditorBypassLandscape;
    private bool eventListenersReady;

    /// <summary>
    /// True while the expanded flat-mode menu is open; while it is false, OnGUI draws only the logo
    /// button.
    /// </summary>
    public bool moreIconOn;
    /// <summary>
    /// Reset at the start of every OnGUI pass and set when a menu button handles an event, so it
    /// describes only the current GUI event.
    /// </summary>
    public bool GuiUsed;
    /// <summary>
    /// Side length in pixels of the square GUI buttons, also used as the unit for their positions:
    /// 120 on iPhone, otherwise 100.
    /// </summary>
    private float buttonWidth;

    /// <summary>
    /// Applies a mode at once: it writes both flags, stores both preferences and saves PlayerPrefs,
    /// then swaps the event systems. On an object named "NoteCanvas" it keeps only the raycaster
    /// that fits the mode: the Gvr pointer raycaster in VR and GraphicRaycaster otherwise.
    /// </summary>
    private void setVRMode(bool vrmode)
    {
        Debug.Log("SET VR MODE FUNCTION " + vrmode);
        enableHT = vrmode;
        enableVR = vrmode;
        // bool.ToString gives "True" or "False", the exact strings that StartVR compares against.
        PlayerPrefs.SetString("VRMode", vrmode.ToString());
        PlayerPrefs.SetString("HTMode", vrmode.ToString());
        PlayerPrefs.Save();
        if (enableVR)
        {
            nonVREventSystem.SetActive(false);
            VREventSystem.SetActive(true);
            if (GameObject.Find("NoteCanvas"))
            {
                if(GameObject.Find("NoteCanvas").GetComponent<GraphicRaycaster>())
                    Destroy(GameObject.Find("NoteCanvas").GetComponent<GraphicRaycaster>());
                if(!GameObject.Find("NoteCanvas").GetComponent<GvrPointerGraphicRaycaster>())
                    GameObject.Find("NoteCanvas").AddComponent<GvrPointerGraphicRaycaster>();
            }
        }
        else
        {
            VREventSystem.SetActive(false);
            nonVREventSystem.SetActive(true);
            if (GameObject.Find("NoteCanvas"))
            {
                if(GameObject.Find("NoteCanvas").GetComponent<GvrPointerGraphicRaycaster>())
                    Destroy(GameObject.Find("NoteCanvas").GetComponent<GvrPointerGraphicRaycaster>());
                if(!GameObject.Find("NoteCanvas").GetComponent<GraphicRaycaster>())
                    GameObject.Find("NoteCanvas").AddComponent<GraphicRaycaster>();
            }
        }
    }

    // Initialize base variables based on platform and GameObjects based on resources
    void Awake()
    {
        // Set true here and never changed in this class, so prepVR takes its direct branch instead
        // of waiting for the user to turn the phone.
        boolEditorBypassLandscape = true;
        if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
        {
            buttonWidth = 120;
        }
        else
        {
            buttonWidth = 100;
        }
        moveBackIcon = (Texture)Resources.Load("Icons/stepBackIcon", typeof(Texture));
        moveForwardIcon = (Texture)Resources.Load("Icons/stepForwardIcon", typeof(Texture));
        settingsIcon = (Texture)Resources.Load("Icons/SettingsIconTexture", typeof(Texture));
        FromVRIcon = (Texture)Resources.Load("Icons/FromVRIconTexture", typeof(Texture));
        ToVRIcon = (Texture)Resources.Load("Icons/ToVRIconTexture", typeof(Texture));
        galleryIcon = (Texture)Resources.Load("Icons/galleryIcon", typeof(Texture));
        closeIcon = (Texture)Resources.Load("Icons/closeIcon", typeof(Texture));
        noteIcon = (Texture)Resources.Load("Icons/noteIcon", typeof(Texture));
        measureIcon = (Texture)Resources.Load("Icons/MeasureIcon", typeof(Texture));
        laserPointerIcon = (Texture)Resources.Load("Icons/laserPointerIcon", typeof(Texture));
        screenshareIcon = (Texture)Resources.Load("Icons/Remote_Assistance_Icon", typeof(Texture));

        // Demo sessions use the bundled logo; otherwise the menu button shows the branding image
        // held by ProModel.
        if (SceneLoader.fromDemo) {
            vCADIcon = (Texture)Resources.Load("Icons/smallvcadIcon", typeof(Texture));
        } else {
            vCADIcon = ProModel.BrandingLogoImage;
        }

        cam = Camera.main;
    }

    // Invokes StartVR as a coroutine once the viewer is active
    void Start()
    {
        // The completion callback is empty; StartVR runs as a coroutine so that its callback chain
        // can start.
        StartCoroutine(StartVR(delegate (bool obj2)
		{

		}));
    }

    /// <summary>
    /// This function preps the viewer into whether it is in VR mode or non VR mode.
    /// </summary>
    /// <returns></returns>
    IEnumerator StartVR(System.Action<bool> done)
    {

        // Read before prepNonVR runs, because prepNonVR calls setVRMode(false), which overwrites
        // "VRMode" with "False".
        string tempVRMODE = PlayerPrefs.GetString("VRMode");


        prepNonVR();

        // This is necessary because The start call here switches the VR/HT mode false and then switches it again, which puts handtracking in a wrong
        // state.
        PlayerPrefs.SetString("VRMode", tempVRMODE);
        // Worked case: the saved value is "True", prepNonVR writes "False", the line above
        // restores "True", and the VR branch runs. Only the exact string "False" selects flat
        // mode; any other stored value goes to VR.
        if (PlayerPrefs.GetString("VRMode") == "False")
        {
            Debug.Log("ACTIVE VRMODE IS FALSE");
            VREventSystem.SetActive(false);
            nonVREventSystem.SetActive(true);
            setVRMode(false);
            prepNonVR();
        }
        else
        {
            Debug.Log("ACTIVE VRMODE IS TRUE");
            nonVREventSystem.SetActive(false);
            VREventSystem.SetActive(true);
            setVRMode(true);
            prepVR();
        }
        // Fires in the first frame, while the coroutines started by prepVR or prepNonVR are still
        // pending.
        done(true);
		yield return null;
    }

    void Update()
    {
        if (cam == null || !cam.gameObject.GetActive()) {
            cam = Camera.main;
        }
        
        // 30 degrees tolerance to allow for the person to look up slightly to get to the icons.
        if (((cam.transform.localRotation.eulerAngles.x < 90 && cam.transform.localRotation.eulerAngles.x > 30 && ActiveScreenManager.enableVR) || MainMenuManager.isMenuShowing && ActiveScreenManager.enableVR))
        {
            // Shows the mesh only in VR, when the pitch euler angle is strictly between 30 and 90
            // or the main menu is showing. At a pitch of 10 or 350 it is hidden. The condition
            // reads as (pitch range && enableVR) || (isMenuShowing && enableVR).
            this.cam.GetComponentInChildren<MeshRenderer>().enabled = true;
        }
        else
            this.cam.GetComponentInChildren<MeshRenderer>().enabled = false;

        // Escape, which Unity also reports for the Android back button, always returns to flat
        // mode.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            sendToNonVRMode();
        }
    }

    /// <summary>
    /// This function programs GUI buttons
    /// </summary>
    void OnGUI()
    {
        GuiUsed = false;


        // The flat menu appears only when VR is off and no main menu is open; the else-if below
        // handles VR with no menu.
        if (!ActiveScreenManager.enableVR && !MainMenuManager.isMenuShowing)
        {
            if (!moreIconOn)
            {
                // Collapsed state is one logo button, 1.5 × buttonWidth square, placed 2 ×
                // buttonWidth from the bottom-right. With buttonWidth 100 on a 1920×1080 screen,
                // the rect is (1720, 880, 150, 150).
                if (GUI.Button(new Rect(Screen.width - 2 * buttonWidth, Screen.height - 2 * buttonWidth, buttonWidth * 1.5f, buttonWidth * 1.5f), vCADIcon))
                {
                    GuiUsed = true;
                    // Consumes the event so that later controls in the same pass do not react to
                    // the same click.
                    Event.current.Use();
                    moreIconOn = true;
                }
            }
            else
            {
                if (GUI.Button(new Rect(Screen.width - 1.5f * buttonWidth, Screen.height - 1.5f * buttonWidth, buttonWidth, buttonWidth), closeIcon))
                {
                    GuiUsed = true;
                    Event.current.Use();
                    moreIconOn = false;
                }

                // prepVR stores the preference, so the next StartVR restores VR mode.
                if (GUI.Button(new Rect(Screen.width - 1.5f * buttonWidth, 0.25f * buttonWidth, buttonWidth, buttonWidth), ToVRIcon))
                {
                    GuiUsed = true;
                    Event.current.Use();
                    prepVR();
                    moreIconOn = false;
                }

                // RepeatButton returns true on every GUI pass while held, so the flag is raised
                // continuously rather than once per tap.
                if (GUI.RepeatButton(new Rect(1 * buttonWidth, Screen.height - 3 * buttonWidth, buttonWidth, buttonWidth), moveForwardIcon))
                {
                    GuiUsed = true;
                    Event.current.Use();
                    walkForwardOn = true;
                }

                if (GUI.RepeatButton(new Rect(3 * buttonWidth, Screen.height - 3 * buttonWidth, buttonWidth, buttonWidth), moveBackIcon))
                {
                    GuiUsed = true;
                    Event.current.Use();
                    walkBackwardsOn = true;
                }

                if (GUI.Button(new Rect(0.5f * buttonWidth, 0.25f * buttonWidth, buttonWidth, buttonWidth), galleryIcon))
                {
                    GuiUsed = true;
                    Event.current.Use();
                    ProModel.fromModel = true;
                    // Leaving for the gallery first ends any screenshare session, both the local
                    // mode and the SpectatorManager mode.
                    if (ScreenshareLobbyScript.screenshareMode != ScreenshareLobbyScript.ScreenshareMode.Off) {
                        ScreenshareLobbyScript.screenshareMode = ScreenshareLobbyScript.ScreenshareMode.Off;
                        UnityEngine.Object.FindObjectOfType <SpectatorManager>().setMode(SpectatorManager.SpectatorMode.Off);
                    }
                    // Order: return to portrait, unload the VR device ("None"), then load the home
                    // scene. Each step starts from the previous step's callback.
                    StartCoroutine(WaitOnPortrait(delegate (bool obj2)
					{
						StartCoroutine(WaitOnEnableVR("None", delegate (bool obj5)
						{
                            SceneManager.LoadScene(ProModel.homeScene, LoadSceneMode.Single);
						}));
					}));
                }

                if (GUI.Button(new Rect(Screen.width - 1.5f * buttonWidth, Screen.height - 3 * buttonWidth, buttonWidth, buttonWidth), settingsIcon))
                {
                    GuiUsed = true;
                    Event.current.Use();
                    Instantiate(Resources.Load("ModelAdvancedSetup", typeof(GameObject)));
                    MainMenuManager.Instance.showSettings();
                }

                // The note button appears only when notes may be created or some were found.
                if (NotesController.allowNotesCreation || NotesController.notesFound) {
                    if (GUI.Button(new Rect(Screen.width - 5.5f * buttonWidth, Screen.height - 1.5f * buttonWidth, buttonWidth, buttonWidth), noteIcon))
                    {
                        GuiUsed = true;
                        Event.current.Use();
                        Instantiate(Resources.Load("NotesPopupManager", typeof(GameObject)));
                        moreIconOn = false;
                        MainMenuManager.Instance.showSettings();
                    }
                }

                if (GUI.Button(new Rect(Screen.width - 1.5f * buttonWidth, Screen.height - 5 * buttonWidth, buttonWidth, buttonWidth), screenshareIcon))
                {
                    GuiUsed = true;
                    Event.current.Use();
                    MainMenuManager.isMenuShowing = true;
                    moreIconOn = false;
                    Instantiate(Resources.Load("ScreenshareSetup", typeof(GameObject)));
                }

                if (GUI.Button(new Rect(Screen.width - 3.5f * buttonWidth, Screen.height - 1.5f * buttonWidth, buttonWidth, buttonWidth), measureIcon))
                {
                    GuiUsed = true;
                    Event.current.Use();
                    MainMenuManager.isMenuShowing = true;

                    // The first press creates the help menu and opens the measurement panel. Later
                    // presses reopen the panel only if it is not found, so no second help menu is
                    // created.
                    if (!GameObject.Find("OnScreenHelpMenu(Clone)"))
                    {
                        moreIconOn = false;
                        Instantiate(Resources.Load("OnScreenHelpMenu", typeof(GameObject)));
                        FindObjectOfType<MainMenuManager>().showPanel("MeasurementPanel");
                        
                    }
                    else if (!GameObject.Find("MeasurementPanel"))
                    {
                        FindObjectOfType<MainMenuManager>().showPanel("MeasurementPanel");
                    }

                }

                // Depends on enum order: any screenshare mode declared after Off shows the laser
                // button.
                if (ScreenshareLobbyScript.screenshareMode > ScreenshareLobbyScript.ScreenshareMode.Off) {
                    if (GUI.Button(new Rect(Screen.width - 1.5f * buttonWidth, Screen.height - 7 * buttonWidth, buttonWidth, buttonWidth), laserPointerIcon))
                    {
                        GuiUsed = true;
                        Event.current.Use();
                        showLaser = !showLaser;
                        CameraMove.openedMenu = showLaser;
                        // Searched under the camera's parent, so the camera must have a parent
                        // that holds a LineRenderer.
                        LineRenderer pointer = this.cam.transform.parent.GetComponentInChildren<LineRenderer>();

                        pointer.enabled = showLaser;


                        if (!showLaser)
                        {
                            // Switching the laser off raises Photon event 6 with the JSON of 0,
                            // then hides the local "Highlight" renderer.
                            PhotonNetwork.RaiseEvent(6, JsonConvert.SerializeObject(0), false, null);
                            GameObject.Find("Highlight").GetComponent<Renderer>().enabled = false;
                        }
                    }
                }
            }

        } else if (!MainMenuManager.isMenuShowing && Application.platform != RuntimePlatform.IPhonePlayer)
        {
            // Reached in VR with no menu open. On iPhone no exit button is drawn, so only Escape
            // in Update leads back from this class.
            if (GUI.Button(new Rect(Screen.width - 1.5f * buttonWidth, Screen.height - 1.5f * buttonWidth, buttonWidth, buttonWidth), FromVRIcon))
            {
                prepNonVR();
            }
        }
    }

    /// <summary>
    /// Sets flat mode immediately. After the portrait switch it clears the camera roll (the z euler
    /// angle) and runs makeGvr, which unloads the VR device.
    /// </summary>
    private void prepNonVR()
    {
        setVRMode(false);
		StartCoroutine(WaitOnPortrait(delegate (bool obj2)
		{
			Vector3 tempEuler = cam.transform.localEulerAngles;
			cam.transform.localEulerAngles = new Vector3(tempEuler.x, tempEuler.y, 0);
			StartCoroutine(makeGvr());
		}));
    }

    /// <summary>
    /// The direct branch sets VR mode and forces landscape before makeGvr loads Cardboard. The
    /// other branch locks autorotation to landscape-left, shows a prompt canvas and polls until the
    /// device reports landscape. Only then does it apply VR mode and remove the prompt with
    /// DestroyImmediate, so Find stops seeing it at once.
    /// </summary>
    private void prepVR()
    {
        if (boolEditorBypassLandscape) {
            setVRMode(true);
            StartCoroutine(WaitOnLandscape(delegate (bool obj2)
            {
                StartCoroutine(makeGvr());
            }));
        } else {

            StartCoroutine(LockScreenRotation(delegate (bool obj1)
            {
                Instantiate(Resources.Load("Menus/LandscapeMessageCanvas") as GameObject);
                StartCoroutine(WaitOnPhoneTurnToLandscape(delegate (bool obj6)
                {
                    setVRMode(true);
                    DestroyImmediate(GameObject.Find("LandscapeMessageCanvas(Clone)"));
                    StartCoroutine(WaitOnLandscape(delegate (bool obj2)
                    {
                        StartCoroutine(makeGvr());
                    }));
                }));
            }));
        }
    }

    /// <summary>
    /// Starts the device chain without waiting on it. Flat mode unloads the device ("None"), goes
    /// to portrait, then activates the nonVR event system. VR mode goes to landscape, zeroes the
    /// camera rotation, and loads "Cardboard". After landscape again, it activates the VR event
    /// system, points the Gvr input module at the reticle and recenters tracking.
    /// </summary>
    private IEnumerator makeGvr()
    {
        Debug.Log("MAKE GVR FUNCTION");
        if (!ActiveScreenManager.enableVR)
        {
			StartCoroutine(WaitOnEnableVR("None", delegate (bool obj5)
			{
				StartCoroutine(WaitOnPortrait(delegate (bool obj3)
				{
                    VREventSystem.SetActive(false);
                    nonVREventSystem.SetActive(true);
					
				}));
			}));
        }
        else
        {
            
			StartCoroutine(WaitOnLandscape(delegate (bool obj4)
			{
                cam.transform.localEulerAngles = Vector3.zero;
                StartCoroutine(WaitOnEnableVR("Cardboard", delegate (bool obj5)
                {
                    StartCoroutine(WaitOnLandscape(delegate (bool obj3)
					{
                        nonVREventSystem.SetActive(false);
                        VREventSystem.SetActive(true);
                        GvrPointerInputModule.Pointer = FindObjectOfType<GvrReticlePointer>();
						UnityEngine.VR.InputTracking.Recenter();
						
					}));
				}));
			}));
        }
		
		yield return null;
        // Runs one frame after the chain starts, in both modes, while nested callbacks may still
        // be pending; Update re-evaluates the mesh every frame afterwards.
        cam.GetComponentInChildren<MeshRenderer>().enabled = false;
    }

    /// <summary>
    /// Zeroes the camera rotation and allows only landscape-left autorotation, then calls back
    /// after one frame.
    /// </summary>
    private IEnumerator LockScreenRotation(System.Action<bool> done)
    {
        cam.transform.localEulerAngles = new Vector3(0, 0, 0);
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        yield return null;
        done(true);
    }

    /// <summary>
    /// Forces portrait for one frame so the device leaves landscape. It then re-allows all four
    /// orientations under AutoRotation and waits another frame before the callback.
    /// </summary>
    private IEnumerator WaitOnPortrait(System.Action<bool> done)
    {
        Screen.orientation = ScreenOrientation.Portrait;
        yield return null;
        Screen.autorotateToPortrait = true;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortraitUpsideDown = true;
        Screen.orientation = ScreenOrientation.AutoRotation;
        yield return null;
        done(true);
    }

    /// <summary>
    /// One frame lets the landscape request apply before the callback.
    /// </summary>
    private IEnumerator WaitOnLandscape(System.Action<bool> done)
    {
        Screen.orientation = ScreenOrientation.Landscape;
        Screen.autorotateToLandscapeLeft = true;
        yield return null;
        done(true);
    }

    /// <summary>
    /// Polls once per frame with no timeout, so the callback never fires while the device stays out
    /// of landscape.
    /// </summary>
    private IEnumerator WaitOnPhoneTurnToLandscape(System.Action<bool> done)
    {
        while (Screen.orientation != ScreenOrientation.Landscape)
        {
            yield return null;
        }
        done(true);
    }

    /// <summary>
    /// LoadDeviceByName applies on the next frame, hence the yield before loadedDeviceName is
    /// checked; a mismatch gets only one extra frame, not a loop. "None" disables VR, and any other
    /// name enables it and recenters head tracking one frame later.
    /// </summary>
    private IEnumerator WaitOnEnableVR(string deviceName, System.Action<bool> done)
    {
        VRSettings.LoadDeviceByName(deviceName);
        yield return null;
		if(!VRSettings.loadedDeviceName.Equals(deviceName))
		{
			yield return null;
		}
        if (deviceName == "None") {
			VRSettings.enabled = false;
			yield return null;
		} else {
			VRSettings.enabled = true;
			yield return null;
			InputTracking.Recenter();
		}
        done(true);
    }

    /// <summary>
    /// This function resets the viewer to non VR mode. It results in a re-start of the mode.
    /// </summary>
    public void sendToNonVRMode()
    {
        // Works like prepNonVR, but also closes the PivotRotationTracker and clears
        // CameraMove.openedMenu and MainMenuManager.isMenuShowing, so no menu state survives the
        // switch. A PivotRotationTracker must exist in the scene, since the search result is used
        // directly.
        FindObjectOfType<PivotRotationTracker>().closedPressed();
        CameraMove.openedMenu = false;
        MainMenuManager.isMenuShowing = false;
        setVRMode(false);
        StartCoroutine(WaitOnPortrait(delegate (bool obj2)
		{
			Vector3 tempEuler = cam.transform.localEulerAngles;
			cam.transform.localEulerAngles = new Vector3(tempEuler.x, tempEuler.y, 0);
			StartCoroutine(makeGvr());
		}));
    }
}
