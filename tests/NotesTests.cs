using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.UI;
using Xunit;

/// <summary>Jobs D4 (notes) and D5 (comments on a note), in the model scene with its "NoteCanvas".</summary>
public class NotesTests : AppTest
{
	ModelScene scene;
	NotesController notes;

	/// <summary>Signs in, takes the model's data as the model list gave it, builds the model scene
	/// and its note canvas, and waits for the markers.</summary>
	void Enter(string email, int cadId, bool allowNotes = true)
	{
		SignIn(email);
		PlayerPrefs.SetInt("UserID", Store.FindUser(email).id);
		PlayerPrefs.SetInt("allowNotes", allowNotes ? 1 : 0);
		PlayerPrefs.SetString("moveMode", "fly");
		CloudTrackandMove.modelData = JsonConvert.DeserializeObject<ProModelData>(JsonConvert.SerializeObject(Store.CadById(cadId)));
		ActiveScreenManager.enableVR = false;
		scene = new ModelScene();
		notes = new GameObject("NoteCanvas").AddComponent<NotesController>();
		int count = Store.Notes.Count(n => n.cad_id == cadId);
		Assert.True(Host.RunUntil(() => notes.transform.childCount == count && notes.notes.Count == count, 300));
		Host.RunFrames(5);
	}

	static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", was " + actual);
	static T Find<T>(Component root, string path) => root.transform.Find(path).GetComponent<T>();

	/// <summary>The note list, opened from the button bar as the user does.</summary>
	NotesPopupManager OpenList()
	{
		ModelScene.Press(ProModel.BrandingLogoImage.name);
		ModelScene.Press("noteIcon");
		Host.RunFrame();
		return Object.FindObjectOfType<NotesPopupManager>();
	}

	/// <summary>Opens a note by tapping its marker.</summary>
	NoteDetails Open(int id)
	{
		notes.transform.Find(id.ToString()).GetComponent<OpenNote>().open();
		var details = Object.FindObjectOfType<NoteDetails>();
		Assert.True(Host.RunUntil(() => new[] { "Spinner", "CommentSpinner" }.All(s => details.content.transform.Find(s)?.gameObject.activeSelf != true), 100));
		Host.RunFrames(3);
		return details;
	}

	void Tap(float seconds = 0.1f)
	{
		Host.SetMouse(new Vector3(Screen.width / 2f, Screen.height / 2f, 0), true);
		Host.SetButton("Fire1", true);
		Host.RunFrames(Mathf.Max(1, (int)(seconds / Time.deltaTime)));
		Host.SetMouse(Input.mousePosition, false);
		Host.SetButton("Fire1", false);
		Host.RunFrame();
	}

	[Fact]
	public void D4_NotesListedCreatedEditedWarpedDeleted()
	{
		Enter("pro@example.com", 201);
		Near(new Vector3(1, 1.2f, 3), notes.transform.Find("1").position);
		var list = OpenList();
		Assert.Equal("Kitchen", Find<Text>(list.content, "1/Text").text);

		// Create: the button, then a tap on the north wall straight ahead.
		list.createNoteState();
		Host.RunFrames(2);
		Assert.NotNull(GameObject.Find("NoteCreationInstructions(Clone)"));
		Tap();
		Assert.True(Host.RunUntil(() => notes.transform.Find("2") != null, 200));
		Assert.Null(GameObject.Find("NoteCreationInstructions(Clone)"));
		Assert.Equal("New Title", Store.Notes.Single(n => n.id == 2).title);

		// Edit it.
		var details = Open(2);
		Assert.Equal("New Title", Find<Text>(details, "Scroll View/Viewport/Content/Title").text);
		MainMenuManager.Instance.showPanel("NoteEdit");
		var edit = Object.FindObjectOfType<NoteEdit>();
		edit.titleInput.text = "Hall";
		edit.messageInput.text = "Coat hooks here.";
		edit.save();
		Host.RunUntil(() => Store.Notes.Single(n => n.id == 2).title == "Hall", 100);
		Assert.Equal("Coat hooks here.", Store.Notes.Single(n => n.id == 2).message);
		Assert.Equal("Hall", Find<Text>(details, "Scroll View/Viewport/Content/Title").text);

		// Warp to the seeded note's view, and the menu closes.
		MainMenuManager.Instance.hide();
		Host.RunFrame();
		Open(1).warp();
		Near(new Vector3(1, 1.6f, 1), scene.Player.transform.position);
		Assert.Equal(45, scene.Player.transform.localEulerAngles.y, 3);
		Host.RunFrame();
		Assert.Null(Object.FindObjectOfType<MainMenuManager>());

		// Delete the new note from its edit panel.
		Open(2);
		MainMenuManager.Instance.showPanel("NoteEdit");
		Object.FindObjectOfType<NoteEdit>().delete();
		Assert.True(Host.RunUntil(() => notes.transform.Find("2") == null, 100));
		Assert.DoesNotContain(Store.Notes, n => n.id == 2);
		Assert.Single(notes.notes);
	}

	[Fact]
	public void D4_APressLongerThanASecondPlacesNoNote()
	{
		Enter("pro@example.com", 201);
		OpenList().createNoteState();
		Host.RunFrames(2);
		Tap(1.5f);
		Host.RunFrames(20);
		Assert.Single(Store.Notes);
		Assert.NotNull(GameObject.Find("NoteCreationInstructions(Clone)"));
	}

	[Fact]
	public void NotePositionComesBackWhereItWasPut()
	{
		Enter("pro@example.com", 201);
		OpenList().createNoteState();
		Host.RunFrames(2);
		Tap();
		Assert.True(Host.RunUntil(() => Store.Notes.Count == 2, 200));
		// The north wall's face is at z = 6 in front of the eye at height 1.7; the marker stands a
		// quarter unit off it.
		Near(new Vector3(0, 1.7f, 5.75f), JsonConvert.DeserializeObject<Vector3>(Store.Notes[1].position));
		Object.DestroyImmediate(notes.gameObject);
		notes = new GameObject("NoteCanvas").AddComponent<NotesController>();
		Assert.True(Host.RunUntil(() => notes.transform.Find("2") != null, 200));
		Near(new Vector3(0, 1.7f, 5.75f), notes.transform.Find("2").position);
	}

	[Theory]
	[InlineData("pro@example.com", 201, true, true)]      // the owner with "allowNotes"
	[InlineData("pro@example.com", 201, false, false)]    // the owner without it
	[InlineData("personal@example.com", 201, false, true)] // another user, the model allows shared notes
	[InlineData("personal@example.com", 202, true, false)] // another user, it does not
	[InlineData("pro@example.com", 101, true, false)]     // a gallery model
	public void WhoMayCreateNotes(string email, int cadId, bool allowNotes, bool may)
	{
		Store.Notes.Add(new Server.Note { id = 9, cad_id = cadId, user_id = 3, title = "Door", position = "{\"x\":0,\"y\":1,\"z\":2}" });
		Enter(email, cadId, allowNotes);
		Assert.Equal(may, NotesController.allowNotesCreation);
		var list = OpenList();
		Assert.Equal(may, list.transform.Find("RibbonButtons/CreateNoteButton") != null);
	}

	[Fact]
	public void D5_CommentsPostedEditedDeleted()
	{
		Store.Notes.Add(new Server.Note { id = 2, cad_id = 201, user_id = 3, title = "Porch", position = "{\"x\":0,\"y\":1,\"z\":2}" });
		Enter("personal@example.com", 201);
		var details = Open(1);
		var content = details.content.transform;
		Assert.Equal("Could we try walnut?", Find<Text>(content, "1/Comment").text);
		Assert.Equal("personal@example.com", Find<Text>(content, "1/Comment/Name").text);

		// An empty comment is refused by the server and no row is built.
		details.postComment();
		Host.RunFrames(10);
		Assert.Single(Store.Comments);

		details.commentInput.text = "Or oak with a dark stain.";
		details.postComment();
		Assert.True(Host.RunUntil(() => content.Find("2") != null, 100));
		Assert.Equal("", details.commentInput.text);
		Assert.Equal(2, Store.Comments.Single(c => c.comment == "Or oak with a dark stain.").user_id);
		Assert.Equal("Or oak with a dark stain.", Find<Text>(content, "2/Comment").text);

		var tools = content.Find("2").GetComponent<CommentTools>();
		tools.showInput();
		tools.input.text = "Or oak, oiled.";
		tools.onInputChanged();
		tools.updateComment();
		Assert.True(Host.RunUntil(() => !content.Find("2/Comment/InputField").gameObject.activeSelf, 100));
		Assert.Equal("Or oak, oiled.", Store.Comments.Single(c => c.id == 2).comment);

		int rows = content.childCount;
		content.Find("1").GetComponent<CommentTools>().deleteComment();
		Assert.True(Host.RunUntil(() => content.Find("1") == null, 100));
		Assert.Equal(rows - 2, content.childCount);
		Assert.Equal(new[] { 2 }, Store.Comments.Select(c => c.id));

		// Another note, chosen from the list, has no comments: these rows go, spacers and all.
		MainMenuManager.Instance.showPanel("MainMenuPanel");
		Host.RunFrame();
		Object.FindObjectOfType<NotesPopupManager>().content.Find("2").GetComponent<ShowNoteDetails>().showDetails();
		Assert.True(Host.RunUntil(() => !details.commentSpinner.gameObject.activeSelf, 100));
		Assert.Equal("Porch", Find<Text>(details, "Scroll View/Viewport/Content/Title").text);
		Assert.DoesNotContain(content.Cast<Transform>(), t => t.GetComponent<CommentTools>() != null || t.name == "MediumSpacer(Clone)");
	}

	/// <summary>Note 1 is by the model's owner (3); comment 1 on it is by user 2, and so is note 2.</summary>
	[Theory]
	[InlineData("pro@example.com", true, true, false)]       // the owner edits the note and keeps the tools, but not Edit, on others' comments
	[InlineData("personal@example.com", false, true, true)]  // the comment's author
	[InlineData("free@example.com", false, false, false)]    // anyone else
	public void WhoMayEditANoteOrAComment(string email, bool editNote, bool commentTools, bool editComment)
	{
		Store.Notes.Add(new Server.Note { id = 2, cad_id = 201, user_id = 2, title = "Porch", position = "{\"x\":0,\"y\":1,\"z\":2}" });
		Enter(email, 201);
		var details = Open(1);
		Assert.Equal(editNote, details.transform.Find("RibbonButtons/EditButton").gameObject.activeSelf);
		var row = details.content.transform.Find("1");
		Assert.Equal(commentTools, row.Find("Toolbar") != null);
		Assert.Equal(commentTools, row.Find("Comment/MoreImage") != null);
		Assert.Equal(editComment, row.Find("Toolbar/Edit") != null);
		// Opened next, note 2 has Edit for its author and the model's owner.
		Assert.Equal(email != "free@example.com", Open(2).transform.Find("RibbonButtons/EditButton").gameObject.activeSelf);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void CommentsOnlyWhenTheModelHasThemOn(bool on)
	{
		Store.CadById(201).comments = on;
		Enter("pro@example.com", 201);
		var content = Open(1).content.transform;
		Assert.Equal(on, content.Find("1") != null);
		Assert.Equal(on, content.Find("Comments") != null);
		Assert.Equal(on, content.Find("CommentInput") != null);
	}
}
