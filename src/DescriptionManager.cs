/*
 * Drives a model's description panel. On start it locks the account and login buttons and shows a
 * memory warning when the device's graphics memory is below the selected model's requirement. Each
 * frame it hides timed help prompts, mirrors the favorite state onto the two favorite buttons and
 * resizes the scrolling list. Its public methods are meant for UI events: they set the viewing
 * mode, toggle favorites, open a share menu and tear the panel down, restoring the state it
 * changed on start.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;


public class DescriptionManager : MonoBehaviour {

	[SerializeField]
	GameObject DescScrollList;

	[SerializeField]
	GameObject favButton;

	[SerializeField]
	GameObject favFilledButton;

	[SerializeField]
	GameObject HelpTextPrompts;

	[SerializeField]
	GameObject MemoryPanel;

	[SerializeField]
	Text MemoryMsgText;

	[SerializeField]
	Toggle publicModelToggle;

	/// <summary>
	/// Static, so it keeps its value across panel instances. Once makeFav or removeFav sets it,
	/// Update stops overwriting the favorite buttons from ProModel.favFilledOn.
	/// </summary>
	public static bool favSelectionsOn = false;

	/// <summary>
	/// Seconds the current help prompt has been visible. It is reset to zero each time a prompt is
	/// shown.
	/// </summary>
	float helpTimer;
	bool helpTextIsShowing;
    RectTransform descScrollListTransform;

    static System.Action<bool> xr;

    void Start()
    {
		// The account and login buttons stay disabled while the description is open, and
		// closeDescription re-enables them.
		if (GameObject.Find ("AccountButton")) {
			GameObject.Find ("AccountButton").GetComponent<Button> ().interactable = false;
		}

		if (GameObject.Find ("LoginButton")) {
			GameObject.Find ("LoginButton").GetComponent<Button> ().interactable = false;
		}

		// Every platform other than Android is checked against the iOS requirement. For example,
		// 512 MB available against 1024 required shows the panel with "Available 512 MB, Required
		// 1024 MB".
		if (Application.platform == RuntimePlatform.Android) {

			if (UserSettingsManager.phoneGraphicsMemory < ProModel.clickedMem_android) {
				MemoryPanel.SetActive (true);
				MemoryMsgText.text = "Available " + UserSettingsManager.phoneGraphicsMemory + " MB" +
				", Required " + ProModel.clickedMem_android + " MB";

			} else {
				MemoryPanel.SetActive (false);
			}

		} else {

			if (UserSettingsManager.phoneGraphicsMemory < ProModel.clickedMem_iOS) {
				MemoryPanel.SetActive (true);
				MemoryMsgText.text = "Available " + UserSettingsManager.phoneGraphicsMemory + " MB" +
				", Required " + ProModel.clickedMem_iOS + " MB";

			} else {
				MemoryPanel.SetActive (false);
			}
		}

        // Cached because Update resizes this transform every frame.
        descScrollListTransform = DescScrollList.GetComponent<RectTransform>();
    }

    void Update()
    {
        if (helpTextIsShowing) {
			helpTimer += Time.deltaTime;
		}

		// Once more than 2 seconds have built up, the prompt is hidden and the timer reset, so
		// each prompt stays up for just over two seconds.
		if (helpTimer > 2.0f) {
			helpTextIsShowing = false;
			helpTimer = 0;
			HelpTextPrompts.SetActive (false);
		}

        // When favSelectionsOn is true neither branch runs, which leaves the buttons as the user
        // last set them.
        if (ProModel.favFilledOn && !favSelectionsOn) {
            favFilledButton.SetActive(true);
            favButton.SetActive(false);
		} else if (!ProModel.favFilledOn && !favSelectionsOn) {
			favFilledButton.SetActive (false);
			favButton.SetActive (true);
		}

        // The width is fixed at 800. The height is the header, footer and list heights plus the
        // list's local y offset, so 100 + 80 + 600 + 20 gives 800.
        descScrollListTransform.sizeDelta = new Vector2(800, AutoListSize.headerHeight + AutoListSize.footerHeight + 
                                                        AutoListSize.flexListHeight + DescScrollList.transform.localPosition.y);
    }

	public void closeDescription() {
		// Looked up by the name Unity gives an instantiated prefab copy.
		GameObject thisDesc = GameObject.Find ("DescriptionCanvas(Clone)");

		if (GameObject.Find ("AccountButton")) {
			GameObject.Find ("AccountButton").GetComponent<Button> ().interactable = true;
		}

		if (GameObject.Find ("LoginButton")) {
			GameObject.Find ("LoginButton").GetComponent<Button> ().interactable = true;
		}

        // Puts the gallery back at the scroll position saved in ProModel, so it reopens where the
        // user left it.
        if (GameObject.Find ("GalleryModelHolder")) {
			GameObject.Find ("GalleryModelHolder").transform.localPosition = ProModel.galleryScrollPosition;
		}

        // GameObject.Find only matches active objects, so makeFav runs again only when the filled
        // favorite button is showing.
        if (GameObject.Find("DescFavoriteFilledButton")) {
            makeFav();
        }

		ProModel.fromModel = false;
		SceneLoader.fromDemo = false;
		ConfirmSelectionMenu.ConfirmOn = false;
		ConfirmSelectionMenu.madeSelection = true;

        // Disabling the canvas hides it at once, because Destroy only takes effect at the end of
        // the frame.
        thisDesc.GetComponent<Canvas>().enabled = false;
        Destroy(thisDesc);
	}

    public void selectVRMode()
    {
        // The VR flag and the HT flag are both stored as "True" strings and flushed with Save so
        // they survive a restart, while selectFullMode writes "False" for both.
        Screen.orientation = ScreenOrientation.Portrait;
        ActiveScreenManager.enableVR = true;
        PlayerPrefs.SetString("VRMode", ActiveScreenManager.enableVR.ToString());
        ActiveScreenManager.enableHT = true;
		PlayerPrefs.SetString("HTMode", ActiveScreenManager.enableHT.ToString());
        PlayerPrefs.Save();
        // Both mode methods mark a confirmed selection, while closeDescription clears ConfirmOn
        // but still sets madeSelection.
        ConfirmSelectionMenu.ConfirmOn = true;
        ConfirmSelectionMenu.madeSelection = true;
    }

    public void selectFullMode()
    {
        ActiveScreenManager.enableVR = false;
        PlayerPrefs.SetString("VRMode", ActiveScreenManager.enableVR.ToString());
        ActiveScreenManager.enableHT = false;
		PlayerPrefs.SetString("HTMode", ActiveScreenManager.enableHT.ToString());
        PlayerPrefs.Save();
        ConfirmSelectionMenu.ConfirmOn = true;
        ConfirmSelectionMenu.madeSelection = true;
    }

	public void makeFav() {

		// PlayerPrefs returns an empty string for a missing key, so without a stored email of at
		// least two characters only the login prompt is shown and the favorite buttons are left
		// unchanged.
		if (PlayerPrefs.GetString("email").Length > 1) {
			favButton.SetActive(false);
			favFilledButton.SetActive(true);

			favSelectionsOn = true;
			helpTimer = 0;
			helpTextIsShowing = true;

			HelpTextPrompts.SetActive (true);
			HelpTextPrompts.GetComponentInChildren<Text> ().text = "Model added to Favorites.";
		} else {
			helpTimer = 0;
			helpTextIsShowing = true;

			HelpTextPrompts.SetActive (true);
			HelpTextPrompts.GetComponentInChildren<Text> ().text = "Please, Log In to add a Favorite";
		}

	}

	public void removeFav() {
		
		favButton.SetActive(true);
		favFilledButton.SetActive(false);

		// As in makeFav, this stops Update from syncing the buttons with ProModel.favFilledOn.
		favSelectionsOn = true;
		helpTimer = 0;
		helpTextIsShowing = true;

		HelpTextPrompts.SetActive (true);
		HelpTextPrompts.GetComponentInChildren<Text> ().text = "Model removed from Favorites.";

	}

	public void shareMenu() {		
		// The new copy is found by its "(Clone)" name, parented under the Home object, and has its
		// scale and position reset in that parent's space.
		Instantiate (Resources.Load ("Menus/ShareCanvas", typeof(GameObject)));
		GameObject thisShareResources = GameObject.Find ("ShareCanvas(Clone)");
		thisShareResources.transform.SetParent (GameObject.Find ("Home").transform);
		thisShareResources.transform.localScale = new Vector3 (1f, 1f, 1f);
		thisShareResources.transform.localPosition = new Vector3 (0f, 0f, 0f);
	}

    /// <summary>
    /// Sends a single-field update. For example, SQLVar "isPublic" with true sends a body with key
    /// "isPublic" and string value "True" to ProjectsAPI.UpdateModel for that id, and the
    /// completion callback ignores the result.
    /// </summary>
    void updateSQLData(int id, string SQLVar, bool publicModelOn)
    {
        Dictionary<string, string> keyvalues = new Dictionary<string, string>();
        keyvalues.Add(SQLVar, publicModelOn.ToString());
        StartCoroutine(new ProjectsAPI().UpdateModel(id, keyvalues, delegate (bool obj) {

        }));
        Debug.Log(publicModelOn.ToString());
    }
	

}
