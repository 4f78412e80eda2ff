using UnityEngine;
using Assets.Scripts.UI;

/// <summary>
/// Selects the note whose id is this object's name and shows the NoteDetails panel.
/// </summary>
public class ShowNoteDetails : MonoBehaviour {

	public void showDetails() {
		FindObjectOfType<NotesController>().setNote(int.Parse(gameObject.name));
		FindObjectOfType<MainMenuManager>().showPanel("NoteDetails");
	}
}
