using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Colour picker for slot controller.materialIndex on controller.currentObject. It previews and
/// applies changes through ChangedColorAction, and records the last one only when ok() is pressed.
/// </summary>
public class ColorSelection : MonoBehaviour {
    #region Public Fields

    public Image previewImage;

    public Transform content;

    public ScrollRect scroll;

    public Button forwardButton;

    public Button backwardButton;

    public Button matchButton;

    public Dropdown  applyTypeDropdown;

    #endregion

    #region Private Fields

    private MaterialController controller;

    private ChangedColorAction actionToApply;

    #endregion

    #region MonoBehaviour Callbacks

    /// <summary>
    /// MonoBehaviour method called when the script instance is being loaded.
    /// </summary>
    void Awake() {
        // Setup canvas to disable until done customizing.
        GameObject.Find("DesignerCanvas").GetComponent<Canvas>().enabled = false;

        if (controller == null) {
            controller = GameObject.FindObjectOfType<MaterialController>();
        }

        // "(Instance)" marks a per-renderer copy. Only such a copy can be matched back to a shared
        // material, so the match button is hidden otherwise.
        if (controller.currentObject.GetComponent<Renderer>().sharedMaterials[controller.materialIndex].name.Contains("(Instance)") == false) {
            transform.Find("Panel/AutoPanelLayout/ButtonPanel/MatchRoomButton").gameObject.SetActive(false);
        }

        // Pre-selects the first swatch whose colour exactly equals the current material colour. If
        // none matches, nothing is previewed.
        Material currentMat = controller.currentObject.GetComponent<Renderer>().sharedMaterials[controller.materialIndex];
        foreach (Transform child in content) {
            if (child.GetComponent<Image>().color == currentMat.color) {
                child.GetComponent<Preview>().preview();
                return;
            }
        }
    }

    #endregion

    #region Button Methods

    /// <summary>
    /// Applies the changes to the current controller mat using the current preview color.
    /// </summary>
    public void apply() {
        if (controller == null) {
            controller = GameObject.FindObjectOfType<MaterialController>();
        }
        Debug.Log("Calling..");
        // Every apply reverts the pending action and builds a new one that replaces it, so only
        // the last applied change is recorded.
        if (actionToApply != null)
            actionToApply.cancel();
        actionToApply = ChangedColorAction.createOfTypeWithColorOnIndexForObject(APPLY_TYPE.SINGLE, previewImage.color, controller.materialIndex, controller.currentObject);
        actionToApply.apply();
    }

    public void applyRoom() {

        if (controller == null) {
            controller = GameObject.FindObjectOfType<MaterialController>();
        }

        if (actionToApply != null)
            actionToApply.cancel();
        // Puts the shared material back into the slot first, so the room-wide change reaches every
        // renderer using it.
        match();

        actionToApply = ChangedColorAction.createOfTypeWithColorOnIndexForObject(APPLY_TYPE.ROOM, previewImage.color, controller.materialIndex, controller.currentObject);
        actionToApply.apply();
    }

    public void applyAll() {
        if (controller == null) {
            controller = GameObject.FindObjectOfType<MaterialController>();
        }

        if (actionToApply != null)
            actionToApply.cancel();
        match();

        actionToApply = ChangedColorAction.createOfTypeWithColorOnIndexForObject(APPLY_TYPE.ALL, previewImage.color, controller.materialIndex, controller.currentObject);
        actionToApply.apply();
    }

    public void onDropdownChange() {
        // Restores the original material and the colours the last change painted before
        // reapplying, so switching apply types does not stack one change on another.
        Material[] sharedMats = controller.currentObject.GetComponent<Renderer>().sharedMaterials;

        Material orig = controller.originalSharedMaterial;
        orig.CopyPropertiesFromMaterial(controller.originalMaterial);
        sharedMats[controller.materialIndex] = orig;
        controller.currentObject.GetComponent<Renderer>().sharedMaterials = sharedMats; // ORIGINAL SET SHOULD AFFECT ALL
        if (actionToApply != null)
            actionToApply.cancel();

        // APPLY ROOM
        if (applyTypeDropdown.value == 0) {
            applyRoom();
        } // APPLY ALL
        else if (applyTypeDropdown.value == 2) {
            applyAll();
        } else {
            apply(); // Apply Single
        }
    }

    /// <summary>
    /// Returns the changed material back to its original form before it was changed, and every
    /// other material the last change painted.
    /// </summary>
    public void cancel() {
        if (controller == null) {
            controller = GameObject.FindObjectOfType<MaterialController>();
        }
        if (actionToApply != null)
            actionToApply.cancel();
        Material[] sharedMats = controller.currentObject.GetComponent<Renderer>().sharedMaterials;

        Material orig = controller.originalSharedMaterial;
        orig.CopyPropertiesFromMaterial(controller.originalMaterial);
        sharedMats[controller.materialIndex] = orig;
        controller.currentObject.GetComponent<Renderer>().sharedMaterials = sharedMats; // ORIGINAL SET SHOULD AFFECT ALL
        // RE-ENABLE OBJECTS SO PLAYER CAN MOVE AROUND AUTHORIZED AREAS OF LEVEL.
        DesignerCameraMove.openedMenu = false;
        DesignerCameraMove.openedModelSetupMenu = false;
        FindObjectOfType<DesignerUIButtonScripts>().enterViewMode();
        GameObject.Find("DesignerCanvas").GetComponent<Canvas>().enabled = true;
        // The menu flags are cleared and the canvas re-enabled before this panel destroys itself.
        Destroy(this.gameObject);
    }

    public void ok() {
        // Nothing is added until one of the apply methods has run.
        if (actionToApply != null)
            DesignerActionController.getDesignerActionController().add(actionToApply);
        DesignerCameraMove.openedMenu = false;
        DesignerCameraMove.openedModelSetupMenu = false;
        FindObjectOfType<DesignerUIButtonScripts>().enterViewMode();
        GameObject.Find("DesignerCanvas").GetComponent<Canvas>().enabled = true;
        Destroy(this.gameObject);
    }

    #endregion

    #region Scroll Methods

    void checkHorizontalPosition() {
        // The small margins treat near-end scroll positions as the ends, tolerating float drift.
        if (scroll.horizontalNormalizedPosition < 0.05) {
            backwardButton.interactable = false;
        } else {
            backwardButton.interactable = true;
        }
        
        if (scroll.horizontalNormalizedPosition > 0.995) {
            forwardButton.interactable = false;
        } else {
            forwardButton.interactable = true;
        }
    }

    public void forward() {
                    // 14 for padding + 90 for width
        scroll.content.localPosition = new Vector3(scroll.content.localPosition.x - 104, scroll.content.localPosition.y, 0);
        checkHorizontalPosition();
    }

    public void backward() {
                    // 14 for padding + 90 for width
        scroll.content.localPosition = new Vector3(scroll.content.localPosition.x + 104, scroll.content.localPosition.y, 0);
        checkHorizontalPosition();
    }

    public void match() {
        if (controller == null) {
            controller = GameObject.FindObjectOfType<MaterialController>();
        }
        Material[] sharedMats = controller.currentObject.GetComponent<Renderer>().sharedMaterials;
        if (sharedMats[controller.materialIndex].name.Contains("(Instance)")) {
            Material goMat = controller.currentObject.GetComponent<Renderer>().sharedMaterials[controller.materialIndex];
            foreach (Material mat in controller.materialsHolder) {
                // Matches by substring, e.g. "Brick (Instance)" contains "Brick". The loop does
                // not stop at the first match, so the last matching material in materialsHolder
                // ends up in the slot.
                if (goMat.name.Contains(mat.name)) {
                    Debug.Log("Found match: " + mat.name);
                    Material[] mats = controller.currentObject.GetComponent<Renderer>().sharedMaterials;
                    mats[controller.materialIndex] = mat;
                    controller.currentObject.GetComponent<Renderer>().sharedMaterials = mats;
                    matchButton.gameObject.SetActive(false);
                }
            }
        }
    }

    #endregion
}
