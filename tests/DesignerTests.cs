/*
 * Drives the home designer through its menus and checks what each one leaves in the scene and on
 * disk. Each test builds the room with DesignerScene, opens a menu by selecting a world point or
 * pressing a screen button, picks previews, and then commits with ok or save or backs out with
 * cancel. Results are read from the renderers' materials through s.Slot, from design files under
 * dataPath, and from PlayerPrefs. Nearly every test ends with s.errors empty, so any error
 * reported during the run fails it.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs F1–F10: the home designer.</summary>
public class DesignerTests : AppTest
{
	/// <summary>
	/// xUnit makes a new instance per test, but DesignerScene's statics would carry over, so they
	/// are reset here.
	/// </summary>
	public DesignerTests() => DesignerScene.ResetStatics();

	/// <summary>
	/// Null when no such object is active, which is how tests check that a menu has closed.
	/// </summary>
	static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
	/// <summary>
	/// Kitchen, for example, gives dataPath/scenename_Kitchen.homedesigner.
	/// </summary>
	string DesignFile(string name) => Path.Combine(dataPath, "scenename_" + name + ".homedesigner");

	DesignerScene Scene()
	{
		var s = DesignerScene.Build();
		// Two frames let the scene's components run their start-up before a test acts.
		Host.RunFrames(2);
		return s;
	}

	/// <summary>Clicks the swatch of a material in the open material menu.</summary>
	static void PickSwatch(MaterialSelection menu, Material mat)
	{
		// First throws when no swatch shows that material, so a missing swatch fails the test at
		// the pick.
		menu.content.GetComponentsInChildren<PreviewMaterial>().First(p => p.mat == mat).preview();
	}

	[Theory]
	[InlineData(0, true, false)]  // room: every surface sharing the floor's material
	[InlineData(1, false, false)] // single: this floor only
	[InlineData(2, true, true)]   // all: every material of the "___Red_Oak" group
	public void F1_MaterialChangesAtEachScope_AndCancelRestores(int scope, bool floorB, bool stair)
	{
		// The point (-1, 0, 2) hits floorA, whose menu opens on the Wood category.
		var s = Scene();
		s.Select(new Vector3(-1, 0, 2));
		var menu = Find<MaterialSelection>();
		Assert.Equal("Wood", menu.materialTypeDropdown.captionText.text);
		PickSwatch(menu, s.walnut);
		// The scope is set after the pick and still governs it, because the pending walnut is
		// re-applied at the new scope: at 1 only floorA turns walnut, at 0 floorB does too, and at
		// 2 the stair also does.
		menu.applyTypeDropdown.value = scope;

		Assert.Equal("walnut_tex", s.Slot(s.floorA).mainTexture.name);
		Assert.Equal(floorB ? "walnut_tex" : "oak_tex", s.Slot(s.floorB).mainTexture.name);
		Assert.Equal(stair ? "walnut_tex" : "oak_tex", s.Slot(s.stair).mainTexture.name);

		// A second pick, then cancel: all back as before the menu opened.
		PickSwatch(menu, s.walnut);
		menu.cancel();
		Host.RunFrame();
		// The same object, not just the same look: cancel puts the original shared material back
		// in the slot.
		Assert.Same(s.floorWood, s.Slot(s.floorA));
		Assert.All(new[] { s.floorA, s.floorB, s.stair }, go => Assert.Equal("oak_tex", s.Slot(go).mainTexture.name));
		Assert.Null(Find<MaterialSelection>());
		// The button canvas must be enabled again after the menu closes.
		Assert.True(s.buttons.GetComponent<Canvas>().enabled);

		// A paint picked after switching to Paint lands on the floor's own material, not on walnut.
		s.Select(new Vector3(-1, 0, 2));
		menu = Find<MaterialSelection>();
		PickSwatch(menu, s.walnut);
		menu.applyTypeDropdown.value = scope;
		// Category 0 is Paint; switching after picking walnut drops walnut, and OK applies paint
		// 0's colour to the floor's oak material.
		menu.materialTypeDropdown.value = 0;
		Host.RunFrame();
		PickPaint(menu, 0);
		menu.ok();
		Assert.Equal("oak_tex", s.Slot(s.floorA).mainTexture.name);
		Assert.Equal(s.materials.color_grid[0, 0], s.Slot(s.floorA).color);
		// s.errors holds errors reported during the run; any entry fails the test.
		Assert.Empty(s.errors);
	}

	[Fact]
	public void F1_MenuOfATexturedSlot_OpensBesideAnUntexturedSwapMaterial()
	{
		var s = Scene();
		// An untextured material placed among the Paint swaps must neither change which category
		// opens nor be altered by opening the menu.
		var plain = new Material(Shader.Find("Standard")) { name = "Plain", color = Color.white };
		var swatch = new GameObject("Plain", typeof(MeshRenderer));
		swatch.transform.SetParent(GameObject.Find("SwapMaterials/Paint").transform, false);
		swatch.GetComponent<MeshRenderer>().sharedMaterial = plain;
		s.Select(new Vector3(-1, 0, 2));
		Assert.Equal("Wood", Find<MaterialSelection>().materialTypeDropdown.captionText.text);
		Assert.Same(plain, swatch.GetComponent<MeshRenderer>().sharedMaterial);
		Assert.Empty(s.errors);
	}

	/// <summary>The material menu of the wall, on its Paint palette.</summary>
	static MaterialSelection PaintMenu(DesignerScene s)
	{
		// (0, 1.75, 5) hits wallA, whose menu opens on Paint.
		s.Select(new Vector3(0, 1.75f, 5));
		var menu = Find<MaterialSelection>();
		Assert.Equal("Paint", menu.materialTypeDropdown.captionText.text);
		return menu;
	}

	/// <summary>
	/// The order is wallA, wallB, hall, which the before[1] and before[2] indexes below rely on.
	/// </summary>
	static Color[] WallColors(DesignerScene s) => new[] { s.wallA, s.wallB, s.hall }.Select(go => s.Slot(go).color).ToArray();

	/// <summary>
	/// Preview i carries color_grid[i, 0], as the checks with indexes 0 and 1 show.
	/// </summary>
	static void PickPaint(MaterialSelection menu, int i) => menu.content.GetComponentsInChildren<PreviewMaterial>()[i].preview();

	[Theory]
	[InlineData(0, true, false)]
	[InlineData(1, false, false)]
	[InlineData(2, true, true)]
	public void F2_PaintAtEachScope_AndCancelRestores(int scope, bool wallB, bool hall)
	{
		var s = Scene();
		var before = WallColors(s);
		var menu = PaintMenu(s);
		PickPaint(menu, 1);
		menu.applyTypeDropdown.value = scope;
		// Paint 1 is color_grid[1, 0]; the same scope table as in F1 decides whether wallB and
		// hall take it.
		var paint = s.materials.color_grid[1, 0];

		Assert.Equal(paint, s.Slot(s.wallA).color);
		Assert.Equal(wallB ? paint : before[1], s.Slot(s.wallB).color);
		Assert.Equal(hall ? paint : before[2], s.Slot(s.hall).color);
		// Only the single scope gives wallA a material of its own, named with Unity's (Instance)
		// suffix; room and all change the shared one.
		Assert.Equal(scope == 1, s.Slot(s.wallA).name.EndsWith("(Instance)"));

		// A second pick replaces the first at the same scope, so the hall changes only under all.
		PickPaint(menu, 0);
		Assert.Equal(hall ? s.materials.color_grid[0, 0] : before[2], s.Slot(s.hall).color);
		menu.cancel();
		Host.RunFrame();
		// After cancel the slot holds the original shared material again, even where single had
		// given it a copy.
		Assert.Same(s.wallPaint, s.Slot(s.wallA));
		Assert.Equal(before, WallColors(s));
		Assert.Empty(s.errors);
	}

	[Fact]
	public void F2_PaintLeftPendingUnderAnotherCategory_IsCancelledOrRecorded()
	{
		var s = Scene();
		var before = WallColors(s);
		var paint = s.materials.color_grid[0, 0];
		var design = DesignerActionController.getDesignerActionController();
		// Naming the design lets save write scenename_Pending for the file checks below.
		design.setName("Pending");
		var menu = PaintMenu(s);
		PickPaint(menu, 0);
		menu.applyTypeDropdown.value = 2;
		// Category 1 is Wood; the paint stays pending while no wood is picked.
		menu.materialTypeDropdown.value = 1;
		Assert.Equal("Wood", menu.materialTypeDropdown.captionText.text);
		// A scope changed before a pick moves the pending paint to that scope.
		menu.applyTypeDropdown.value = 1;
		// Worked case: the scope moved from all to single, so only wallA keeps the paint while
		// wallB and hall show their original colours.
		Assert.Equal(new[] { paint, before[1], before[2] }, WallColors(s));
		// Walnut on this wall replaces the paint; cancel brings back what was there on opening.
		PickSwatch(menu, s.walnut);
		Assert.Equal("walnut_tex", s.Slot(s.wallA).mainTexture.name);
		menu.cancel();
		Host.RunFrame();
		Assert.Equal(before, WallColors(s));
		// No texture is left on the wall once cancel undoes the walnut.
		Assert.Null(s.Slot(s.wallA).mainTexture);

		// OK with nothing picked under Wood keeps the paint and records it.
		menu = PaintMenu(s);
		PickPaint(menu, 0);
		menu.applyTypeDropdown.value = 2;
		menu.materialTypeDropdown.value = 1;
		// OK under Wood with no pick commits the pending paint at the all scope, so the hall has
		// it.
		menu.ok();
		Host.RunFrame();
		Assert.Equal(paint, s.Slot(s.hall).color);
		design.save();
		var saved = JObject.Parse(File.ReadAllText(DesignFile("Pending")));
		// One colour change of type ALL and no material change: the Wood category, left without a
		// pick, records nothing.
		Assert.Equal((int)APPLY_TYPE.ALL, (int)saved["colorChanges"].Single()["type"]);
		Assert.Empty(saved["materialChanges"]);
		Assert.Empty(s.errors);
	}

	[Fact]
	public void F3_SwapShowsTheChosenVariant_AndCancelKeepsTheFirst()
	{
		var s = Scene();
		// (0.6, 0.5, 3) hits the sofa; its variants are listed by the labels of their buttons.
		s.Select(new Vector3(0.6f, 0.5f, 3));
		var menu = Find<ObjectSelection>();
		var buttons = menu.content.GetComponentsInChildren<PreviewObject>();
		Assert.Equal(new[] { "Sofa A", "Sofa B" }, buttons.Select(b => b.GetComponentInChildren<Text>().text));
		buttons[1].preview();
		menu.ok();
		Host.RunFrame();
		var shown = GameObject.Find("Room/Sofa B(Clone)");
		Assert.Equal(new Vector3(0.6f, 0.5f, 3), shown.transform.position);
		// The variant is a clone under Room at the sofa's position, and the original sofa object
		// is gone.
		Assert.Null(GameObject.Find("Room/Sofa"));
		Assert.Null(Find<ObjectSelection>());
		// A lamp has no variants: tapping it opens nothing.
		DesignerScene.Furniture("Lamp", "lamp-9", s.sofa.transform.parent, new Vector3(-0.8f, 0.5f, 3));
		s.Select(new Vector3(-0.8f, 0.5f, 3));
		Assert.Null(Find<ObjectSelection>());

		// A group of variants: pick one and keep it, then pick another and cancel.
		var group = s.faucets.AddComponent<InterfaceButton>();
		group.interfaceGroup = s.faucets.transform;
		group.showInterface();
		Host.RunFrame();
		var options = Find<InterfaceManager>().content.GetComponentsInChildren<InterfaceOptionButton>();
		Assert.Equal("Brass", options[1].transform.Find("OptionName/Text").GetComponent<Text>().text);
		options[1].selectOption();
		Find<InterfaceManager>().save();
		Host.RunFrame();
		group.showInterface();
		Host.RunFrame();
		// Option 0 shows Chrome at once, before any save, so the preview is live in the scene.
		Find<InterfaceManager>().content.GetComponentsInChildren<InterfaceOptionButton>()[0].selectOption();
		Assert.True(s.faucets.transform.Find("Chrome").gameObject.activeSelf);
		Find<InterfaceManager>().cancel();
		// Cancel goes back to the last saved choice, Brass, not to the state at scene start.
		Assert.False(s.faucets.transform.Find("Chrome").gameObject.activeSelf);
		Assert.True(s.faucets.transform.Find("Brass").gameObject.activeSelf);
		// Save with nothing picked closes the list.
		Host.RunFrame();
		group.showInterface();
		Host.RunFrame();
		Find<InterfaceManager>().save();
		Host.RunFrame();
		Assert.Null(Find<InterfaceManager>());
		Assert.Empty(s.errors);
	}

	[Fact]
	public void F3_VariantMeshedOnAChild_IsShown_AndAnUnlabelledSurfaceOpensNoList()
	{
		var s = Scene();
		var variant = new GameObject("Sofa C");
		variant.transform.SetParent(GameObject.Find("SwapObjects/Sofas").transform, false);
		// The variant's mesh sits on a disabled child placed far below; the swap must still put
		// the clone at the sofa's spot.
		DesignerScene.Furniture("Mesh", "sofa-3", variant.transform, new Vector3(0, -10, 0)).GetComponent<MeshRenderer>().enabled = false;
		s.Select(new Vector3(0.6f, 0.5f, 3));
		var menu = Find<ObjectSelection>();
		menu.content.GetComponentsInChildren<PreviewObject>()[2].preview();
		menu.ok();
		Host.RunFrame();
		Assert.Equal(new Vector3(0.6f, 0.5f, 3), GameObject.Find("Room/Sofa C(Clone)").transform.position);

		// The wall's material menu offers a swap, but the wall has no variants.
		s.Select(new Vector3(0, 1.75f, 5));
		// The wall has no variants, so the swap request closes both menus and gives back the
		// button canvas.
		Find<MaterialSelection>().openSwapMenu();
		Host.RunFrame();
		Assert.Null(Find<ObjectSelection>());
		Assert.Null(Find<MaterialSelection>());
		Assert.True(s.buttons.GetComponent<Canvas>().enabled);
		// Only logged exceptions are ruled out here, not every error.
		Assert.DoesNotContain(s.errors, e => e.StartsWith("Exception: "));
	}

	[Fact]
	public void F3_ATapOnEmptySpaceBetweenTwoTaps_KeepsSelecting()
	{
		var s = Scene();
		var sofa = DesignerScene.ScreenPoint(new Vector3(0.6f, 0.5f, 3));
		// toggleSelection turns on tap selection; taps are given as screen points from
		// ScreenPoint.
		s.buttons.toggleSelection();
		Host.RunFrames(2);
		DesignerScene.Tap(sofa);
		// A tap on empty space between sofa taps must not end selecting.
		DesignerScene.Tap(DesignerScene.ScreenPoint(new Vector3(0, 3.5f, 5)));
		Assert.True(MaterialController.selecting);
		DesignerScene.Tap(sofa);
		// Two more taps on the sofa then open its object menu.
		DesignerScene.Tap(sofa);
		Assert.NotNull(Find<ObjectSelection>());
		Assert.Empty(s.errors);
	}

	[Fact]
	public void F4_ChangesAreUndoneLastFirst_AndRedoneInTheirOrder()
	{
		var s = Scene();
		var original = s.wallPaint.color;
		var design = DesignerActionController.getDesignerActionController();
		// Three room-scope actions on wallA, applied and registered in this order: red, walnut,
		// blue.
		var red = ChangedColorAction.createOfTypeWithColorOnIndexForObject(APPLY_TYPE.ROOM, Color.red, 0, s.wallA);
		var walnut = ChangedMaterialAction.createOfTypeWithMaterialOnIndexForObject(APPLY_TYPE.ROOM, "Walnut", 0, s.wallA);
		var blue = ChangedColorAction.createOfTypeWithColorOnIndexForObject(APPLY_TYPE.ROOM, Color.blue, 0, s.wallA);
		foreach (DesignerAction a in new DesignerAction[] { red, walnut, blue }) { a.apply(); design.add(a); }
		Assert.Equal(Color.blue, s.wallPaint.color);

		blue.cancel();
		// Undoing blue leaves walnut's colour; undoing red then restores the colour from before
		// all three.
		Assert.Equal(s.walnut.color, s.wallPaint.color);
		red.cancel();
		Assert.Equal(original, s.wallPaint.color);

		// Replay runs by order number, not by kind: the blue paint comes after the walnut. The
		// save replaces an older, longer file of that name.
		File.WriteAllText(DesignFile("Undo"), new string(' ', 4000) + "{}");
		design.setName("Undo");
		design.save();
		var saved = JObject.Parse(File.ReadAllText(DesignFile("Undo")));
		// Cancelled actions remain in the controller's list: orders 1 and 3 are the two colours,
		// with 2 taken by the material.
		Assert.Equal(new[] { 1, 3 }, saved["colorChanges"].Select(a => (int)a["order"]));
		design.load(DesignFile("Undo"));
		// Blue ends on top because it is order 3, while the walnut texture from order 2 stays.
		Assert.Equal(Color.blue, s.wallPaint.color);
		Assert.Equal("walnut_tex", s.wallPaint.mainTexture.name);
	}

	[Fact]
	public void F5_SavedDesign_LoadsIntoTheSceneAndReplays()
	{
		var s = Scene();
		s.Choose(s.wallA);
		// s.Choose targets wallA, and ColorPanel(Color.red) opens a colour panel whose first
		// preview is applied.
		var panel = s.ColorPanel(Color.red);
		panel.content.GetChild(0).GetComponent<Preview>().preview();
		panel.ok();
		s.Select(new Vector3(-1, 0, 2));
		var menu = Find<MaterialSelection>();
		PickSwatch(menu, s.walnut);
		menu.ok();
		var group = s.faucets.AddComponent<InterfaceButton>();
		group.interfaceGroup = s.faucets.transform;
		group.showInterface();
		// selectOption(1) picks Brass, the option checked after the replay.
		Find<InterfaceManager>().selectOption(1);
		Find<InterfaceManager>().save();

		s.buttons.openFilePanel();
		var files = Find<FileManagementController>();
		files.createNewFile();
		files.GetComponentInChildren<InputField>().text = "Kitchen";
		files.newSaveGame();
		// Saving twice must still leave one entry per change in the file, as the counts show.
		files.save();
		files.save();
		// The list of saved design names is kept in PlayerPrefs under scenename_SaveGame.
		Assert.Equal("Kitchen", PlayerPrefs.GetString("scenename_SaveGame"));
		var saved = JObject.Parse(File.ReadAllText(DesignFile("Kitchen")));
		Assert.Equal(new[] { 1, 1, 1 }, new[] { "colorChanges", "materialChanges", "swapChanges" }.Select(k => saved[k].Count()));

		// Reopen the designer with the design: the menu queues it and the new scene replays it.
		s.buttons.closeFilePanel();
		Host.RunFrame();
		s.buttons.openFilePanel();
		Host.RunFrame();
		var row = Find<DesignConfigController>();
		row.showConfigDetails();
		// loadConfig loads the designer scene, and the fresh build through Scene() then shows the
		// design replayed.
		row.loadConfig();
		Host.RunFrame();
		Assert.Equal("HD_Cylenor_Evbetec", SceneManager.GetActiveScene().name);
		var again = Scene();
		Assert.Equal(Color.red, again.wallPaint.color);
		Assert.Equal("walnut_tex", again.floorWood.mainTexture.name);
		Assert.True(again.faucets.transform.Find("Brass").gameObject.activeSelf);
		Assert.Empty(again.errors);

		// Saving the loaded design writes it back whole, once.
		DesignerActionController.getDesignerActionController().save();
		saved = JObject.Parse(File.ReadAllText(DesignFile("Kitchen")));
		Assert.Equal(new[] { 1, 1, 1 }, new[] { "colorChanges", "materialChanges", "swapChanges" }.Select(k => saved[k].Count()));

		// The design goes out by mail with the model's link; a design with no file leaves the
		// scene as it is.
		ProModel.CAD_ID = 101;
		again.buttons.openFilePanel();
		Find<FileManagementController>().EmailShare();
		Host.RunFrame();
		// CAD_ID 101 sets the model number in the shared link; spaces must appear as %20, so the +
		// that EscapeURL produces is replaced before comparing.
		Assert.Contains(WWW.EscapeURL("https://app.norvoza.example/model/101").Replace("+", "%20"), Application.openedURLs.Last());
		// Loading a name with no file leaves the red wall as it was.
		DesignerActionController.getDesignerActionController().load(DesignFile("Missing"));
		Assert.Equal(Color.red, again.wallPaint.color);
	}

	[Fact]
	public void F5_RenameDeleteAndDuplicate_KeepTheOtherDesigns()
	{
		var s = Scene();
		s.buttons.openFilePanel();
		var files = Find<FileManagementController>();
		var design = DesignerActionController.getDesignerActionController();
		string Content(string name) => File.ReadAllText(DesignFile(name));
		var saved = new System.Collections.Generic.Dictionary<string, string>();
		// Each pass adds one more colour action and saves under a new name, keeping each file's
		// text for later comparison.
		foreach (var (name, color) in new[] { ("Kitchen", Color.red), ("Bath", Color.blue), ("Den", Color.green) })
		{
			design.add(ChangedColorAction.createOfTypeWithColorOnIndexForObject(APPLY_TYPE.ROOM, color, 0, s.wallA));
			files.createNewFile();
			files.GetComponentInChildren<InputField>().text = name;
			files.newSaveGame();
			files.save();
			saved[name] = Content(name);
		}
		var kitchen = saved["Kitchen"];
		var bath = saved["Bath"];
		Assert.Equal(kitchen, Content("Kitchen"));
		// Rows are matched by their first Text, which shows the design name.
		DesignConfigController Row(string name) => Object.FindObjectsOfType<DesignConfigController>().First(r => r.GetComponentInChildren<Text>().text == name);

		Row("Bath").showConfigDetails();
		Row("Bath").showEditDetails();
		Row("Bath").GetComponentInChildren<InputField>().text = "Kitchen";
		// Renaming Bath to the taken name Kitchen gives Kitchen+: the list becomes Den, Kitchen,
		// Kitchen+, Kitchen keeps its own content, and Bath's content moves to Kitchen+.
		Row("Bath").acceptFileRename();
		Assert.Equal("Den, Kitchen, Kitchen+", PlayerPrefs.GetString("scenename_SaveGame"));
		Assert.Equal(kitchen, Content("Kitchen"));
		Assert.Equal(bath, Content("Kitchen+"));
		Assert.False(File.Exists(DesignFile("Bath")));

		var den = saved["Den"];
		Row("Kitchen").showConfigDetails();
		// Duplicating Kitchen while Kitchen+ exists yields Kitchen++, with Kitchen's content.
		files.duplicateSaveGame();
		Assert.Equal(kitchen, Content("Kitchen++"));
		Row("Kitchen+").showConfigDetails();
		// Deleting Kitchen+ removes its file and its list entry and leaves every other file
		// untouched.
		Row("Kitchen+").deleteSaveGame();
		Assert.Equal("Den, Kitchen, Kitchen++", PlayerPrefs.GetString("scenename_SaveGame"));
		Assert.Equal(kitchen, Content("Kitchen"));
		Assert.Equal(den, Content("Den"));
		Assert.False(File.Exists(DesignFile("Kitchen+")));
		Assert.Empty(s.errors);
	}

	[Fact]
	public void F6_ReportListsTheMaterialsAndPaintsInUse()
	{
		var s = Scene();
		s.Select(new Vector3(0, 1.75f, 5));
		var menu = Find<MaterialSelection>();
		Assert.Equal("Paint", menu.materialTypeDropdown.captionText.text);
		menu.content.GetComponentsInChildren<PreviewMaterial>()[0].preview();
		// Scope 1 gives this wall its own material, which the report then lists apart from the
		// shared Wall___Paint.
		menu.applyTypeDropdown.value = 1;
		menu.ok();
		Host.RunFrame();

		s.buttons.openReportMenu();
		Host.RunFrame();
		// Each report row holds a name Text and a detail Text, which become the key and the value
		// of a dictionary.
		var items = Find<ReportGenerator>().content.Cast<Transform>().Select(t => t.GetComponentsInChildren<Text>()).ToDictionary(t => t[0].text, t => t[1].text);
		// Keys are compared in order, so the rows must come sorted by name, with the (Instance)
		// copy after its shared material.
		Assert.Equal(new[] { "Floor___Red_Oak", "Hall___Paint", "Stair___Red_Oak", "Trim___Gloss", "Wall___Paint", "Wall___Paint (Instance)" }, items.Keys);
		Assert.Equal(s.materials.color_info[0, 0], items["Wall___Paint (Instance)"]);
		Assert.StartsWith("Sherwin Williams SW 6280", items["Wall___Paint (Instance)"]);
		// A textured material's detail is its texture's name; a paint's detail is its color_info
		// text.
		Assert.Equal("oak_tex", items["Floor___Red_Oak"]);
		Find<ReportGenerator>().close();
		Host.RunFrame();
		Assert.Null(Find<ReportGenerator>());
		Assert.Empty(s.errors);
	}

	[Fact]
	public void F7_TourTravelsBetweenCheckpoints_ForwardBackAndToAChosenOne()
	{
		var s = Scene();
		Transform At(string name) => s.tour.transform.Find(name);
		// Arrival means within 0.05 of the checkpoint; moves take frames, so RunUntil waits with a
		// frame limit.
		bool Reached(string name) => Vector3.Distance(s.player.transform.position, At(name).position) < 0.05f;
		// The forward button names the next checkpoint, and the back button names the previous one
		// once there is one.
		Assert.Equal("Move to:\nKitchen", s.buttons.tourForwardText.text);

		s.buttons.tourForward();
		Assert.True(Host.RunUntil(() => Reached("Kitchen"), 600));
		Assert.Equal("Move to:\nHall", s.buttons.tourForwardText.text);
		s.buttons.tourForward();
		Assert.True(Host.RunUntil(() => Reached("Hall"), 900));
		Assert.Equal("Back to:\nKitchen", s.buttons.tourBackText.text);
		// The last checkpoint is a skip: the move ends there, and the next one starts over.
		s.buttons.tourForward();
		Assert.True(Host.RunUntil(() => Reached("skip end"), 600));
		Host.RunFrames(5);
		s.buttons.tourForward();
		// No frames run between the press and the check, so leaving a skip checkpoint is an
		// instant jump, and going back jumps straight to it too.
		Assert.True(Reached("Living Room"));
		s.buttons.tourBackward();
		Assert.True(Reached("skip end"));

		s.buttons.tourListLocations();
		Host.RunFrames(2);
		var list = Find<TourLocations>();
		var buttons = list.content.GetComponentsInChildren<TourLocationButton>();
		// The list names only the three real checkpoints, in tour order, leaving out skip end.
		Assert.Equal(new[] { "Living Room", "Kitchen", "Hall" }, buttons.Select(b => b.name));
		buttons[1].visit();
		Host.RunFrame();
		Assert.True(Reached("Kitchen"));
		Assert.Null(Find<TourLocations>());

		// In VR the headset's tour button opens the list in front of the player.
		s.buttons.VRMode();
		// Ten frames let the VR switch take effect before the headset button is made.
		Host.RunFrames(10);
		new GameObject("TourVRButton").AddComponent<ButtonHighlight>().showTour();
		Host.RunFrames(2);
		buttons = Find<TourLocations>().content.GetComponentsInChildren<TourLocationButton>();
		Assert.Equal(3, buttons.Length);
		// openedMenu is true while the list is up, and the visit clears it.
		Assert.True(DesignerCameraMove.openedMenu);
		buttons[2].visit();
		Host.RunFrame();
		Assert.True(Reached("Hall"));
		Assert.Null(Find<Assets.Scripts.UI.MainMenuManager>());
		Assert.False(DesignerCameraMove.openedMenu);
		Assert.Empty(s.errors);
	}

	/// <summary>Back from the second checkpoint, when the first one is a skip, ends at the first one.</summary>
	[Fact]
	public void F7_TourBackStopsAtALeadingSkipCheckpoint()
	{
		var s = Scene();
		var first = s.tour.transform.Find("Living Room");
		// A name starting with skip marks a checkpoint as a skip one, as with skip end in the
		// tour.
		first.name = "skip start";
		bool Reached(Transform at) => Vector3.Distance(s.player.transform.position, at.position) < 0.05f;
		s.buttons.tourForward();
		Assert.True(Host.RunUntil(() => Reached(s.tour.transform.Find("Kitchen")), 600));
		Host.RunFrames(5);
		s.buttons.tourBackward();
		Assert.True(Host.RunUntil(() => Reached(first), 600));
		Host.RunFrames(5);
		// Back at the start, the forward label again points to Kitchen.
		Assert.Equal("Move to:\nKitchen", s.buttons.tourForwardText.text);
		Assert.Empty(s.errors);
	}

	/// <summary>The tour list in a scene without the designer buttons closes on Back.</summary>
	[Fact]
	public void F7_TourListClosesWithoutTheDesignerButtons()
	{
		// The list prefab is loaded alone from Resources, with no designer scene around it.
		var list = ((GameObject)Object.Instantiate(Resources.Load("TourLocations"))).GetComponent<TourLocations>();
		Host.RunFrames(2);
		list.close();
		Host.RunFrame();
		Assert.Null(Find<TourLocations>());
	}

	[Fact]
	public void F8_TutorialStagesAdvance_Restart_AndShowOnce()
	{
		var s = Scene();
		s.buttons.openTutorial();
		s.tutorial.next();
		// next moves the tutorial to its introduction and stores Tutorial = 1 in PlayerPrefs.
		Assert.True(s.tutorial.TutorialIntroduction);
		Assert.True(s.tutorial.transform.Find("Canvas/TutorialIntroduction").gameObject.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
		s.tutorial.IntroductionNext();
		Host.RunFrames(3);
		Assert.True(s.tutorial.TourButton);
		// The tour-button stage highlights the NextLocation clone through maskButton; a further
		// IntroductionNext keeps that stage.
		Assert.Equal("NextLocation(Clone)", s.tutorial.maskButton.name);
		s.tutorial.IntroductionNext();
		Assert.True(s.tutorial.TourButton);

		// Restart goes back to the introduction and clears the tour-button stage.
		s.tutorial.restartTutorial();
		Assert.True(s.tutorial.TutorialIntroduction);
		Assert.False(s.tutorial.TourButton);
		Assert.True(s.tutorial.transform.Find("Canvas/TutorialIntroduction").gameObject.activeSelf);

		// The next visit starts without the tutorial, and the touch hints seen once stay hidden.
		SceneManager.LoadScene("HomeDesigner/Scenes/HD_Cylenor_Evbetec");
		Host.RunFrame();
		s = Scene();
		// On the second visit the tutorial object starts inactive.
		Assert.False(s.tutorial.gameObject.activeSelf);
		Assert.Empty(s.errors);

		GameObject Hints(out GameObject thumb)
		{
			var go = new GameObject("OneTouch");
			// The object starts inactive so the manager's fields are wired before it becomes
			// active.
			go.SetActive(false);
			var hints = go.AddComponent<OneTouchMessageManager>();
			Host.Wire(hints, "oneTouchMessageObject", new GameObject("VRHint"));
			Host.Wire(hints, "PortraitMessageObject2", thumb = new GameObject("ThumbHint"));
			go.SetActive(true);
			return go;
		}
		// One chained assignment sets both statics false: touch mode, no menu open.
		ActiveScreenManager.enableVR = CameraMove.openedMenu = false;
		Hints(out var hint);
		Host.RunFrames(2);
		Assert.True(hint.activeSelf);
		DesignerScene.Tap(Vector3.zero);
		// One tap in touch mode hides the thumb hint.
		Assert.False(hint.activeSelf);
		ActiveScreenManager.enableVR = true;
		Host.SetButton("Fire1", true);
		Host.RunFrames(20);
		Host.SetButton("Fire1", false);
		// Holding Fire1 in VR for 20 frames completes both hints, which are stored as complete in
		// PlayerPrefs.
		Assert.Equal("complete", PlayerPrefs.GetString("ThumbTutorial"));
		Assert.Equal("complete", PlayerPrefs.GetString("VRTutorial"));
		ActiveScreenManager.enableVR = false;
		Hints(out hint);
		Host.RunFrames(2);
		// A new set of hints then starts hidden, with both recorded as seen.
		Assert.False(hint.activeSelf);
	}

	[Fact]
	public void F9_LightingSetsBrightnessAndSun()
	{
		var s = Scene();
		s.buttons.openLightPanel();
		Host.RunFrame();
		var panel = Find<LightSelection>();
		Slider Slider(string name) => panel.transform.Find("Panel/" + name).GetComponent<Slider>();
		InputField Input(string name) => panel.transform.Find("Panel/" + name).GetComponent<InputField>();
		// The panel opens showing brightness 1 and a sun angle of 50.
		Assert.Equal("1", Input("BrightInput").text);
		Assert.Equal(50, float.Parse(Input("SunInput").text), 3);

		Input("BrightInput").text = "3";
		panel.onBrightSliderInputChange();
		// Both handlers are called, as they would be after an edit, and the intensity becomes 3.
		panel.onBrightSliderChange();
		Assert.Equal(3, s.sun.GetComponent<Light>().intensity);
		Slider("SunSlider").value = 30;
		panel.onSunSliderChange();
		Slider("HouseSlider").value = 90;
		panel.onHouseSliderChange();
		// Sun 30 and house 90 give a rotation of Euler(30, 90, 180); Quaternion.Angle is used
		// because the same rotation can come back as different Euler angles.
		Assert.True(Quaternion.Angle(Quaternion.Euler(30, 90, 180), s.sun.transform.rotation) < 0.01f, s.sun.transform.eulerAngles.ToString());
		Assert.Equal("30", Input("SunInput").text);
		Assert.Equal("90", Input("HouseInput").text);
		// An angle past the slider's end is taken as the end.
		Input("SunInput").text = "500";
		panel.onSunSliderInputChange();
		// 500 is past both sliders: the sun slider stops at 180 and the house slider at 360.
		Assert.Equal(180, Slider("SunSlider").value);
		Input("HouseInput").text = "500";
		panel.onHouseSliderInputChange();
		Assert.Equal(360, Slider("HouseSlider").value);

		panel.acceptSettings();
		Host.RunFrame();
		Assert.Null(Find<LightSelection>());
		Assert.True(s.buttons.GetComponent<Canvas>().enabled);

		// Opened again, changed, then cancelled: the light is as it was when the panel opened.
		var rotation = s.sun.transform.rotation;
		s.buttons.openLightPanel();
		Host.RunFrame();
		panel = Find<LightSelection>();
		Slider("SunSlider").value = 60;
		panel.onSunSliderChange();
		Input("BrightInput").text = "1";
		panel.onBrightSliderInputChange();
		panel.onBrightSliderChange();
		panel.cancelSettings();
		// Cancel brings back intensity 3 and the rotation from before reopening, undoing the sun
		// at 60 and the brightness of 1.
		Assert.Equal(3, s.sun.GetComponent<Light>().intensity);
		Assert.True(Quaternion.Angle(rotation, s.sun.transform.rotation) < 0.01f, s.sun.transform.eulerAngles.ToString());
		Assert.Empty(s.errors);
	}

	[Fact]
	public void F9_WithoutADirectionalLight_SlidersMoveAndCancelCloses()
	{
		var s = Scene();
		// The rename sets up the case without a directional light that the test's name refers to.
		s.sun.name = "Sun";
		s.buttons.openLightPanel();
		Host.RunFrame();
		var panel = Find<LightSelection>();
		panel.transform.Find("Panel/SunSlider").GetComponent<Slider>().value = 30;
		panel.onSunSliderChange();
		panel.transform.Find("Panel/HouseSlider").GetComponent<Slider>().value = 90;
		panel.onHouseSliderChange();
		Assert.Equal("30", panel.transform.Find("Panel/SunInput").GetComponent<InputField>().text);
		Assert.Equal("90", panel.transform.Find("Panel/HouseInput").GetComponent<InputField>().text);
		panel.cancelSettings();
		Host.RunFrame();
		Assert.Null(Find<LightSelection>());
		Assert.True(s.buttons.GetComponent<Canvas>().enabled);
		Assert.Empty(s.errors);
	}

	[Fact]
	public void F10_DesignerScreen_PanelsVrScreenshotAndWalking()
	{
		var s = Scene();
		s.buttons.openSideButtonPanel();
		// The side panel opens and closes, and showTour hides tour mode and stores TourClosed = 1.
		Assert.True(s.buttons.SidePanel.activeSelf);
		s.buttons.closePanel();
		Assert.False(s.buttons.SidePanel.activeSelf);
		s.buttons.showTour();
		Assert.False(s.buttons.TourMode.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("TourClosed"));

		s.buttons.VRMode();
		Host.RunFrames(10);
		Assert.True(DesignerActiveScreenManager.enableVR);
		// VR mode loads the Cardboard device and hides the screen buttons; sendToNonVR undoes both
		// and stores VRMode as False.
		Assert.Equal("Cardboard", UnityEngine.VR.VRSettings.loadedDeviceName);
		Assert.False(s.buttons.GetComponent<Canvas>().enabled);
		s.pivot.morePressed();
		s.pivot.sendToNonVR();
		Host.RunFrames(10);
		Assert.False(DesignerActiveScreenManager.enableVR);
		Assert.Equal("False", PlayerPrefs.GetString("VRMode"));
		Assert.Equal("None", UnityEngine.VR.VRSettings.loadedDeviceName);
		Assert.True(s.buttons.GetComponent<Canvas>().enabled);
		Assert.False(s.buttons.TourMode.activeSelf);

		s.buttons.takeScreenshot();
		Host.RunFrame();
		// The screenshot is written to dataPath under a fixed file name.
		Assert.True(File.Exists(Path.Combine(dataPath, "norvoZa_Screenshot.png")));

		// A walk button held with a finger down moves the player forward; letting go stops it.
		var start = s.player.transform.position;
		// A stationary touch holds the walk button down; 30 frames must move the player more than
		// 0.5 forward in z.
		Host.SetTouches(new Touch { phase = TouchPhase.Stationary, position = new Vector2(100, 100) });
		s.screen.walkForward();
		Host.RunFrames(30);
		Assert.True(s.player.transform.position.z > start.z + 0.5f);
		Host.SetTouches();
		Host.RunFrames(2);
		var stopped = s.player.transform.position;
		Host.RunFrames(10);
		// Two frames after the touch ends, z must stay the same to three places over ten more
		// frames.
		Assert.Equal(stopped.z, s.player.transform.position.z, 3);

		new GameObject("SceneLoader").AddComponent<DesignerUpdateScene>();
		Host.RunFrames(2);
		// DesignerUpdateScene switches to HD_AssetScene, and the player object survives the load.
		Assert.Equal("HD_AssetScene", SceneManager.GetActiveScene().name);
		Assert.True(s.player);
		Assert.Empty(s.errors);
	}

	[Fact]
	public void F10_WalkingBackFromAWall_AndAPinchWithOneFingerStill()
	{
		var s = Scene();
		// Close up to the wall ahead, the walk-back button moves the player away on every frame.
		s.player.transform.position = new Vector3(-1.5f, 1.5f, 4.75f);
		Host.SetTouches(new Touch { phase = TouchPhase.Stationary, position = new Vector2(100, 100) });
		s.screen.walkBackwards();
		for (int i = 0; i < 5; i++)
		{
			var z = s.player.transform.position.z;
			Host.RunFrame();
			Assert.True(s.player.transform.position.z < z - 0.02f, i + ": " + s.player.transform.position);
		}
		Host.SetTouches();
		Host.RunFrames(2);

		// The first finger slides right toward the still second one: a pinch, so no sideways move.
		var x = s.player.transform.position.x;
		for (int i = 0; i < 10; i++)
		{
			// Finger 0 moves 10 pixels right per frame toward finger 1, which stays at x 400; as a
			// pinch, this must leave the player's x unchanged to three places.
			Host.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Moved, position = new Vector2(100 + 10 * i, 100), deltaPosition = new Vector2(10, 0) },
				new Touch { fingerId = 1, phase = TouchPhase.Stationary, position = new Vector2(400, 100) });
			Host.RunFrame();
		}
		Host.SetTouches();
		Assert.Equal(x, s.player.transform.position.x, 3);
		Assert.Empty(s.errors);
	}
}
