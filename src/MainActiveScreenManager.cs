/*
 * Draws the in-model screen's immediate-mode buttons and switches between flat and Cardboard VR
 * viewing. The VR and walk flags are properties over ActiveScreenManager's statics, so other
 * scripts read the same values. Each switch is a chain of coroutines: change the screen
 * orientation, load a VR device, then set VRSettings.enabled, with each step waiting a frame. The
 * chosen mode is saved in PlayerPrefs and restored in Start. The gallery button leaves VR before
 * loading ProModel.homeScene.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.VR;
using System;
using Assets.Scripts.UI;

public class MainActiveScreenManager : Queueable
{
    public GoogleAnalyticsV4 googleAnalytics;
    /// <summary>
    /// Reads and writes go straight to ActiveScreenManager, so both classes share one value.
    /// </summary>
    public static bool enableVR { get { return ActiveScreenManager.enableVR; } set { ActiveScreenManager.enableVR = value; } }
    /// <summary>
    /// Not forwarded; setVRMode keeps it in step with enableVR, and it is saved as "HTMode".
    /// </summary>
    public static bool enableHT = true;

    public static bool walkForwardOn { get { return ActiveScreenManager.walkForwardOn; } set { ActiveScreenManager.walkForwardOn = value; } }
    public static bool walkBackwardsOn { get { return ActiveScreenManager.walkBackwardsOn; } set { ActiveScreenManager.walkBackwardsOn = value; } }

    /// <summary>
    /// Side of each square button in pixels and the unit for their offsets: 150 on Android, 120
    /// elsewhere.
    /// </summary>
    private float buttonWidth;
    private Texture settingsIcon;
    private Texture ToVRIcon;
    private Texture FromVRIcon;
    private Texture galleryIcon;
    private Texture moveBackIcon;
    private Texture moveForwardIcon;

    public static string sendSceneName { get { return ActiveScreenManager.sendSceneName; } set { ActiveScreenManager.sendSceneName = value; } }


    private void setVRMode(bool vrmode)
    {
        enableHT = vrmode;
        enableVR = vrmode;
    }

    // Use this for initialization
    void Start()
    {

        if (Application.platform == RuntimePlatform.Android)
        {
            buttonWidth = 150.0f;
        }
        else
        {
            buttonWidth = 120.0f;
        }

        moveBackIcon = (Texture)Resources.Load("Icons/stepBackIcon", typeof(Texture));
        moveForwardIcon = (Texture)Resources.Load("Icons/stepForwardIcon", typeof(Texture));

        settingsIcon = (Texture)Resources.Load("Icons/SettingsIconTexture", typeof(Texture));
        FromVRIcon = (Texture)Resources.Load("Icons/FromVRIconTexture", typeof(Texture));
        ToVRIcon = (Texture)Resources.Load("Icons/ToVRIconTexture", typeof(Texture));
        galleryIcon = (Texture)Resources.Load("Icons/galleryIcon", typeof(Texture));

        Debug.Log("My Scene: " + sendSceneName);

        // A missing key reads as an empty string, so the default is flat mode; the value is
        // written with bool.ToString(), giving "True" or "False".
        if (PlayerPrefs.GetString("VRMode") == "True")
        {
            setVRMode(true);

                StartCoroutine(WaitOnLandscape((obj2) =>
                {
                    StartCoroutine(makeGvr());
                }));

        }
        else
        {
            setVRMode(false);
                StartCoroutine(WaitOnPortrait((obj2) =>
                {
                    // Resets the camera rotation before the device switch.
                    Camera.main.transform.localEulerAngles = new Vector3(0, 0, 0);
                    StartCoroutine(makeGvr());
                }));
        }
        
    }


    void OnGUI()
    {

        // Buttons are drawn only while the menu is hidden; in VR, only the exit button is drawn.
        if (enableVR == false && MainMenuManager.isMenuShowing == false)
        {
				// Positions are measured from the screen edges: with buttonWidth 150, this
				// button's left edge is at Screen.width - 225 and its top 150 down.
				if (GUI.Button(new Rect(Screen.width - 1.5f*buttonWidth, 1.0f*buttonWidth, buttonWidth, buttonWidth), ToVRIcon)) {
					setVRMode(true);
					PlayerPrefs.SetString ("VRMode", enableVR.ToString ());
					PlayerPrefs.SetString ("HTMode", enableHT.ToString ());
					PlayerPrefs.Save ();

						StartCoroutine(WaitOnLandscape((obj2) => {
							StartCoroutine(makeGvr());
						}));
				}

				// RepeatButton reports true while held, so walking lasts only while the button is
				// pressed.
				if (GUI.RepeatButton (new Rect (Screen.width - 3.5f * buttonWidth, Screen.height - 1.5f * buttonWidth, buttonWidth, buttonWidth), moveForwardIcon)) {
					walkForwardOn = true;
				} else {
					walkForwardOn = false;
				}

				if (GUI.RepeatButton (new Rect (Screen.width - 5.5f * buttonWidth, Screen.height - 1.5f * buttonWidth, buttonWidth, buttonWidth), moveBackIcon)) {
					walkBackwardsOn = true;
				} else {
					walkBackwardsOn = false;
				}

				if (GUI.Button (new Rect (0.5f * buttonWidth, 1.0f * buttonWidth, buttonWidth, buttonWidth), galleryIcon)) {
					// Returns to the gallery by switching to portrait, then loading the empty
					// device, and only then turning VR off and loading the scene.
					ProModel.fromModel = true;

						StartCoroutine(WaitOnPortrait((obj2) =>
						{
							StartCoroutine(WaitOnEnableVR ("none", (obj5) => {
								VRSettings.enabled = false;
								SceneManager.LoadScene(ProModel.homeScene);
							}));
						}));
				}

				if (GUI.Button (new Rect (Screen.width - 1.5f * buttonWidth, Screen.height - 1.5f * buttonWidth, buttonWidth, buttonWidth), settingsIcon)) {
					Instantiate (Resources.Load ("SettingsCanvas2D", typeof(GameObject)));
					MainMenuManager.Instance.showSettings ();
				}
        }
        else if (!MainMenuManager.isMenuShowing) {
				if (GUI.Button (new Rect (Screen.width - 1.5f * buttonWidth, 1.0f * buttonWidth, buttonWidth, buttonWidth), FromVRIcon)) {
					setVRMode (false);
					PlayerPrefs.SetString ("VRMode", enableVR.ToString ());
					PlayerPrefs.SetString ("HTMode", enableHT.ToString ());
					PlayerPrefs.Save ();

						StartCoroutine(WaitOnPortrait((obj2) => {
							// Leaving VR zeroes the camera roll and keeps its pitch and yaw.
							Vector3 temp = Camera.main.transform.localEulerAngles;
							Camera.main.transform.localEulerAngles = new Vector3(temp.x, temp.y, 0);
							StartCoroutine(makeGvr());
						}));
				}
        }

    }

    private IEnumerator makeGvr()
    {
        // Device name "none" is used for flat mode and "cardboard" for VR, and VRSettings.enabled
        // is assigned only after the device load has had a frame. This coroutine itself ends after
        // one frame while the chain runs on.
        if (enableVR == false)
        {
            StartCoroutine(WaitOnEnableVR("none", (obj5) =>
            {
                VRSettings.enabled = enableVR;

                StartCoroutine(WaitOnPortrait((obj3) =>
                {
                }));
            }));
        }
        else
        {
            StartCoroutine(WaitOnEnableVR("cardboard", (obj5) =>
            {
                VRSettings.enabled = enableVR;
                    StartCoroutine(WaitOnLandscape((obj3) =>
                    {
                    }));
            }));

        }

        yield return null;

    }

    /// <summary>
    /// Forces portrait for a frame, then allows autorotation to portrait and both landscape sides,
    /// so the screen may turn afterwards; done runs after two frames.
    /// </summary>
    IEnumerator WaitOnPortrait(Action<bool> done)
    {
        Screen.orientation =  ScreenOrientation.Portrait;
        yield return null;


        Screen.autorotateToPortrait = true;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.orientation = ScreenOrientation.AutoRotation;

        yield return null;


        done(true);
    }

    IEnumerator WaitOnLandscape(Action<bool> done)
    {

        // Only left landscape is forced; done runs one frame later.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        Screen.autorotateToLandscapeLeft = true;
        yield return null;
        done(true);

    }

    IEnumerator WaitOnEnableVR(string deviceName, Action<bool> done)
    {

        // The device switch is applied later, so the callback waits a frame.
        VRSettings.LoadDeviceByName(deviceName);
        yield return null;
        done(true);

    }

    // Update is called once per frame
    void Update()
    {
        // On Android, Escape leaves VR and stays in this scene. Elsewhere it also loads
        // ProModel.homeScene, started right after the device is unloaded.
        if (Input.GetKeyDown (KeyCode.Escape)) {
			if (Application.platform == RuntimePlatform.Android) {
                StartCoroutine(WaitOnPortrait((obj2) => {
                    StartCoroutine(WaitOnEnableVR("none", (obj5) => {
                        StartCoroutine(WaitOnPortrait((obj3) => {
                            VRSettings.enabled = false;
                            setVRMode(false);
                        }));
                    }));
                }));
			} else {
                StartCoroutine(WaitOnPortrait((obj2) => {

					StartCoroutine(WaitOnEnableVR("none", (obj5) => {
						StartCoroutine(WaitOnPortrait((obj3) => {
							VRSettings.enabled = false;
						}));

						SceneManager.LoadScene(ProModel.homeScene);
					}));

				}));

			}
		}
    }
}
