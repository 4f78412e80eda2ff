/*
 * Lists the children of interfaceGroup as option buttons and applies the one picked. Awake hides
 * the DesignerCanvas and stops material selection. createList records which option was active, and
 * selectOption applies a SwapAction at once. save commits the last action to the
 * DesignerActionController, while cancel reapplies the recorded original. Both return to view mode
 * and destroy the picker.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class InterfaceManager : MonoBehaviour {

	public System.Collections.ArrayList options;
	public GameObject content;
	public Transform interfaceGroup;
	public int originalIndex;
    private SwapAction actionToApply;

	void Awake () {
		GameObject.Find ("DesignerCanvas").GetComponent<Canvas> ().enabled = false;
		MaterialController.selecting = false;
	}

	public void createList () {
		for (int i = 0; i < options.Count; i++) {
			Transform option = (Transform)options [i];
			//add the orignal for the first load
			if (option.gameObject.activeSelf) {
				// The last active child wins. If none is active, originalIndex stays 0, so cancel
				// switches to the first child.
				originalIndex = i;
			}
			GameObject optionAdded = (GameObject)Instantiate (Resources.Load ("InterfaceOption", typeof (GameObject)), content.transform);
			optionAdded.transform.Find ("OptionName/Text").GetComponent<Text> ().text = option.name;
			// The button keeps its position in options, so a click maps back to the same child.
			optionAdded.GetComponent<InterfaceOptionButton> ().arrayIndex = i;
		}
	}

	public void selectOption (int index) {
        // Each pick replaces the previous action, so save records only the last choice.
        actionToApply = SwapAction.createOnIndexForGameobject(index, interfaceGroup.gameObject);
        actionToApply.apply();
	}
	public void save () {
		DesignerCameraMove.openedMenu = false;
		DesignerCameraMove.openedModelSetupMenu = false;
        // If no option was picked, nothing is added.
        if (actionToApply != null)
            DesignerActionController.getDesignerActionController().add(actionToApply);
		FindObjectOfType<DesignerUIButtonScripts> ().enterViewMode ();
		GameObject.Find ("DesignerCanvas").GetComponent<Canvas> ().enabled = true;
		Destroy (gameObject);
	}

	public void cancel () {
		DesignerCameraMove.openedMenu = false;
		DesignerCameraMove.openedModelSetupMenu = false;
		FindObjectOfType<DesignerUIButtonScripts> ().enterViewMode ();
		GameObject.Find ("DesignerCanvas").GetComponent<Canvas> ().enabled = true;
		selectOption (originalIndex);
		Destroy (gameObject);
	}
}
