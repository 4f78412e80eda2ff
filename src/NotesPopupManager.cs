using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Assets.Scripts.UI;

/// <summary>
/// Fills a scrollable list with one button per loaded note each time the popup is enabled, and
/// clears the list when it is disabled. It removes the create button when note creation is not
/// allowed, starts tap-to-place creation, and toggles marker visibility through NotesController.
/// The hide button's Fill child mirrors controller.hide.
/// </summary>
public class NotesPopupManager : MonoBehaviour {
	NotesController controller;
	public Transform content;
	public GameObject manager;
	public GameObject hideNotesButton;

	bool alternate;

	void OnEnable() {
		if(controller == null) {
			controller = FindObjectOfType<NotesController>();
		}

		// The create button is destroyed outright, so it stays gone for the life of this object.
		if(!NotesController.allowNotesCreation && transform.Find("RibbonButtons/CreateNoteButton")) {
			GameObject b = transform.Find("RibbonButtons/CreateNoteButton").gameObject;
			if(b){
				Destroy(b);
			}
		}

		for(int i = 0; i < controller.notes.Count; i++){
			GameObject N;
			if(ActiveScreenManager.enableVR){
				N = (GameObject)Instantiate(Resources.Load("NoteSelectButtonVR", typeof(GameObject)), content);
			}else{
				N = (GameObject)Instantiate(Resources.Load("NoteSelectButton", typeof(GameObject)), content);
			}
				
			// Buttons are named with the note id, which ShowNoteDetails parses to select the note.
			N.name = controller.notes[i].id.ToString();
			N.transform.Find("Text").GetComponent<Text>().text = controller.notes[i].title;

			// alternate is false on first enable and reset to false at the end, so rows start
			// light grey and alternate with white.
			if(alternate){
				N.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
			} else {
				N.GetComponent<Image>().color = new Color(0.8667f, 0.8667f, 0.8667f, 1f);
			}
			alternate = !alternate;
		}

		CameraMove.openedModelSetupMenu = true;
		CameraMove.openedMenu = true;

		if(controller.hide) {
			hideNotesButton.transform.Find("Background/Fill").gameObject.SetActive(true);
		} else {
			hideNotesButton.transform.Find("Background/Fill").gameObject.SetActive(false);
		}

		alternate = false;
	}

	/// <summary>
	/// Clears the rows so the next enable rebuilds them from the current notes list.
	/// </summary>
	void OnDisable() {
		foreach(Transform child in content){
			Destroy(child.gameObject);
		}
	}

	public void createNoteState(){
		StartCoroutine(waitOneFrame());
	}

	/// <summary>
	/// After one frame, turns on creation mode, shows the instructions and hides the menu.
	/// </summary>
	IEnumerator waitOneFrame(){
		yield return null;
		controller.createNoteState = true;
		Instantiate(Resources.Load("NoteCreationInstructions"));
		manager.GetComponent<MainMenuManager>().hide();
	}

	public void hideNotes() {
		controller.hide = !controller.hide;
		controller.hideNotes();
		if(controller.hide) {
			hideNotesButton.transform.Find("Background/Fill").gameObject.SetActive(true);
		} else {
			hideNotesButton.transform.Find("Background/Fill").gameObject.SetActive(false);
		}
	}

}
