/*
 * Drives the designer screen's button panel and moves the screen between view, menu, selection,
 * tour and VR states. Start hides the side panel, view and accept buttons, finds the furniture
 * holder, tutorial, tour and interface canvas, and restores the tour panel from the "TourClosed"
 * preference. Most handlers work by toggling buttons and the two DesignerCameraMove static flags,
 * setting them true when a menu or selection opens and false again in enterViewMode or
 * closeFilePanel. Menu prefabs are loaded from Resources only when no "(Clone)" of them is found
 * by name, so repeated clicks spawn one copy. Selection is entered one frame late through
 * getObjectType, and enterViewMode undoes it.
 */
using UnityEngine;
using System.Collections; 
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.Scripts.UI;

public class DesignerUIButtonScripts : MonoBehaviour {

    public GameObject SidePanel;
    public GameObject OpenSideButton;
    public GameObject ViewButton;
    public GameObject EditModeButton;
    public GameObject AcceptEditButton;
    public GameObject TourMode;
    [HideInInspector]
    private GameObject InterfaceCanvas;

    public Text tourBackText;
    public Text tourForwardText;

    [HideInInspector]
    public GameObject furnitureHolder;

    private Tour tour;
    [HideInInspector]
    public GameObject stopTourButton;
    [HideInInspector]
    public GameObject listLocationsButton;
    public Tutorial tutorial;
    GameObject startTutorial;

    /// <summary>
    /// Starts true to match the holder being shown; toggleStaging flips it and applies it, so the
    /// first call hides the furniture and the second shows it again.
    /// </summary>
    private bool showFurniture = true;

    void Start () {
		SidePanel.SetActive (false);
		ViewButton.SetActive (false);
        AcceptEditButton.SetActive(false);

        // The holder is found by name; if no such object exists, furnitureHolder keeps its
        // previous value.
        if (GameObject.Find("DesignerFurnitureHolder")) {
            furnitureHolder = GameObject.Find("DesignerFurnitureHolder").gameObject;
        }

        tutorial = FindObjectOfType<Tutorial>();
        // This child is shown again by openTutorial when the tutorial is reopened.
        startTutorial = tutorial.transform.Find("Canvas/TutorialStart").gameObject;


        tour = FindObjectOfType<Tour>();
        if (tour) {
            tour.initialize();
        }

        InterfaceCanvas = GameObject.Find("InterfaceCanvas");

        if (InterfaceCanvas) {
            // The interface canvas stays hidden until getObjectType shows it for selection.
            // enterViewMode and acceptEditSelection hide it again.
            InterfaceCanvas.GetComponent<Canvas>().enabled = false;
        }

        // showTour stores 1 when it hides the panel. Since GetInt gives 0 for an unset key, the
        // panel is shown on a first run.
        if (PlayerPrefs.GetInt("TourClosed") == 1) {
            TourMode.SetActive(false);
        }

         //Hiding the labels
        SidePanel.transform.Find("VRButton").Find("Text").gameObject.SetActive(false);
        SidePanel.transform.Find("LightButton").Find("Text").gameObject.SetActive(false);
        SidePanel.transform.Find("ReportButton").Find("Text").gameObject.SetActive(false);
        SidePanel.transform.Find("TourButton").Find("Text").gameObject.SetActive(false);
        SidePanel.transform.Find("BackButton").Find("Text").gameObject.SetActive(false);
        SidePanel.transform.Find("HelpButton").Find("Text").gameObject.SetActive(false);

        // stopTour hides the stop button and shows this list button again.
        listLocationsButton = TourMode.transform.Find("ListLocations").gameObject;
        stopTourButton = TourMode.transform.Find("StopTour").gameObject;
        stopTourButton.SetActive(false);

        // Any nonzero "Tutorial" value hides the tutorial, and an unset key reads as 0, which
        // keeps it active.
        if(PlayerPrefs.GetInt("Tutorial") != 0) {
            tutorial.gameObject.SetActive(false);
        }


	}

    public void openTutorial() {
        tutorial.gameObject.SetActive(true);
        startTutorial.SetActive(true);
    }

	public void closePanel() {
        SidePanel.SetActive (false);
		OpenSideButton.SetActive (true);
	}

	public void gotoGallery () {
        // Adds one to the stored count on each trip to the gallery. An unset key starts from 0, so
        // the first call stores 1.
        PlayerPrefs.SetInt("BackButton", PlayerPrefs.GetInt("BackButton") + 1);
        SceneManager.LoadScene ("HomeDesigner/Scenes/HomeDesignerGallery");
	}

	public void VRMode () {
        //enabling VR
        if (tutorial.VR) {
            tutorial.hideMask();
            
            tutorial.VRComplete = true;
            tutorial.next();
        }

        GetComponent<Canvas>().enabled = false;
		DesignerActiveScreenManager designerManager = FindObjectOfType<DesignerActiveScreenManager>();
		designerManager.prepVR ();

        SidePanel.SetActive (false);
		OpenSideButton.SetActive (false);
	}

    public void toggleStaging() {

        showFurniture = !showFurniture;
        furnitureHolder.SetActive(showFurniture);
        Debug.Log(showFurniture);

    }

    /// <summary>
    /// The file is written at the end of the frame, into Application.persistentDataPath.
    /// </summary>
    public void takeScreenshot () {
        Application.CaptureScreenshot("norvoZa_Screenshot.png");
    }

    public void openFilePanel () {
		// The panel is spawned at most once. closeFilePanel, which FileManagementController.close
		// calls, clears these flags and destroys it.
		DesignerCameraMove.openedMenu = true;
		DesignerCameraMove.openedModelSetupMenu = true;
		SidePanel.SetActive (false);
		OpenSideButton.SetActive (false);
		EditModeButton.SetActive (false);
		ViewButton.SetActive (false);
        if (!GameObject.Find("FileManagementSelection(Clone)")){
		    Instantiate(Resources.Load("FileManagementSelection"));
        }
	}

	public void closeFilePanel () {
		DesignerCameraMove.openedMenu = false;
		DesignerCameraMove.openedModelSetupMenu = false;
		SidePanel.SetActive (false);
		// Returns to the view layout: the open and edit buttons come back, while the side panel
		// and view button stay hidden.
		OpenSideButton.SetActive (true);
		EditModeButton.SetActive (true);
		ViewButton.SetActive (false);
        if(GameObject.Find("FileManagementSelection(Clone)")) {
            Destroy(GameObject.Find("FileManagementSelection(Clone)"));
        }
	}
		
	public void openLightPanel () {
        // This canvas is hidden while the light panel is open. Nothing here shows it again.
        GetComponent<Canvas>().enabled = false;
		DesignerCameraMove.openedMenu = true;
		DesignerCameraMove.openedModelSetupMenu = true;
        if (!GameObject.Find("LightSelection(Clone)")){
		    Instantiate(Resources.Load("LightSelection"));
        }
	}

    public void openHelpPanel()
    {
    }

	public void openSideButtonPanel () {
		SidePanel.SetActive (true);
		OpenSideButton.SetActive (false);
	}

	public void openEditPanel () {
		SidePanel.SetActive (false);
	}

	public void toggleSelection () {
        // On the tutorial's edit step, the highlight button and the mask are removed before
        // selection starts.
        if (tutorial.EditButton) {
            if(tutorial.maskButton) {
                Destroy(tutorial.maskButton);
            }
            tutorial.hideMask();
        }

		DesignerCameraMove.openedMenu = true;
		DesignerCameraMove.openedModelSetupMenu = true;
		// getObjectType waits one frame before switching the buttons and MaterialController into
		// selection.
		StartCoroutine(getObjectType());
	}

	public void acceptEditSelection () {
        FindObjectOfType<MaterialController>().acceptObjectForEditing();
		// Hides the selection canvas after the current object is handed to MaterialController for
		// editing.
		InterfaceCanvas.GetComponent<Canvas>().enabled = false;
	}

	public void openReportMenu () {
		DesignerCameraMove.openedMenu = true;
		DesignerCameraMove.openedModelSetupMenu = true;
		GetComponent<Canvas> ().enabled = false;
        if (!GameObject.Find("ReportMenu(Clone)")){
		    Instantiate(Resources.Load("ReportMenu"));
        }
	}

	public void enterViewMode() {
		// Reverses getObjectType: selection stops, the camera collider returns, and the current
		// object is cleared.
		MaterialController.selecting = false;
		MaterialController.cameraCollider.enabled = true;
		FindObjectOfType<MaterialController> ().deactivateSelection (true);
        FindObjectOfType<MaterialController>().currentObject = null;
		DesignerCameraMove.openedMenu = false;
		DesignerCameraMove.openedModelSetupMenu = false;
		OpenSideButton.SetActive (true);
        EditModeButton.SetActive(true);
        SidePanel.SetActive (false);
		ViewButton.SetActive (false);
        AcceptEditButton.SetActive(false);
        // Only 0, or an unset key, shows the tour panel. Any other value hides it, while Start
        // hides it only on exactly 1.
        if (PlayerPrefs.GetInt("TourClosed") == 0) {
            TourMode.SetActive(true);
        } else {
            TourMode.SetActive(false);
        }
		InterfaceCanvas.GetComponent<Canvas>().enabled = false;
		// In VR this canvas stays hidden and the menu flag is cleared. Otherwise the button canvas
		// is shown again.
		if (!DesignerActiveScreenManager.enableVR) {
			GetComponent<Canvas> ().enabled = true;
		} else {
			MainMenuManager.isMenuShowing = false;
		}
		if (GameObject.Find("MaterialSelectionInstructions(Clone)")) {
			Destroy (GameObject.Find("MaterialSelectionInstructions(Clone)"));
		}
	}

    public void showTour() {

        // Stores the state the panel will have after the toggle: visible becomes 1 and hidden,
        // hidden becomes 0 and shown. Start and enterViewMode then restore it.
        if (TourMode.activeSelf) {
            PlayerPrefs.SetInt("TourClosed", 1);
        } else {
            PlayerPrefs.SetInt("TourClosed", 0);
        }

        TourMode.SetActive(!TourMode.activeSelf);
    }

    public void tourForward() {
        tour.forward();
    }

    public void tourBackward() {
        tour.backward();
    }

    public void tourListLocations(){
        // The locations list is spawned once. This canvas is hidden and the menu flags are set
        // while the list is open.
        if (!GameObject.Find("TourLocations(Clone)")){
            Instantiate(Resources.Load("TourLocations"));
        }
        DesignerCameraMove.openedMenu = true;
        DesignerCameraMove.openedModelSetupMenu = true;
		GetComponent<Canvas> ().enabled = false;

    }

    public void stopTour() {
        tour.stopTour();
        stopTourButton.SetActive(false);
        listLocationsButton.SetActive(true);

    }

	/// <summary>
	/// After one frame it hides the side, open and edit buttons and shows the view button. It then
	/// turns off the camera collider and auto first select, shows MaterialController's
	/// instructions, turns selecting on, and shows the interface canvas with the tour panel hidden.
	/// </summary>
	IEnumerator getObjectType () {
		yield return null;
		SidePanel.SetActive (false);
		OpenSideButton.SetActive (false);
		EditModeButton.SetActive (false);
		ViewButton.SetActive (true);
		MaterialController.cameraCollider.enabled = false;
		MaterialController.autoFirstSelect = false;
		FindObjectOfType<MaterialController>().showInstructions();
		MaterialController.selecting = true;
		InterfaceCanvas.GetComponent<Canvas> ().enabled = true;
        TourMode.SetActive(false);
	}
}
