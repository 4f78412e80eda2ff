using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ToggleSelecting : MonoBehaviour {
	//toggles off following mouse cursor by clicking UI instead of using selectCloth
	public void toggleSelection(){
		// Flags are set now, but selecting is enabled a frame later so this same click isn't also
		// handled as a scene selection.
		DesignerCameraMove.openedMenu = true;
		DesignerCameraMove.openedModelSetupMenu = true;
		StartCoroutine (waitOneFrame ());
	}

	IEnumerator waitOneFrame(){
		yield return null;
		MaterialController.selecting = true;
		MaterialController.cameraCollider.enabled = false;
	}
}
