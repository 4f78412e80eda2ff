using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the tutorial as a fixed chain of stages; each stage has an "in progress" flag and a
/// "Complete" flag, and next() starts the first stage whose Complete flag is still false.
/// </summary>
public class Tutorial : MonoBehaviour
{
    private DesignerUIButtonScripts buttonScript;

    private float startTime;

    Color normalColor;
    public Color highlightColor;

    bool dim = false;
    public bool flash = false;
    public float flashSpeed = 1f;
    public float flashDuration = 2f;
    GameObject inverseMaskCanvas;

    //Tutorial stages
    public bool TutorialIntroduction = false;
    public bool TourButton = false;
    public bool TourListButton = false;
    public bool TourKitchenButton = false;
    public bool EditButton = false;
    public bool JoystickButton = false;
    public bool Touch = false;
    public bool Pinch = false;
    public bool VR = false;
    public bool VRCanvas = false;
    public bool TutorialEnd = false;

    public bool TutorialIntroductionComplete = false;
    public bool TourButtonComplete = false;
    public bool TourListButtonComplete = false;
    public bool TourKitchenButtonComplete = false;
    public bool EditButtonComplete = false;
    public bool JoystickButtonComplete = false;
    public bool TouchComplete = false;
    public bool PinchComplete = false;
    public bool VRComplete = false;
    public bool VRCanvasComplete = false;

    //UI panels
    public GameObject startTutorialPanel;

    //Highlighting
    public GameObject maskButton;
    private GameObject maskImage;
    private GameObject maskPanel;
    public GameObject EditCanvas;
    GameObject JoystickCanvas;
    GameObject TouchCanvas;
    GameObject PinchCanvas;
    GameObject VRMenu;
    GameObject TutorialIntroductionCanvas;
    GameObject TutorialEndCanvas;

    public bool TutorialInProgress = false;

    //Tour
    Tour tour;


    // Start is called before the first frame update
    void Start()
    {
        buttonScript = FindObjectOfType<DesignerUIButtonScripts>();
        startTime = Time.time;

        //highlighting
        inverseMaskCanvas = transform.Find("Canvas").gameObject;
        maskImage = inverseMaskCanvas.transform.Find("MaskImage").gameObject;
        maskPanel = inverseMaskCanvas.transform.Find("Panel").gameObject;

        //tutorial panels
        startTutorialPanel = inverseMaskCanvas.transform.Find("TutorialStart").gameObject;
        EditCanvas = inverseMaskCanvas.transform.Find("EditTutorial").gameObject;
        JoystickCanvas = inverseMaskCanvas.transform.Find("JoystickTutorial").gameObject;
        TouchCanvas = inverseMaskCanvas.transform.Find("TouchTutorial").gameObject;
        PinchCanvas = inverseMaskCanvas.transform.Find("PinchTutorial").gameObject;
        VRMenu = inverseMaskCanvas.transform.Find("VRTutorial").gameObject;
        TutorialIntroductionCanvas = inverseMaskCanvas.transform.Find("TutorialIntroduction").gameObject;
        TutorialEndCanvas = inverseMaskCanvas.transform.Find("TutorialEnd").gameObject;

        maskImage.SetActive(false);
        maskPanel.SetActive(false);
        EditCanvas.SetActive(false);
        JoystickCanvas.SetActive(false);
        TouchCanvas.SetActive(false);
        PinchCanvas.SetActive(false);
        VRMenu.SetActive(false);
        TutorialIntroductionCanvas.SetActive(false);
        TutorialEndCanvas.SetActive(false);

        TutorialInProgress = false;
        tour = FindObjectOfType<Tour>();
    }

    /// <summary>
    /// Stage order is decided only by the if/else chain below, so a new stage must be inserted at
    /// the right place in it. Every panel is hidden first so only the chosen stage's panel ends up
    /// visible.
    /// </summary>
    public void next()
    {
        // The "Tutorial" key stays at 1 once set, so this write happens only on the first pass
        // through any stage.
        if(PlayerPrefs.GetInt("Tutorial") == 0)
        {
            //If this is the first time the user is completing the tutorial, change a key that says they completed it
            PlayerPrefs.SetInt("Tutorial", 1);
        }

        flash = false; //set flashing to false
        TutorialInProgress = true;

        //remove the masked button and hide the non-gameplay ui elements
        if(maskButton)
            Destroy(maskButton);
        startTutorialPanel.SetActive(false);
        EditCanvas.SetActive(false);
        JoystickCanvas.SetActive(false);
        TouchCanvas.SetActive(false);
        PinchCanvas.SetActive(false);
        VRMenu.SetActive(false);
        TutorialIntroductionCanvas.SetActive(false);
        TutorialEndCanvas.SetActive(false);

        //Next tutorial stage
        if (!TutorialIntroductionComplete)
        {
            tutorialIntroduction();

            TutorialIntroduction = true;
        }
        else if(!TourButtonComplete)
        {
            TutorialIntroduction = false;
            tourButtonTutorial();

            TourButton = true;
        }
        else if(!TourListButtonComplete)
        {
            TourButton = false; //finish the last tutorial stage
            tourListTutorial();

            TourListButton = true; //start thte new tutoral stage
        }
        else if(!TourKitchenButtonComplete)
        {
            TourListButton = false;
            tourKitchenTutorial();

            TourKitchenButton = true;
        }
        else if(!EditButtonComplete)
        {
            TourKitchenButton = false;
            editTutorial();

            EditButton = true;
        }
        else if (!JoystickButtonComplete)
        {
            EditButton = false;
            joystickTutorial();

            JoystickButton = true;
        }
        else if (!TouchComplete)
        {
            JoystickButton = false;
            touchTutorial();

            Touch = true;
        }
        else if (!PinchComplete)
        {
            Touch = false;
            pinchTutorial();

            Pinch = true;
        }
        else if (!VRCanvasComplete)
        {
            Pinch = false;
            VRCanvasTutorial();

            VRCanvas = true;
        }
        else if (!VRComplete)
        {
            VRCanvas = false;
            VRTutorial();

            VR = true;
        }
        else
        {
            VR = false;
            EndTutorial();

            TutorialEnd = true;

        }
    }

    private void tutorialIntroduction()
    {
        hideUIButtons();
        TutorialIntroductionCanvas.SetActive(true);
    }

    /// <summary>
    /// Warping to location 0 first means the highlight always starts from the same tour location;
    /// without TourMode or a "NextLocation" child the stage shows nothing.
    /// </summary>
    private void tourButtonTutorial()
    {
        //reset the tour to display the Church
        if (buttonScript.TourMode)
        {
            Transform next = buttonScript.TourMode.transform.Find("NextLocation");
            if (next)
            {
                tour.warp(0);
                hideUIButtons();
                StartCoroutine(featureButton(next.gameObject));
            }
        }
    }

    private void tourListTutorial()
    {
        //Highlight the 'list locations' button
        if (buttonScript.TourMode)
        {
            showUIButtons();
            StartCoroutine(featureButton(buttonScript.listLocationsButton));
        }
    }

    private void tourKitchenTutorial()
    {
        //display the kitchen location and highlight the next location button
        buttonScript.tourListLocations();
        // This relies on the list opened by tourListLocations() existing under the clone name in
        // the same frame. The child at index 2 is treated as the kitchen, so it needs at least
        // three entries.
        GameObject tourButtons = GameObject.Find("TourLocations(Clone)");
        if (tourButtons)
        {
            Transform buttons = tourButtons.transform.Find("Scroll View/Viewport/Content");
            // If the "Scroll View/Viewport/Content" path is missing, buttons is null and this line
            // throws.
            if (buttons.childCount > 2)
            {
                Transform kitchenButton = buttons.GetChild(2);
                if (kitchenButton)
                {
                    showUIButtons();
                    StartCoroutine(featureButton(kitchenButton.gameObject));
                }
            }
        }
    }

    private void editTutorial()
    {
        showUIButtons();
        StartCoroutine(featureButton(buttonScript.EditModeButton));
    }

    /// <summary>
    /// The joystick flashes in place rather than through featureButton, so no copy is made and the
    /// mask circle is not moved.
    /// </summary>
    private void joystickTutorial()
    {
        Transform joystick = buttonScript.transform.Find("MobileSingleStickControl/MobileJoystick/joystickBackground");
        if (joystick)
        {
            JoystickCanvas.SetActive(true);
            hideUIButtons();
            StartCoroutine(flashButton(joystick.gameObject));
        }
    }

    private void touchTutorial()
    {
        hideUIButtons();
        TouchCanvas.SetActive(true);
    }

    private void pinchTutorial()
    {
        hideUIButtons();
        PinchCanvas.SetActive(true);
    }

    /// <summary>
    /// The dark panel and VR menu appear without a highlighted copy, so the menu itself carries the
    /// stage.
    /// </summary>
    private void VRCanvasTutorial()
    {
        showUIButtons();
        maskPanel.SetActive(true);
        VRMenu.SetActive(true);
    }

    private void VRTutorial()
    {
        //open the side button panel and highlight the button
        buttonScript.openSideButtonPanel();
        Transform button = buttonScript.SidePanel.transform.Find("VRButton");
        if (button)
        {
            StartCoroutine(featureButton(button.gameObject));
        }
    }

    public void EndTutorial()
    {
        showUIButtons();
        maskPanel.SetActive(true);
        VRMenu.SetActive(false);
        TutorialEndCanvas.SetActive(true);
    }

    /// <summary>
    /// Copies every scaler setting from the highlighted control's canvas, so the copy and mask
    /// circle scale exactly like the original. It throws if the control has no CanvasScaler above
    /// it.
    /// </summary>
    private void changeScaler(GameObject button)
    {
        //By default, the masking stage is set up under the assumption that the parent has a ScaleWithScreen Scaler.
        //This function will change the MaskImage's parent scaler to whatever the highlighted button's parent scaler is
        CanvasScaler scaler = inverseMaskCanvas.GetComponent<CanvasScaler>();

        scaler.uiScaleMode = button.GetComponentInParent<CanvasScaler>().uiScaleMode;

        scaler.screenMatchMode = button.GetComponentInParent<CanvasScaler>().screenMatchMode;
        scaler.matchWidthOrHeight = button.GetComponentInParent<CanvasScaler>().matchWidthOrHeight;

        scaler.referencePixelsPerUnit = button.GetComponentInParent<CanvasScaler>().referencePixelsPerUnit;
        scaler.referenceResolution = button.GetComponentInParent<CanvasScaler>().referenceResolution;
    }
    /// <summary>
    /// Waits one frame after changing the scaler so the canvas layout updates before positions are
    /// read from it.
    /// </summary>
    IEnumerator featureButton(GameObject button)
    {
        changeScaler(button);

        yield return null;

        //reveal the circle and panel masks
        inverseMaskCanvas.SetActive(true);
        maskImage.SetActive(true);
        maskPanel.SetActive(true);

        //duplicate the button to show it above the mask
        maskButton = Instantiate(button, button.transform.parent);
        maskButton.transform.SetSiblingIndex(button.transform.GetSiblingIndex());

        RectTransform tempRect = maskButton.GetComponent<RectTransform>();
        tempRect.SetParent(inverseMaskCanvas.GetComponent<RectTransform>(), true);
        tempRect.SetAsLastSibling();
        tempRect.position = button.GetComponent<RectTransform>().position;
        tempRect.sizeDelta = button.GetComponent<RectTransform>().sizeDelta;


        // This must run after maskButton is assigned, because it reads the copy's RectTransform.
        setMaskedImage();

        //handle the multiple-image joystick seperately
        if (button.name == "MobileSingleStickControl")
        {
            // The copied joystick has more than one image, so its background gets a second flash
            // loop alongside the one below.
            StartCoroutine(flashButton(maskButton.transform.Find("MobileJoystick/joystickBackground").gameObject));
        }

        StartCoroutine(flashButton(maskButton));
    }

    /// <summary>
    /// The mask is parented to the button only for a while, so anchors and size can be copied in
    /// the button's local space before it goes back to the canvas.
    /// </summary>
    private void setMaskedImage()
    {
        //we wish to make the mask image a parent of the highlighted button

        RectTransform maskImage_rect = maskImage.GetComponent<RectTransform>();
        RectTransform button_rect = maskButton.GetComponent<RectTransform>();

        //first we set the parent to be the button, so that they can move together
        maskImage.transform.SetParent(maskButton.transform, false);

        //now we can set the anchors and size to match the button
        //However, we need to set the pivot of the mask to match the button pivot, as the image is centered around mask's pivot
        //by default, so this is all potential offset
        maskImage_rect.anchorMax = button_rect.anchorMax;
        maskImage_rect.anchorMin = button_rect.anchorMin;
        maskImage_rect.sizeDelta = button_rect.sizeDelta;

        //Reset it's position to be at the pivot of the button
        maskImage.transform.localPosition = new Vector3(0, 0, 0);

        //Now we calculate the offset created by the pivot
        Vector2 maskImage_sizeDelta = maskImage_rect.rect.size;
        // Example: mask pivot (0.5,0.5), button pivot (0,0), size 100x40 gives an offset of
        // (50,20), which moves the circle's centre onto the button's centre.
        Vector2 diff = maskImage_rect.pivot - button_rect.pivot;

        Vector3 posCorr = new Vector3(diff.x * maskImage_sizeDelta.x, diff.y * maskImage_sizeDelta.y);
        //now correct the position of the mask image by the pivot offset
        maskImage_rect.localPosition = maskImage_rect.localPosition + posCorr;

        //scale the mask up so it is visible behind any scaled up buttons.
        maskImage.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

        //finally, set the parent back to the canvas (now that anchors and sizing are correct)
        maskImage.transform.SetParent(inverseMaskCanvas.transform, true);
        maskImage.transform.SetAsFirstSibling(); //put the mask behind the buttons
    }

    /// <summary>
    /// All loops share startTime, dim and normalColor, so two loops running at once (the joystick
    /// case) reset each other's timing. Every loop stops when flash becomes false.
    /// </summary>
    IEnumerator flashButton(GameObject button)
    {
        startTime = Time.time;
        flash = true;
        dim = false;

        ColorBlock tempBlock = new ColorBlock();
        Button tempButton = button.GetComponent<Button>();
        if (!tempButton)
        {
            tempButton = button.GetComponentInChildren<Button>();
        }
        Image tempImage = null;
        if(tempButton)
        {
            tempBlock = tempButton.colors;
            normalColor = tempBlock.normalColor;
        }
        else
        {
            tempImage = button.GetComponent<Image>();
            if(!tempImage)
            {
                tempImage = button.GetComponentInChildren<Image>();
            }

            if(tempImage)
            {
                normalColor = tempImage.color;
            }
        }

        // Each half-cycle lasts flashDuration / flashSpeed seconds, 2 seconds with the defaults,
        // and then the direction flips. fraction can go slightly past 1, which Lerp clamps.
        while (flash)
        {
            //imaking the button pop out by changing colors
            float distCovered = (Time.time - startTime) * flashSpeed;
            float fraction = distCovered / flashDuration;

            Color lerpColor;

            if (!dim)
            {
                lerpColor = Color.Lerp(normalColor, highlightColor, fraction);
            }
            else
            {
                lerpColor = Color.Lerp(highlightColor, normalColor, fraction);
            }

            if (tempButton)
            {
                tempBlock.normalColor = lerpColor;
                tempButton.colors = tempBlock;
            }
            else
            {
                //if it wsan't a button with a colour block, it is an image
                tempImage.color = lerpColor;
            }

            if (fraction >= 1)
            {
                dim = !dim;
                startTime = Time.time;
            }

            yield return null;
        }

        //And after flashing is complete, reset the color
        if (tempButton)
        {
            tempBlock.normalColor = normalColor;
            tempButton.colors = tempBlock;
        }
        else
        {
            tempImage.color = normalColor;
        }
    }

    public void hideMask()
    {
        maskImage.SetActive(false);
        maskPanel.SetActive(false);
    }


    /// <summary>
    /// Hides the edit and side panel controls so touches during a stage go only to the tutorial.
    /// </summary>
    private void hideUIButtons()
    {
        buttonScript.EditModeButton.SetActive(false);
        buttonScript.SidePanel.SetActive(false);
        buttonScript.OpenSideButton.SetActive(false);
    }

    private void showUIButtons()
    {
        buttonScript.EditModeButton.SetActive(true);
        buttonScript.SidePanel.SetActive(true);
        buttonScript.OpenSideButton.SetActive(true);
    }

    /// <summary>
    /// Restarting the Tutorial
    /// </summary>
    public void restartTutorial()
    {
        resetTutorial();
        next();
    }

    //
    // Summary:
    //Initializes / Resets all of the variables
    private void resetTutorial()
    {
        //tutorial stages
        TutorialIntroduction = false;
        TourButton = false;
        TourListButton = false;
        TourKitchenButton = false;
        EditButton = false;
        JoystickButton = false;
        Touch = false;
        Pinch = false;
        VR = false;
        VRCanvas = false;
        TutorialEnd = false;

        //tutorial stage completed
        TutorialIntroductionComplete = false;
        TourButtonComplete = false;
        TourListButtonComplete = false;
        TourKitchenButtonComplete = false;
        EditButtonComplete = false;
        JoystickButtonComplete = false;
        TouchComplete = false;
        PinchComplete = false;
        VRComplete = false;
        VRCanvasComplete = false;

        //panels
        startTutorialPanel.SetActive(false);
        EditCanvas.SetActive(false);
        JoystickCanvas.SetActive(false);
        TouchCanvas.SetActive(false);
        PinchCanvas.SetActive(false);
        VRMenu.SetActive(false);
        TutorialIntroductionCanvas.SetActive(false);
        TutorialEndCanvas.SetActive(false);
    }

    /// <summary>
    /// Unlike next(), this also stops every flash loop and deactivates the tutorial object, so
    /// calling next() again needs the object to be reactivated first.
    /// </summary>
    public void stopTutorial()
    {
        if (PlayerPrefs.GetInt("Tutorial") == 0)
        {
            //If this is the first time the user is completing the tutorial, change a key that says they completed it
            PlayerPrefs.SetInt("Tutorial", 1);
        }

        resetTutorial();
        buttonScript.EditModeButton.SetActive(true);
        buttonScript.SidePanel.SetActive(true);
        buttonScript.OpenSideButton.SetActive(true);
        hideMask();

        TutorialInProgress = false;

        if (maskButton)
            Destroy(maskButton);
        StopAllCoroutines();
        gameObject.SetActive(false);
    }

    /// *********************************************************
    /// Button and Monkey Game Objects call these functions when pressed
    /// *********************************************************
    public void VRNext()
    {
        if (VRCanvas)
        {
            VRCanvasComplete = true;
            next();
        }
    }

    public void IntroductionNext()
    {
        if(TutorialIntroduction)
        {
            TutorialIntroductionComplete = true;
            next();
        }
    }

}
