/*
 * Drives a model scene through a frame-stepping Host: a test signs in, fetches a model's data
 * through a coroutine, puts it into the static fields the entry component reads, builds a
 * ModelScene and then advances frames before checking player position, PlayerPrefs, UI texts, the
 * Store's server-side record and sent network events. Much of the state is static and shared
 * between tests (CloudTrackandMove.modelData, SpeedMenu.navigationSpeed, MainMenuManager flags,
 * PlayerPrefs), so each test sets what it reads before entering. Order matters throughout:
 * OpenModel before Enter, and frames must run after a panel opens before its children are looked
 * up or asserted.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.VR;
using Assets.Scripts.UI;
using Xunit;

/// <summary>Jobs D1–D3, D6–D12, G1 and G2: inside a model.</summary>
public class ModelTests : AppTest
{
	/// <summary>Fetches the model's data as the loading screen does before it opens the model scene.</summary>
	static void OpenModel(int id)
	{
		// Starts as null so that the RunUntil condition below only holds once getModel's callback
		// has delivered the model.
		ProModelData data = null;
		// A throwaway GameObject is needed only to host the coroutine, since StartCoroutine is an
		// instance method of MonoBehaviour.
		var loader = new GameObject("Loader").AddComponent<MonoBehaviour>();
		loader.StartCoroutine(new SyraRia().getModel(id, d => data = d));
		// Host.RunUntil is bounded by 300; if the callback never sets data, the returned false
		// fails the test here rather than with a null reference later.
		Assert.True(Host.RunUntil(() => data != null, 300));
		// These three statics must be set before Enter adds CloudTrackandMove, because the entry
		// reads the model's settings from them.
		CloudTrackandMove.modelData = data;
		CloudTrackandMove.SkySphere = data.sky_sphere;
		NetworkManager.currentFileID = id;
	}

	/// <summary>The model scene's CloudTrackandMove, which applies the model's data on entry.</summary>
	static void Enter(ModelScene scene) => scene.Player.AddComponent<CloudTrackandMove>().Player = scene.Player;

	/// <summary>
	/// Joins every recorded error with newlines so that a failure lists all of them, not just the
	/// count.
	/// </summary>
	static void NoErrors(ModelScene scene) => Assert.True(scene.Errors.Count == 0, string.Join("\n", scene.Errors));

	/// <summary>Runs a step on a device whose locale writes a decimal comma.</summary>
	static void InCommaLocale(Action step)
	{
		// Saves the culture so that the finally block can restore it even when the step throws,
		// keeping later tests on the original locale.
		var culture = CultureInfo.CurrentCulture;
		// de-DE writes a decimal comma and uses the dot as a group separator, so a
		// culture-sensitive parse of "1.5" gives 15 instead of 1.5.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try { step(); }
		finally { CultureInfo.CurrentCulture = culture; }
	}

	/// <summary>
	/// Compares by distance with a 0.01 tolerance, which absorbs small float drift from physics and
	/// frame stepping.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", was " + actual);
	/// <summary>
	/// transform.Find returns null for a path it can't resolve, so a wrong path fails at this
	/// lookup with a null reference.
	/// </summary>
	static T Find<T>(Component root, string path) => root.transform.Find(path).GetComponent<T>();
	/// <summary>
	/// Reads the label of a UI Text found by a path relative to root, e.g.
	/// "MenuBar/HeightSelect/Text".
	/// </summary>
	static string Shown(Component root, string path) => Find<Text>(root, path).text;

	/// <summary>Opens a settings panel and switches on its toggle, as a tap does.</summary>
	static void Pick(MainMenuManager menu, string panel, string toggle)
	{
		// Shows the panel first; the toggle path is then relative to the menu root, e.g.
		// "HeightPanel/Toggles/1".
		menu.showPanel(panel);
		Find<Toggle>(menu, panel + "/Toggles/" + toggle).isOn = true;
	}

	/// <summary>
	/// Screen centre in pixels with z 0, used as the mouse position for taps and for aiming the
	/// laser and the measure picks.
	/// </summary>
	static Vector3 ScreenCentre => new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

	/// <summary>
	/// Runs once with a colour sky and once with "None", where the model brings its own dome.
	/// </summary>
	[Theory]
	[InlineData("Blue")]
	[InlineData("None")]
	public void EntryAppliesTheModelsSettings(string sky)
	{
		SignIn("pro@example.com");
		// Changes the Store's record for model 201 before OpenModel, so the fetched data carries
		// this sky.
		Store.CadById(201).sky_sphere = sky;
		// For "None" the list of spheres is cleared as well, leaving only the dome created below.
		if (sky == "None") Store.CadById(201).sky_spheres = null;
		OpenModel(201);
		var scene = new ModelScene();
		// A model whose own scene brings its sky sphere.
		var dome = sky == "None" ? GameObject.CreatePrimitive(PrimitiveType.Sphere) : null;
		// Named so that the entry treats it as the model's own sky sphere; the last assertion
		// expects it scaled to 1000.
		if (dome != null) dome.name = "SkySphere__";
		var loaded = new List<string>();
		// Collects every loaded scene name, so that the additive cloud scene can be checked after
		// entry.
		Host.sceneLoadedHook = loaded.Add;
		new GameObject("UpdateScene").AddComponent<UpdateScene>();
		Enter(scene);
		Host.RunFrames(10);

		NoErrors(scene);
		Assert.Contains("CloudSceneAdditive", loaded);
		// (1.5, 1.6, -2) is model 201's stored spawn point, which the entry moves the player to.
		Near(new Vector3(1.5f, 1.6f, -2), scene.Player.transform.position);
		// The camera yaw is taken from the model data; compared to 2 decimal places.
		Assert.Equal(90, scene.Camera.transform.localEulerAngles.y, 2);
		Assert.Equal("walk", PlayerPrefs.GetString("moveMode"));
		// The float array holds the model's speed 2, light 1.2 and height 1.6, as saved to
		// PlayerPrefs by the entry.
		Assert.Equal(new[] { 2, 1.2f, 1.6f }, new[] { PlayerPrefs.GetFloat("speed"), PlayerPrefs.GetFloat("light"), PlayerPrefs.GetFloat("height") });
		Assert.True(GameObject.Find("modelFloor").GetComponent<MeshRenderer>().enabled);
		var cam = scene.Camera.GetComponent<Camera>();
		// A colour sky clears the camera to that solid colour; with "None" the dome is scaled to
		// 1000 on each axis instead.
		if (sky == "Blue")
			Assert.Equal((CameraClearFlags.SolidColor, Color.blue), (cam.clearFlags, cam.backgroundColor));
		else
			Assert.Equal(new Vector3(1000, 1000, 1000), dome.transform.localScale);
	}

	/// <summary>On a device whose locale writes a decimal comma, the spawn point saved with a dot is read as saved.</summary>
	[Fact]
	public void EntryReadsTheSpawnPointWhateverTheDeviceLocale()
	{
		// Everything, including sign-in and the fetch, runs under de-DE so that any
		// culture-sensitive parse of the saved "1.5" would put the player at 15 and fail the Near
		// check.
		InCommaLocale(() =>
		{
			SignIn("pro@example.com");
			OpenModel(201);
			var scene = new ModelScene();
			Enter(scene);
			// Two frames are enough for the entry to place the player.
			Host.RunFrames(2);
			NoErrors(scene);
			Near(new Vector3(1.5f, 1.6f, -2), scene.Player.transform.position);
		});
	}

	/// <summary>A scene entered before any model data is set keeps its own light.</summary>
	[Fact]
	public void EntryWithoutModelDataKeepsTheSceneLight()
	{
		// Clears what earlier tests left in the statics, so the entry runs with no model data at
		// all.
		CloudTrackandMove.modelData = null;
		CloudTrackandMove.SkySphere = null;
		var scene = new ModelScene();
		// Records the sun's rotation before entry so that the check below can show it was left
		// unchanged.
		var sun = scene.Sun.transform.eulerAngles;
		Enter(scene);
		Host.RunFrames(2);
		NoErrors(scene);
		Near(sun, scene.Sun.transform.eulerAngles);
	}

	/// <summary>
	/// Walk and fly differ only in the final eye height: walk ends at 2.2, fly keeps the set height
	/// of 1.7.
	/// </summary>
	[Theory]
	[InlineData("walk", 2.2f)]
	[InlineData("fly", 1.7f)]
	public void WalkFollowsTheFloorAndFlyDoesNot(string mode, float eyeHeight)
	{
		var scene = new ModelScene();
		// Move mode, speed and height are set through the statics before any frame runs, so the
		// scene starts with them.
		MoveMenu.updatePlayerPrefMoveMode(mode);
		SpeedMenu.navigationSpeed = 2;
		HeightMenu.height = 1.7f;
		Host.RunFrames(5);
		ModelScene.Press("smallvcadIcon");
		// At speed 2 held for 2, the player travels about 4 units forward; the range 3.6 to 4.1
		// leaves slack for the start of movement.
		ModelScene.Hold("stepForwardIcon", 2);

		var at = scene.Player.transform.position;
		Assert.InRange(at.z, 3.6f, 4.1f);
		// Compared to 1 decimal place.
		Assert.Equal(eyeHeight, at.y, 1);
	}

	[Fact]
	public void SettingsMenusSaveTheChoicesAndShowThemAgain()
	{
		// VR mode makes the settings canvas open as SettingsCanvas rather than the 2D variant seen
		// later.
		var scene = new ModelScene(vrMode: true);
		Host.RunFrames(5);
		var settingsButton = new GameObject("SettingsButton").AddComponent<ButtonHighlight>();
		settingsButton.showSettings();
		Host.RunFrames(2);
		// Unity names an instantiated prefab with a "(Clone)" suffix, which is how the opened menu
		// is found.
		var menu = GameObject.Find("SettingsCanvas(Clone)").GetComponent<MainMenuManager>();
		// Each choice is a toggle tap followed by the panel's setter, which returns to
		// MainMenuPanel.
		Pick(menu, "MovePanel", "2");
		menu.GetComponent<MoveMenu>().setModeSetting("MainMenuPanel");
		Pick(menu, "SpeedPanel", "2");
		menu.GetComponent<SpeedMenu>().setSpeedSetting("MainMenuPanel");
		// Railing height: 4' 8" is 56 inches.
		Pick(menu, "HeightPanel", "1");
		// The railing choice saves 56 * 0.0254 = 1.4224 m, checked to 2 decimal places below.
		menu.GetComponent<HeightMenu>().setHeightSetting("MainMenuPanel");
		Assert.Equal("4' 8\" (Railing Height)", Shown(menu, "MenuBar/HeightSelect/Text"));
		Assert.Equal(56 * 0.0254f, PlayerPrefs.GetFloat("height"), 2);
		// Toggle 3 takes the current eye height instead: 1.7 m / 0.3048 = 5.577 ft, shown as
		// "5.6".
		Pick(menu, "HeightPanel", "3");
		menu.GetComponent<HeightMenu>().setHeightSetting("MainMenuPanel");
		Pick(menu, "LightPanel", "3");
		menu.GetComponent<LightMenu>().setLightSetting("MainMenuPanel");
		Assert.Equal("Current Height: 5.6 ft", Shown(menu, "MenuBar/HeightSelect/Text"));
		// Light toggle 3 sets the sun's intensity to 2 straight away, before the menu closes.
		Assert.Equal(2, scene.Sun.GetComponent<Light>().intensity);
		Assert.True(menu.transform.Find("MainMenuPanel").gameObject.activeSelf);
		menu.hide();
		Host.RunFrames(2);

		// The last height choice (1.7) wins over the railing one, and speed toggle 2 saved 7.
		Assert.Equal(("walk", 7f, 1.7f, 2f), (PlayerPrefs.GetString("moveMode"), PlayerPrefs.GetFloat("speed"), PlayerPrefs.GetFloat("height"), PlayerPrefs.GetFloat("light")));
		// Reopening builds a new menu whose labels come from the saved values, so the text now
		// shows a named height rather than "Current Height".
		settingsButton.showSettings();
		Host.RunFrames(2);
		menu = GameObject.Find("SettingsCanvas(Clone)").GetComponent<MainMenuManager>();
		Assert.Equal(new[] { "Walk - With Wall Collisions", "Fast", "7", "5' 8\" (Average Adult)", "Bright" },
			new[] { "ModeSelect/Text", "SpeedSelect/Text", "Speed", "HeightSelect/Text", "LightSelect/Text" }.Select(p => Shown(menu, "MenuBar/" + p)));
		NoErrors(scene);
	}

	/// <summary>
	/// The shown feet come from the saved height: 1.7 / 0.3048 = 5.58 gives "5.6", 3 gives 9.84 and
	/// "9.8", and 0.2 is raised to 0.5, giving 1.64 and "1.6".
	/// </summary>
	[Theory]
	[InlineData(1.7f, "5.6")]
	[InlineData(3f, "9.8")]
	[InlineData(0.2f, "1.6")]
	public void CurrentHeightIsShownInFeet(float eyeHeight, string feet)
	{
		var scene = new ModelScene(vrMode: true);
		// Fly mode keeps the player at the height set below instead of following the floor.
		MoveMenu.updatePlayerPrefMoveMode("fly");
		scene.Player.transform.position = new Vector3(0, eyeHeight, 0);
		Host.RunFrames(5);
		new GameObject("SettingsButton").AddComponent<ButtonHighlight>().showSettings();
		Host.RunFrames(2);
		var menu = GameObject.Find("SettingsCanvas(Clone)").GetComponent<MainMenuManager>();
		Pick(menu, "HeightPanel", "3");
		menu.GetComponent<HeightMenu>().setHeightSetting("MainMenuPanel");
		Assert.Equal("Current Height: " + feet + " ft", Shown(menu, "MenuBar/HeightSelect/Text"));
		// Checks that the saved height is never below 0.5, as the 0.2 case shows.
		Assert.Equal(Math.Max(eyeHeight, 0.5f), PlayerPrefs.GetFloat("height"), 3);
	}

	[Fact]
	public void ModelSettingsAndSpawnAreSavedToTheServer()
	{
		SignIn("pro@example.com");
		OpenModel(201);
		var scene = new ModelScene();
		Enter(scene);
		Host.RunFrames(5);
		// Moves the player away from the stored spawn, so a saved spawn can be told apart from the
		// original.
		scene.Player.transform.position = new Vector3(2, 1.6f, 1);
		ModelScene.Press("smallvcadIcon");
		ModelScene.Press("SettingsIconTexture");
		Host.RunFrames(3);
		var setup = UnityEngine.Object.FindObjectOfType<ModelAdvancedSetup>();
		var speed = Find<Slider>(setup, "MainMenuPanel/NavPanel/SpeedSlider");
		// The slider and toggle 2 start from the model's stored speed 2 and move mode.
		Assert.Equal(2, speed.value);
		Assert.True(Find<Toggle>(setup, "MainMenuPanel/NavPanel/MoveModeToggles/2").isOn);
		// The typed value goes through the input handler; the Store later holds it as 5.
		Find<InputField>(setup, "MainMenuPanel/NavPanel/SpeedInput").text = "5.004";
		setup.GetComponent<NavPanelSetup>().OnSpeedSliderInputChange();
		// Toggle 0 selects fly, which is what the Store holds after the save below.
		Find<Toggle>(setup, "MainMenuPanel/NavPanel/MoveModeToggles/0").isOn = true;
		var cad = Store.CadById(201);
		setup.onSetSpawn();
		// The Store keeps position components as strings, so the wait ends once x reads "2".
		Assert.True(Host.RunUntil(() => cad.position.x == "2", 300));
		// Settings are saved only after the spawn save has reached the Store, so the two requests
		// don't overlap.
		setup.onSetSettings();
		Assert.True(Host.RunUntil(() => cad.speed == 5, 300));
		Assert.Equal(("fly", "2", "1.6", "1"), (cad.moveMode, cad.position.x, cad.position.y, cad.position.z));
		// Go to spawn, from the help panel and from the settings panel: the player stands there.
		var spawn = new Vector3(1.5f, 1.6f, -2);
		// The help panel's reset moves the player at once, which is why the exact comparison needs
		// no frames first.
		setup.GetComponent<ModelSetupHelpMenus>().onResetSpawn();
		Assert.Equal(spawn, scene.Player.transform.position);
		scene.Player.transform.position = new Vector3(2, 1.6f, 1);
		// The settings panel's reset goes through MainMenuManager.holdCameraPosition and closes
		// the setup panel; the player arrives after the frames run.
		setup.onResetSpawn();
		Host.RunFrames(2);
		Assert.Equal(spawn, MainMenuManager.holdCameraPosition);
		Near(spawn, scene.Player.transform.position);
		Assert.Null(GameObject.Find("ModelAdvancedSetup(Clone)"));
		// Settings opened again and cancelled, under the model's own sky sphere.
		ModelScene.Press("smallvcadIcon");
		ModelScene.Press("SettingsIconTexture");
		Host.RunFrames(3);
		UnityEngine.Object.FindObjectOfType<ModelAdvancedSetup>().cancelSettings();
		Host.RunFrames(2);
		// After a cancel the model's sphere keeps its 90 degree yaw.
		Assert.Equal(90, GameObject.Find("modelSphere").transform.localEulerAngles.y, 2);
		Assert.Null(GameObject.Find("ModelAdvancedSetup(Clone)"));
		NoErrors(scene);
	}

	[Fact]
	public void SettingsSavedToTheServerReadBackOnTheNextVisit()
	{
		SignIn("pro@example.com");
		OpenModel(201);
		new ModelScene();
		Host.RunFrames(3);
		ModelScene.Press("smallvcadIcon");
		ModelScene.Press("SettingsIconTexture");
		Host.RunFrames(2);
		// Values are set straight on the statics, then saved from the help panel; the Check mark
		// shows when the save has finished.
		MoveMenu.updatePlayerPrefMoveMode("ghost");
		SpeedMenu.navigationSpeed = 7;
		LightMenu.lightSetting = 1.4f;
		HeightMenu.updatePlayerPrefHeight(1.27f);
		var setupHelp = UnityEngine.Object.FindObjectOfType<ModelSetupHelpMenus>();
		setupHelp.onSetSettings();
		Assert.True(Host.RunUntil(() => setupHelp.transform.Find("MainMenuPanel/SetSettingsButton/Check").gameObject.activeSelf, 300));

		// Deletes the local copies so that after re-entry the values can only have come back from
		// the Store.
		foreach (var key in new[] { "moveMode", "speed", "light", "height" }) PlayerPrefs.DeleteKey(key);
		// Leaves the model for the gallery, as a user would between visits.
		SceneManager.LoadScene("Scenes/Gallery");
		Host.RunFrame();
		OpenModel(201);
		var scene = new ModelScene();
		Enter(scene);
		Host.RunFrames(3);
		Assert.Equal(("ghost", 7f, 1.4f, 1.27f), (PlayerPrefs.GetString("moveMode"), PlayerPrefs.GetFloat("speed"), PlayerPrefs.GetFloat("light"), PlayerPrefs.GetFloat("height")));
		// Only x and z are checked against the spawn (1.5, -2).
		Assert.Equal((1.5f, -2f), (scene.Player.transform.position.x, scene.Player.transform.position.z));
		NoErrors(scene);
	}

	[Fact]
	public void SpawnIsSavedAndReadWithAPointUnderACommaLocale()
	{
		// The spawn must reach the Store as "2.5", with a point, even though de-DE writes 2,5.
		InCommaLocale(() =>
		{
			SignIn("pro@example.com");
			OpenModel(201);
			var scene = new ModelScene();
			Host.RunFrames(3);
			scene.Player.transform.position = new Vector3(2.5f, 1.6f, 1);
			ModelScene.Press("smallvcadIcon");
			ModelScene.Press("SettingsIconTexture");
			Host.RunFrames(3);
			var setup = UnityEngine.Object.FindObjectOfType<ModelAdvancedSetup>();
			var setupHelp = setup.GetComponent<ModelSetupHelpMenus>();
			var cad = Store.CadById(201);
			setup.onSetSpawn();
			// Waits until x moves off the model's original "1.5".
			Assert.True(Host.RunUntil(() => cad.position.x != "1.5", 300));
			Assert.Equal(("2.5", "1.6", "1"), (cad.position.x, cad.position.y, cad.position.z));
			// Go to the spawn that the model came with (1.5, 1.6, -2), and save it from the help panel.
			var spawn = new Vector3(1.5f, 1.6f, -2);
			// Resets to the stored spawn, which is still the model's (1.5, 1.6, -2) on the player
			// side.
			setupHelp.onResetSpawn();
			Assert.Equal(spawn, scene.Player.transform.position);
			// Saving from the help panel is confirmed by its Check mark, after which the Store
			// holds the original spawn again in point notation.
			setupHelp.onSetSpawn();
			Assert.True(Host.RunUntil(() => setupHelp.transform.Find("MainMenuPanel/SetSpawnButton/Check").gameObject.activeSelf, 300));
			Assert.Equal(("1.5", "1.6", "-2"), (cad.position.x, cad.position.y, cad.position.z));
			scene.Player.transform.position = new Vector3(2, 1.6f, 1);
			// The settings panel's reset must read the saved strings back under the comma locale
			// and land on the same point.
			setup.onResetSpawn();
			Host.RunFrames(2);
			Near(spawn, scene.Player.transform.position);
		});
	}

	[Fact]
	public void ModelPanelStopsTypedAnglesAtTheMaximumAndCancelWithoutTheNamedLightResetsEveryLight()
	{
		SignIn("pro@example.com");
		OpenModel(201);
		var scene = new ModelScene();
		Enter(scene);
		Host.RunFrames(3);
		// From here on no light is named "Directional light" (the entry, which needs one, has run).
		scene.Sun.name = "Sun";
		ModelScene.Press("smallvcadIcon");
		ModelScene.Press("SettingsIconTexture");
		Host.RunFrames(3);
		var setup = UnityEngine.Object.FindObjectOfType<ModelAdvancedSetup>();
		var panel = setup.GetComponent<ModelPanelSetup>();
		// Typed angles past the slider's range are clamped: 200 stops at 180 and 400 at 360.
		Find<InputField>(setup, "MainMenuPanel/ModelPanel/SunInput").text = "200";
		panel.onSunSliderInputChange();
		Find<InputField>(setup, "MainMenuPanel/ModelPanel/HouseInput").text = "400";
		panel.onHouseSliderInputChange();
		Assert.Equal((180f, 360f), (Find<Slider>(setup, "MainMenuPanel/ModelPanel/SunSlider").value, Find<Slider>(setup, "MainMenuPanel/ModelPanel/HouseSlider").value));
		// Brightness applies to the sun's light as soon as the slider changes.
		Find<Slider>(setup, "MainMenuPanel/ModelPanel/BrightSlider").value = 0.4f;
		panel.onBrightSliderChange();
		Assert.Equal(0.4f, scene.Sun.GetComponent<Light>().intensity);

		setup.cancelSettings();
		Host.RunFrames(2);
		// Cancel puts every light, the sun and the camera's own, back to the model's light setting
		// of 1.2.
		Assert.Equal((1.2f, 1.2f), (scene.Sun.GetComponent<Light>().intensity, scene.Camera.GetComponent<Light>().intensity));
		Assert.Null(GameObject.Find("ModelAdvancedSetup(Clone)"));
		NoErrors(scene);
	}

	/// <summary>
	/// All cases measure the same two points; only the unit toggle changes the shown distance.
	/// </summary>
	[Theory]
	[InlineData("0", "7.21")]
	[InlineData("1", "721.11")]
	[InlineData("2", "23.66")]
	[InlineData("3", "283.9")]
	public void MeasureShowsTwoPickedPointsAndTheirDistanceInTheChosenUnit(string unit, string distance)
	{
		var scene = new ModelScene();
		// Fly mode keeps the eye at 1.7, which is the y of both picked points.
		MoveMenu.updatePlayerPrefMoveMode("fly");
		Host.RunFrames(5);
		ModelScene.Press("smallvcadIcon");
		ModelScene.Press("MeasureIcon");
		Host.RunFrames(2);
		var tool = UnityEngine.Object.FindObjectOfType<MeasureTool>();
		// Yaw 0 looks along +z and picks the wall at z 6; yaw 90 looks along +x and picks at x 4.
		foreach (var (button, yaw) in new (Action, float)[] { (tool.PT0ToggleButton, 0), (tool.PT1ToggleButton, 90) })
		{
			scene.Player.transform.rotation = Quaternion.Euler(0, yaw, 0);
			// Each pick arms a point, waits 15 frames, then taps the screen centre with a press
			// and a release.
			button();
			Host.RunFrames(15);
			Host.SetMouse(ScreenCentre, true);
			Host.RunFrame();
			Host.SetMouse(ScreenCentre, false);
			Host.RunFrame();
		}
		// dR is the straight distance, sqrt(4^2 + 0^2 + 6^2) = sqrt(52) = 7.21, and dX, dY and dZ
		// are the absolute differences per axis.
		Assert.Equal(new[] { "0", "1.7", "6", "4", "1.7", "0", "7.21", "4", "0", "6" },
			new[] { "pt0X", "pt0Y", "pt0Z", "pt1X", "pt1Y", "pt1Z", "dR", "dX", "dY", "dZ" }.Select(t => Shown(tool, t)));
		// The second position of the first line is the second picked point.
		Near(new Vector3(4, 1.7f, 0), Find<LineRenderer>(tool, "Lines/0").GetPosition(1));

		// From 7.2111: toggle 1 gives 7.2111 * 100 = 721.11, toggle 2 gives 7.2111 / 0.3048 =
		// 23.66 and toggle 3 gives 7.2111 / 0.0254 = 283.9.
		Find<Toggle>(tool, "ScaleToggles/" + unit).isOn = true;
		tool.onChangeScale();
		Assert.Equal(distance, Shown(tool, "dR"));
		NoErrors(scene);
	}

	[Fact]
	public void LaserDrawsLineAndBoxAndSendsThemToSpectators()
	{
		SignIn("pro@example.com");
		OpenModel(201);
		var scene = new ModelScene();
		MoveMenu.updatePlayerPrefMoveMode("fly");
		// Screenshare mode 1 together with the broadcasting SpectatorManager makes the laser send
		// its hits over the network.
		ScreenshareLobbyScript.screenshareMode = 1;
		var laser = new GameObject("Laser");
		laser.transform.SetParent(scene.Player.transform, false);
		var line = laser.AddComponent<LineRenderer>();
		// Starts disabled so that the assertion after the icon press shows the press enabled it.
		line.enabled = false;
		var box = new GameObject("Highlight");
		var boxLine = box.AddComponent<LineRenderer>();
		box.AddComponent<MeshRenderer>();
		box.AddComponent<HighlightBoundsTracking>();
		var boxView = box.AddComponent<PhotonView>();
		laser.AddComponent<LaserPointer>().highlightBox = box;
		laser.AddComponent<LaserTracking>().line = line;
		var view = laser.AddComponent<PhotonView>();
		new GameObject("Spectating").AddComponent<SpectatorManager>().mode = SpectatorManager.SpectatorMode.Broadcast;
		// Waits at most 120 for the local player to become master client before a remote viewer is
		// added.
		Assert.True(Host.RunUntil(() => PhotonNetwork.isMasterClient, 120));
		PhotonHost.AddRemotePlayer("viewer");
		ModelScene.Press("smallvcadIcon");
		ModelScene.Press("laserPointerIcon");
		Assert.True(line.enabled);

		Host.SetMouse(ScreenCentre, true);
		Host.RunFrames(10);
		// The player sits at the origin facing +z, so the laser from the screen centre hits the
		// wall at z 6.
		var wall = new Vector3(0, 1.7f, 6);
		Near(wall, line.GetPosition(1));
		Assert.Equal(Color.red, line.startColor);
		Assert.True(boxLine.enabled);
		Assert.Equal(6.262f, boxLine.GetPosition(2).z, 3);
		// Event code 4 carries the hit point serialised as JSON.
		Assert.Contains(((byte)4, (object)JsonConvert.SerializeObject(wall)), PhotonHost.sentEvents);
		// The laser's own PhotonView writes the hit point as its second streamed value.
		Near(wall, (Vector3)PhotonHost.written[view][1]);
		// Spectators get the box around the wall: x -9.9..10.1, y 0..3.03, z 5.94..6.262.
		Near(new Vector3(20, 3.03f, 0.322f), (Vector3)PhotonHost.written[boxView][0]);
		// The streamed box is size then centre: 10.1 - (-9.9) = 20, 3.03 - 0 = 3.03, 6.262 - 5.94
		// = 0.322, and the centre is the midpoints (0.1, 1.515, 6.101).
		Near(new Vector3(0.1f, 1.515f, 6.101f), (Vector3)PhotonHost.written[boxView][1]);
		// A panel of the same name in front of the wall gets its own box.
		ModelScene.Box("WallNorth", new Vector3(0, 1.5f, 4), new Vector3(2, 2, 0.2f));
		Host.RunFrames(10);
		Assert.Equal(4.141f, boxLine.GetPosition(2).z, 3);
		// A pane with a collider but no renderer gets the laser, sent on, and no box.
		var glass = new GameObject("Glass");
		glass.transform.position = new Vector3(0, 1.7f, 3);
		// A default BoxCollider is 1 unit on each side, so the laser stops on its near face at z
		// 2.5.
		glass.AddComponent<BoxCollider>();
		Host.RunFrames(2);
		Near(new Vector3(0, 1.7f, 2.5f), line.GetPosition(1));
		Assert.False(boxLine.enabled);
		Assert.Contains(((byte)4, (object)JsonConvert.SerializeObject(line.GetPosition(1))), PhotonHost.sentEvents);
		// After release and 90 frames both line and box are off, and the last event sent has code
		// 6.
		Host.SetMouse(ScreenCentre, false);
		Host.RunFrames(90);
		Assert.False(line.enabled || boxLine.enabled);
		Assert.Equal(6, PhotonHost.sentEvents.Last().code);
		NoErrors(scene);
	}

	[Fact]
	public void ButtonsSwitchToVRAndBackAndAGazeClicks()
	{
		var scene = new ModelScene();
		var bar = new GameObject("VRButtons");
		var pivot = new GameObject("CanvasPivot");
		pivot.transform.SetParent(bar.transform, false);
		pivot.AddComponent<Canvas>();
		// Each button is a child of the pivot carrying a Button, keyed by the field name it is
		// wired to.
		var buttons = new[] { "ReturnButton", "SettingsButton", "MoreButton", "CloseButton", "ExitVRButton" }.ToDictionary(n => n, n =>
		{
			var b = new GameObject(n);
			b.transform.SetParent(pivot.transform, false);
			b.AddComponent<Button>();
			return b;
		});
		var tracker = bar.AddComponent<PivotRotationTracker>();
		tracker.CanvasPivot = pivot;
		// Host.Wire assigns each button to the tracker field of the same name.
		foreach (var b in buttons) Host.Wire(tracker, b.Key, b.Value);
		buttons["MoreButton"].GetComponent<Button>().onClick.AddListener(tracker.morePressed);
		buttons["ExitVRButton"].GetComponent<Button>().onClick.AddListener(tracker.sendToNonVR);
		Host.RunFrames(10);
		// The scene starts outside VR with only the non-VR event system active.
		Assert.Equal((false, true, false), (ActiveScreenManager.enableVR, scene.NonVREventSystem.activeSelf, scene.VREventSystem.activeSelf));

		ModelScene.Press("smallvcadIcon");
		ModelScene.Press("ToVRIconTexture");
		// The event systems switch at once on the press; VR itself loads over the following
		// frames.
		Assert.Equal((false, true), (scene.NonVREventSystem.activeSelf, scene.VREventSystem.activeSelf));
		Host.RunFrames(10);
		Assert.Equal((true, "True", false, true), (ActiveScreenManager.enableVR, PlayerPrefs.GetString("VRMode"), scene.NonVREventSystem.activeSelf, scene.VREventSystem.activeSelf));
		// Entering VR loads Cardboard, enables VR and turns the screen to landscape.
		Assert.Equal(("Cardboard", true, ScreenOrientation.Landscape), (VRSettings.loadedDeviceName, VRSettings.enabled, Screen.orientation));
		Assert.True(pivot.GetComponent<Canvas>().enabled);

		// Gazing at More fills the timer, then clicks it.
		var gaze = new GameObject("GazeTimer");
		gaze.transform.SetParent(buttons["MoreButton"].transform, false);
		var timer = gaze.AddComponent<GazeTimer>();
		Host.Wire(timer, "outerCircle", gaze.AddComponent<Image>());
		Host.Wire(timer, "innerCircle", new GameObject("Inner").AddComponent<Image>());
		// 170 frames of gaze fill the timer and click More, which hides itself and shows Close and
		// Exit VR.
		Host.RunFrames(170);
		Assert.Equal((false, true, true), (buttons["MoreButton"].activeSelf, buttons["CloseButton"].activeSelf, buttons["ExitVRButton"].activeSelf));
		new GameObject("Gaze").AddComponent<GazeManager>().GazeToggleForButtons(true);
		Assert.True(CameraMove.openedMenu);

		var exit = new GameObject("Timer");
		exit.transform.SetParent(buttons["ExitVRButton"].transform, false);
		Host.Wire(exit.AddComponent<GazeTimer>(), "outerCircle", exit.AddComponent<Image>());
		Host.Wire(exit.GetComponent<GazeTimer>(), "innerCircle", new GameObject("Inner").AddComponent<Image>());
		// 180 frames on Exit VR take the scene back out of VR and store "False" in VRMode.
		Host.RunFrames(180);
		Assert.Equal((false, "False", true, false), (ActiveScreenManager.enableVR, PlayerPrefs.GetString("VRMode"), scene.NonVREventSystem.activeSelf, scene.VREventSystem.activeSelf));
		Assert.Equal(("None", false), (VRSettings.loadedDeviceName, VRSettings.enabled));

		// The gallery icon goes to ProModel.homeScene, which the scene change must reach within
		// 20.
		ProModel.homeScene = "Scenes/Gallery";
		ModelScene.Press("smallvcadIcon");
		ModelScene.Press("galleryIcon");
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().path == "Scenes/Gallery", 20));
		NoErrors(scene);
	}

	[Fact]
	public void MainScreenButtonsWalkOpenSettingsAndSwitchToVR()
	{
		// No built-in screen manager, so the main-screen manager added below is the one handling
		// the buttons.
		var scene = new ModelScene(screenManager: false);
		MoveMenu.updatePlayerPrefMoveMode("fly");
		SpeedMenu.speedToggleSetting = "1";
		SpeedMenu.navigationSpeed = 2;
		new GameObject("ScreenManager").AddComponent<MainActiveScreenManager>();
		Host.RunFrames(5);
		// At speed 2 held for 1, the player travels about 2 units; the range allows a slightly
		// short start.
		ModelScene.Hold("stepForwardIcon", 1);
		Assert.InRange(scene.Player.transform.position.z, 1.8f, 2.05f);

		ModelScene.Press("SettingsIconTexture");
		var menu = GameObject.Find("SettingsCanvas2D(Clone)").GetComponent<MainMenuManager>();
		Host.RunFrames(2);
		// The 2D menu shows the toggle matching SpeedMenu.speedToggleSetting "1".
		Assert.True(Find<Toggle>(menu, "MainMenuPanel/SpeedToggles/1").isOn);
		Find<Toggle>(menu, "MainMenuPanel/SpeedToggles/2").isOn = true;
		// Speed toggle 2 sets 7 both on the static and in PlayerPrefs.
		menu.GetComponent<SettingsTogglesManager>().setSpeedSetting();
		Assert.Equal((7f, 7f), (SpeedMenu.navigationSpeed, PlayerPrefs.GetFloat("speed")));
		menu.hide();
		Host.RunFrames(2);

		ModelScene.Press("ToVRIconTexture");
		Host.RunFrames(5);
		Assert.Equal((true, "True", "cardboard"), (ActiveScreenManager.enableVR, PlayerPrefs.GetString("VRMode"), VRSettings.loadedDeviceName));
		NoErrors(scene);
	}

	[Fact]
	public void PortraitScreensLeaveVRAndFollowTheNetwork()
	{
		// Starts as if VR were on, so that the portrait managers can be seen turning it off.
		ActiveScreenManager.enableVR = true;
		UserSettingsManager.requestedWiFiType = 0;
		new GameObject("VRloader").AddComponent<VRloader>();
		new GameObject("PortraitScreenManager").AddComponent<PortraitScreenManager>();
		Host.RunFrames(10);
		Assert.Equal((false, "None", false), (ActiveScreenManager.enableVR, VRSettings.loadedDeviceName, VRSettings.enabled));
		Assert.Equal("smallvcadIcon", ProModel.BrandingLogoImage.name);

		// With carrier data reachable, after 11 * 60 frames the checks have set the wifi type to
		// 1, marked the internet off and requested a gallery refresh.
		UserSettingsManager.findWifiType = 2;
		UserSettingsManager.InternetOn = true;
		GalleryModelManager.requestGalleryRefreshOn = false;
		Application.reachabilityValue = NetworkReachability.ReachableViaCarrierDataNetwork;
		Host.RunFrames(11 * 60);
		Assert.Equal((1, false, true), (UserSettingsManager.findWifiType, UserSettingsManager.InternetOn, GalleryModelManager.requestGalleryRefreshOn));

		// The landscape message comes from a Resources prefab; its text is set after one frame.
		var message = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Menus/LandscapeMessageCanvas"));
		Host.RunFrame();
		Assert.Equal("Please turn your phone to Landscape.", Shown(message.transform, "MessageText"));
		// 5 * 60 + 5 frames later the screen is turned to LandscapeLeft.
		Host.RunFrames(5 * 60 + 5);
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
	}

	[Fact]
	public void OptionsMenuSavesTheNetworkChoiceClearsTheCacheAndOpensLinks()
	{
		var scene = new ModelScene(screenManager: false);
		// With both flags off, opening the options hides the settings button and leaves model
		// setup visible.
		showSettings.showSettingsOn = false;
		HasGalleryCheck.showModelSetupOn = false;
		var bar = new GameObject("ButtonBar");
		var settingsButton = new GameObject("SettingsButton");
		var setupButton = new GameObject("ModelSetupButton");
		Host.Wire(bar.AddComponent<showSettings>(), "SettingsButton", settingsButton);
		Host.Wire(bar.AddComponent<HasGalleryCheck>(), "ModelSetupButton", setupButton);
		new GameObject("OptionsButton").AddComponent<OptionsMenuLauncher>().showOptions();
		Host.RunFrames(2);
		Assert.Equal((false, true), (settingsButton.activeSelf, setupButton.activeSelf));

		var more = GameObject.Find("MorePanel(Clone)").GetComponent<MorePanelManager>();
		// The More panel is parented under a GameObject named Canvas and opens scrolled to the
		// top, value 1.
		Assert.Equal("Canvas", more.transform.parent.name);
		Assert.Equal(1, Find<Scrollbar>(more, "Scrollbar").value);
		// Choosing mobile stores wifiMode 1 and marks the mobile button with the RGB (37, 90, 175)
		// colour.
		more.mobileSelect();
		Assert.Equal(1, PlayerPrefs.GetInt("wifiMode"));
		Assert.Equal(new Color(37 / 255f, 90 / 255f, 175 / 255f, 1), Find<Button>(more, "OptionsScrollRect/MobileButton").colors.normalColor);

		// The cache folder is created first so that its removal can be observed.
		var cache = Path.Combine(Application.persistentDataPath, "Cache");
		Directory.CreateDirectory(cache);
		more.clearCache();
		Assert.True(more.transform.Find("ClearCacheModal").gameObject.activeSelf);
		// Rejecting the modal leaves the folder; accepting deletes it and closes the modal.
		more.rejectSelection();
		Host.RunFrames(2);
		Assert.True(Directory.Exists(cache));
		more.clearCache();
		more.acceptSelection();
		Host.RunFrames(2);
		Assert.False(Directory.Exists(cache) || more.transform.Find("ClearCacheModal").gameObject.activeSelf);

		more.contactvCAD();
		more.callvCAD();
		// Each link call adds its URL in call order.
		Assert.Equal(new[] { "http://vendor.example/contact-us/", "tel://+15555550100" }, Application.openedURLs);
		NoErrors(scene);
	}

	/// <summary>The settings menu opened from the intro, where no player controller is, closes again.</summary>
	[Fact]
	public void SettingsMenuOpenedFromTheIntroCloses()
	{
		// No player controller, as in the intro, so closing must not depend on one.
		DesignerCameraMove.pPlayer = null;
		// Tagged MainCamera so Camera.main finds it while the canvas opens.
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		var menu = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("SettingsCanvas")).GetComponent<MainMenuManager>();
		Host.RunFrame();
		menu.showSettingsFromIntro();
		menu.hide();
		Host.RunFrame();
		Assert.Null(GameObject.Find("SettingsCanvas(Clone)"));
		Assert.False(MainMenuManager.isMenuShowing);
	}

	[Fact]
	public void DoorsOpenAndCloseAroundThePlayerAndSlideBackSmoothly()
	{
		var scene = new ModelScene(screenManager: false);
		MoveMenu.updatePlayerPrefMoveMode("fly");
		// Trigger zones are 1 x 3 x 1 boxes that the player enters by being moved inside them.
		GameObject Zone(string name, Vector3 at)
		{
			var zone = ModelScene.Box(name, at, new Vector3(1, 3, 1));
			zone.GetComponent<Collider>().isTrigger = true;
			return zone;
		}
		var hinge = new GameObject("Hinge");
		Zone("SwingZone", new Vector3(-3, 1.5f, 0)).AddComponent<OpenDoor>().hinge = hinge.transform;
		var panel = ModelScene.Box("SlidePanel", new Vector3(0, 1, -3.6f), new Vector3(1, 2, 0.1f));
		Zone("SlideZone", new Vector3(0, 1.5f, -3)).AddComponent<SlideDoor>().door = panel.transform;
		Zone("DarkHall", new Vector3(0, 1.5f, 3)).AddComponent<TriggerPlayerLight>();
		Host.RunFrames(2);
		// Places the player at eye height 1.7 and runs seconds * 60 frames.
		void GoTo(float x, float z, float seconds)
		{
			scene.Player.transform.position = new Vector3(x, 1.7f, z);
			Host.RunFrames((int)(seconds * 60));
		}

		GoTo(-3, 0, 3);
		// Three seconds in the swing zone turn the hinge to 90 degrees; leaving for three seconds
		// brings it back to no rotation.
		Assert.Equal(90, hinge.transform.localEulerAngles.y, 0);
		GoTo(0, 0, 3);
		Assert.Equal(0, Quaternion.Angle(hinge.transform.localRotation, Quaternion.identity), 0);

		// One second in the slide zone opens the panel to x between 0.4 and 0.6.
		GoTo(0, -3, 1);
		float open = panel.transform.position.x;
		Assert.InRange(open, 0.4f, 0.6f);
		// One frame after leaving it has moved back by at most 0.02, so the return is gradual
		// rather than a jump.
		GoTo(0, 0, 1f / 60);
		Assert.InRange(open - panel.transform.position.x, 0, 0.02f);
		// 150 more frames take it fully back to x 0.
		Host.RunFrames(150);
		Assert.Equal(0, panel.transform.position.x);

		var playerLight = scene.Camera.GetComponent<Light>();
		// Standing in the dark hall turns the camera's light off, and leaving turns it on again.
		GoTo(0, 3, 0.1f);
		Assert.False(playerLight.enabled);
		GoTo(0, 0, 0.1f);
		Assert.True(playerLight.enabled);
		NoErrors(scene);
	}

	[Theory]
	[InlineData(60, 3)]
	[InlineData(5, 1)]
	public void QualityFollowsTheFrameRate(int fps, int level)
	{
		// openedMenu is cleared first, as quality is then driven by the frame rate alone.
		CameraMove.openedMenu = false;
		// Runs frames at the given rate and restores 1/60 in finally so other tests keep the
		// normal step.
		Time.fixedStep = 1f / fps;
		try
		{
			new GameObject("FrameRate").AddComponent<FrameRateDisplay>();
			// Quality starts at level 2; after ten seconds at 60 fps it rises to 3, at 5 fps it
			// falls to 1, and the level is saved.
			Assert.Equal(2, QualitySettings.GetQualityLevel());
			Host.RunFrames(10 * fps);
			Assert.Equal((level, level), (QualitySettings.GetQualityLevel(), PlayerPrefs.GetInt("quality")));
		}
		finally { Time.fixedStep = 1f / 60; }
	}

	[Fact]
	public void GlassIsSwappedLightmapsReappliedAndThePlayerTurnedToTheModel()
	{
		SignIn("pro@example.com");
		OpenModel(201);
		var scene = new ModelScene(screenManager: false);
		// Every glass renderer must end up with this material, whatever its name pattern.
		var glass = new Material(Shader.Find("Transparent")) { name = "Glassmat" };
		var window = ModelScene.Box("Window_3", new Vector3(3, 1, 1), Vector3.one);
		var pane = ModelScene.Box("Pane", new Vector3(3, 1, 2), Vector3.one);
		pane.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Legacy")) { name = "Glass_Tinted" };
		// A large box 50 units behind the player, along -z, stands in the scene as the model.
		var model = ModelScene.Box("Model", new Vector3(0, 1.7f, -50), new Vector3(10, 10, 10));
		new GameObject("Import").AddComponent<TransparentImport>().Glassmat = glass;

		var lightmapped = new GameObject("Lightmaps");
		// Built while inactive, so Unity delays Awake until SetActive(true), after the renderer
		// info has been wired in.
		lightmapped.SetActive(false);
		var lightmaps = lightmapped.AddComponent<SceneAssetBundleLightmaps>();
		// The nested RendererInfo type is private, so one entry pointing at the model with
		// lightmap index 2 is built through reflection.
		var infoType = typeof(SceneAssetBundleLightmaps).GetNestedType("RendererInfo", BindingFlags.NonPublic);
		var info = Activator.CreateInstance(infoType);
		infoType.GetField("renderer").SetValue(info, model.GetComponent<Renderer>());
		infoType.GetField("lightmapIndex").SetValue(info, 2);
		var infos = Array.CreateInstance(infoType, 1);
		infos.SetValue(info, 0);
		Host.Wire(lightmaps, "m_RendererInfo", infos);
		lightmapped.SetActive(true);

		var eyes = new[] { new GameObject("Main Camera Left"), new GameObject("Main Camera Right") };
		new GameObject("Placeholder");
		var track = scene.Camera.AddComponent<CloudModelTrack>();
		track.Player = scene.Player;
		track.Skyspherechange = "";
		Host.RunFrames(20);
		Assert.Equal((glass, glass, "Standard"), (window.GetComponent<Renderer>().sharedMaterial, pane.GetComponent<Renderer>().sharedMaterial, model.GetComponent<Renderer>().sharedMaterial.shader.name));
		Assert.Equal("GoogleVR/Reticle", scene.Camera.transform.Find("GvrReticlePointer").GetComponent<MeshRenderer>().sharedMaterial.shader.name);
		// The player is turned to face the model at z -50, so forward points almost straight along
		// -z.
		Assert.True(scene.Player.transform.forward.z < -0.99f);
		// Unity's == reports a destroyed component as null, so track == null shows CloudModelTrack
		// removed itself after its work.
		Assert.True(eyes.All(e => e.activeSelf) && track == null);
		Assert.Equal("GenSky", RenderSettings.skybox.name);

		// The lightmap index is cleared at first and only put back to 2 after 12 * 60 frames.
		Assert.Equal(-1, model.GetComponent<Renderer>().lightmapIndex);
		Host.RunFrames(12 * 60);
		Assert.Equal(2, model.GetComponent<Renderer>().lightmapIndex);
		NoErrors(scene);
	}

	[Fact]
	public void HelpPopupsOpenAndClose()
	{
		SignIn("pro@example.com");
		OpenModel(201);
		var scene = new ModelScene();
		Host.RunFrames(5);
		ModelScene.Press("smallvcadIcon");
		ModelScene.Press("MeasureIcon");
		Host.RunFrame();
		// Hiding help removes the help menu and clears the menu flags.
		UnityEngine.Object.FindObjectOfType<HelpMenuManager>().hideHelp();
		Host.RunFrame();
		Assert.Equal((null, false, false), (GameObject.Find("OnScreenHelpMenu(Clone)"), MainMenuManager.isMenuShowing, scene.Screen.moreIconOn));

		ModelScene.Press("smallvcadIcon");
		ModelScene.Press("MeasureIcon");
		// Opening settings from the help menu closes it and opens the model setup panel.
		UnityEngine.Object.FindObjectOfType<HelpMenuManager>().showSettings();
		Host.RunFrames(3);
		Assert.Null(GameObject.Find("OnScreenHelpMenu(Clone)"));
		var setupHelp = GameObject.Find("ModelAdvancedSetup(Clone)").GetComponent<ModelSetupHelpMenus>();
		// Each entry pairs a show method with the popup it should activate.
		var menus = new List<(Action show, GameObject popup)>
		{
			(setupHelp.showSpawnHelp, setupHelp.transform.Find("MainMenuPanel/SetSpawnHelpMenu").gameObject),
			(setupHelp.showSettingsHelp, setupHelp.transform.Find("MainMenuPanel/SetSettingsHelpMenu").gameObject),
		};
		var settings = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("SettingsCanvas"));
		var mainHelp = settings.GetComponent<MainMenuHelpMenus>();
		menus.Add((mainHelp.showHeightHelp, settings.transform.Find("MainMenuPanel/HeightHelpMenu").gameObject));
		menus.Add((mainHelp.showNavigationHelp, settings.transform.Find("MainMenuPanel/NavigationHelpMenu").gameObject));
		// The light panel is shown before its help popup is looked up.
		settings.GetComponent<MainMenuManager>().showPanel("LightPanel");
		menus.Add((settings.GetComponent<LightingHelpMenus>().showHeightHelp, settings.transform.Find("LightPanel/LightIntensityHelpMenu").gameObject));
		Host.RunFrame();
		// Each popup opens on show and closes on a press and release anywhere, here at (0, 0).
		foreach (var (show, popup) in menus)
		{
			show();
			Host.RunFrame();
			Assert.True(popup.activeSelf);
			Host.SetMouse(Vector3.zero, true);
			Host.RunFrame();
			Host.SetMouse(Vector3.zero, false);
			Host.RunFrame();
			Assert.False(popup.activeSelf);
		}

		var popupBox = new GameObject("SharePopup").AddComponent<closePopup>();
		new GameObject("PopupThankYouPrefab(Clone)").AddComponent<ThankYouPopupManager>().okButton();
		popupBox.gameObject.AddComponent<PopupShowClose>();
		// Closing the share popup also removes the thank-you prefab, so neither is found
		// afterwards.
		popupBox.closeThisPopup();
		Host.RunFrame();
		Assert.Equal((null, null), (GameObject.Find("SharePopup"), GameObject.Find("PopupThankYouPrefab(Clone)")));
		NoErrors(scene);
	}

	[Fact]
	public void AnalyticsRecordsTheSceneAndTheMenuLinks()
	{
		SceneManager.LoadScene("Scenes/Gallery");
		Host.RunFrame();
		// The monitor records through this analytics object; its recorded list is checked below.
		var analytics = new GameObject("GAv4").AddComponent<GoogleAnalyticsV4>();
		new GameObject("Analytics").AddComponent<AnalyticsMonitor>().googleAnalytics = analytics;
		new GameObject("Canvas").AddComponent<Canvas>();
		new GameObject("OptionsButton").AddComponent<OptionsMenuLauncher>().showOptions();
		Host.RunFrames(2);
		UnityEngine.Object.FindObjectOfType<MorePanelManager>().gotoNorvozaAccount();
		// Loading the gallery records a screen entry; the account link records a screen and an
		// event, and opens one URL.
		Assert.Equal(new[] { "screen: Analytics: Gallery", "screen: MoreMenu: to App-norvoZa", "event: MoreMenu: to App-norvoZa | Scene - Gallery | Realtime | 99" },
			GoogleAnalyticsV4.recorded);
		Assert.Equal("http://app.vendor.example", Application.openedURLs.Single());
	}
}
