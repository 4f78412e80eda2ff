/*
 * Fills an edit form with the current note's title, message and the image NoteDetails downloaded,
 * and hands deletion and saving to NotesController. save sends the edited text through updateNote
 * and then returns to the NoteDetails panel, which reads the updated title and message when it is
 * enabled again.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Assets.Scripts.UI;

public class NoteEdit : MonoBehaviour {
	NoteData note;
	NotesController controller;
	public InputField titleInput;
	public InputField messageInput;
	public RawImage image;

	void OnEnable () {
		controller = FindObjectOfType<NotesController>();
		note = controller.note;

		if(controller.noteTex != null) {			//Sets note icon if has one, else has none
			image.texture = controller.noteTex;
			image.SetNativeSize();
			image.gameObject.SetActive(true);
		} else {
			image.gameObject.SetActive(false);
		}

		titleInput.text = note.title;
		messageInput.text = note.message;
	}

	public void delete(){
		controller.deleteNote();
	}

	public void save() {
		controller.updateNote(titleInput.text, messageInput.text);
		FindObjectOfType<MainMenuManager>().showPanel("NoteDetails");
	}
}
