using UnityEngine;

/// <summary>
/// Opens a note marker through its parent's NotesController unless ActiveScreenManager reports the
/// GUI is in use.
/// </summary>
public class OpenNote : MonoBehaviour {
	
	public void open(){
		if (FindObjectOfType<ActiveScreenManager>().GuiUsed) {
			return;
		}

		transform.parent.GetComponent<NotesController>().openNote(gameObject);
	}
}
