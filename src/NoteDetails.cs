/*
 * Shows the note selected in NotesController with its image and, when the model has comments
 * turned on, its comment thread, and lets the user post, edit and delete comments. OnEnable reads
 * controller.note and rebuilds the image and comment rows only when a different note id is opened.
 * Downloads run as coroutines that fill the UI when they return. createComment puts each row into
 * content with a spacer just before it and records it in commentObjects, and later removals depend
 * on that order. Avatars are fetched once per user id and shared by every row from that commenter.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine.Networking;
using Assets.Scripts.UI;

public class NoteDetails : MonoBehaviour {
	NotesController controller;
	NoteData note;
	/// <summary>
	/// Note shown on the previous enable; comparing its id lets a reopened note keep its image and
	/// comment rows.
	/// </summary>
	NoteData lastNote;
	public RawImage image;
	public RawImage spinner;

	public GameObject commentHeader;
	public RawImage commentSpinner;
	public InputField commentInput;
	public GameObject scroll;
	public GameObject content;
	/// <summary>
	/// Avatar textures by user id, filled by downloadAvatar once a download succeeds.
	/// </summary>
	Dictionary<int, Texture2D> avatars = new Dictionary<int, Texture2D>();
	/// <summary>
	/// User ids that already have an avatar request. A later row for the same id waits on avatars
	/// instead of downloading again.
	/// </summary>
	List<int> commentors = new List<int>();
	/// <summary>
	/// Comment rows now in content, used to remove them and their spacers when another note is
	/// opened.
	/// </summary>
	List<GameObject> commentObjects = new List<GameObject>();

	/// <summary>
	/// Row colour toggle: true gives the next comment a white background, false gives it light
	/// grey.
	/// </summary>
	bool alternate;

	void OnEnable () {
		CameraMove.openedModelSetupMenu = true;
		CameraMove.openedMenu = true;
		controller = FindObjectOfType<NotesController>();
		note = controller.note;

		// Rebuild only when no note was shown yet or the id changed.
		if((lastNote != null && lastNote.id != note.id) || lastNote == null){

			for(int i = 0; i < commentObjects.Count; i++) {
				// Each row goes with the spacer that createComment placed just before it.
				Destroy(content.transform.GetChild(commentObjects[i].transform.GetSiblingIndex() - 1).gameObject);
				// Destroy is deferred to the end of the frame, so the sibling indices read in this
				// loop stay valid while it runs.
				Destroy(commentObjects[i]);
			}

			commentObjects.Clear();


			spinner.gameObject.SetActive(true);
			image.gameObject.SetActive(false);
			StartCoroutine(downloadImage());

			if(CloudTrackandMove.modelData.comments) {
				commentSpinner.gameObject.SetActive(true);
				StartCoroutine(downloadComments());
			} else {
				// With comments off, the "Comments" child and every child after it are removed.
				// Deferred destruction keeps childCount fixed during the loop.
				if(content.transform.Find("Comments")){
					for(int i = content.transform.Find("Comments").GetSiblingIndex(); i < content.transform.childCount; i++) {
						Destroy(content.transform.GetChild(i).gameObject);
					}
				}
			}

			lastNote = note;
		}

		transform.Find("Scroll View/Viewport/Content/Title").GetComponent<Text>().text = note.title;
		transform.Find("Scroll View/Viewport/Content/Message").GetComponent<Text>().text = note.message;

		// The edit button is hidden unless the user owns the note or the model, and always on
		// gallery models; it is set again for each note opened.
		if(transform.Find("RibbonButtons/EditButton")) {
			transform.Find("RibbonButtons/EditButton").gameObject.SetActive(!(note.user_id != PlayerPrefs.GetInt("UserID") && CloudTrackandMove.modelData.user_id != PlayerPrefs.GetInt("UserID") || CloudTrackandMove.modelData.has_gallery));
		}

		// Each enable starts the colour pattern on white for rows added while this panel is open.
		alternate = true;
	}

	IEnumerator downloadImage() {

		UnityWebRequest req = UnityWebRequest.GetTexture("https://s3.amazonaws.com/syraria-storage/notes/" + note.id + "/app.jpg");

		yield return req.Send();

		// Only a 200 response shows the image. Otherwise the spinner is hidden, the image stays
		// inactive, and noteTex is cleared so NoteEdit hides its icon.
		if(req.responseCode == 200){

			Texture2D tex = DownloadHandlerTexture.GetContent(req);

			spinner.gameObject.SetActive(false);
			image.gameObject.SetActive(true);
			image.texture = tex;
			image.SetNativeSize();
			// Shared with NoteEdit, which shows this texture without downloading it again.
			controller.noteTex = tex;
		} else {
			spinner.gameObject.SetActive(false);
			controller.noteTex = null;
		}
	}

	IEnumerator downloadComments() {

		UnityWebRequest req = UnityWebRequest.Get(SyraRia.url + "/api/comments/" + note.id);

		yield return req.Send();

		// On any other response the comment spinner stays visible and no rows are added.
		if(req.responseCode == 200){
			CommentData[] commentsDownload = JsonConvert.DeserializeObject<CommentData[]>(req.downloadHandler.text);
			for(int i = 0; i < commentsDownload.Length; i++) {
				createComment(commentsDownload[i]);
			}
			commentSpinner.gameObject.SetActive(false);
		}
		else{
			Debug.Log("Failed to download comments");
		}
	}

	/// <summary>
	/// Builds one comment row: the prefab is picked by whether the current user wrote it and by VR
	/// mode, then trimmed to the actions the user may take.
	/// </summary>
	void createComment(CommentData comment){
		GameObject commentPrefab;
		if(comment.user_id == PlayerPrefs.GetInt("UserID"))
			if(ActiveScreenManager.enableVR)
				commentPrefab = (GameObject)Instantiate(Resources.Load("UserCommentContainerVR", typeof(GameObject)), content.transform);
			else
				commentPrefab = (GameObject)Instantiate(Resources.Load("UserCommentContainer", typeof(GameObject)), content.transform);
		else
			if(ActiveScreenManager.enableVR)
				commentPrefab = (GameObject)Instantiate(Resources.Load("CommentContainerVR", typeof(GameObject)), content.transform);
			else
				commentPrefab = (GameObject)Instantiate(Resources.Load("CommentContainer", typeof(GameObject)), content.transform);

		// The row's name holds the comment id, which updateComment sends back to the API.
		commentPrefab.name = comment.id.ToString();

		// StartCoroutine runs downloadAvatar up to its first yield before the next line, so the
		// first row from a user finds its id absent and downloads. Only after that is the id
		// recorded for later rows to wait on.
		StartCoroutine(downloadAvatar(comment.user_id, commentPrefab));
		if(!commentors.Contains(comment.user_id)) {
			commentors.Add(comment.user_id);
		}

		// Only the comment's author keeps the Edit control.
		if(comment.user_id != PlayerPrefs.GetInt("UserID")){
			if(commentPrefab.transform.Find("Toolbar/Edit")) {
				Destroy(commentPrefab.transform.Find("Toolbar/Edit").gameObject);
			}
		}
		// The model owner keeps the toolbar on other people's comments. Anyone who is neither the
		// model owner nor the author loses the toolbar and the MoreImage.
		if(CloudTrackandMove.modelData.user_id != PlayerPrefs.GetInt("UserID") && comment.user_id != PlayerPrefs.GetInt("UserID")){
			Destroy(commentPrefab.transform.Find("Toolbar").gameObject);
			Destroy(commentPrefab.transform.Find("Comment/MoreImage").gameObject);
		}

		// Taking the spinner's index puts the row just before the spinner, so rows stack in
		// arrival order above it.
		commentPrefab.gameObject.transform.SetSiblingIndex(commentSpinner.transform.GetSiblingIndex());
		commentPrefab.transform.Find("Comment").GetComponent<Text>().text = comment.comment;
		commentPrefab.transform.Find ("Comment/Name").GetComponent<Text>().text = comment.user.email;

		GameObject Spacer = (GameObject) Instantiate(Resources.Load("MediumSpacer", typeof(GameObject)), content.transform);
		// The spacer takes the row's index and pushes the row one place later, so the spacer
		// always sits directly before its row.
		Spacer.transform.SetSiblingIndex(commentPrefab.transform.GetSiblingIndex());
		if(alternate){
			commentPrefab.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
		} else {
			commentPrefab.GetComponent<Image>().color = new Color(0.9334f, 0.9334f, 0.9334f, 1f);
		}
		alternate = !alternate;
		commentObjects.Add(commentPrefab);
	}

	IEnumerator downloadAvatar(int ID, GameObject com){
		
		// Another row already started this user's download, so poll every frame until its texture
		// appears in avatars.
		if(commentors.Contains(ID)) {
			Texture2D tex;
			while(!avatars.TryGetValue(ID, out tex)) {
				yield return null;
			}
			com.transform.Find("Comment/RawImage").GetComponent<RawImage>().texture = tex;
		} else {
			UnityWebRequest req = UnityWebRequest.GetTexture ("https://s3.amazonaws.com/syraria-storage/avatars/" + ID + "/app.jpg");

			yield return req.Send();

			// On failure this row keeps the prefab's default image and nothing is cached.
			if(req.responseCode == 200){
				Texture2D tex = DownloadHandlerTexture.GetContent(req);
				com.transform.Find ("Comment/RawImage").GetComponent<RawImage>().texture = tex;
				avatars.Add(ID, tex);
			}
		}
	}

	/// <summary>
	/// Builds the comment locally from the stored user id and email. A row is added only after the
	/// API returns a real id, where -1 means failure.
	/// </summary>
	public void postComment(){
		CommentData newComment = new CommentData();
		int ID = PlayerPrefs.GetInt("UserID");
		newComment.note_id = note.id;
		newComment.user_id = ID;
		newComment.user = new UserData();
		newComment.user.email = PlayerPrefs.GetString("email");
		newComment.comment = commentInput.text;

		StartCoroutine(controller.commentAPI.postComment(newComment, (commentId) => {
			if(commentId != -1){
				newComment.id = commentId;
				
				// The scroll object is switched off while the row is inserted and back on
				// afterwards, as Switch does.
				scroll.SetActive(false);
				createComment(newComment);
				commentInput.text = string.Empty;
				scroll.SetActive(true);

			} else {
				Debug.Log("Failed to post comment");
			}
		}));
	}

	/// <summary>
	/// Toggles a child panel of a comment, wrapped in the same scroll off and on switch as
	/// postComment.
	/// </summary>
	public void Switch(GameObject com){

		bool comActive = com.GetActive();

		scroll.SetActive(false);

		com.SetActive(!comActive);

		scroll.SetActive(true);
	}

	public void deleteComment(string id, GameObject comment) {
		StartCoroutine(controller.commentAPI.deleteComment(id, (success) => {
			if(success){
				// Removes the spacer at the row's index minus one together with the row, matching
				// the layout createComment builds.
				Destroy(content.transform.GetChild(comment.transform.GetSiblingIndex() - 1).gameObject);
				Destroy(comment);
				commentObjects.Remove(comment);
			} else {
				Debug.Log("Failed deletion");
			}
		}));
	}

	/// <summary>
	/// Sends only the new text, keyed by the row name, which is the comment id. On success the
	/// row's input field is hidden.
	/// </summary>
	public void updateComment(GameObject com, string comment) {
		CommentData com_comment = new CommentData();
		com_comment.comment = comment;
		StartCoroutine(controller.commentAPI.updateComment(com.name, com_comment, (success) => {
			if(success) {
				com.transform.Find("Comment/InputField").gameObject.SetActive(false);
			} else {
				Debug.Log("Failed to update");
			}
		}));
	}

	/// <summary>
	/// Moves the camera to the note's saved waypoint, then closes the menu.
	/// </summary>
	public void warp(){
		controller.warp();
		MainMenuManager.Instance.hide();
	}
}
