/*
 * Keeps a VR button menu in front of the direction the user faces, shown only in VR while the
 * player is still and no main menu is open. Update copies the camera's yaw, but not its pitch,
 * onto CanvasPivot every frame. morePressed and closedPressed switch between the single More
 * button and the expanded Close, Return and Exit VR buttons plus the optional Settings, Notes and
 * Tour buttons. sendToNonVR collapses the menu and hands over to whichever screen manager is in
 * the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using VR = UnityEngine.VR;
using Assets.Scripts.UI;

public class DesignerPivotRotationTracker : MonoBehaviour
{

    [SerializeField]
    GameObject ReturnButton;

    [SerializeField]
    GameObject SettingsButton;

    [SerializeField]
    GameObject MoreButton;

    [SerializeField]
    GameObject CloseButton;

    [SerializeField]
    GameObject ExitVRButton;

    [SerializeField]
    GameObject NotesVRButton;

    [SerializeField]
    GameObject TourVRButton;

    public GameObject CanvasPivot;
    float PivotVectory;
    Camera cam;

    /// <summary>
    /// Searches the scene on each call rather than caching the result.
    /// </summary>
    public static DesignerPivotRotationTracker getPivotRotationTracker()
    {
        return GameObject.FindObjectOfType<DesignerPivotRotationTracker>();
    }

    private void Start()
    {
        // Starts collapsed, so only the More button shows.
        closedPressed();
        cam = Camera.main;
    }

    void Update()
    {
        PivotVectory = cam.transform.eulerAngles.y; //dont change x
        CanvasPivot.transform.rotation = Quaternion.Euler(0, PivotVectory, 0);

        // When none of these hide conditions holds, enableVR is true and the player is still, so
        // the else-if test below always passes and the canvas shows.
        if (DesignerCameraMove.isPlayerMoving || MainMenuManager.isMenuShowing || !DesignerActiveScreenManager.enableVR)
        {
            GetComponentInChildren<Canvas>().enabled = false;
        }
        else if ((DesignerActiveScreenManager.enableVR && !DesignerCameraMove.isPlayerMoving) || !MainMenuManager.isMenuShowing)
        {
            GetComponentInChildren<Canvas>().enabled = true;
        }
    }

    private void OnEnable()
    {
        // Clears the static menu flags of both camera movers and the main menu, so a freshly
        // enabled menu is not held hidden.
        CameraMove.openedMenu = false;
        DesignerCameraMove.openedMenu = false;
        MainMenuManager.isMenuShowing = false;
        this.GetComponentInChildren<Canvas>().enabled = true;
    }

    public void sendToNonVR()
    {
        closedPressed();
        // ActiveScreenManager takes priority when both managers exist.
        if (GameObject.FindObjectOfType<ActiveScreenManager>())
        {
            FindObjectOfType<ActiveScreenManager>().sendToNonVRMode();
        }
        else if (GameObject.FindObjectOfType<DesignerActiveScreenManager>())
        {
            FindObjectOfType<DesignerActiveScreenManager>().sendToNonVRMode();
        }
    }

    public void sendToGallery()
    {
        SceneManager.LoadScene("Scenes/Gallery", LoadSceneMode.Single);
    }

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
        // Notes shows only while note creation is allowed; the other optional buttons only need to
        // be assigned.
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
