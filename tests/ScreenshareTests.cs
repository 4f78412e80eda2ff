/*
 * Xunit tests that drive the screenshare lobby, broadcasting, spectating, the handover of control
 * and the local-network TV through a simulated host, advancing it frame by frame. The
 * BuildModelScene helper resets static state, signs in and builds a model scene with a
 * SpectatorManager, and OpenLobby then finds the lobby, so that order is required before Part,
 * Status or Listed can be read. Remote players, their avatars and their events are injected
 * through PhotonHost (AddRemotePlayer, InstantiateAs, RaiseEventAs, SendSerialized). The results
 * are read back from the UI, from PhotonHost.sentEvents and written, and from static settings,
 * with Host.RunUntil polling a condition up to a frame limit.
 */
using System.Linq;
using Assets.Scripts.UI;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs E1–E4: the screen-sharing lobby, broadcast and spectate, the handover, and the TV on the local network.</summary>
public class ScreenshareTests : AppTest
{
	/// <summary>
	/// Set by BuildModelScene; most tests end by asserting that its Errors collection stayed empty.
	/// </summary>
	ModelScene scene;
	/// <summary>
	/// The local player object; its activeSelf tells the modes apart: true while the user moves on
	/// their own, false while they ride an avatar as broadcaster or spectator.
	/// </summary>
	GameObject player;
	/// <summary>
	/// Set only by OpenLobby; Part, Status and Listed all dereference it, so they fail with a
	/// NullReferenceException if the lobby has not been opened.
	/// </summary>
	ScreenshareLobbyScript lobby;

	/// <summary>The model scene, with the SpectatorManager that the model scenes hold.</summary>
	void BuildModelScene(string email, int role, int modelId, bool forceSpectate = false)
	{
		// These statics outlive a single test, so each is set explicitly here; otherwise a
		// forceSpectate or scene ID left by an earlier test would leak into the next one.
		SignIn(email);
		UserSettingsManager.userRole = role;
		SpectatorManager.forceSpectate = forceSpectate;
		SpectatorEventListener.currentSceneID = 0;
		NotesController.areNotesDownloaded = false;
		MoveMenu.updatePlayerPrefMoveMode("fly");
		// Assigned before the ModelScene is built so that the scene is created for this model; for
		// example, 201 gives the build folder "model201".
		CloudTrackandMove.modelData = new ProModelData { id = modelId, build_folder = "model" + modelId };
		scene = new ModelScene();
		player = scene.Player;
		// The SpectatorManager is created by hand and wired to the scene's player, because the
		// tests judge the mode by whether that player is active.
		new GameObject("SpectatorManager").AddComponent<SpectatorManager>().localPlayer = player;
		// Two frames let the new components run their start-up code before the tests read
		// anything.
		Host.RunFrames(2);
	}

	/// <summary>The model's screenshare button opens the lobby.</summary>
	void OpenLobby()
	{
		ModelScene.Press("smallvcadIcon");
		ModelScene.Press("Remote_Assistance_Icon");
		// The lobby is found by type only after the presses, since the presses are what bring it
		// into the scene.
		lobby = Object.FindObjectOfType<ScreenshareLobbyScript>();
		// One frame lets the lobby fill its inputs and status text before they are asserted.
		Host.RunFrame();
	}

	/// <summary>
	/// Transform.Find returns null for a path that does not exist, so a wrong path throws on
	/// GetComponent rather than returning null.
	/// </summary>
	T Part<T>(string path) where T : Component => lobby.transform.Find(path).GetComponent<T>();
	string Status => Part<Text>("Status").text;
	/// <summary>
	/// GetComponentsInChildren skips inactive objects by default, so the list comes back empty
	/// while Users is hidden, and the entries come back in hierarchy order.
	/// </summary>
	string[] Listed => lobby.transform.Find("Users").GetComponentsInChildren<Text>().Select(t => t.text).ToArray();

	/// <summary>Clicks a mode toggle: the group turns the others off, and the toggles call onShareToggleChange.</summary>
	void Choose(string mode)
	{
		// Every toggle is set, so exactly one is on; Choose("Spectate") gives Off=false,
		// Broadcast=false and Spectate=true. The handler is then called once, after all three are
		// set, so it sees only the final state.
		foreach (var t in new[] { "Off", "Broadcast", "Spectate" }) Part<Toggle>("Types/" + t).isOn = t == mode;
		lobby.onShareToggleChange();
	}

	/// <summary>
	/// First throws if the owner has no PhotonView yet, so call this only after that player's
	/// avatar has been instantiated.
	/// </summary>
	GameObject Avatar(PhotonPlayer owner) => Object.FindObjectsOfType<PhotonView>().First(v => v.owner == owner).gameObject;

	/// <summary>pro@ opens model 201 and broadcasts from the lobby.</summary>
	void BroadcastAsPro()
	{
		BuildModelScene("pro@example.com", 3, 201);
		OpenLobby();
		Choose("Broadcast");
		// RunUntil returns false when the condition still fails at the frame limit, which turns a
		// connection that never completes into a failed assertion instead of a hang.
		Assert.True(Host.RunUntil(() => Status == "Connected as Host", 200));
	}

	/// <summary>pro@ broadcasts with its avatar at the point given; this user chooses Spectate in the lobby and follows it.</summary>
	PhotonPlayer SpectateHostAt(Vector3 at)
	{
		// The remote broadcaster and its avatar exist before the lobby opens, so choosing Spectate
		// finds a broadcaster straight away.
		var host = PhotonHost.AddRemotePlayer("pro@example.com");
		PhotonHost.InstantiateAs(host, "Photon", at, Quaternion.identity);
		OpenLobby();
		Choose("Spectate");
		// Spectating hides the local player, and Camera.main comes back only once the camera has
		// been attached to the broadcaster's avatar.
		Assert.True(Host.RunUntil(() => !player.activeSelf && Camera.main != null, 200));
		return host;
	}

	[Fact]
	public void LobbyBroadcastsListsPlayersRenamesAndKicks()
	{
		BuildModelScene("pro@example.com", 3, 201);
		// The template root is inactive, so the template element is neither shown nor counted;
		// UserList copies elementPrefab, including its Name text, for each player.
		var templates = new GameObject("Templates");
		templates.SetActive(false);
		var element = new GameObject("PlayerElement");
		element.transform.SetParent(templates.transform);
		new GameObject("Name").AddComponent<Text>().transform.SetParent(element.transform);
		var userList = new GameObject("UserList").AddComponent<UserList>();
		userList.elementPrefab = element.transform;
		OpenLobby();
		// Both the lobby name and the player name default to the signed-in email.
		Assert.Equal("pro@example.com", Part<InputField>("LobbyInput").text);
		Assert.Equal("pro@example.com", Part<InputField>("NameInput").text);
		Assert.Equal("Not connected to server", Status);

		Part<InputField>("NameInput").text = "Robin";
		lobby.onPlayerNameChange();
		Assert.Equal("Robin", PlayerPrefs.GetString("screensharename"));
		Part<InputField>("LobbyInput").text = "Lake review";
		Choose("Broadcast");
		Assert.True(Host.RunUntil(() => Status == "Connected as Host", 200));
		Assert.Equal("Lake review", PlayerPrefs.GetString("screensharelobby"));
		// The room takes its name from the lobby input, and that input is also stored in
		// PlayerPrefs.
		Assert.Equal("Lake review", PhotonHost.roomName);
		Assert.False(player.activeSelf);
		// Broadcasting hides the walking player and moves the camera under the spawned Photon
		// avatar.
		Assert.Equal("Photon(Clone)", Camera.main.transform.parent.name);

		var viewer = PhotonHost.AddRemotePlayer("viewer@example.com");
		Assert.True(Host.RunUntil(() => Listed.Length == 2, 50));
		// Waiting for two entries is not enough on its own; one more frame lets their texts be
		// filled before they are compared.
		Host.RunFrame();
		Assert.Equal(new[] { "Robin", "viewer@example.com" }, Listed);
		Assert.Equal(new[] { "Robin", "viewer@example.com" }, userList.GetComponentsInChildren<Text>().Select(t => t.text));
		// On joining, the broadcaster sends event 1 carrying its open model's ID, which is 201
		// here.
		Assert.Contains(PhotonHost.sentEvents, e => e.code == 1 && (int)e.content == 201);
		var view = Camera.main.GetComponentInParent<PhotonView>();
		Assert.True(Host.RunUntil(() => PhotonHost.written.ContainsKey(view), 10));
		// Index 4 is the fifth value serialized for the view, the camera rotation; it lines up
		// with the fifth argument of SendSerialized in the spectator test.
		Assert.Equal(Camera.main.transform.rotation, (Quaternion)PhotonHost.written[view][4]);

		Part<InputField>("NameInput").text = "viewer@example.com";   // a clash: both sides show one "+"
		lobby.onPlayerNameChange();
		Host.RunFrames(2);
		// Only the local name gets the "+" suffix; the remote player's entry keeps its plain name.
		Assert.Equal("viewer@example.com+", Part<InputField>("NameInput").text);
		Assert.Equal(new[] { "viewer@example.com+", "viewer@example.com" }, Listed);

		var remove = Part<Button>("RemoveButton");
		Assert.True(remove.gameObject.activeSelf);
		// The remove button is shown to the host but stays disabled until another player's entry
		// is chosen.
		Assert.False(remove.interactable);
		var entries = lobby.GetComponentsInChildren<LobbyUserScript>();
		entries[0].onUserClick();   // the host's own entry cannot be chosen
		Host.RunFrame();
		Assert.False(remove.interactable);
		entries[1].onUserClick();
		Host.RunFrame();
		Assert.True(remove.interactable);
		lobby.onRemoveUser();
		Assert.True(Host.RunUntil(() => Listed.Length == 1, 50));
		Host.RunFrame();
		// Removing the player takes them out of the room's player list, not just out of the lobby
		// UI.
		Assert.DoesNotContain(viewer, PhotonHost.roomPlayers);
		Assert.False(remove.gameObject.activeSelf);

		Choose("Off");
		// Choosing Off reactivates the player and leaves the room; both are awaited together.
		Assert.True(Host.RunUntil(() => player.activeSelf && PhotonHost.roomPlayers.Length == 0, 100));
		Assert.Equal("Not connected to server", Status);
		Assert.Equal(0, ScreenshareLobbyScript.screenshareMode);
		Host.RunFrames(30);
		// global:: selects the app's own NetworkManager type rather than the
		// UnityEngine.Networking class used in the TV test; none should survive 30 frames after
		// Off.
		Assert.Null(Object.FindObjectOfType<global::NetworkManager>());
		Assert.Empty(PhotonHost.roomPlayers);
		Assert.Empty(scene.Errors);
	}

	/// <summary>Players who join while the lobby's list is hidden are listed once when it shows again.</summary>
	[Fact]
	public void LobbyListsEachPlayerOnceAfterJoinsWhileHidden()
	{
		BroadcastAsPro();
		var users = lobby.transform.Find("Users").gameObject;
		// The list is hidden while two players join over three frames; on showing again it must
		// list each player exactly once, in join order.
		users.SetActive(false);
		PhotonHost.AddRemotePlayer("viewer@example.com");
		PhotonHost.AddRemotePlayer("other@example.com");
		Host.RunFrames(3);
		users.SetActive(true);
		Host.RunFrames(2);
		Assert.Equal(new[] { "pro@example.com", "viewer@example.com", "other@example.com" }, Listed);
	}

	[Theory]
	[InlineData(0, false)]
	[InlineData(2, false)]
	[InlineData(3, true)]
	public void BroadcastIsOfferedToProfessionalsOnly(int role, bool offered)
	{
		// The roles come from the InlineData: 0 and 2 hide the Broadcast toggle, 3 shows it, and
		// Spectate is offered to all three.
		BuildModelScene("personal@example.com", role, 203);
		OpenLobby();
		Assert.Equal(offered, Part<Toggle>("Types/Broadcast").gameObject.activeSelf);
		Assert.True(Part<Toggle>("Types/Spectate").gameObject.activeSelf);
	}

	/// <summary>The spectator joins the broadcaster's room, wears its avatar, and follows the camera, the settings and the model.</summary>
	[Fact]
	public void SpectatorFollowsBroadcasterCameraSettingsAndModel()
	{
		BuildModelScene("personal@example.com", 2, 203);
		var host = SpectateHostAt(new Vector3(1, 1.6f, -2));
		Assert.Equal(new[] { "pro@example.com", "personal@example.com" }, Listed);
		var avatar = Avatar(host);
		// The spectator's camera is parented to the broadcaster's avatar, not to its own player.
		Assert.Equal(avatar.transform, Camera.main.transform.parent);

		// The values are position, rotation, a zero vector, 0f and the camera rotation. The 120
		// frames let the avatar reach its target, and the rotation check allows less than one
		// degree of difference.
		PhotonHost.SendSerialized(avatar.GetComponent<PhotonView>(), new Vector3(4, 1.6f, 3), Quaternion.Euler(0, 90, 0), Vector3.zero, 0f,
			Quaternion.Euler(20, 90, 0));
		Host.RunFrames(120);
		Assert.Equal(new Vector3(4, 1.6f, 3), avatar.transform.position);
		Assert.True(Quaternion.Angle(Quaternion.Euler(20, 90, 0), Camera.main.transform.rotation) < 1);

		var prefs = new PreferencesData { moveMode = "walk", speed = 7, lighting = 0.6f, height = 1.8f, sun_angle = 30 };
		// Event 5 carries the broadcaster's PreferencesData as JSON; sun_angle is sent but not
		// asserted.
		PhotonHost.RaiseEventAs(host, 5, JsonConvert.SerializeObject(prefs));
		Host.RunFrames(2);
		Assert.Equal(0.6f, LightMenu.lightSetting);
		Assert.Equal(7f, SpeedMenu.navigationSpeed);
		Assert.Equal(1.8f, HeightMenu.height);
		Assert.Equal("walk", MoveMenu.getPlayerPrefMoveMode());

		PhotonHost.RaiseEventAs(host, 1, 203);   // the model already open: nothing to load
		Host.RunFrames(2);
		Assert.Null(GameObject.Find("RequestToDrive(Clone)"));
		// 201 differs from the open model 203, so an alert appears and the app then loads the
		// scene "lake201".
		PhotonHost.RaiseEventAs(host, 1, 201);
		Assert.True(Host.RunUntil(() => GameObject.Find("RequestToDrive(Clone)") != null, 10));
		Assert.StartsWith("Host is in a different model", GameObject.Find("RequestToDrive(Clone)").GetComponent<Alert>().message.text);
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "lake201", 600));
		Assert.Equal(201, CloudTrackandMove.modelData.id);
		// The load sets forceSpectate, so the next scene starts by spectating;
		// ForcedSpectateAtStartJoinsTheRoom covers that start.
		Assert.True(SpectatorManager.forceSpectate);
		Assert.Empty(scene.Errors);
	}

	/// <summary>The broadcaster opens a model this viewer may not download: the alert goes, and once it is shared the next request loads it.</summary>
	[Fact]
	public void SpectatorLoadsTheBroadcastersModelOnARequestAfterAFailedOne()
	{
		BuildModelScene("personal@example.com", 2, 203);
		var host = SpectateHostAt(new Vector3(1, 1.6f, -2));

		// Each failing request must raise the alert and then clear it within 300 frames, so a
		// later request can still be handled.
		PhotonHost.RaiseEventAs(host, 1, 999);   // no such model on the server
		Assert.True(Host.RunUntil(() => GameObject.Find("RequestToDrive(Clone)") != null, 10));
		Assert.True(Host.RunUntil(() => GameObject.Find("RequestToDrive(Clone)") == null, 300));
		PhotonHost.RaiseEventAs(host, 1, 202);   // not shared with this viewer: no download link
		Assert.True(Host.RunUntil(() => GameObject.Find("RequestToDrive(Clone)") != null, 10));
		Assert.True(Host.RunUntil(() => GameObject.Find("RequestToDrive(Clone)") == null, 300));
		// This adds a share of model 202 for user_id 2, which gives the model a download link.
		Store.Shares.Add(new Server.Share { cad_id = 202, user_id = 2 });
		// Disposing the StorageDown at the end of the block restores storage for the final
		// request.
		using (new StorageDown())   // the bundle download fails
		{
			PhotonHost.RaiseEventAs(host, 1, 202);
			Assert.True(Host.RunUntil(() => GameObject.Find("RequestToDrive(Clone)") != null, 10));
			Assert.True(Host.RunUntil(() => GameObject.Find("RequestToDrive(Clone)") == null, 300));
		}
		PhotonHost.RaiseEventAs(host, 1, 202);
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "tower202", 600));
		Assert.Empty(scene.Errors);
	}

	/// <summary>A model opened by following the broadcaster starts in spectate mode, with the screenshare mode still none, and joins the room.</summary>
	[Fact]
	public void ForcedSpectateAtStartJoinsTheRoom()
	{
		BuildModelScene("personal@example.com", 2, 201, forceSpectate: true);
		var host = PhotonHost.AddRemotePlayer("pro@example.com");
		PhotonHost.InstantiateAs(host, "Photon", new Vector3(1, 1.6f, -2), Quaternion.identity);
		// No lobby is opened; forceSpectate alone has to hide the player and follow the
		// broadcaster that is already present.
		Assert.True(Host.RunUntil(() => !player.activeSelf && Camera.main != null, 200));
		Assert.Equal(host, SpectatorManager.getSpectatorManager().getCurrentBroadcaster());
		Assert.Contains(PhotonNetwork.player, PhotonHost.roomPlayers);
		Assert.Empty(scene.Errors);
	}

	/// <summary>Events 4 and 6 to 10 from the broadcaster: the laser and highlight, and the measurements.</summary>
	[Fact]
	public void SpectatorShowsBroadcasterLaserAndMeasurements()
	{
		BuildModelScene("personal@example.com", 2, 201);
		var wall = new GameObject("Wall");
		wall.transform.position = new Vector3(0, 1, 5);
		wall.AddComponent<MeshRenderer>();
		wall.AddComponent<BoxCollider>();
		var host = PhotonHost.AddRemotePlayer("pro@example.com");
		PhotonHost.InstantiateAs(host, "Photon", new Vector3(0, 1, 0), Quaternion.identity);
		OpenLobby();
		Choose("Spectate");
		lobby.closeMenu();
		Assert.True(Host.RunUntil(() => !player.activeSelf && Camera.main != null, 200));

		// Event 4 carries a JSON point on the wall; the laser ends there in red, and the highlight
		// box is drawn.
		PhotonHost.RaiseEventAs(host, 4, JsonConvert.SerializeObject(new Vector3(0, 1, 4.5f)));
		Host.RunFrames(2);
		var laser = Camera.main.transform.parent.GetComponentInChildren<LineRenderer>();
		Assert.True(laser.enabled);
		Assert.Equal(new Vector3(0, 1, 4.5f), laser.GetPosition(1));
		Assert.Equal(Color.red, laser.startColor);
		var highlight = Object.FindObjectOfType<SpectatorEventListener>().highlightBox.GetComponent<LineRenderer>();
		Assert.True(highlight.enabled);
		// Event 6 clears the pointer, and the 40 frames let both lines turn off.
		PhotonHost.RaiseEventAs(host, 6, JsonConvert.SerializeObject(0));
		Host.RunFrames(40);
		Assert.False(laser.enabled);
		Assert.False(highlight.enabled);

		// The broadcaster drags each point, sending it every frame; the first opens the measurement panel.
		foreach (var (code, at) in new[] { (7, new Vector3(1, 0.5f, 2)), (7, new Vector3(1, 0.5f, 2)), (8, new Vector3(4, 0.5f, 6)) })
		{
			PhotonHost.RaiseEventAs(host, (byte)code, JsonConvert.SerializeObject(at));
			Host.RunFrames(2);
		}
		var panel = GameObject.Find("MeasurementPanel");
		Assert.NotNull(panel);
		Text Shown(string name) => panel.GetComponentsInChildren<Text>().First(t => t.name == name);
		Assert.Equal(new Vector3(4, 0.5f, 6), MeasureTool.point1);
		Assert.Equal("5", Shown("dR").text);
		// Event 9 resets point0 to zero, and the panel then shows "--" for dR.
		PhotonHost.RaiseEventAs(host, 9, JsonConvert.SerializeObject(0));
		Host.RunFrames(2);
		Assert.Equal(Vector3.zero, MeasureTool.point0);
		Assert.Equal("--", Shown("dR").text);
		// Event 10 must leave neither a help menu nor the main menu showing.
		PhotonHost.RaiseEventAs(host, 10, JsonConvert.SerializeObject(0));
		Host.RunFrames(2);
		Assert.Null(GameObject.Find("OnScreenHelpMenu(Clone)"));
		Assert.False(MainMenuManager.isMenuShowing);

		// A pointer on an object with a collider but no renderer still shows the laser.
		var glass = new GameObject("Glass");
		glass.transform.position = new Vector3(0, 1, 3);
		glass.AddComponent<BoxCollider>();
		PhotonHost.RaiseEventAs(host, 4, JsonConvert.SerializeObject(new Vector3(0, 1, 3)));
		Host.RunFrames(2);
		Assert.True(laser.enabled);
		Assert.Empty(scene.Errors);
	}

	/// <summary>A spectator asks to drive; the broadcaster's answer (event 3) makes it the broadcaster, with its own avatar.</summary>
	[Fact]
	public void SpectatorRequestsControlAndBecomesBroadcaster()
	{
		BuildModelScene("personal@example.com", 2, 201);
		var host = SpectateHostAt(new Vector3(2, 1.6f, 0));
		var hostAvatar = Avatar(host);

		lobby.requestControl();
		// sentEvents holds (code, content) pairs, so the request is event 2 carrying this player's
		// ID.
		Assert.Equal((2, (object)PhotonNetwork.player.ID), PhotonHost.sentEvents.Last());
		// Event 3 carrying this player's ID grants control; the new avatar appears at the old
		// broadcaster's position, (2,1.6,0).
		PhotonHost.RaiseEventAs(host, 3, PhotonNetwork.player.ID);
		Assert.True(Host.RunUntil(() => Object.FindObjectsOfType<PhotonView>().Any(v => v.owner == PhotonNetwork.player), 20));
		Host.RunFrames(5);
		Assert.Equal(SpectatorManager.SpectatorMode.Broadcast, SpectatorManager.getSpectatorManager().mode);
		Assert.False(hostAvatar.activeSelf);
		var mine = Avatar(PhotonNetwork.player);
		Assert.Equal(mine.transform, Camera.main.transform.parent);
		Assert.Equal(new Vector3(2, 1.6f, 0), mine.transform.position);
		Assert.Equal(PhotonNetwork.player, SpectatorManager.getSpectatorManager().getCurrentBroadcaster());
		// As the new broadcaster, this client reports status as host and announces its model with
		// event 1.
		Assert.True(Host.RunUntil(() => Status == "Connected as Host" && PhotonHost.sentEvents.Contains((1, 201)), 20));
		// A request from the former host now raises the drive alert here, and no event 3 may go
		// out until it is answered.
		PhotonHost.RaiseEventAs(host, 2, host.ID);
		Assert.True(Host.RunUntil(() => GameObject.Find("RequestToDrive(Clone)") != null, 10));
		Assert.DoesNotContain(PhotonHost.sentEvents, e => e.code == 3);
		Assert.Empty(scene.Errors);
	}

	/// <summary>The broadcaster is asked to hand over: accepting sends event 3 and turns it into a spectator; declining keeps it broadcasting.</summary>
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void BroadcasterAnswersRequestToDrive(bool accept)
	{
		BroadcastAsPro();
		var viewer = PhotonHost.AddRemotePlayer("viewer@example.com");
		Host.RunFrames(2);
		PhotonHost.RaiseEventAs(viewer, 2, viewer.ID);
		Assert.True(Host.RunUntil(() => GameObject.Find("RequestToDrive(Clone)") != null, 10));
		var alert = GameObject.Find("RequestToDrive(Clone)").GetComponent<Alert>();
		// The alert text is built from the requesting player's name.
		Assert.Equal("viewer@example.com wants to broadcast.", alert.message.text);

		if (accept) alert.accept(); else alert.decline();
		Host.RunFrames(3);
		Assert.Null(GameObject.Find("RequestToDrive(Clone)"));
		// Event 3 with the viewer's ID is sent only when the request is accepted.
		Assert.Equal(accept, PhotonHost.sentEvents.Contains((3, viewer.ID)));
		var manager = SpectatorManager.getSpectatorManager();
		Assert.Equal(accept ? SpectatorManager.SpectatorMode.Spectate : SpectatorManager.SpectatorMode.Broadcast, manager.mode);
		if (!accept) return;
		Assert.Equal("Connected to room", Status);
		// After accepting, there is no camera until the new broadcaster's avatar exists; the
		// waiting overlay covers that gap.
		Assert.Null(Camera.main);
		Assert.True(GameObject.Find("WaitingOnBroadcaster(Clone)").activeSelf);
		PhotonHost.InstantiateAs(viewer, "Photon", new Vector3(3, 1.6f, 1), Quaternion.identity);
		Assert.True(Host.RunUntil(() => Camera.main != null, 10));
		Assert.Equal(viewer, manager.getCurrentBroadcaster());
		Host.RunFrame();
		// The ?. together with ?? false counts a destroyed overlay the same as a hidden one.
		Assert.False(GameObject.Find("WaitingOnBroadcaster(Clone)")?.activeSelf ?? false);
	}

	/// <summary>Another host takes the master client and sends its model (event 1): the broadcaster turns spectator, joined once, so Off leaves the room.</summary>
	[Fact]
	public void BroadcasterTurnsSpectatorWhenAnotherHostTakesOver()
	{
		BroadcastAsPro();
		lobby.closeMenu();
		Host.RunFrames(5);
		var other = PhotonHost.AddRemotePlayer("other@example.com");
		// The other player becomes master client and announces model 201 with event 1, which turns
		// this broadcaster into a spectator of that player.
		PhotonHost.SetMasterClient(other);
		PhotonHost.InstantiateAs(other, "Photon", new Vector3(1, 1.7f, 1), Quaternion.identity);
		PhotonHost.RaiseEventAs(other, 1, 201);
		Assert.True(Host.RunUntil(() => SpectatorManager.getSpectatorManager().getCurrentBroadcaster() == other, 60));
		Assert.Equal(SpectatorManager.SpectatorMode.Spectate, SpectatorManager.getSpectatorManager().mode);
		OpenLobby();
		Assert.True(Host.RunUntil(() => Status == "Connected to room", 60));
		// Off must take this client out of the room, which the final assertion checks through
		// roomPlayers.
		Choose("Off");
		Host.RunFrames(60);
		Assert.True(player.activeSelf);
		Assert.DoesNotContain(PhotonNetwork.player, PhotonHost.roomPlayers);
		Assert.Empty(scene.Errors);
	}

	/// <summary>The TV listens on the local network, hears a broadcaster's discovery and connects to it as a client.</summary>
	[Fact]
	public void TvDiscoversBroadcasterAndConnects()
	{
		var log = new System.Collections.Generic.List<string>();
		// Log messages are captured into the list; the field is reset to null at the end so later
		// tests do not write into it.
		Host.log = log.Add;
		var tv = new GameObject("NetworkManager");
		tv.AddComponent<LocalNetworkManager>();
		tv.AddComponent<LocalNetworkDiscover>();
		new GameObject("Messager").AddComponent<LocalNetworkMessager>();
		new GameObject("Sync").AddComponent<CameraSync>();
		Host.RunFrames(2);
		// List.Contains compares whole entries, so the asserted string must match one logged
		// message exactly.
		Assert.Contains("676", log);

		var broadcaster = new GameObject("Broadcaster");
		// The fully qualified name picks Unity's networking manager for the broadcaster, distinct
		// from the app's global NetworkManager.
		var server = broadcaster.AddComponent<UnityEngine.Networking.NetworkManager>();
		server.networkAddress = "192.168.1.20";
		var discovery = broadcaster.AddComponent<NetworkDiscovery>();
		discovery.Initialize();
		// Discovery starts advertising before the server is started, so the TV hears a game that
		// is not yet up.
		discovery.StartAsServer();
		Host.RunFrames(3);
		// The broadcast is heard before the broadcaster's game is up: the client fails and listens again.
		Assert.Equal("::ffff:127.0.0.1", UnityEngine.Networking.NetworkManager.singleton.networkAddress);
		Assert.DoesNotContain("Hello I Connected", log);

		// Once the server starts, the client that went back to listening must connect within 200
		// frames.
		server.StartServer();
		Assert.True(Host.RunUntil(() => log.Contains("Hello I Connected"), 200));
		Host.log = null;
	}
}
