// The model scene, built as the scene file holds it: the player (rigidbody, collider, CameraMove) with
// its camera tagged MainCamera (the player light and the gaze reticle under it), the directional light,
// a floor, a step and two walls with colliders, the two event systems that ActiveScreenManager
// switches, the analytics object "GAv4" and the 2D "Canvas". Floor top y = 0; the step (top 0.5)
// spans z 1.5..5; the north wall's face is at z = 6 and the east wall's at x = 4.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Assets.Scripts.UI;

public class ModelScene
{
	public readonly GameObject Player, Camera, Sun, NonVREventSystem, VREventSystem;
	public readonly ActiveScreenManager Screen;
	/// <summary>Every exception and error logged while the scene runs.</summary>
	public readonly List<string> Errors = new List<string>();

	public ModelScene(bool vrMode = false, bool screenManager = true)
	{
		Host.log = line => { if (line.StartsWith("Exception:") || line.StartsWith("Error:")) Errors.Add(line); };
		// What earlier scenes of the app leave in its statics.
		CameraMove.openedMenu = CameraMove.openedModelSetupMenu = CameraMove.isPlayerMoving = false;
		MainMenuManager.isMenuShowing = false;
		ActiveScreenManager.walkForwardOn = ActiveScreenManager.walkBackwardsOn = ActiveScreenManager.showLaser = false;
		SceneLoader.fromDemo = false;
		HeightMenu.height = 0;
		ScreenshareLobbyScript.screenshareMode = 0;
		NotesController.allowNotesCreation = NotesController.notesFound = NotesController.areNotesDownloaded = false;
		ProModel.BrandingLogoImage = Resources.Load<Texture>("Icons/smallvcadIcon");
		PlayerPrefs.SetString("VRMode", vrMode ? "True" : "False");

		Box("Floor", new Vector3(0, -0.05f, 0), new Vector3(20, 0.1f, 20));
		Box("Step", new Vector3(0, 0.25f, 3.25f), new Vector3(2, 0.5f, 3.5f));
		Box("WallNorth", new Vector3(0, 1.5f, 6.1f), new Vector3(20, 3, 0.2f));
		Box("WallEast", new Vector3(4.1f, 1.5f, 0), new Vector3(0.2f, 3, 20));
		Sun = new GameObject("Directional light");
		Sun.AddComponent<Light>();
		Sun.transform.rotation = Quaternion.Euler(50, 10, 0);

		Player = new GameObject("Player") { tag = "Player" };
		Player.transform.position = new Vector3(0, 1.7f, 0);
		Camera = new GameObject("Main Camera") { tag = "MainCamera" };
		Camera.transform.SetParent(Player.transform, false);
		Camera.AddComponent<Camera>();
		Camera.AddComponent<Light>();
		var reticle = new GameObject("GvrReticlePointer");
		reticle.transform.SetParent(Camera.transform, false);
		reticle.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
		reticle.AddComponent<GvrReticlePointer>();
		Player.AddComponent<Rigidbody>().useGravity = false;
		var body = Player.AddComponent<CapsuleCollider>();
		body.radius = 0.3f;
		body.height = 1;
		Player.AddComponent<CameraMove>();

		NonVREventSystem = new GameObject("EventSystem");
		NonVREventSystem.AddComponent<EventSystem>();
		VREventSystem = new GameObject("GvrEventSystem");
		VREventSystem.AddComponent<EventSystem>();
		VREventSystem.AddComponent<GvrPointerInputModule>();
		var analytics = new GameObject("GAv4").AddComponent<GoogleAnalyticsV4>();
		new GameObject("Canvas").AddComponent<Canvas>();
		if (!screenManager) return;
		Screen = new GameObject("ScreenManager").AddComponent<ActiveScreenManager>();
		Host.Wire(Screen, "nonVREventSystem", NonVREventSystem);
		Host.Wire(Screen, "VREventSystem", VREventSystem);
		Screen.googleAnalytics = analytics;
	}

	public static GameObject Box(string name, Vector3 centre, Vector3 size)
	{
		var box = GameObject.CreatePrimitive(PrimitiveType.Cube);
		box.name = name;
		box.transform.position = centre;
		box.transform.localScale = size;
		return box;
	}

	/// <summary>Taps the IMGUI button showing this icon, and runs that frame.</summary>
	public static void Press(string icon)
	{
		Host.PressGUIButton(icon);
		Host.RunFrame();
	}

	/// <summary>Holds the IMGUI button showing this icon for the given time.</summary>
	public static void Hold(string icon, float seconds)
	{
		for (float t = 0; t < seconds; t += Time.deltaTime) Press(icon);
	}
}
