using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The home-designer scene, built as the scene file held it: a room whose surfaces carry "___"
/// materials and the PaintMe tag, "SwapMaterials" and "SwapObjects", the designer canvas and its
/// panels, the tutorial, the player with its camera, the VR menu, and a Tour with checkpoints.
/// </summary>
public class DesignerScene
{
	public DesignerUIButtonScripts buttons;
	public MaterialController materials;
	public DesignerActiveScreenManager screen;
	public DesignerPivotRotationTracker pivot;
	public Tour tour;
	public Tutorial tutorial;
	public GameObject player, wallA, wallB, hall, floorA, floorB, stair, sofa, faucets, sun;
	public Material wallPaint, hallPaint, floorWood, stairWood, oak, walnut;
	public readonly List<string> errors = new List<string>();

	/// <summary>Static state the designer classes keep between scenes, put back as on a fresh start.</summary>
	public static void ResetStatics()
	{
		typeof(DesignerActionController).GetField("_singletonActionController", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		MaterialController.selecting = false;
		MaterialController.autoFirstSelect = false;
		DesignerCameraMove.openedMenu = DesignerCameraMove.openedModelSetupMenu = false;
		DesignerActiveScreenManager.enableVR = false;
		Assets.Scripts.UI.MainMenuManager.isMenuShowing = false;
	}

	static GameObject Make(string name, Transform parent, params Type[] types)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		foreach (var t in types) go.AddComponent(t);
		return go;
	}

	static Material Mat(string name, Color color, string texture = null)
	{
		var m = new Material(Shader.Find("Standard")) { name = name, color = color };
		if (texture != null) m.mainTexture = new Texture2D(1, 1) { name = texture };
		return m;
	}

	/// <summary>A surface of one quad per material slot, each quad given by its four corners.</summary>
	static GameObject Surface(string name, Transform parent, Vector3 position, Material[] slots, params Vector3[][] quads)
	{
		var go = Make(name, parent, typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider));
		go.tag = "PaintMe";
		go.transform.position = position;
		var mesh = go.GetComponent<MeshFilter>().mesh;
		mesh.vertices = quads.SelectMany(q => q).ToArray();
		for (int i = 0; i < quads.Length; i++)
			mesh.SetTriangles(new[] { 4 * i, 4 * i + 1, 4 * i + 2, 4 * i, 4 * i + 2, 4 * i + 3 }, i);
		go.GetComponent<MeshRenderer>().sharedMaterials = slots;
		return go;
	}
	static Vector3[] Upright(float x0, float x1, float y0, float y1) => new[] { new Vector3(x0, y0, 0), new Vector3(x1, y0, 0), new Vector3(x1, y1, 0), new Vector3(x0, y1, 0) };
	static Vector3[] Flat(float x0, float x1, float z0, float z1) => new[] { new Vector3(x0, 0, z0), new Vector3(x1, 0, z0), new Vector3(x1, 0, z1), new Vector3(x0, 0, z1) };

	/// <summary>A piece of furniture: its model ID is the text of a Text child.</summary>
	public static GameObject Furniture(string name, string id, Transform parent, Vector3 position)
	{
		var go = Make(name, parent, typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider));
		go.layer = LayerMask.NameToLayer("Selectable Object");
		go.transform.position = position;
		go.GetComponent<MeshRenderer>().sharedMaterial = Mat("Fabric", Color.gray);
		Make("ID", go.transform, typeof(Text)).GetComponent<Text>().text = id;
		return go;
	}

	public static DesignerScene Build()
	{
		var s = new DesignerScene();
		Host.log = line => { if (line.StartsWith("Exception: ") || line.StartsWith("Error: ")) s.errors.Add(line); };

		Make("InterfaceCanvas", null, typeof(Canvas));

		// The designer canvas and its buttons.
		var canvas = Make("DesignerCanvas", null, typeof(Canvas), typeof(CanvasScaler)).transform;
		var side = Make("SidePanel", canvas);
		foreach (var b in new[] { "VRButton", "LightButton", "ReportButton", "TourButton", "BackButton", "HelpButton" })
			Make("Text", Make(b, side.transform, typeof(Button)).transform, typeof(Text));
		var tourMode = Make("TourMode", canvas);
		Make("ListLocations", tourMode.transform, typeof(Button));
		Make("StopTour", tourMode.transform, typeof(Button));
		Make("NextLocation", tourMode.transform, typeof(Button));
		s.buttons = canvas.gameObject.AddComponent<DesignerUIButtonScripts>();
		s.buttons.SidePanel = side;
		s.buttons.OpenSideButton = Make("OpenSideButton", canvas, typeof(Button));
		s.buttons.ViewButton = Make("ViewButton", canvas, typeof(Button));
		s.buttons.EditModeButton = Make("EditModeButton", canvas, typeof(Button));
		s.buttons.AcceptEditButton = Make("AcceptEditButton", canvas, typeof(Button));
		s.buttons.TourMode = tourMode;
		s.buttons.tourBackText = Make("BackText", tourMode.transform, typeof(Text)).GetComponent<Text>();
		s.buttons.tourForwardText = Make("ForwardText", tourMode.transform, typeof(Text)).GetComponent<Text>();

		// The tutorial with its mask canvas and stage panels.
		var tut = Make("Tutorial", null);
		var mask = Make("Canvas", tut.transform, typeof(Canvas), typeof(CanvasScaler)).transform;
		Make("MaskImage", mask, typeof(Image));
		Make("Panel", mask, typeof(Image));
		foreach (var p in new[] { "TutorialStart", "JoystickTutorial", "TouchTutorial", "PinchTutorial", "VRTutorial", "TutorialIntroduction", "TutorialEnd" })
			Make(p, mask);
		Make("Text", Make("EditTutorial", mask).transform, typeof(Text));
		s.tutorial = tut.AddComponent<Tutorial>();
		s.tutorial.highlightColor = Color.yellow;

		// The player: a body with the camera, which holds the VR reticle.
		s.player = Make("DesignerPlayer", null, typeof(Rigidbody), typeof(CapsuleCollider));
		s.player.transform.position = new Vector3(0, 1.5f, 0);
		s.player.GetComponent<CapsuleCollider>().radius = 0.3f;
		var cam = Make("Main Camera", s.player.transform, typeof(Camera));
		cam.tag = "MainCamera";
		Make("Reticle", cam.transform, typeof(MeshRenderer));
		var move = s.player.AddComponent<DesignerCameraMove>();
		Host.Wire(move, "FrontPanel", Make("FrontPanel", canvas, typeof(Image)).GetComponent<Image>());
		Host.Wire(move, "BackPanel", Make("BackPanel", canvas, typeof(Image)).GetComponent<Image>());

		var screen = Make("ScreenManager", null);
		s.screen = screen.AddComponent<DesignerActiveScreenManager>();
		Host.Wire(s.screen, "nonVREventSystem", Make("EventSystem", screen.transform));
		Host.Wire(s.screen, "VREventSystem", Make("GvrEventSystem", screen.transform));

		// The headset menu.
		var pivot = Make("DesignerPivot", null);
		var pivotCanvas = Make("CanvasPivot", pivot.transform, typeof(Canvas));
		s.pivot = pivot.AddComponent<DesignerPivotRotationTracker>();
		s.pivot.CanvasPivot = pivotCanvas;
		foreach (var b in new[] { "ReturnButton", "SettingsButton", "MoreButton", "CloseButton", "ExitVRButton", "NotesVRButton", "TourVRButton" })
			Host.Wire(s.pivot, b, Make(b, pivotCanvas.transform, typeof(Button)));

		var highlight = Make("Highlight", null, typeof(LineRenderer));
		highlight.GetComponent<LineRenderer>().material = Mat("HighlightLine", Color.white);
		s.sun = Make("Directional light", null, typeof(Light));
		s.sun.transform.eulerAngles = new Vector3(50, 30, 0);
		Make("Camera", null, typeof(Camera), typeof(Light));

		// The room: two walls share one paint, the hall has another paint of the same group, two
		// floors share one wood and the stair has another of the same group.
		var room = Make("Room", null).transform;
		s.wallPaint = Mat("Wall___Paint", new Color(0.9f, 0.9f, 0.9f));
		s.hallPaint = Mat("Hall___Paint", new Color(0.8f, 0.8f, 0.7f));
		s.floorWood = Mat("Floor___Red_Oak", new Color(0.6f, 0.4f, 0.2f), "oak_tex");
		s.stairWood = Mat("Stair___Red_Oak", new Color(0.6f, 0.4f, 0.2f), "oak_tex");
		s.wallA = Surface("WallA", room, new Vector3(0, 0, 5), new[] { s.wallPaint, Mat("Trim___Gloss", Color.white) }, Upright(-2, 2, 1, 2.5f), Upright(-2, 2, 0, 1));
		s.wallB = Surface("WallB", room, new Vector3(5, 0, 0), new[] { s.wallPaint }, Upright(-2, 2, 0, 2.5f));
		s.wallB.transform.eulerAngles = new Vector3(0, 90, 0);
		s.hall = Surface("Hall", room, new Vector3(0, 0, -5), new[] { s.hallPaint }, Upright(-2, 2, 0, 2.5f));
		s.floorA = Surface("FloorA", room, Vector3.zero, new[] { s.floorWood }, Flat(-3, 3, -1, 4.9f));
		s.floorB = Surface("FloorB", room, new Vector3(0, 0, -3), new[] { s.floorWood }, Flat(-3, 3, -1.9f, 1.9f));
		s.stair = Surface("Stair", room, new Vector3(-4, 0, 0), new[] { s.stairWood }, Flat(-0.9f, 0.9f, -1, 1));
		s.sofa = Furniture("Sofa", "sofa-1", room, new Vector3(0.6f, 0.5f, 3));
		s.faucets = Make("Faucets", room);
		Make("Chrome", s.faucets.transform);
		Make("Brass", s.faucets.transform).SetActive(false);

		// Replacement materials by category, and replacement furniture by type.
		var swapMaterials = Make("SwapMaterials", null).transform;
		Make("Paint", swapMaterials);
		var wood = Make("Wood", swapMaterials).transform;
		s.oak = Mat("Oak", new Color(0.6f, 0.4f, 0.2f), "oak_tex");
		s.walnut = Mat("Walnut", new Color(0.3f, 0.2f, 0.1f), "walnut_tex");
		foreach (var m in new[] { s.oak, s.walnut })
			Make(m.name, wood, typeof(MeshRenderer)).GetComponent<MeshRenderer>().sharedMaterial = m;
		var sofas = Make("Sofas", Make("SwapObjects", null).transform).transform;
		foreach (var (name, id) in new[] { ("Sofa A", "sofa-1"), ("Sofa B", "sofa-2") })
			Furniture(name, id, sofas, new Vector3(0, -10, 0)).GetComponent<MeshRenderer>().enabled = false;

		var controllers = Make("Controllers", null, typeof(ObjectController));
		s.materials = controllers.AddComponent<MaterialController>();
		Host.Wire(s.materials, "AcceptEditButton", s.buttons.AcceptEditButton);

		// Checkpoints in tour order; "skip" ones are passed through without a stop.
		var tourObj = Make("Tour", null);
		foreach (var (name, pos, yaw) in new[] { ("Living Room", new Vector3(0, 1.5f, 0), 0f), ("Kitchen", new Vector3(2, 1.5f, 2), 90f), ("skip door", new Vector3(2, 1.5f, -1), 90f), ("Hall", new Vector3(0, 1.5f, -3), 180f), ("skip end", new Vector3(-2, 1.5f, -3), 180f) })
		{
			var c = Make(name, tourObj.transform);
			c.transform.position = pos;
			c.transform.eulerAngles = new Vector3(0, yaw, 0);
		}
		s.tour = tourObj.AddComponent<Tour>();
		return s;
	}

	/// <summary>Where a world point shows on the screen.</summary>
	public static Vector3 ScreenPoint(Vector3 world) => Camera.main.WorldToScreenPoint(world);

	/// <summary>A press and release of the pointer at a screen point, one frame each.</summary>
	public static void Tap(Vector3 screenPoint)
	{
		Host.SetMouse(screenPoint, true);
		Host.SetButton("Fire1", true);
		Host.RunFrame();
		Host.SetMouse(screenPoint, false);
		Host.SetButton("Fire1", false);
		Host.RunFrame();
	}

	/// <summary>Edit mode, then the two taps on a surface that open its menu.</summary>
	public void Select(Vector3 world)
	{
		buttons.toggleSelection();
		Host.RunFrames(2);
		Tap(ScreenPoint(world));
		Tap(ScreenPoint(world));
	}

	/// <summary>
	/// The colour panel over the selected slot of the selected surface: a preview, a swatch per
	/// colour and the apply-type dropdown (0 room, 1 single, 2 all).
	/// </summary>
	public ColorSelection ColorPanel(params Color[] colors)
	{
		var panel = Make("ColorChangeMenu", null);
		panel.SetActive(false);
		Make("MatchRoomButton", Make("ButtonPanel", Make("AutoPanelLayout", Make("Panel", panel.transform).transform).transform).transform, typeof(Button));
		var preview = Make("Preview", panel.transform, typeof(Image)).GetComponent<Image>();
		var border = Make("SelectBorder", panel.transform, typeof(Image)).GetComponent<Image>();
		var content = Make("Content", panel.transform).transform;
		foreach (var c in colors)
		{
			var swatch = Make("Swatch", content, typeof(Image), typeof(Preview));
			swatch.GetComponent<Image>().color = c;
			var p = swatch.GetComponent<Preview>();
			p.previewImage = preview;
			p.selectBorder = border;
			p.nameText = p.colorNumberText = p.brandText = Make("Text", swatch.transform, typeof(Text)).GetComponent<Text>();
		}
		var selection = panel.AddComponent<ColorSelection>();
		selection.previewImage = preview;
		selection.content = content;
		selection.matchButton = panel.GetComponentInChildren<Button>(true);
		selection.applyTypeDropdown = Make("ApplyType", panel.transform, typeof(Dropdown)).GetComponent<Dropdown>();
		selection.applyTypeDropdown.AddOptions(new List<string> { "Room", "Single", "All" });
		panel.SetActive(true);
		return selection;
	}

	/// <summary>The selection that acceptObjectForEditing leaves when a slot is chosen for editing.</summary>
	public void Choose(GameObject go, int slot = 0)
	{
		materials.currentObject = materials.originalObject = go;
		materials.materialIndex = slot;
		materials.originalSharedMaterial = Slot(go, slot);
		materials.originalMaterial.CopyPropertiesFromMaterial(Slot(go, slot));
	}

	public Material Slot(GameObject go, int i = 0) => go.GetComponent<Renderer>().sharedMaterials[i];
}
