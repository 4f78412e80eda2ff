/*
 * Runs the material and paint picker for one material slot of the object held by
 * MaterialController. On enable it hides the designer canvas, builds the category map once, and
 * picks the category: Paint when the slot's shared material has no main texture, otherwise the
 * category of the swap material with the same texture name. It then fills the grid with preview
 * tiles. Tile choices set currentMaterial (null means paint), and the apply methods turn that into
 * one pending ChangedMaterialAction or ChangedColorAction. That action stays held until ok or
 * openSwapMenu adds it to the DesignerActionController, or cancel reverts it.
 */
using Assets.Scripts;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class MaterialSelection : MonoBehaviour
{
    /// <summary>
    /// Shared state for the panel: the edited object, the material slot index, the cached category
    /// map and the original materials that restoreOriginalMaterial puts back.
    /// </summary>
    MaterialController controller;
    public ScrollRect scroll;
    public Button forwardButton;
    public Button backwardButton;
    public Button matchButton;
    public Text name;
    public RawImage previewImage;
    public GameObject selectBorder;
    public Transform content;
    /// <summary>
    /// Pending actions: cancelAction clears both before each apply, so at most one is set
    /// afterwards, and that one is what ok or openSwapMenu commits.
    /// </summary>
    private ChangedMaterialAction actionToApply;
    private ChangedColorAction paintActionToApply;
    /// <summary>
    /// Null means the last preview was a paint colour, so the apply methods build a colour action
    /// from previewImage.color instead of a material action.
    /// </summary>
    private Material currentMaterial;

    public Dropdown applyTypeDropdown;
    public Dropdown materialTypeDropdown;

    public GameObject swapObjectButton;

    /// <summary>
    /// While true, apply, applyRoom and applyAll return at once; OnEnable holds it true while it
    /// sets the dropdowns so that setup creates no action.
    /// </summary>
    private bool awakeBypass = true;

    Color[] c;

    private DesignerUIButtonScripts designerButtons;

    private void Awake()
    {
        controller = FindObjectOfType<MaterialController>();
        designerButtons = FindObjectOfType<DesignerUIButtonScripts>();

        // Without this users will not be able to scroll to the top of the panel
        var scrollbar = GameObject.Find("Scrollbar Vertical").GetComponent<Scrollbar>();
        scrollbar.size = 0;
        scrollbar.value = 1;

        // During the tutorial's edit step the hint canvas is shown, and canDisableTutorial lets
        // the first preview hide it again.
        if (designerButtons.tutorial.EditButton)
        {
            designerButtons.tutorial.EditCanvas.SetActive(true);
            canDisableTutorial = true;
        }
    }
    private void OnEnable()
    {
        awakeBypass = true;
        // The designer canvas stays hidden while this panel is open; ok and cancel turn it back
        // on, openSwapMenu does not.
        GameObject.Find("DesignerCanvas").GetComponent<Canvas>().enabled = false;
        initializeMenu(controller);
        // Options are added only while the dropdown is empty, in matDict key order, so a second
        // enable does not duplicate them.
        if (materialTypeDropdown.options.Count == 0)
        {
            materialTypeDropdown.AddOptions(new List<string>(controller.matDict.Keys));
        }

        // This is in case material assignment fails due to no Colliders or no materials and the last option is selected again.
        string captionTextBeforeSelection = materialTypeDropdown.captionText.text;

        // check to see if currentObject material has a Texture, if not then default to paints
        if (!controller.currentObject.GetComponent<Renderer>().sharedMaterials[controller.materialIndex].mainTexture)
        {
            // An untextured slot always opens on the Paint category, whatever material it holds.
            materialTypeDropdown.value = getDropdownPaintOption();
        }
        else // we need to set the dropdown option to where this object exists in the dictionary
        {
            materialTypeDropdown.value = getDropdownMaterialOption(controller.currentObject.GetComponent<Renderer>().sharedMaterials[controller.materialIndex]);
        }
        // An unchanged caption means the value assignment above chose the option already shown, so
        // the grid is built here directly rather than left empty.
        if (materialTypeDropdown.captionText.text == captionTextBeforeSelection)
        {
            onMaterialDropdownChange();
        }

        applyTypeDropdown.gameObject.SetActive(!controller.isInstance); // we don't want to show inclusive options if the material was already an instance
        // From here on, tile and dropdown choices create real actions.
        awakeBypass = false;
    }

    /// <summary>
    /// Builds the category-to-materials map once from the children of "SwapMaterials": each child
    /// is a category and its children carry the materials. The map is cached on the controller,
    /// which also fills it before replaying a saved design.
    /// </summary>
    public static void initializeMenu(MaterialController controller)
    {
        if (controller.matDict == null)
        {
            controller.matDict = new Dictionary<string, List<Material>>();
            GameObject swapMatObj = GameObject.Find("SwapMaterials");
            foreach (Transform child in swapMatObj.transform)
            {
                List<Material> mats = new List<Material>();
                foreach (Transform materialObject in child)
                {
                    // Category children with no shared material add no entry, so a category can
                    // map to an empty list.
                    if (materialObject.GetComponent<Renderer>().sharedMaterial != null)
                        mats.Add(materialObject.GetComponent<Renderer>().sharedMaterial);
                }
                // With duplicate category names, the first child keeps the key and later ones are
                // dropped.
                if (!controller.matDict.ContainsKey(child.name))
                    controller.matDict.Add(child.name, mats);
            }
        }
    }

    /// <summary>
    /// Returns the index of this option in the dropdown.
    /// </summary>
    private int getDropdownPaintOption()
    {
        // Counts the options before the first one reading "Paint"; for options Wood, Tile, Paint
        // it returns 2. With no Paint option the loop runs out and the option count is returned.
        int dropdownIndex = 0;
        bool foundMatch = false;
        List<Dropdown.OptionData> dropdownList = materialTypeDropdown.GetComponent<Dropdown>().options;
        foreach (Dropdown.OptionData option in dropdownList)
        {
            if (option.text == "Paint")
            {
                Debug.Log("FOUND MATCHING CATEGORY  : " + option.text);
                foundMatch = true;
            }

            if (foundMatch)
            {
                break;
            }

            dropdownIndex++;
        }
        return dropdownIndex;
    }
    /// <summary>
    /// The caller passes a material that has a main texture, so objectMat.mainTexture is set here.
    /// Matching is by texture name, so swap materials sharing a texture name resolve to the first
    /// one in hierarchy order. If nothing matches, 0 is returned and the first category is shown.
    /// </summary>
    private int getDropdownMaterialOption(Material objectMat)
    {
        GameObject swapMatObj = GameObject.Find("SwapMaterials");
        int dropdownIndex = 0;
        bool foundMatch = false;
        // GetComponentsInChildren walks the whole hierarchy including the root, so each material's
        // parent name is its category name.
        Transform[] materialList = swapMatObj.GetComponentsInChildren<Transform>();
        for (int i = 0; i < materialList.Length; i++)
        {
            // The shared material is read, so no per-renderer instance is made. A swap material
            // with no main texture never matches.
            if (materialList[i].GetComponent<MeshRenderer>() && materialList[i].GetComponent<MeshRenderer>().sharedMaterial.mainTexture && materialList[i].GetComponent<MeshRenderer>().sharedMaterial.mainTexture.name == objectMat.mainTexture.name)
            {
                List<Dropdown.OptionData> dropdownList = materialTypeDropdown.GetComponent<Dropdown>().options;
                foreach (Dropdown.OptionData option in dropdownList)
                {
                    if (option.text == materialList[i].parent.name)
                    {
                        Debug.Log("FOUND MATCHING CATEGORY  : " + option.text);
                        foundMatch = true;
                    }

                    if (foundMatch)
                        break;

                    dropdownIndex++;
                }
            }
            if (foundMatch)
            {
                break;
            }
        }
        return dropdownIndex;
    }
    private void instantiatePaints()
    {
        // Builds gridI rows of gridJ colour tiles; color_grid and color_info are indexed [column,
        // row], hence [j, i].
        for (int i = 0; i < controller.gridI; i++)
        {
            for (int j = 0; j < controller.gridJ; j++)
            {
                GameObject obj = Instantiate(Resources.Load("MaterialSelectionPreview", typeof(GameObject)), content) as GameObject;
                obj.GetComponent<RawImage>().color = controller.color_grid[j, i];
                obj.GetComponentInChildren<Text>().text = controller.color_info[j, i];
                // Only cells with full alpha are clickable, so a partly transparent cell fills
                // space in the grid but cannot be chosen.
                if (controller.color_grid[j, i].a < 1)
                {
                    obj.GetComponent<Button>().interactable = false;
                }
            }
        }
    }

    public void openSwapMenu()
    {
        // Commits the pending change the same way ok does before leaving, so the swap menu opens
        // with the material change on the undo stack.
        if (paintActionToApply != null)
            DesignerActionController.getDesignerActionController().add(paintActionToApply);
        else if (actionToApply != null)
            DesignerActionController.getDesignerActionController().add(actionToApply);

        // Apply dropdown index 1 is the this-object-only option, the only one that leaves the slot
        // as its own instance.
        if (applyTypeDropdown.value == 1)
            controller.isInstance = true;
        else
            controller.isInstance = false;

        // Hands the object to ObjectController, which looks up its template and category through
        // the object's Text id.
        FindObjectOfType<ObjectController>().setCurrentObject(controller.currentObject);

        // As in acceptObjectForEditing, an object with no template opens no swap list.
        if (FindObjectOfType<ObjectController>().currentAssetObject != null)
            Instantiate(Resources.Load("ObjectChangeMenu", typeof(GameObject)));
        else
            designerButtons.enterViewMode();
        // This panel closes once the object swap menu opens, or once view mode is back.
        Destroy(gameObject);
    }
    /// <summary>
    /// Applies to this object only, after reverting the pending action. The action is kept so
    /// cancel or another apply type can revert it.
    /// </summary>
    public void apply()
    {
        if (!awakeBypass)
        {
            // Reverting first keeps each apply from stacking on an earlier preview; apply changes
            // only this object.
            cancelAction();
            if (currentMaterial == null)
            {
                paintActionToApply = ChangedColorAction.createOfTypeWithColorOnIndexForObject(APPLY_TYPE.SINGLE, previewImage.color, controller.materialIndex, controller.currentObject);
                paintActionToApply.apply();
            }
            else
            {
                actionToApply = ChangedMaterialAction.createOfTypeWithMaterialOnIndexForObject(APPLY_TYPE.SINGLE, currentMaterial.name, controller.materialIndex, controller.currentObject);
                actionToApply.apply();
            }
        }

    }
    public void applyRoom()
    {
        if (!awakeBypass)
        {
            cancelAction();
            // match first swaps an "(Instance)" copy back to the room material, so the room-wide
            // change starts from the shared material.
            match();
            if (currentMaterial == null)
            {
                paintActionToApply = ChangedColorAction.createOfTypeWithColorOnIndexForObject(APPLY_TYPE.ROOM, previewImage.color, controller.materialIndex, controller.currentObject);
                paintActionToApply.apply();
            }
            else
            {
                actionToApply = ChangedMaterialAction.createOfTypeWithMaterialOnIndexForObject(APPLY_TYPE.ROOM, currentMaterial.name, controller.materialIndex, controller.currentObject);
                actionToApply.apply();
            }
        }

    }
    public void applyAll()
    {
        if (!awakeBypass)
        {
            cancelAction();
            // Same order as applyRoom, with the change spread to every object rather than the
            // room.
            match();
            if (currentMaterial == null)
            {
                paintActionToApply = ChangedColorAction.createOfTypeWithColorOnIndexForObject(APPLY_TYPE.ALL, previewImage.color, controller.materialIndex, controller.currentObject);
                paintActionToApply.apply();
            }
            else
            {
                actionToApply = ChangedMaterialAction.createOfTypeWithMaterialOnIndexForObject(APPLY_TYPE.ALL, currentMaterial.name, controller.materialIndex, controller.currentObject);
                actionToApply.apply();
            }
        }
    }

    public void onApplyDropdownChange()
    {
        // Cancel change
        restoreOriginalMaterial();
        // When a material action was pending, cancelAction restores the original material a second
        // time; the order still leaves the slot at its original before the new apply runs.
        cancelAction();

        // Apply new change
        if (applyTypeDropdown.value == 0)
            applyRoom();
        else if(applyTypeDropdown.value ==  2)
            applyAll();
        else
            apply();
    }
    public void onMaterialDropdownChange()
    {
        // The Match Room button is only shown while the slot holds an "(Instance)" copy that match
        // could swap back.
        if(!controller.currentObject.GetComponent<Renderer>().sharedMaterials[controller.materialIndex].name.Contains("(Instance)"))
        {
            transform.Find("Panel/AutoPanelLayout/ButtonPanel/MatchRoomButton").gameObject.SetActive(false);
        }

        // The swap-object button is shown only when the original object sits on the selectable
        // layer.
        swapObjectButton.SetActive(controller.selectableLayer == controller.originalObject.layer);
        // The border is moved out from under its tile first, so destroying the old tiles below
        // does not take it with them.
        selectBorder.transform.SetParent(content);
        selectBorder.SetActive(false);

        PreviewMaterial[] materialList = content.GetComponentsInChildren<PreviewMaterial>();
        if (materialList.Length > 0)
        {
            for (int i = 0; i < materialList.Length; i++)
            {
                Destroy(materialList[i].gameObject);
            }
        }

        List<Material> materialsToDisplay = new List<Material>();

        // Any caption other than "Paint" must be a matDict key, since it indexes the map directly.
        if (materialTypeDropdown.captionText.text == "Paint")
        {
            instantiatePaints();

            // Paint tiles are 90 px, with a constraint count equal to the inner loop's length of
            // gridJ; material tiles are 200 px, with a count of 2.
            content.GetComponent<GridLayoutGroup>().constraintCount = controller.gridJ;
            content.GetComponent<GridLayoutGroup>().cellSize = new Vector2(90, 90);
        }
        else
        {
            content.GetComponent<GridLayoutGroup>().constraintCount = 2;
            content.GetComponent<GridLayoutGroup>().cellSize = new Vector2(200, 200);
            materialsToDisplay = controller.matDict[materialTypeDropdown.captionText.text];

            for (int i = 0; i < materialsToDisplay.Count; i++)
            {
                GameObject obj;
                obj = Instantiate(Resources.Load("MaterialSelectionPreview", typeof(GameObject)), content) as GameObject;

                Debug.Log(materialsToDisplay[i].name);

                Material matToDisplay = materialsToDisplay[i];
                obj.GetComponent<PreviewMaterial>().mat = matToDisplay;
                obj.GetComponent<RawImage>().color = matToDisplay.color;
                // check to see if its texture
                canDisableTutorial = false;
                if(matToDisplay.mainTexture)
                {
                    obj.GetComponent<RawImage>().texture = matToDisplay.mainTexture;
                    var currentMaterialUsed = controller.currentObject.GetComponent<Renderer>().sharedMaterials[controller.materialIndex];
                    if(currentMaterialUsed.mainTexture) 
                    {
                        // Tiles whose texture name equals the slot's current texture are previewed
                        // as the starting selection; with several matches, each one is previewed
                        // in turn.
                        if(matToDisplay.mainTexture.name == currentMaterialUsed.mainTexture.name)
                        {
                            obj.GetComponent<PreviewMaterial>().preview();
                            Debug.Log("Auto Selecting: " + matToDisplay.name);

                        }
                    }
                }

                canDisableTutorial = true;

            }
        }
    }
    private void cancelAction()
    {
        // Both actions are cancelled, but the original material is put back only for a material
        // action; afterwards nothing is pending, so ok commits nothing.
        if (paintActionToApply != null)
            paintActionToApply.cancel();
        if (actionToApply != null)
        {
            actionToApply.cancel();
            // A ROOM or SINGLE change is undone by putting the original material back in the slot.
            restoreOriginalMaterial();
        }
        paintActionToApply = null;
        actionToApply = null;
    }

    private void restoreOriginalMaterial()
    {
        // sharedMaterials returns a copy of the array, so the slot is changed in the copy and the
        // whole array is assigned back.
        Material[] currentMats = controller.currentObject.GetComponent<Renderer>().sharedMaterials;
        Material originalShared = controller.originalSharedMaterial;
        // Set all the properties equal to your original material
        originalShared.CopyPropertiesFromMaterial(controller.originalMaterial);
        currentMats[controller.materialIndex] = originalShared;
        controller.currentObject.GetComponent<Renderer>().sharedMaterials = currentMats;
    }

    public void cancel()
    {
        // Cancel change
        cancelAction();
        // Cancel then restore again, so the slot ends on the original material even after a paint
        // preview.
        restoreOriginalMaterial();

        designerButtons.enterViewMode();
        GameObject.Find("DesignerCanvas").GetComponent<Canvas>().enabled = true;
        if (designerButtons.tutorial.EditButton)
        {
            tutorialComplete();
        }

        Destroy(gameObject);
    }

    private void tutorialComplete()
    {
        designerButtons.tutorial.EditButtonComplete = true;
        // Marks the edit step done and advances the tutorial; both ok and cancel call this when
        // the edit step is active.
        designerButtons.tutorial.next();
    }

    /// <summary>
    /// Commits the pending action to the undo stack, whichever category is shown.
    /// </summary>
    public void ok()
    {
        if (paintActionToApply != null)
            DesignerActionController.getDesignerActionController().add(paintActionToApply);
        else if (actionToApply != null)
            DesignerActionController.getDesignerActionController().add(actionToApply);

        // Records, as openSwapMenu does, whether this object now keeps its own material instance
        // (dropdown index 1).
        if (applyTypeDropdown.value == 1)
            controller.isInstance = true;
        else
            controller.isInstance = false;

        designerButtons.enterViewMode();
        GameObject.Find("DesignerCanvas").GetComponent<Canvas>().enabled = true;
        if (designerButtons.tutorial.EditButton)
        {
            tutorialComplete();
        }

        Destroy(gameObject);
    }
    public void previewPaint(Color col, string desc)
    {
        // Clearing currentMaterial switches the next apply to a colour action, and clearing the
        // texture makes the preview show the plain colour.
        currentMaterial = null;
        previewImage.texture = null;
        previewImage.color = col;
        previewImage.GetComponentInChildren<Text>().text = desc;
        if (canDisableTutorial)
            designerButtons.tutorial.EditCanvas.SetActive(false);
    }

    /// <summary>
    /// Set true in Awake only during the tutorial's edit step; onMaterialDropdownChange clears it
    /// while tiles are built and leaves it true.
    /// </summary>
    bool canDisableTutorial = false;
    public void previewMaterial(Material mat)
    {
        // Only selects and shows the material; nothing reaches the object until one of the apply
        // methods runs.
        currentMaterial = mat;
        name.text = mat.name;
        if (mat.mainTexture)
        {
            previewImage.texture = mat.mainTexture;
        }
        else
        {
            previewImage.texture = null;
        }
        previewImage.color = mat.color;

        if (canDisableTutorial)
            designerButtons.tutorial.EditCanvas.SetActive(false);
    }

    // Replace a material with an instance of that material given that there is an object in the scene with the instance
    public void match()
    {
        // The loop does not stop at the first hit, so when several room materials' names occur in
        // the instance name, the last one in materialsHolder ends in the slot. For example, "Oak
        // (Instance)" contains "Oak", so a room material named Oak replaces it.
        bool foundMatch = false;
        // If the current material is an instance of a material in the room
        if (controller.currentObject.GetComponent<Renderer>().sharedMaterials[controller.materialIndex].name.Contains("(Instance)"))
        {
            Material matInstance = controller.currentObject.GetComponent<Renderer>().sharedMaterials[controller.materialIndex];
            foreach (Material materialInRoom in controller.materialsHolder)
            {
                if (matInstance.name.Contains(materialInRoom.name))
                {
                    foundMatch = true;

                    Material[] currentMats = controller.currentObject.GetComponent<Renderer>().sharedMaterials;
                    currentMats[controller.materialIndex] = materialInRoom;
                    controller.currentObject.GetComponent<Renderer>().sharedMaterials = currentMats;

                    matchButton.gameObject.SetActive(false);
                }
            }
            if (foundMatch)
            {
                // The slot now holds a shared room material, so the apply-type choice is offered
                // again.
                applyTypeDropdown.gameObject.SetActive(true);
            }
        }
    }
}
