/*
 * Keeps a VR button menu facing the way the main camera looks, and shows or hides it from static
 * flags on other managers. Update copies only the camera's yaw to CanvasPivot so the menu stays
 * upright, then toggles the child canvas. morePressed and closedPressed expand and collapse the
 * button set. Start collapses it before caching the camera that Update reads.
 */
using UnityEngine;
using DarModal;
using UnityEngine.SceneManagement;
using Assets.Scripts.UI;

public class PivotRotationTracker : MonoBehaviour {
    public GameObject CanvasPivot;
    [SerializeField] private GameObject ReturnButton;
    [SerializeField] private GameObject SettingsButton;
    [SerializeField] private GameObject MoreButton;
    [SerializeField] private GameObject CloseButton;
    [SerializeField] private GameObject ExitVRButton;
    [SerializeField] private GameObject NotesVRButton;
    [SerializeField] private GameObject TourVRButton;

    private float PivotVectory;
    private Camera cam;

    public static PivotRotationTracker getPivotRotationTracker()
    {
        return FindObjectOfType<PivotRotationTracker>();
    }

    void Start()
    {
        closedPressed();
        cam = Camera.main;
        
    }

    void Update()
    {
        PivotVectory = cam.transform.eulerAngles.y;
        CanvasPivot.transform.rotation = Quaternion.Euler(0, PivotVectory, 0);
        // Hidden while the player moves, a menu is open or VR is off; reaching the else branch
        // already means all three are false, so its test passes.
        if (CameraMove.isPlayerMoving || MainMenuManager.isMenuShowing || ActiveScreenManager.enableVR == false)
        {
            GetComponentInChildren<Canvas>().enabled = false;
        }
        else if (ActiveScreenManager.enableVR == true && CameraMove.isPlayerMoving == false || MainMenuManager.isMenuShowing == false)
        {
            GetComponentInChildren<Canvas>().enabled = true;
        }
    }

    /// <summary>
    /// Runs before Start on first enable; clears the open-menu flags on both camera movers and the
    /// menu manager, and shows the canvas.
    /// </summary>
    private void OnEnable()
    {
        CameraMove.openedMenu = false;
        DesignerCameraMove.openedMenu = false;
        MainMenuManager.isMenuShowing = false;
        GetComponentInChildren<Canvas>().enabled = true;
    }

    /// <summary>
    /// Collapses the buttons, then hands off to whichever screen manager exists, checking the
    /// regular one before the designer one.
    /// </summary>
    public void sendToNonVR()
    {
        closedPressed();
        if (FindObjectOfType<ActiveScreenManager>())
            FindObjectOfType<ActiveScreenManager>().sendToNonVRMode();
        else if (FindObjectOfType<DesignerActiveScreenManager>())
            FindObjectOfType<DesignerActiveScreenManager>().sendToNonVRMode();
    }

    public void sendToGallery()
    {
        SceneManager.LoadScene("Scenes/Gallery", LoadSceneMode.Single);
    }

    /// <summary>
    /// Return, Close, More and ExitVR must be assigned; Settings, Notes and Tour are optional, and
    /// Notes also needs NotesController.allowNotesCreation.
    /// </summary>
    public void morePressed()
    {
        MoreButton.SetActive(false);
        CloseButton.SetActive(true);
        ReturnButton.SetActive(true);
        if (SettingsButton)
        {
            SettingsButton.SetActive(true);
        }
        ExitVRButton.SetActive(true);
        if (NotesVRButton && NotesController.allowNotesCreation)
        {
            NotesVRButton.SetActive(true);
        }
        
        if (TourVRButton)
        {
            TourVRButton.SetActive(true);
        }
    }

    public void closedPressed()
    {
        MoreButton.SetActive(true);
        CloseButton.SetActive(false);
        ReturnButton.SetActive(false);
        if (SettingsButton)
        {
            SettingsButton.SetActive(false);
        }
        ExitVRButton.SetActive(false);
        if (NotesVRButton)
        {
            NotesVRButton.SetActive(false);
        }

        if (TourVRButton)
        {
            TourVRButton.SetActive(false);
        }
    }
}
