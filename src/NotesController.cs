using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;
using UnityEngine.Networking;
using Assets.Scripts.UI;

/// <summary>
/// Loads the model's notes and places each one as a marker under this transform, named by its note
/// id. It holds the selected note that the detail and edit panels read. It also handles
/// tap-to-place creation, showing and hiding the markers, warping the camera to a note's waypoint,
/// and server-backed delete and update. Static flags report whether notes were found, whether
/// downloading has finished, and whether the user may create notes.
/// </summary>
public class NotesController : MonoBehaviour {
	public static bool notesFound;
	public List<NoteData> notes = new List<NoteData>();

	public static bool allowNotesCreation = false;

	[HideInInspector]
	public bool createNoteState = false;
	Camera cam;
	public NoteData note;
	[HideInInspector]
	public Texture2D noteTex;
	Transform noteCanvas;

	float tapTimer = 0;
	[HideInInspector]
	public bool hide;

	public static bool areNotesDownloaded = false;

	/// <summary>
	/// Calls the notes API. Note creation, deletion and updates go through this instance.
	/// </summary>
	public NotesAPI noteAPI = new NotesAPI();
	/// <summary>
	/// Calls the comments API, used by NoteDetails for posting, editing and deleting comments.
	/// </summary>
	public CommentsAPI commentAPI = new CommentsAPI();

	void Awake () {
		notesFound = false;
		areNotesDownloaded = false;
		StartCoroutine(NotesAPI.createNotesAPI().GetNotes(CloudTrackandMove.modelData.id, (notesDownload, json, code, failed) => {
			// A null result that did not fail returns early, so allowNotesCreation keeps its
			// earlier value.
			if(notesDownload == null && !failed){
				areNotesDownloaded = true;
				return;
			}

			if(notesDownload == null && failed) {
				areNotesDownloaded = true;
			}

			if(notesDownload != null && notesDownload.Length != 0){
				notesFound = true;

				createNotes(notesDownload);

				if(CloudTrackandMove.modelData.hideNotes) {
					hide = true;
					hideNotes();
				}
			} else {
				areNotesDownloaded = true;
			}

			// Creation is denied on gallery models, for the model owner unless the "allowNotes"
			// pref is 1, and for other users unless the model allows shared notes. For example, an
			// owner with allowNotes 0 gets false.
			if(CloudTrackandMove.modelData.has_gallery || (CloudTrackandMove.modelData.user_id == PlayerPrefs.GetInt("UserID") && PlayerPrefs.GetInt("allowNotes") != 1) || (CloudTrackandMove.modelData.user_id != PlayerPrefs.GetInt("UserID") && !CloudTrackandMove.modelData.allow_shared_notes)){
				allowNotesCreation = false;
			} else {
				allowNotesCreation = true;
			}
			
		}));
		cam = Camera.main;
		noteCanvas = transform;
	}
	
	void Update () {
		if(createNoteState) {
			if (Input.GetButtonDown("Fire1")) {
				tapTimer = Time.time;
			}
			if (Input.GetButtonUp("Fire1")) {
				// Only a press and release less than one second apart counts as a tap. A tap that
				// hits no collider leaves creation mode on.
				if(Time.time - tapTimer < 1) {

					if(cam == null || !cam.gameObject.GetActive())
						cam = Camera.main;

					Ray ray = cam.ScreenPointToRay(Input.mousePosition);
					RaycastHit hit;
					
					if (Physics.Raycast(ray, out hit)) {
						spawnNote(hit);
						Destroy(GameObject.Find("NoteCreationInstructions(Clone)"));
						createNoteState = false;
					}
				}
				tapTimer = 0;
			}
		}
	}

	public void openNote(GameObject note){
		// The popup manager is created only when neither the VR nor the non-VR instance exists
		// yet.
		if(!GameObject.Find("NotesPopupManager(Clone)") && !GameObject.Find("NotesPopupManagerVR(Clone)")) {
			if(ActiveScreenManager.enableVR)
				Instantiate(Resources.Load("NotesPopupManagerVR", typeof(GameObject)));
			else
				Instantiate(Resources.Load("NotesPopupManager", typeof(GameObject)));
			MainMenuManager.Instance.showSettings();
		}
		// Markers are named with their note id, so the name is parsed back to find the note.
		setNote(int.Parse(note.name));
		MainMenuManager.Instance.showPanel("NoteDetails");
	}


	void createNotes(NoteData[] notesDownload) {
		for(int i = 0; i < notesDownload.Length; i++) {
			createNote(notesDownload[i]);
		}
		areNotesDownloaded = true;
	}

	GameObject createNote(NoteData newNote){
		// The position is stored as a JSON-serialized Vector3.
		Vector3 position = JsonConvert.DeserializeObject<Vector3>(newNote.position);
		GameObject n = (GameObject)Instantiate(Resources.Load("Note", typeof(GameObject)), position, Quaternion.identity, noteCanvas);
		n.name = newNote.id.ToString();
		RawImage tooltip = n.GetComponent<RawImage>();
		// Markers start at half opacity.
		tooltip.color = new Color(tooltip.color.r, tooltip.color.g, tooltip.color.b, 0.5f);
		notes.Add(newNote);
		return n;
	}

	/// <summary>
	/// Linear search by id. If no note matches, the previous selection stays.
	/// </summary>
	public void setNote(int id){
		for(int i = 0; i < notes.Count; i++) {
			if(notes[i].id == id){
				note = notes[i];
				break;
			}
		}
	}

	void spawnNote(RaycastHit hit){
		if(cam == null || !cam.gameObject.GetActive())
			cam = Camera.main;
		NoteData newNote = new NoteData();
		newNote.title = "New Title";
		newNote.message = "New Message";
		// Raycast normals are unit length, so the marker sits a quarter unit out from the hit
		// surface.
		Vector3 pos = hit.point + hit.normal/4;
		newNote.position = JsonConvert.SerializeObject(pos);
		Vector3 camPos = cam.transform.position;
		float xRot = cam.transform.localEulerAngles.x;
		// Yaw is read from the camera's parent and pitch from the camera itself. warp restores
		// only position and yaw on the parent.
		float yRot = cam.transform.parent.localEulerAngles.y;
		newNote.waypoint = new WarpData();
		newNote.waypoint.x = camPos.x.ToString();
		newNote.waypoint.y = camPos.y.ToString();
		newNote.waypoint.z = camPos.z.ToString();
		newNote.waypoint.ry = yRot.ToString();
		newNote.waypoint.rx = xRot.ToString();
		newNote.cad_id = CloudTrackandMove.modelData.id;
		newNote.user_id = PlayerPrefs.GetInt("UserID");

		// The marker is created only after the server returns an id. On -1 nothing is added.
		StartCoroutine(noteAPI.createNote(newNote, (noteId) => {
			if(noteId != -1) {
				newNote.id = noteId;
				GameObject createdNote = createNote(newNote);
				FindObjectOfType<CameraMove>().noteTransforms.Add(createdNote.transform);
			} else {
				Debug.LogError("Note creation failed");
			}
		}));
	}

	public void hideNotes() {
		if(hide) {
			// Toggles every RawImage under this object, which covers all note markers.
			RawImage[] images = gameObject.GetComponentsInChildren<RawImage>();
			for(int i = 0; i < images.Length; i++) {
				images[i].enabled = false;
			}
		} else {
			RawImage[] images = gameObject.GetComponentsInChildren<RawImage>();
			for(int i = 0; i < images.Length; i++) {
				images[i].enabled = true;
			}
		}
	}

	public void warp() {
		if(cam == null || !cam.gameObject.GetActive())
			cam = Camera.main;
		
		cam.transform.parent.position = new Vector3(float.Parse(note.waypoint.x), float.Parse(note.waypoint.y), float.Parse(note.waypoint.z));
		cam.transform.parent.localEulerAngles = new Vector3(0, float.Parse(note.waypoint.ry), 0);
	}

	public void deleteNote() {
		StartCoroutine(noteAPI.deleteNote(note.id.ToString(), (success) => {
			if(success){
				// The marker is found by its id name, removed from CameraMove's list and destroyed
				// before the selection is cleared.
				FindObjectOfType<CameraMove>().noteTransforms.Remove(noteCanvas.Find(note.id.ToString()));
				Destroy(noteCanvas.Find(note.id.ToString()).gameObject);
				notes.Remove(note);
				note = null;
				MainMenuManager.Instance.showPanel("MainMenuPanel");
			} else {
				Debug.Log("Failed deletion");
			}
		}));
	}

	/// <summary>
	/// Applies the edit locally first and restores the old title and message if the server rejects
	/// it.
	/// </summary>
	public void updateNote(string title, string message) {
		string oldTitle = note.title;
		string oldMessage = note.message;
		note.title = title;
		note.message = message;
		StartCoroutine(noteAPI.updateNote(note.id.ToString(), note, (success) =>{
			if(success) {
				Debug.Log("Updated Successfully");
			} else {
				note.title = oldTitle;
				note.message = oldMessage;
				Debug.Log("Failed updating note");
			}
		}));
	}

}
