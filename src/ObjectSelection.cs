/*
 * Runs the object-swap panel for the category of the object MaterialController was editing. Awake
 * hides the designer canvas, makes sure ObjectController has a current object and template, keeps
 * that template for cancel, and lists the category's templates as buttons. previewObject replaces
 * the scene object with a clone of the chosen template at the same local pose, shows that template
 * for the preview camera and aims the camera and light at it. Dragging inside the preview image
 * turns the shown template about its bounds centre. cancel previews the original template again;
 * ok keeps the current clone; each hides the template that was being shown.
 */
using System.Collections.Generic;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ObjectSelection : MonoBehaviour
{
    private ObjectController controller;
    public Transform content;
    public RawImage previewImage;
    public Dropdown objectTypeDropdown;

    private Vector3 currentMousePosition = Vector3.zero;
    private Vector3 previousMousePosition = Vector3.zero;
    private bool clickInPreview = false;

    private GameObject previewCamera;
    private float previewLightIntensity;

    private GameObject originalAssetObject;

    private DesignerUIButtonScripts designerButtons;

    private void Awake()
    {
        GameObject.Find("DesignerCanvas").GetComponent<Canvas>().enabled = false;

        controller = FindObjectOfType<ObjectController>();
        // Covers opening without openSwapMenu, which sets the object first; the material panel's
        // object is used instead.
        if (controller.currentObject == null)
        {
            controller.setCurrentObject(FindObjectOfType<MaterialController>().currentObject);
        }
        designerButtons = FindObjectOfType<DesignerUIButtonScripts>();

        // Kept so cancel can put back the object the panel opened with.
        originalAssetObject = controller.currentAssetObject;

        previewCamera = GameObject.Find("Camera");
        if (previewCamera.GetComponent<Light>())
        {
            // Base intensity that setupPreviewCamera scales by distance for each template.
            previewLightIntensity = previewCamera.GetComponent<Light>().intensity;
        }
        else
        {
            Debug.LogError("No light attached to previewCamera");
        }

        populateSelectionArea();

        if (designerButtons.tutorial.EditButton)
        {
            designerButtons.tutorial.EditCanvas.transform.Find("Text").GetComponent<Text>().text = "Select an object from the list to swap with the current object";
            designerButtons.tutorial.EditCanvas.SetActive(true);
        }
    }

    private void Update()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            // A drag only rotates when its press began inside the preview image.
            if (RectTransformUtility.RectangleContainsScreenPoint(previewImage.rectTransform, Input.mousePosition))
            {
                clickInPreview = true;
            }
            else
            {
                clickInPreview = false;
            }
        }
        else if (Input.GetButton("Fire1") && clickInPreview)
        {
            rotatePreview();
        }
        else
        {
            // Zeroing both positions on release marks the next drag's first frame, so it starts
            // without a jump.
            previousMousePosition = Vector3.zero;
            currentMousePosition = Vector3.zero;
        }
    }

    private void rotatePreview()
    {
        previousMousePosition = currentMousePosition;
        currentMousePosition = Input.mousePosition;
        // On a drag's first frame the previous position is zero, so no rotation happens then.
        // Later frames turn by the horizontal pixel change: moving 10 px right turns the template
        // 10 degrees about world Y, the other way.
        if (previousMousePosition != Vector3.zero)
        {
            Vector3 mouseMovement = currentMousePosition - previousMousePosition;

            Renderer currentObjectRenderer = controller.currentAssetObject.GetComponent<Renderer>();
            if (currentObjectRenderer == null)
            {
                currentObjectRenderer = controller.currentAssetObject.GetComponentInChildren<Renderer>();
            }
            controller.currentAssetObject.transform.RotateAround(currentObjectRenderer.bounds.center, Vector3.up, -mouseMovement.x);
        }
    }

    private void clearContent()
    {
        foreach (Transform child in content)
        {
            Destroy(child.gameObject);
        }
    }

    public void populateSelectionArea()
    {
        clearContent();
        // currentObjectType must be an objectDict key; setCurrentObject sets it only when a
        // template matched.
        List<GameObject> objectsToDisplay = controller.objectDict[controller.currentObjectType];
        GameObject selection = null;
        for (int i = 0; i < objectsToDisplay.Count; i++)
        {
            GameObject obj;
            obj = Instantiate(Resources.Load("ObjectSelectButton", typeof(GameObject)), content) as GameObject;

            obj.transform.Find("Text").GetComponent<Text>().text = objectsToDisplay[i].name;

            obj.GetComponent<PreviewObject>().obj = objectsToDisplay[i];

            // The button for the current template is previewed once all buttons exist, which also
            // highlights it.
            if (objectsToDisplay[i] == controller.currentAssetObject)
            {
                selection = objectsToDisplay[i];
            }
        }
        if (selection != null)
        {
            previewObject(selection);
        }
    }

    public void apply()
    {

    }
    public void applyAll()
    {

    }
    private void highlightCurrentSelection()
    {
        // Highlight scrollable selection area
        foreach (Transform child in content)
        {
            ColorBlock c = child.GetComponent<Button>().colors;
            if (child.GetComponent<PreviewObject>().obj == controller.currentAssetObject)
            {
                // The current template's button keeps its highlighted colour as its normal colour,
                // and all other buttons go back to white.
                c.normalColor = c.highlightedColor;
            }
            else
            {
                c.normalColor = Color.white;
            }

            child.GetComponent<Button>().colors = c;
        }
    }

    // Preview the object
    public void previewObject(GameObject obj)
    {
        Transform parent = controller.currentObject.transform.parent;
        // The old template's renderer is turned off before the new one is turned on, so choosing
        // the current template again leaves it visible.
        controller.currentAssetObject.GetComponentInChildren<Renderer>().enabled = false;
        obj.GetComponentInChildren<Renderer>().enabled = true;

        // The clone takes the old object's parent and local pose, and the old scene object is
        // destroyed, so each preview replaces rather than adds.
        GameObject newObject = Instantiate(obj, parent);
        newObject.transform.localPosition = controller.currentObject.transform.localPosition;
        newObject.transform.localRotation = controller.currentObject.transform.localRotation;
        Destroy(controller.currentObject);

        controller.currentObject = newObject;

        controller.currentAssetObject = obj;

        setupPreviewCamera();
        highlightCurrentSelection();
        if (designerButtons.tutorial.EditButton)
        {
            designerButtons.tutorial.EditCanvas.SetActive(false);
        }
    }

    private void setupPreviewCamera()
    {
        // Reading .mesh makes a mesh instance in Unity. The MeshFilter and Renderer may sit on the
        // root or on a child.
        Bounds currentBounds = controller.currentAssetObject.GetComponentInChildren<MeshFilter>().mesh.bounds;
        Bounds worldBounds = controller.currentAssetObject.GetComponentInChildren<Renderer>().bounds;

        // Local mesh extents set the camera direction and distance. Extents of (1, 1, 1) place the
        // camera at the world bounds centre plus (2, 1.5, 2), looking back at the centre.
        Vector3 cameraOffset = new Vector3(currentBounds.extents.x, currentBounds.extents.y * 0.75f, currentBounds.extents.z);

        previewCamera.transform.position = worldBounds.center + (cameraOffset * 2);

        previewCamera.transform.LookAt(worldBounds.center);

        // Change light setting to fit
        float distance = Vector3.Distance(previewCamera.transform.position, controller.currentAssetObject.transform.position);
        // Light scales linearly with the camera's distance to the template's pivot: at distance 5
        // it runs at twice the base intensity.
        previewCamera.GetComponent<Light>().intensity = previewLightIntensity * (0.4f * (distance));
    }

    public void cancel()
    {
        GameObject cancelObject = controller.currentAssetObject;

        // Previewing the original template swaps the scene object back before this panel closes.
        previewObject(originalAssetObject);

        // Disable the object we originally previewed
        cancelObject.GetComponentInChildren<Renderer>().enabled = false;

        designerButtons.enterViewMode();
        if (designerButtons.tutorial.EditButton)
        {
            tutorialComplete();
        }

        Destroy(gameObject);
    }

    private void tutorialComplete()
    {
        designerButtons.tutorial.EditButtonComplete = true;
        // enterViewMode runs again here after the callers already ran it, before the tutorial
        // advances.
        designerButtons.enterViewMode();
        designerButtons.tutorial.next();
    }

    public void ok()
    {
        // Disable the object we originally previewed
        controller.currentAssetObject.GetComponentInChildren<Renderer>().enabled = false;
        designerButtons.enterViewMode();
        if (designerButtons.tutorial.EditButton)
        {
            tutorialComplete();
        }
        Destroy(gameObject);
    }
}
