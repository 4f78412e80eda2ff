/*
 * Switches the designer scene between a touch mode and a Cardboard VR mode. It keeps the static
 * enableVR and enableHT flags, the saved VRMode and HTMode preferences and the two event-system
 * objects in step. Mode changes run as chains of coroutines: each step forces a screen
 * orientation, waits one frame or more, then calls a callback that starts the next step. That
 * keeps orientation changes, VR device loading and event-system swaps in a fixed order. Start
 * takes the non-VR path, and both Escape and sendToNonVRMode lead back to it. The walk flags are
 * set true only here; DesignerCameraMove reads and clears them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.VR;
using UnityEngine.Networking;
using Assets.Scripts.UI;

public class DesignerActiveScreenManager : Queueable
{

    Camera cam;
    [HideInInspector]
    public GoogleAnalyticsV4 googleAnalytics;
    public static bool walkBackwardsOn = false;
    public static bool walkForwardOn = false;
    public static string sendSceneName;
    public static bool enableVR;
    public static bool enableHT;
    public static bool showLaser;

    [SerializeField]
    GameObject nonVREventSystem;
    [SerializeField]
    GameObject VREventSystem;

    bool boolEditorBypassLandscape;
    bool eventListenersReady;

    public bool moreIconOn;
    public bool GuiUsed;

    float buttonWidth;

    /// <summary>
    /// Writes one value to both flags and both preferences, saves at once, then activates exactly
    /// one of the two event systems. It does not load or unload the VR device; makeGvr and
    /// WaitOnEnableVR do that.
    /// </summary>
    private void setVRMode(bool vrmode)
    {
        Debug.Log("SET VR MODE FUNCTION");
        enableHT = vrmode;
        enableVR = vrmode;
        PlayerPrefs.SetString("VRMode", vrmode.ToString());
        PlayerPrefs.SetString("HTMode", vrmode.ToString());
        PlayerPrefs.Save();
        if (enableVR)
        {
            nonVREventSystem.SetActive(false);
            VREventSystem.SetActive(true);
        }
        else
        {
            VREventSystem.SetActive(false);
            nonVREventSystem.SetActive(true);
        }
    }

    void Awake()
    {
        boolEditorBypassLandscape = true; //true for skipping to landscape, false for default flow

        if (Application.platform == RuntimePlatform.Android)
        {
            buttonWidth = 120f;
        }
        else
        {
            buttonWidth = 100f;
        }

        // The cached main camera is used by Update, makeGvr and the orientation callbacks without
        // a null check.
        cam = Camera.main;
    }

    void Start()
    {
        // The completion callback does nothing here.
        StartCoroutine(StartVR(arg => { }));
    }

    /// <summary>
    /// prepNonVR runs before the preference check, and the non-VR branch calls setVRMode and
    /// prepNonVR again, so the portrait-then-makeGvr chain is started twice in this frame.
    /// </summary>
    IEnumerator StartVR(Action<bool> done)
    {
        string tempVRMODE = "False";

        prepNonVR();
        PlayerPrefs.SetString("VRMode", tempVRMODE);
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
        // done runs before the coroutine's only yield, so completion is reported on the first
        // frame.
        done(true);
        yield return null;
    }

    void Update()
    {
        //***************HEAD TRACKING FUNCTIONALITY**************** 
        if ((cam.transform.localRotation.eulerAngles.x < 90 && cam.transform.localRotation.eulerAngles.x > 30 && enableVR) || (MainMenuManager.isMenuShowing && enableVR))
        {
            // Shows the first MeshRenderer under the camera only in VR, either while the camera's
            // local pitch is between 30 and 90 degrees (looking downward) or while the main menu
            // is showing.
            cam.GetComponentInChildren<MeshRenderer>().enabled = true;
        }
        else
        {
            cam.GetComponentInChildren<MeshRenderer>().enabled = false;
        }
        //***************HEAD TRACKING FUNCTIONALITY**************** 
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape forces portrait, unloads the VR device by loading "None", forces portrait
            // again, and only then clears the VR flags and returns the UI to view mode; each step
            // starts inside the previous step's callback, which keeps that order.
            StartCoroutine(WaitOnPortrait(arg => {
                StartCoroutine(WaitOnEnableVR("None", arg1 => {
                    StartCoroutine(WaitOnPortrait(arg2 => {
                        setVRMode(false);
                        FindObjectOfType<DesignerUIButtonScripts>().enterViewMode();
                    }));
            }));
         }));
        }
    }

    /// <summary>
    /// The flags are cleared first so that makeGvr, run after the portrait switch, takes its non-VR
    /// branch. The callback zeroes the camera's local roll and keeps its pitch and yaw.
    /// </summary>
    public void prepNonVR()
    {
        setVRMode(false);
        StartCoroutine(WaitOnPortrait(arg => {
            Vector3 tempAngle = cam.transform.localEulerAngles;
            cam.transform.localEulerAngles = new Vector3(tempAngle.x, tempAngle.y, 0);
            StartCoroutine(makeGvr());
        }));
    }

    /// <summary>
    /// With boolEditorBypassLandscape true, as Awake sets it, the VR flags are set at once and
    /// landscape is forced. Otherwise rotation is limited to landscape-left, a prompt canvas is
    /// spawned, and the flags wait until the screen reports landscape-left.
    /// </summary>
    public void prepVR()
    {
        if (boolEditorBypassLandscape)
        {
            setVRMode(true);
            StartCoroutine(WaitOnLandscape(arg => {
                StartCoroutine(makeGvr());
            }));
        }
        else
        {
            StartCoroutine(LockScreenRotation(arg => {
                Instantiate(Resources.Load("Menus/LandscapeMessageCanvas") as GameObject);
                StartCoroutine(WaitOnPhoneTurnToLandscape(arg4 => {
                    setVRMode(true);
                    // Instantiate names the copy with "(Clone)", so this Find reaches the prompt
                    // created above.
                    DestroyImmediate(GameObject.Find("LandscapeMessageCanvas(Clone)"));
                    StartCoroutine(WaitOnLandscape(arg2 => {
                        StartCoroutine(makeGvr());
                    }));
                }));
            }));
        }
    }

    /// <summary>
    /// Branches on enableVR as it is when the coroutine starts. Non-VR unloads the device, then
    /// restores portrait and the touch event system. VR forces landscape, zeroes the camera
    /// rotation, loads Cardboard, forces landscape again, then switches to the VR event system and
    /// recenters tracking.
    /// </summary>
    IEnumerator makeGvr()
    {
        Debug.Log("MAKE GVR FUNCTION");
        if (!enableVR)
        {
            StartCoroutine(WaitOnEnableVR("None", arg1 => {
                StartCoroutine(WaitOnPortrait(arg2 => {
                    VREventSystem.SetActive(false);
                    nonVREventSystem.SetActive(true);
                }));
            }));
        }
        else
        {
            StartCoroutine(WaitOnLandscape(arg4 => {
                cam.transform.localEulerAngles = Vector3.zero;
                StartCoroutine(WaitOnEnableVR("Cardboard", arg1 => {
                    StartCoroutine(WaitOnLandscape(arg2 => {
                        nonVREventSystem.SetActive(false);
                        VREventSystem.SetActive(true);
                        InputTracking.Recenter();
                    }));
                }));
            }));
        }

        yield return null;
        // The nested chains run on their own and each needs at least two frames, so this renderer
        // hide after one frame happens before they finish.
        cam.GetComponentInChildren<MeshRenderer>().enabled = false;
    }

    /// <summary>
    /// Allows auto-rotation only to landscape-left and zeroes the camera rotation, then waits a
    /// frame before calling back.
    /// </summary>
    IEnumerator LockScreenRotation(Action<bool> done)
    {
        cam.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        yield return null;
        done(true);
    }

    IEnumerator WaitOnPortrait(Action<bool> done)
    {
        Screen.orientation = ScreenOrientation.Portrait; //force to screen to portrait mode
        yield return null;
        // After one frame in portrait, all four auto-rotation directions are re-enabled, so the
        // screen ends unlocked rather than held in portrait.
        Screen.autorotateToPortrait = true;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortraitUpsideDown = true;
        Screen.orientation = ScreenOrientation.AutoRotation; //again so that when VR orientation will not have to wait a frame for the proper orientation - need to make seamless transitions for VR mode
        yield return null;
        done(true);
    }

    IEnumerator WaitOnLandscape(Action<bool> done)
    {
        // Unlike WaitOnPortrait, this leaves the orientation fixed at landscape-left.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        Screen.autorotateToLandscapeLeft = true; //necessary for home button to be in the bottom of the screen so buttons aren't upside down.
        yield return null;
        done(true);
    }

    IEnumerator WaitOnPhoneTurnToLandscape(Action<bool> done)
    {
        // Polls once per frame; if the screen never reports landscape-left, the callback never
        // runs and the prompt canvas stays.
        while (Screen.orientation!=ScreenOrientation.LandscapeLeft)
        {
            yield return null;
        }
        done(true);
    }

    IEnumerator WaitOnEnableVR(String deviceName, Action<bool> done)
    {
        VRSettings.LoadDeviceByName(deviceName); //Cardboard|None
        yield return null;

        // If the loaded device name still differs after one frame, the code waits one extra frame.
        if (!VRSettings.loadedDeviceName.Equals(deviceName))
        {
            yield return null;
        }
        // For "None", VR rendering is turned off. For any other name it is turned on, and tracking
        // is recentered one frame later.
        if (deviceName == "None")
        {
            VRSettings.enabled = false;
            yield return null;
        }
        else
        {
            VRSettings.enabled = true;
            yield return null;
            InputTracking.Recenter();
        }
        done(true);
    }

    /// <summary>
    /// Called by the walk buttons while they are held. DesignerCameraMove walks while a flag is on
    /// and clears both once no finger is down.
    /// </summary>
    public void walkForward()
    {
        walkForwardOn = true;
    }

    public void walkBackwards()
    {
        walkBackwardsOn = true;
    }

    /// <summary>
    /// Collapses the pivot menu and clears the menu flags read by DesignerCameraMove and
    /// MainMenuManager, then runs the same portrait-then-makeGvr chain as prepNonVR.
    /// </summary>
    public void sendToNonVRMode()
    {
        GameObject.FindObjectOfType<DesignerPivotRotationTracker>().closedPressed();
        DesignerCameraMove.openedMenu = false;
        MainMenuManager.isMenuShowing = false;
        setVRMode(false);
        StartCoroutine(WaitOnPortrait(arg => {
            Vector3 tempAngle = cam.transform.localEulerAngles;
            cam.transform.localEulerAngles = new Vector3(tempAngle.x, tempAngle.y, 0);
            StartCoroutine(makeGvr());
        }));
        // enterViewMode runs right away, without waiting for the orientation chain above.
        FindObjectOfType<DesignerUIButtonScripts>().enterViewMode();
    }
}
