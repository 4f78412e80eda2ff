using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives tap selection in the room view. A first tap highlights an object or one material slot of
/// a painted surface. A second tap on the same target opens its editing menu. Also holds the
/// scene's tagged materials and the paint colour grid.
/// </summary>
public class MaterialController : MonoBehaviour 
{
	/// <summary>
	/// The object picked by the latest press. It is reset to this controller's own GameObject when
	/// nothing is selected, so it is rarely null once a tap has been handled.
	/// </summary>
	[HideInInspector] public GameObject currentObject;
	private GameObject prevObject;
	/// <summary>
	/// Submesh or material slot of currentObject under the latest press, or -1 for whole-object
	/// selections and misses.
	/// </summary>
	[HideInInspector] public int currentMatIndex;
	private int prevMatIndex;
	[HideInInspector] public Material[] currentMaterials;
	private float tapTimer;

	private Camera cam;
	private GameObject selector;

	[HideInInspector] public Material originalMaterial;
	private Color originalEmissionColor;
	private Texture originalEmissionTexture;
	[HideInInspector] public Material blankMaterial;
	[HideInInspector] public Material originalSharedMaterial;

	[HideInInspector] public GameObject highlightBox;
	private LineRenderer line;

	private GameObject objectPopupMenu;

	private RaycastHit hit;
	/// <summary>
	/// -1 means no material slot. It is used for layer objects and for surfaces whose hit triangle
	/// could not be matched to a submesh.
	/// </summary>
	[HideInInspector] public int materialIndex = -1;

	/// <summary>
	/// The target and slot of the last completed first tap. The second-tap check compares against
	/// these, so both must be reset whenever the selection is dropped.
	/// </summary>
	private GameObject repeatClick;
	private int repeatMatIndex;
	private bool isSecondClick;

	/// <summary>
	/// True when the highlighted slot already held a per-renderer "(Instance)" material before
	/// highlighting. deactivateSelection uses it to choose between restoring emission and swapping
	/// back a shared material.
	/// </summary>
	[HideInInspector] public bool isInstance;

	/// <summary>
	/// Static, so every instance and other scripts share one switch. While false, Update ignores
	/// all input.
	/// </summary>
	[HideInInspector] public static bool selecting = false;
	/// <summary>
	/// When set, the next Update selects whatever sits at the centre of the viewport without a
	/// press and treats it as an already-tapped first click.
	/// </summary>
	public static bool autoFirstSelect;
	public static Collider cameraCollider;
	[HideInInspector] public int selectableLayer;

	public static bool materialsReady;

	[HideInInspector] public GameObject originalObject;

	/// <summary>
	/// Only scene materials whose names contain this marker are collected into materialsHolder.
	/// </summary>
	[HideInInspector] public string delimiter = "___";

	public Dictionary<string, List<Material>> matDict;
	public PaintData[] paints;
	private ObjectController objController;
	[SerializeField] private GameObject AcceptEditButton;

	/// <summary>
	/// Emission tint for the highlighted material slot. It is kept dim so the checkerboard map
	/// stays readable over the base colour.
	/// </summary>
	private Color highlightColor = new Color(0.3f, 0.3f, 0f, 1f);

	public List<Material> materialsHolder = new List<Material>();

	/// <summary>
	/// Number of rows in the paint grid, the second array index.
	/// </summary>
	public int gridI = 80;
	/// <summary>
	/// Number of columns in the paint grid, the first array index. The arrays are sized [gridJ,
	/// gridI], so the entries are read as color_grid[column, row].
	/// </summary>
	public int gridJ = 8;
	public Color[,] color_grid;
	public string[,] color_info;

	/// <summary>
	/// Order matters here. The camera, layer and controller lookups must exist before Update can
	/// run a selection, and the highlight line must exist before drawHighlight or
	/// deactivateSelection touch it.
	/// </summary>
	void Start()
	{
		cam = Camera.main;
		// Expects the main camera to have a parent that holds a Collider. acceptObjectForEditing
		// re-enables it.
		cameraCollider = cam.transform.parent.GetComponentInChildren<Collider>();
		selectableLayer = LayerMask.NameToLayer("Selectable Object");
		objController = GameObject.FindObjectOfType<ObjectController>();
		// originalMaterial and blankMaterial are scratch materials. originalMaterial later
		// receives copied properties of the slot being edited, so the menu can compare against or
		// restore the pre-edit look.
		originalMaterial = new Material(Shader.Find("Standard"));
		blankMaterial = new Material(Shader.Find("Standard"));
		// Color.clear means the slot had no emission to restore, so turnOffEmission disables the
		// keyword instead.
		originalEmissionColor = Color.clear;

		if (highlightBox == null || line == null)
		{
			getHighlight();
		}
		// Pointing repeatClick at this controller and the slot at -1 means no real target can
		// count as a second tap yet.
		repeatClick = this.gameObject;
		repeatMatIndex = -1;
		// The coroutine body runs to its first yield immediately, so materialsHolder is filled and
		// the queued file load is triggered within this call.
		StartCoroutine(gatherMaterials());

		// A single popup is created once and reused. Selection code only toggles its Canvas.
		objectPopupMenu = (GameObject)Instantiate(Resources.Load("ObjectInfoPopup", typeof(GameObject)));

		initializePaints();
	}

	//Getting all the materials in scene
	IEnumerator gatherMaterials()
	{
		Renderer[] list = GameObject.FindObjectsOfType<Renderer>();
		foreach (Renderer rend in list)
		{
			// sharedMaterials is read so the scan does not create per-renderer copies. Empty slots
			// appear as null and are only logged.
			foreach (Material mat in rend.sharedMaterials)
			{
				if (mat != null)
				{
					// The Contains check keeps the list free of duplicates when several renderers
					// share one material. Each check scans the list, so the total cost grows with
					// the square of the number of tagged materials.
					if (mat.name.Contains(delimiter) && !materialsHolder.Contains(mat))
					{
						materialsHolder.Add(mat);
					}
				}
				else
				{
					Debug.Log("########## Null Material: ################# " + rend.gameObject.name);
				}
			}
		}
		materialsReady = true;
		// Replayed material changes look their materials up in matDict, so it is filled first.
		MaterialSelection.initializeMenu(this);
		
		//Moved load queue to check after all mats are made:
		DesignerActionController.loadQueuedFile();

		yield return null;
	}

	/// <summary>
	/// Builds the fixed paint palette once. color_grid holds the swatch colour and color_info holds
	/// the label text for the same cell. Cells left unset stay fully transparent black with an
	/// empty label, so a grid consumer can tell them apart by alpha 0.
	/// </summary>
	void initializePaints()
	{
		// Guarded, so a grid assigned before Start is kept as is.
		if(color_grid == null)
		{
			// The first dimension is the column (gridJ = 8) and the second is the row (gridI =
			// 80). Every literal index below must stay within [0..7, 0..79].
			color_grid = new Color[gridJ, gridI];
				color_info = new string[gridJ, gridI];

				// Pre-fill every cell so unused cells read as empty rather than as default opaque
				// colours.
				for (int i = 0; i < gridI; i++) {
					for (int j = 0; j < gridJ; j++) {
						color_grid[j, i] = new Color (0f, 0f, 0f, 0f);
						color_info[j,i] = System.String.Empty;
					}
				}

			//Create colors so they are all here! Paletter!~
			//Column 1 - 0
			color_grid[0,0] = new Color(0.890625f, 0.8515625f, 0.8515625f); //Sherwin Williams SW 6280 Mauve Tinge
			// Label text is three lines: code, name, then the RGB triple shown to the user.
			color_info[0,0] = "Sherwin Williams SW 6280\nMauve Tinge\nR = 228  G = 218 B = 218";
			color_grid[0,1] = new Color(0.890625f, 0.83203125f, 0.8125f); //Sherwin Williams SW 6287 White Beet
			color_info[0,1] = "Sherwin Williams SW 6287\nWhite Beet\nR = 228  G = 213 B = 208";
			color_grid[0,2] = new Color(0.875f, 0.8125f, 0.80078125f); //Sherwin Williams SW 6294 Rose of Sharon
			color_info[0,2] = "Sherwin Williams SW 6294\nRose of Sharon\nR = 224  G = 208 B = 205";
			color_grid[0,3] = new Color(0.90234375f, 0.83203125f, 0.80859375f); //Sherwin Williams SW 6301 Patient White
			color_info[0,3] = "Sherwin Williams SW 6301\nPatient White\nR = 231  G = 213 B = 207";
			color_grid[0,4] = new Color(0.90234375f, 0.8203125f, 0.80078125f); //Sherwin Williams SW 6308 Possibly Pink
			color_info[0,4] = "Sherwin Williams SW 6308\nPossibly Pink\nR = 231  G = 210 B = 205";
			color_grid[0,5] = new Color(0.90234375f, 0.8125f, 0.78125f); //Sherwin Williams SW 6315 White Dogwood
			color_info[0,5] = "Sherwin Williams SW 6315\nWhite Dogwood\nR = 231  G = 208 B = 200";
			//Column 2 - 1
			color_grid[1,0] = new Color(0.83203125f, 0.76171875f, 0.79296875f); // Wallflower
			color_info[1,0] = "Sherwin Williams SW 6281\nWallflower\nR = 213  G = 195 B = 203";
			color_grid[1,1] = new Color(0.8359375f, 0.7421875f, 0.75f); // SW 6288 Rosebud
			color_info[1,1] = "Sherwin Williams SW 6288\nRosebud\nR = 214  G = 190 B = 192";
			color_grid[1,2] = new Color(0.875f, 0.76953125f, 0.76953125f); // SW 6295 Demure
			color_info[1,2] = "Sherwin Williams SW 6295\nDemure\nR = 224  G = 197 B = 197";
			color_grid[1,3] = new Color(0.89453125f, 0.765625f, 0.74609375f); // SW 6302 Innocence
			color_info[1,3] = "Sherwin Williams SW 6302\nInnocence\nR = 229  G = 196 B = 191";
			color_grid[1,4] = new Color(0.8828125f, 0.7578125f, 0.75f); // SW 6309 Charming Pink
			color_info[1,4] = "Sherwin Williams SW 6309\nCharming Pink\nR = 226  G = 194 B = 192";
			color_grid[1,5] = new Color(0.8828125f, 0.7421875f, 0.72265625f); // SW 6316 Rosy Outlook
			color_info[1,5] = "Sherwin Williams SW 6316\nRosy Outlook\nR = 226  G = 190 B = 185";
			//Column 3 - 2
			color_grid[2,0] = new Color(0.62109375f, 0.48046875f, 0.5390625f); // SW 6283 Thistle
			color_info[2,0] = "Sherwin Williams SW 6283\nThistle\nR = 159  G = 123 B = 138";
			color_grid[2,1] = new Color(0.64453125f, 0.48828125f, 0.5390625f); // SW 6290 Rose
			color_info[2,1] = "Sherwin Williams SW 6290\nRose\nR = 165  G = 125 B = 138";
			color_grid[2,2] = new Color(0.70703125f, 0.51171875f, 0.53125f); // SW 6297 Rose Embroidery
			color_info[2,2] = "Sherwin Williams SW 6297\nRose Embroidery\nR = 181  G = 131 B = 136";
			color_grid[2,3] = new Color(0.69140625f, 0.48046875f, 0.484375f); // SW 6304 Pressed Flower
			color_info[2,3] = "Sherwin Williams SW 6304\nPressed Flower\nR = 177  G = 123 B = 124";
			color_grid[2,4] = new Color(0.7421875f, 0.43359375f, 0.453125f); // SW 6311 Memorable Rose
			color_info[2,4] = "Sherwin Williams SW 6311\nMemorable Rose\nR = 190  G = 111 B = 116";
			color_grid[2,5] = new Color(0.7421875f, 0.453125f, 0.4375f); // SW 6318 Resounding Rose
			color_info[2,5] = "Sherwin Williams SW 6318\nResounding Rose\nR = 190  G = 116 B = 112";
			//Column 4 - 3
			color_grid[3,0] = new Color(0.3046875f, 0.17578125f, 0.2578125f); // SW 6286 Mature Grape
			color_info[3,0] = "Sherwin Williams SW 6286\nMature Grape\nR = 78  G = 45 B = 66";
			color_grid[3,1] = new Color(0.34375f, 0.1796875f, 0.2578125f); // SW 6293 Fabulous Grape
			color_info[3,1] = "Sherwin Williams SW 6293\nFabulous Grape\nR = 88  G = 46 B = 66";
			color_grid[3,2] = new Color(0.3125f, 0.17578125f, 0.203125f); // SW 6300 Burgundy
			color_info[3,2] = "Sherwin Williams SW 6300\nBurgundy\nR = 80  G = 45 B = 52";
			color_grid[3,3] = new Color(0.36328125f, 0.17578125f, 0.203125f); // SW 6307 Fine Wine
			color_info[3,3] = "Sherwin Williams SW 6307\nFine Wine\nR = 93  G = 45 B = 52";
			color_grid[3,4] = new Color(0.4296875f, 0.18359375f, 0.2109375f); // SW 6314 Luxurious Red
			color_info[3,4] = "Sherwin Williams SW 6314\nLuxurious Red\nR = 110  G = 47 B = 54";
			color_grid[3,5] = new Color(0.46875f, 0.17578125f, 0.19140625f); // SW 6321 Red Bay
			color_info[3,5] = "Sherwin Williams SW 6321\nRed Bay\nR = 120  G = 45 B = 49";

			// Column 5 - 6
			color_grid[0,6] = new Color(0.921875f, 0.84765625f, 0.796875f); // Sherwin Williams SW 6322 Intimate White
			color_info[0,6] = "Sherwin Williams SW 6322\nIntimate White\nR = 236  G = 217 B = 204";
			color_grid[0,7] = new Color(0.91796875f, 0.84375f, 0.79296875f); // Sherwin Williams SW 6329 Faint Coral
			color_info[0,7] = "Sherwin Williams SW 6329\nFaint Coral\nR = 235  G = 216 B = 203";
			color_grid[0,8] = new Color(0.91015625f, 0.84765625f, 0.77734375f); // Sherwin Williams SW 6336 Near Peach
			color_info[0,8] = "Sherwin Williams SW 6336\nNear Peach\nR = 233  G = 217 B = 199";
			color_grid[0,9] = new Color(0.921875f, 0.859375f, 0.77734375f); // Sherwin Williams SW 6343 Alluring White
			color_info[0,9] = "Sherwin Williams SW 6343\nAlluring White\nR = 236  G = 220 B = 199";
			color_grid[0,10] = new Color(0.91015625f, 0.84375f, 0.73828125f); // Sherwin Williams SW 6350 Intricate Ivory
			color_info[0,10] = "Sherwin Williams SW 6350\nIntricate Ivory\nR = 233  G = 216 B = 189";

			// Column 6 - 7
			color_grid[1,6] = new Color(0.91015625f, 0.77734375f, 0.70703125f); // Sherwin Williams SW 6323 Romance
			color_info[1,6] = "Sherwin Williams SW 6323\nRomance\nR = 233  G = 199 B = 181";
			color_grid[1,7] = new Color(0.8984375f, 0.7578125f, 0.6953125f); // Sherwin Williams SW 6330 Quint Peche
			color_info[1,7] = "Sherwin Williams SW 6330\nQuint Peche\nR = 230  G = 194 B = 178";
			color_grid[1,8] = new Color(0.91015625f, 0.78515625f, 0.6875f); // Sherwin Williams SW 6337 Spun Sugar
			color_info[1,8] = "Sherwin Williams SW 6337\nSpun Sugar\nR = 233  G = 201 B = 176";
			color_grid[1,9] = new Color(0.8984375f, 0.77734375f, 0.6640625f); // Sherwin Williams SW 6344 Peach Fuzz
			color_info[1,9] = "Sherwin Williams SW 6344\nPeach Fuzz\nR = 230  G = 199 B = 170";
			color_grid[1,10] = new Color(0.90234375f, 0.7734375f, 0.63671875f); // Sherwin Williams SW 6351 Sweet Orange
			color_info[1,10] = "Sherwin Williams SW 6351\nSweet Orange\nR = 231  G = 198 B = 163";

			// Column 7 - 2
			color_grid[2,6] = new Color(0.76171875f, 0.48046875f, 0.40625f); // Sherwin Williams SW 6325 Constant Coral
			color_info[2,6] = "Sherwin Williams SW 6325\nConstant Coral\nR = 195  G = 123 B = 104";
			color_grid[2,7] = new Color(0.76953125f, 0.51171875f, 0.42578125f); // Sherwin Williams SW 6332 Coral Island
			color_info[2,7] = "Sherwin Williams SW 6332\nCoral Island\nR = 197  G = 131 B = 109";
			color_grid[2,8] = new Color(0.8125f, 0.53125f, 0.3984375f); // Sherwin Williams SW 6339 Persommon
			color_info[2,8] = "Sherwin Williams SW 6339\nPersommon\nR = 208  G = 136 B = 102";
			color_grid[2,9] = new Color(0.8359375f, 0.55078125f, 0.390625f); // Sherwin Williams SW 6346 Flame Orange
			color_info[2,9] = "Sherwin Williams SW 6346\nFlame Orange\nR = 214  G = 141 B = 100";
			color_grid[2,10] = new Color(0.796875f, 0.5390625f, 0.34765625f); // Sherwin Williams SW 6353 Chivalry Copper
			color_info[2,10] = "Sherwin Williams SW 6353\nChivalry Copper\nR = 204  G = 138 B = 89";

			// Column 8 - 3
			color_grid[3,6] = new Color(0.41015625f, 0.1484375f, 0.125f); // Sherwin Williams SW 6328 Fireweed
			color_info[3,6] = "Sherwin Williams SW 6328\nFireweed\nR = 105  G = 38 B = 32";
			color_grid[3,7] = new Color(0.44921875f, 0.1640625f, 0.1171875f); // Sherwin Williams SW 6335 Fired Brick
			color_info[3,7] = "Sherwin Williams SW 6335\nFired Brick\nR = 115  G = 42 B = 30";
			color_grid[3,8] = new Color(0.53515625f, 0.22265625f, 0.13671875f); // Sherwin Williams SW 6342 Spicy Hue
			color_info[3,8] = "Sherwin Williams SW 6342\nSpicy Hue\nR = 137  G = 57 B = 35";
			color_grid[3,9] = new Color(0.5625f, 0.26953125f, 0.14453125f); // Sherwin Williams SW 6349 Pennywise
			color_info[3,9] = "Sherwin Williams SW 6349\nPennywise\nR = 144  G = 69 B = 37";
			color_grid[3,10] = new Color(0.58203125f, 0.31640625f, 0.1484375f); // Sherwin Williams SW 6356 Copper Mountain
			color_info[3,10] = "Sherwin Williams SW 6356\nCopper Mountain\nR = 149  G = 81 B = 38";

			// Column 9 - 11
			color_grid[0,11] = new Color(0.921875f, 0.859375f, 0.765625f); // Sherwin Williams SW 6357 Choise Cream
			color_info[0,11] = "Sherwin Williams SW 6357\nChoise Cream\nR = 236  G = 220 B = 196";
			color_grid[0,12] = new Color(0.93359375f, 0.88671875f, 0.77734375f); // Sherwin Williams SW 6364 Eggwhite
			color_info[0,12] = "Sherwin Williams SW 6364\nEggwhite\nR = 239  G = 227 B = 199";
			color_grid[0,13] = new Color(0.921875f, 0.875f, 0.73828125f); // Sherwin Williams SW 6371 Vanillin
			color_info[0,13] = "Sherwin Williams SW 6371\nVanillin\nR = 236  G = 224 B = 189";
			color_grid[0,14] = new Color(0.93359375f, 0.88671875f, 0.78125f); // Sherwin Williams SW 6378 Crisp Linen
			color_info[0,14] = "Sherwin Williams SW 6378\nCrisp Linen\nR = 239  G = 227 B = 200";
			color_grid[0,15] = new Color(0.91796875f, 0.90625f, 0.828125f); // Sherwin Williams SW 6385 Dover White
			color_info[0,15] = "Sherwin Williams SW 6385\nDover White\nR = 235  G = 232 B = 212";

			// Column 10 - 12
			color_grid[1,11] = new Color(0.91015625f, 0.79296875f, 0.64453125f); // Sherwin Williams SW 6358 Creamery
			color_info[1,11] = "Sherwin Williams SW 6358\nCreamery\nR = 233  G = 203 B = 165";
			color_grid[1,12] = new Color(0.93359375f, 0.83203125f, 0.65234375f); // Sherwin Williams SW 6365 Cachet Cream
			color_info[1,12] = "Sherwin Williams SW 6365\nCachet Cream\nR = 239  G = 213 B = 167";
			color_grid[1,13] = new Color(0.921875f, 0.8203125f, 0.609375f); // Sherwin Williams SW 6372 Inviting Ivory
			color_info[1,13] = "Sherwin Williams SW 6372\nInviting Ivory\nR = 236  G = 210 B = 156";
			color_grid[1,14] = new Color(0.9296875f, 0.8515625f, 0.6640625f); // Sherwin Williams SW 6379 Jersey Cream
			color_info[1,14] = "Sherwin Williams SW 6379\nJersey Cream\nR = 238  G = 218 B = 170";
			color_grid[1,15] = new Color(0.91015625f, 0.8515625f, 0.6953125f); // Sherwin Williams SW 6386 Napery
			color_info[1,15] = "Sherwin Williams SW 6386\nNapery\nR = 233  G = 218 B = 178";

			// Column 11 - 13
			color_grid[2,11] = new Color(0.80078125f, 0.55078125f, 0.30859375f); // Sherwin Williams SW 6360 Folksy Gold
			color_info[2,11] = "Sherwin Williams SW 6360\nFolksy Gold\nR = 205  G = 141 B = 79";
			color_grid[2,12] = new Color(0.8671875f, 0.66015625f, 0.35546875f); // Sherwin Williams SW 6367 Viva Gold
			color_info[2,12] = "Sherwin Williams SW 6367\nViva Gold\nR = 222  G = 169 B = 91";
			color_grid[2,13] = new Color(0.85546875f, 0.66796875f, 0.3203125f); // Sherwin Williams SW 6374 Torchlight
			color_info[2,13] = "Sherwin Williams SW 6374\nTorchlight\nR = 219  G = 171 B = 82";
			color_grid[2,14] = new Color(0.8203125f, 0.65625f, 0.32421875f); // Sherwin Williams SW 6381 Anjou Pear
			color_info[2,14] = "Sherwin Williams SW 6381\nAnjou Pear\nR = 210  G = 168 B = 83";
			color_grid[2,15] = new Color(0.7890625f, 0.65234375f, 0.375f); // Sherwin Williams SW 6388 Golden Fleece
			color_info[2,15] = "Sherwin Williams SW 6388\nGolden Fleece\nR = 202  G = 167 B = 96";

			// Column 12 - 14
			color_grid[3,11] = new Color(0.6171875f, 0.359375f, 0.1484375f); // Sherwin Williams SW 6363 Gingery
			color_info[3,11] = "Sherwin Williams SW 6363\nGingery\nR = 158  G = 92 B = 38";
			color_grid[3,12] = new Color(0.640625f, 0.40234375f, 0.1328125f); // Sherwin Williams SW 6370 Ssaucy Gold
			color_info[3,12] = "Sherwin Williams SW 6370\nSsaucy Gold\nR = 164  G = 103 B = 34";
			color_grid[3,13] = new Color(0.6484375f, 0.43359375f, 0.1328125f); // Sherwin Williams SW 6377 Butterscotch
			color_info[3,13] = "Sherwin Williams SW 6377\nButterscotch\nR = 166  G = 111 B = 34";
			color_grid[3,14] = new Color(0.65234375f, 0.44921875f, 0.11328125f); // Sherwin Williams SW 6384 Cut the Mustard
			color_info[3,14] = "Sherwin Williams SW 6384\nCut the Mustard\nR = 167  G = 115 B = 29";
			color_grid[3,15] = new Color(0.56640625f, 0.42578125f, 0.1640625f); // Sherwin Williams SW 6391 Gallant Gold
			color_info[3,15] = "Sherwin Williams SW 6391\nGallant Gold\nR = 145  G = 109 B = 42";

			// Column 13 - 16
			color_grid[0,16] = new Color(0.90234375f, 0.8671875f, 0.7109375f); //Sherwin Williams SW 6392 Vital Yellow
			color_info[0,16] = "Sherwin Williams SW 6392\nVital Yellow\nR = 231  G = 222 B = 182";
			color_grid[0,17] = new Color(0.87890625f, 0.8671875f, 0.71484375f); //Sherwin Williams SW 6399 Chamomile
			color_info[0,17] = "Sherwin Williams SW 6399\nChamomile\nR = 225  G = 222 B = 183";
			color_grid[0,18] = new Color(0.875f, 0.86328125f, 0.71875f); //Sherwin Williams SW 6406 Ionic Ivory
			color_info[0,18] = "Sherwin Williams SW 6406\nIonic Ivory\nR = 224  G = 221 B = 184";
			color_grid[0,19] = new Color(0.8828125f, 0.8671875f, 0.734375f); //Sherwin Williams SW 6413 Restoration Ivory
			color_info[0,19] = "Sherwin Williams SW 6413\nRestoration Ivory\nR = 226  G = 222 B = 188";
			color_grid[0,20] = new Color(0.90234375f, 0.90234375f, 0.796875f); //Sherwin Williams SW 6420 Queen Anne's Lace
			color_info[0,20] = "Sherwin Williams SW 6420\nQueen Anne's Lace\nR = 231  G = 231 B = 204";

			// Column 14 - 17
			color_grid[1,16] = new Color(0.875f, 0.82421875f, 0.61328125f); // Sherwin Williams SW 6393 Convivial Yellow
			color_info[1,16] = "Sherwin Williams SW 6393\nConvivial Yellow\nR = 224  G = 211 B = 157";
			color_grid[1,17] = new Color(0.84765625f, 0.8046875f, 0.5625f); // Sherwin Williams SW 6400 Lucent Yellow
			color_info[1,17] = "Sherwin Williams SW 6400\nLucent Yellow\nR = 217  G = 206 B = 144";
			color_grid[1,18] = new Color(0.8203125f, 0.78125f, 0.56640625f); // Sherwin Williams SW 6407 Ancestral Gold
			color_info[1,18] = "Sherwin Williams SW 6407\nAncestral Gold\nR = 210  G = 200 B = 145";
			color_grid[1,19] = new Color(0.82421875f, 0.81640625f, 0.6171875f); // Sherwin Williams SW 6414 Rice Paddy
			color_info[1,19] = "Sherwin Williams SW 6414\nRice Paddy\nR = 211  G = 209 B = 158";
			color_grid[1,20] = new Color(0.84765625f, 0.85546875f, 0.6875f); // Sherwin Williams SW 6421 Celery
			color_info[1,20] = "Sherwin Williams SW 6421\nCelery\nR = 217  G = 219 B = 176";

			// Column 15 - 18
			color_grid[2,16] = new Color(0.7265625f, 0.609375f, 0.25f); // Sherwin Williams SW 6395 Alchemy
			color_info[2,16] = "Sherwin Williams SW 6395\nAlchemy\nR = 186  G = 156 B = 64";
			color_grid[2,17] = new Color(0.6796875f, 0.62109375f, 0.27734375f); // Sherwin Williams SW 6402 Antiquity
			color_info[2,17] = "Sherwin Williams SW 6402\nAntiquity\nR = 174  G = 159 B = 71";
			color_grid[2,18] = new Color(0.609375f, 0.5625f, 0.28515625f); // Sherwin Williams SW 6409 Edgy Gold
			color_info[2,18] = "Sherwin Williams SW 6409\nEdgy Gold\nR = 156  G = 144 B = 73";
			color_grid[2,19] = new Color(0.64453125f, 0.62890625f, 0.31640625f); // Sherwin Williams SW 6416 Sassy Green
			color_info[2,19] = "Sherwin Williams SW 6416\nSassy Green\nR = 165  G = 161 B = 81";
			color_grid[2,20] = new Color(0.61328125f, 0.640625f, 0.390625f); // Sherwin Williams SW 6423 Ryegrass
			color_info[2,20] = "Sherwin Williams SW 6423\nRyegrass\nR = 157  G = 164 B = 100";

			// Column 16 - 19
			color_grid[3,16] = new Color(0.51953125f, 0.3984375f, 0.1328125f); // Sherwin Williams SW 6398 Sconce Gold
			color_info[3,16] = "Sherwin Williams SW 6398\nSconce Gold\nR = 133  G = 102 B = 34";
			color_grid[3,17] = new Color(0.49609375f, 0.4296875f, 0.15234375f); // Sherwin Williams SW 6405 Fervent Brass
			color_info[3,17] = "Sherwin Williams SW 6405\nFervent Brass\nR = 127  G = 110 B = 39";
			color_grid[3,18] = new Color(0.39453125f, 0.34765625f, 0.18359375f); // Sherwin Williams SW 6412 Eminent Bronze
			color_info[3,18] = "Sherwin Williams SW 6412\nEminent Bronze\nR = 101  G = 89 B = 47";
			color_grid[3,19] = new Color(0.30078125f, 0.3046875f, 0.10546875f); // Sherwin Williams SW 6419 Sauaro
			color_info[3,19] = "Sherwin Williams SW 6419\nSauaro\nR = 77  G = 78 B = 27";
			color_grid[3,20] = new Color(0.2890625f, 0.3203125f, 0.1328125f); // Sherwin Williams SW 6426 Basque Green
			color_info[3,20] = "Sherwin Williams SW 6426\nBasque Green\nR = 74  G = 82 B = 34";

			// Column 17 - 21
			color_grid[0,21] = new Color(0.859375f, 0.890625f, 0.76171875f); // Sherwin Williams SW 6427 Sprout
			color_info[0,21] = "Sherwin Williams SW 6427\nSprout\nR = 220  G = 228 B = 195";
			color_grid[0,22] = new Color(0.859375f, 0.88671875f, 0.81640625f); // Sherwin Williams SW 6434 Spinach White
			color_info[0,22] = "Sherwin Williams SW 6434\nSpinach White\nR = 220  G = 227 B = 209";
			color_grid[0,23] = new Color(0.84765625f, 0.88671875f, 0.8203125f); // Sherwin Williams SW 6441 White Mint
			color_info[0,23] = "Sherwin Williams SW 6441\nWhite Mint\nR = 217  G = 227 B = 210";
			color_grid[0,24] = new Color(0.83203125f, 0.87890625f, 0.796875f); // Sherwin Williams SW 6448 Greening
			color_info[0,24] = "Sherwin Williams SW 6448\nGreening\nR = 213  G = 225 B = 204";
			color_grid[0,25] = new Color(0.80859375f, 0.87109375f, 0.81640625f); // Sherwin Williams SW 6455 Fleeting Green
			color_info[0,25] = "Sherwin Williams SW 6455\nFleeting Green\nR = 207  G = 223 B = 209";

			// Column 18 - 22
			color_grid[1,21] = new Color(0.8203125f, 0.85546875f, 0.68359375f); // Sherwin Williams SW 6428 Honeydew
			color_info[1,21] = "Sherwin Williams SW 6428\nHoneydew\nR = 210  G = 219 B = 175";
			color_grid[1,22] = new Color(0.80859375f, 0.8671875f, 0.7421875f); // Sherwin Williams SW 6435 Gratifying Green
			color_info[1,22] = "Sherwin Williams SW 6435\nGratifying Green\nR = 207  G = 222 B = 190";
			color_grid[1,23] = new Color(0.75f, 0.84375f, 0.72265625f); // Sherwin Williams SW 6442 Supreme Green
			color_info[1,23] = "Sherwin Williams SW 6442\nSupreme Green\nR = 192  G = 216 B = 185";
			color_grid[1,24] = new Color(0.7265625f, 0.82421875f, 0.72265625f); // Sherwin Williams SW 6449 Topiary Tint
			color_info[1,24] = "Sherwin Williams SW 6449\nTopiary Tint\nR = 186  G = 211 B = 185";
			color_grid[1,25] = new Color(0.7265625f, 0.80859375f, 0.74609375f); // Sherwin Williams SW 6456 Slow Green
			color_info[1,25] = "Sherwin Williams SW 6456\nSlow Green\nR = 186  G = 207 B = 191";

			// Column 19 - 23
			color_grid[2,21] = new Color(0.59375f, 0.6640625f, 0.43359375f); // Sherwin Williams SW 6430 Great Green
			color_info[2,21] = "Sherwin Williams SW 6430\nGreat Green\nR = 152  G = 170 B = 111";
			color_grid[2,22] = new Color(0.5625f, 0.671875f, 0.47265625f); // Sherwin Williams SW 6437 Haven
			color_info[2,22] = "Sherwin Williams SW 6437\nHaven\nR = 144  G = 172 B = 121";
			color_grid[2,23] = new Color(0.453125f, 0.6171875f, 0.4140625f); // Sherwin Williams SW 6444 Lounge Green
			color_info[2,23] = "Sherwin Williams SW 6444\nLounge Green\nR = 116  G = 158 B = 106";
			color_grid[2,24] = new Color(0.515625f, 0.65234375f, 0.51171875f); // Sherwin Williams SW 6451 Nurture Green
			color_info[2,24] = "Sherwin Williams SW 6451\nNurture Green\nR = 132  G = 167 B = 131";
			color_grid[2,25] = new Color(0.4921875f, 0.64453125f, 0.5546875f); // Sherwin Williams SW 6458 Restful
			color_info[2,25] = "Sherwin Williams SW 6458\nRestful\nR = 126  G = 165 B = 142";

			// Column 20 - 24
			color_grid[3,21] = new Color(0.26171875f, 0.32421875f, 0.15625f); // Sherwin Williams SW 6433 Inverness
			color_info[3,21] = "Sherwin Williams SW 6433\nInverness\nR = 67  G = 83 B = 40";
			color_grid[3,22] = new Color(0.203125f, 0.28125f, 0.1953125f); // Sherwin Williams SW 6440 Courtyard
			color_info[3,22] = "Sherwin Williams SW 6440\nCourtyard\nR = 52  G = 72 B = 50";
			color_grid[3,23] = new Color(0.18359375f, 0.2890625f, 0.1875f); // Sherwin Williams SW 6447 Evergreens
			color_info[3,23] = "Sherwin Williams SW 6447\nEvergreens\nR = 47  G = 74 B = 48";
			color_grid[3,24] = new Color(0.0859375f, 0.25f, 0.15234375f); // Sherwin Williams SW 6454 Shamrock
			color_info[3,24] = "Sherwin Williams SW 6454\nShamrock\nR = 22  G = 64 B = 39";
			color_grid[3,25] = new Color(0.17578125f, 0.2734375f, 0.19921875f); // Sherwin Williams SW 6461 Isle of Pines
			color_info[3,25] = "Sherwin Williams SW 6461\nIsle of Pines\nR = 45  G = 70 B = 51";

			// Column 21 - 26
			color_grid[0,26] = new Color(0.80078125f, 0.87890625f, 0.82421875f); // Sherwin Williams SW 6462 Green Trance
			color_info[0,26] = "Sherwin Williams SW 6462\nGreen Trance\nR = 205  G = 225 B = 211";
			color_grid[0,27] = new Color(0.8046875f, 0.859375f, 0.81640625f); // Sherwin Williams SW 6469 Dewy
			color_info[0,27] = "Sherwin Williams SW 6469\nDewy\nR = 206  G = 220 B = 209";
			color_grid[0,28] = new Color(0.84765625f, 0.8828125f, 0.859375f); // Sherwin Williams SW 6476 Glimmer
			color_info[0,28] = "Sherwin Williams SW 6476\nGlimmer\nR = 217  G = 226 B = 220";
			color_grid[0,29] = new Color(0.80078125f, 0.8984375f, 0.8828125f); // Sherwin Williams SW 6483 Buoyant Blue
			color_info[0,29] = "Sherwin Williams SW 6483\nBuoyant Blue\nR = 205  G = 230 B = 226";
			color_grid[0,30] = new Color(0.8515625f, 0.890625f, 0.875f); // Sherwin Williams SW 6490 Timid Blue
			color_info[0,30] = "Sherwin Williams SW 6490\nTimid Blue\nR = 218  G = 228 B = 224";

			// Column 22 - 27
			color_grid[1,26] = new Color(0.7109375f, 0.828125f, 0.76953125f); // Sherwin Williams SW 6463 Breaktime
			color_info[1,26] = "Sherwin Williams SW 6463\nBreaktime\nR = 182  G = 212 B = 197";
			color_grid[1,27] = new Color(0.68359375f, 0.78125f, 0.73828125f); // Sherwin Williams SW 6470 Waterscape
			color_info[1,27] = "Sherwin Williams SW 6470\nWaterscape\nR = 175  G = 200 B = 189";
			color_grid[1,28] = new Color(0.7109375f, 0.80078125f, 0.7890625f); // Sherwin Williams SW 6477 Tidewater
			color_info[1,28] = "Sherwin Williams SW 6477\nTidewater\nR = 182  G = 205 B = 202";
			color_grid[1,29] = new Color(0.69921875f, 0.82421875f, 0.8203125f); // Sherwin Williams SW 6484 Meander Blue
			color_info[1,29] = "Sherwin Williams SW 6484\nMeander Blue\nR = 179  G = 211 B = 210";
			color_grid[1,30] = new Color(0.73828125f, 0.83984375f, 0.8515625f); // Sherwin Williams SW 6491 Open Air
			color_info[1,30] = "Sherwin Williams SW 6491\nOpen Air\nR = 189  G = 215 B = 218";

			// Column 23 - 28
			color_grid[2,26] = new Color(0.5f, 0.66015625f, 0.58984375f); // Sherwin Williams SW 6465 Spearmint
			color_info[2,26] = "Sherwin Williams SW 6465\nSpearmint\nR = 128  G = 169 B = 151";
			color_grid[2,27] = new Color(0.421875f, 0.578125f, 0.53515625f); // Sherwin Williams SW 6472 Composed
			color_info[2,27] = "Sherwin Williams SW 6472\nComposed\nR = 108  G = 148 B = 137";
			color_grid[2,28] = new Color(0.47265625f, 0.6171875f, 0.60546875f); // Sherwin Williams SW 6479 Drizzle
			color_info[2,28] = "Sherwin Williams SW 6479\nDrizzle\nR = 121  G = 158 B = 155";
			color_grid[2,29] = new Color(0.41796875f, 0.6328125f, 0.65234375f); // Sherwin Williams SW 6486 Reflecting Pool
			color_info[2,29] = "Sherwin Williams SW 6486\nReflecting Pool\nR = 107  G = 162 B = 167";
			color_grid[2,30] = new Color(0.4609375f, 0.640625f, 0.70703125f); // Sherwin Williams SW 6493 Ebbtide
			color_info[2,30] = "Sherwin Williams SW 6493\nEbbtide\nR = 118  G = 164 B = 181";

			// Column 24 - 29
			color_grid[3,26] = new Color(0.1328125f, 0.25390625f, 0.21484375f); // Sherwin Williams SW 6468 Hunt Club
			color_info[3,26] = "Sherwin Williams SW 6468\nHunt Club\nR = 34  G = 65 B = 55";
			color_grid[3,27] = new Color(0.07421875f, 0.23046875f, 0.2109375f); // Sherwin Williams SW 6475 Country Square
			color_info[3,27] = "Sherwin Williams SW 6475\nCountry Square\nR = 19  G = 59 B = 54";
			// A zero channel is written as 0f. 0 / 256 stays 0.
			color_grid[3,28] = new Color(0f, 0.25f, 0.25390625f); // Sherwin Williams SW 6482 Cape Verde
			color_info[3,28] = "Sherwin Williams SW 6482\nCape Verde\nR = 0  G = 64 B = 65";
			color_grid[3,29] = new Color(0.0390625f, 0.29296875f, 0.33984375f); // Sherwin Williams SW 6489 Really Teal
			color_info[3,29] = "Sherwin Williams SW 6489\nReally Teal\nR = 10  G = 75 B = 87";
			color_grid[3,30] = new Color(0f, 0.25390625f, 0.3671875f); // Sherwin Williams SW 6496 Oceanside
			color_info[3,30] = "Sherwin Williams SW 6496\nOceanside\nR = 0  G = 65 B = 94";

			// Column 25 - 31
			color_grid[0,31] = new Color(0.8125f, 0.8828125f, 0.87890625f); // Sherwin Williams SW 6497 Blue Horizon
			color_info[0,31] = "Sherwin Williams SW 6497\nBlue Horizon\nR = 208  G = 226 B = 225";
			color_grid[0,32] = new Color(0.83203125f, 0.87890625f, 0.890625f); // Sherwin Williams SW 6504 Sky High
			color_info[0,32] = "Sherwin Williams SW 6504\nSky High\nR = 213  G = 225 B = 228";
			color_grid[0,33] = new Color(0.85546875f, 0.88671875f, 0.8828125f); // Sherwin Williams SW 6511 Snowdrop
			color_info[0,33] = "Sherwin Williams SW 6511\nSnowdrop\nR = 219  G = 227 B = 226";
			color_grid[0,34] = new Color(0.8515625f, 0.8671875f, 0.859375f); // Sherwin Williams SW 6518 Ski Slope
			color_info[0,34] = "Sherwin Williams SW 6518\nSki Slope\nR = 218  G = 222 B = 220";
			color_grid[0,35] = new Color(0.85546875f, 0.87109375f, 0.875f); // Sherwin Williams SW 6525 Rarified Air
			color_info[0,35] = "Sherwin Williams SW 6525\nRarified Air\nR = 219  G = 223 B = 224";

			// Column 26 - 32
			color_grid[1,31] = new Color(0.73046875f, 0.82421875f, 0.8515625f); // Sherwin Williams SW 6498 Byte Blue
			color_info[1,31] = "Sherwin Williams SW 6498\nByte Blue\nR = 187  G = 211 B = 218";
			color_grid[1,32] = new Color(0.71484375f, 0.8125f, 0.859375f); // Sherwin Williams SW 6505 Atmospheric
			color_info[1,32] = "Sherwin Williams SW 6505\nAtmospheric\nR = 183  G = 208 B = 220";
			color_grid[1,33] = new Color(0.73046875f, 0.796875f, 0.84375f); // Sherwin Williams SW 6512 Balmy
			color_info[1,33] = "Sherwin Williams SW 6512\nBalmy\nR = 187  G = 204 B = 216";
			color_grid[1,34] = new Color(0.76953125f, 0.80859375f, 0.8359375f); // Sherwin Williams SW 6519 Hinting Blue
			color_info[1,34] = "Sherwin Williams SW 6519\nHinting Blue\nR = 197  G = 207 B = 214";
			color_grid[1,35] = new Color(0.7578125f, 0.80078125f, 0.78125f); // Sherwin Williams SW 6526 Icelandic
			color_info[1,35] = "Sherwin Williams SW 6526\nIcelandic\nR = 194  G = 205 B = 200";

			// Column 27 - 33
			color_grid[2,31] = new Color(0.44921875f, 0.609375f, 0.6875f); // Sherwin Williams SW 6500 Open Seas
			color_info[2,31] = "Sherwin Williams SW 6500\nOpen Seas\nR = 115  G = 156 B = 176";
			color_grid[2,32] = new Color(0.47265625f, 0.61328125f, 0.734375f); // Sherwin Williams SW 6507 Resolute Blue
			color_info[2,32] = "Sherwin Williams SW 6507\nResolute Blue\nR = 121  G = 157 B = 188";
			color_grid[2,33] = new Color(0.5234375f, 0.625f, 0.71875f); // Sherwin Williams SW 6514 Respite
			color_info[2,33] = "Sherwin Williams SW 6514\nRespite\nR = 134  G = 160 B = 184";
			color_grid[2,34] = new Color(0.48828125f, 0.578125f, 0.69140625f); // Sherwin Williams SW 6521 Notable Hue
			color_info[2,34] = "Sherwin Williams SW 6521\nNotable Hue\nR = 125  G = 148 B = 177";
			color_grid[2,35] = new Color(0.5f, 0.578125f, 0.72265625f); // Sherwin Williams SW 6528 Cosmos
			color_info[2,35] = "Sherwin Williams SW 6528\nCosmos\nR = 128  G = 148 B = 185";

			// Column 28 - 34
			color_grid[3,31] = new Color(0.03515625f, 0.265625f, 0.3984375f); // Sherwin Williams SW 6503 Bosporus
			color_info[3,31] = "Sherwin Williams SW 6503\nBosporus\nR = 9  G = 68 B = 102";
			color_grid[3,32] = new Color(0.0546875f, 0.18359375f, 0.3046875f); // Sherwin Williams SW 6510 Loyal Blue
			color_info[3,32] = "Sherwin Williams SW 6510\nLoyal Blue\nR = 14  G = 47 B = 78";
			color_grid[3,33] = new Color(0.125f, 0.25f, 0.3828125f); // Sherwin Williams SW 6517 Regatta
			color_info[3,33] = "Sherwin Williams SW 6517\nRegatta\nR = 32  G = 64 B = 98";
			color_grid[3,34] = new Color(0.1171875f, 0.1875f, 0.3359375f); // Sherwin Williams SW 6524 Cammodore
			color_info[3,34] = "Sherwin Williams SW 6524\nCammodore\nR = 30  G = 48 B = 86";
			color_grid[3,35] = new Color(0.13671875f, 0.203125f, 0.37109375f); // Sherwin Williams SW 6531 Indigo
			color_info[3,35] = "Sherwin Williams SW 6531\nIndigo\nR = 35  G = 52 B = 95";

			// Column 29 - 36
			color_grid[0,36] = new Color(0.83984375f, 0.8515625f, 0.859375f); // Sherwin Williams SW 6532 Aura White
			color_info[0,36] = "Sherwin Williams SW 6532\nAura White\nR = 215  G = 218 B = 220";
			color_grid[0,37] = new Color(0.859375f, 0.85546875f, 0.87109375f); // Sherwin Williams SW 6539 Soothing White
			color_info[0,37] = "Sherwin Williams SW 6539\nSoothing White\nR = 220  G = 219 B = 223";
			color_grid[0,38] = new Color(0.8828125f, 0.87109375f, 0.87109375f); // Sherwin Williams SW 6546 Cloud Nine
			color_info[0,38] = "Sherwin Williams SW 6546\nCloud Nine\nR = 226  G = 223 B = 223";
			color_grid[0,39] = new Color(0.8984375f, 0.8828125f, 0.875f); // Sherwin Williams SW 6553 Heavanly White
			color_info[0,39] = "Sherwin Williams SW 6553\nHeavanly White\nR = 230  G = 226 B = 224";
			color_grid[0,40] = new Color(0.93359375f, 0.8671875f, 0.875f); // Sherwin Williams SW 6560 Venus Pink
			color_info[0,40] = "Sherwin Williams SW 6560\nVenus Pink\nR = 239  G = 222 B = 224";

			// Column 30 - 37
			color_grid[1,36] = new Color(0.7578125f, 0.79296875f, 0.828125f); // Sherwin Williams SW 6533 Mild Blue
			color_info[1,36] = "Sherwin Williams SW 6533\nMild Blue\nR = 194  G = 203 B = 212";
			color_grid[1,37] = new Color(0.80859375f, 0.80859375f, 0.8359375f); // Sherwin Williams SW 6540 Starry Night
			color_info[1,37] = "Sherwin Williams SW 6540\nStarry Night\nR = 207  G = 207 B = 214";
			color_grid[1,38] = new Color(0.82421875f, 0.79296875f, 0.82421875f); // Sherwin Williams SW 6547 Silver Peony
			color_info[1,38] = "Sherwin Williams SW 6547\nSilver Peony\nR = 211  G = 203 B = 211";
			color_grid[1,39] = new Color(0.859375f, 0.81640625f, 0.84765625f); // Sherwin Williams SW 6554 Lite Lavender
			color_info[1,39] = "Sherwin Williams SW 6554\nLite Lavender\nR = 220  G = 209 B = 217";
			color_grid[1,40] = new Color(0.90625f, 0.76953125f, 0.81640625f); // Sherwin Williams SW 6561 Tealberry
			color_info[1,40] = "Sherwin Williams SW 6561\nTealberry\nR = 232  G = 197 B = 209";

			// Column 31 - 38
			color_grid[2,36] = new Color(0.5390625f, 0.57421875f, 0.6640625f); // Sherwin Williams SW 6535 Solitude
			color_info[2,36] = "Sherwin Williams SW 6535\nSolitude\nR = 138  G = 147 B = 170";
			color_grid[2,37] = new Color(0.54296875f, 0.5546875f, 0.64453125f); // Sherwin Williams SW 6542 Vesper Violent
			color_info[2,37] = "Sherwin Williams SW 6542\nVesper Violent\nR = 139  G = 142 B = 165";
			color_grid[2,38] = new Color(0.56640625f, 0.51953125f, 0.59765625f); // Sherwin Williams SW 6549 Ash Violet
			color_info[2,38] = "Sherwin Williams SW 6549\nAsh Violet\nR = 145  G = 133 B = 153";
			color_grid[2,39] = new Color(0.64453125f, 0.5625f, 0.66015625f); // Sherwin Williams SW 6556 Obi Lilac
			color_info[2,39] = "Sherwin Williams SW 6556\nObi Lilac\nR = 165  G = 144 B = 169";
			color_grid[2,40] = new Color(0.76953125f, 0.51953125f, 0.6171875f); // Sherwin Williams SW 6563 Rosebay
			color_info[2,40] = "Sherwin Williams SW 6563\nRosebay\nR = 197  G = 133 B = 158";

			// Column 32 - 39
			color_grid[3,36] = new Color(0.1796875f, 0.1953125f, 0.3515625f); // Sherwin Williams SW 6538 Dignified
			color_info[3,36] = "Sherwin Williams SW 6538\nDignified\nR = 46  G = 50 B = 90";
			color_grid[3,37] = new Color(0.18359375f, 0.1640625f, 0.28515625f); // Sherwin Williams SW 6545 Majestic Purple
			color_info[3,37] = "Sherwin Williams SW 6545\nMajestic Purple\nR = 47  G = 42 B = 73";
			color_grid[3,38] = new Color(0.19140625f, 0.14453125f, 0.28125f); // Sherwin Williams SW 6552 Dewberry
			color_info[3,38] = "Sherwin Williams SW 6552\nDewberry\nR = 49  G = 37 B = 72";
			color_grid[3,39] = new Color(0.20703125f, 0.13671875f, 0.2578125f); // Sherwin Williams SW 6559 Concord Grape
			color_info[3,39] = "Sherwin Williams SW 6559\nConcord Grape\nR = 53  G = 35 B = 66";
			color_grid[3,40] = new Color(0.42578125f, 0.12109375f, 0.25390625f); // Sherwin Williams SW 6566 Framboise
			color_info[3,40] = "Sherwin Williams SW 6566\nFramboise\nR = 109  G = 31 B = 65";

			// Column 33 - 41
			color_grid[0,41] = new Color(0.93359375f, 0.84765625f, 0.859375f); //Sherwin Williams SW 6567 Anemone
			color_info[0,41] = "Sherwin Williams SW 6567\nAnemone\nR = 239  G = 217 B = 220";
			color_grid[0,42] = new Color(0.93359375f, 0.86328125f, 0.87109375f); //Sherwin Williams SW 6574 Rosily
			color_info[0,42] = "Sherwin Williams SW 6574\nRosily\nR = 239  G = 221 B = 223";
			color_grid[0,43] = new Color(0.9375f, 0.84375f, 0.84375f); //Sherwin Williams SW 6581 Verbena
			color_info[0,43] = "Sherwin Williams SW 6581\nVerbena\nR = 240  G = 216 B = 216";
			color_grid[0,44] = new Color(0.93359375f, 0.8359375f, 0.83203125f); //Sherwin Williams SW 6588 Diminutive Pink
			color_info[0,44] = "Sherwin Williams SW 6588\nDiminutive Pink\nR = 239  G = 214 B = 213";
			color_grid[0,45] = new Color(0.93359375f, 0.8359375f, 0.82421875f); //Sherwin Williams SW 6595 Amour Pink
			color_info[0,45] = "Sherwin Williams SW 6595\nAmour Pink\nR = 239  G = 214 B = 211";

			// Column 34 - 42
			color_grid[1,41] = new Color(0.921875f, 0.78515625f, 0.83203125f); // Sherwin Williams SW 6568 Lighthearted Pink
			color_info[1,41] = "Sherwin Williams SW 6568\nLighthearted Pink\nR = 236  G = 201 B = 213";
			color_grid[1,42] = new Color(0.94140625f, 0.77734375f, 0.81640625f); // Sherwin Williams SW 6575 Priscilla
			color_info[1,42] = "Sherwin Williams SW 6575\nPriscilla\nR = 241  G = 199 B = 209";
			color_grid[1,43] = new Color(0.94140625f, 0.74609375f, 0.796875f); // Sherwin Williams SW 6582 Impatiens Petal
			color_info[1,43] = "Sherwin Williams SW 6582\nImpatiens Petal\nR = 241  G = 191 B = 204";
			color_grid[1,44] = new Color(0.94140625f, 0.7890625f, 0.80078125f); // Sherwin Williams SW 6589 Alyssum
			color_info[1,44] = "Sherwin Williams SW 6589\nAlyssum\nR = 241  G = 202 B = 205";
			color_grid[1,45] = new Color(0.94140625f, 0.7265625f, 0.71484375f); // Sherwin Williams SW 6596 Bella Pink
			color_info[1,45] = "Sherwin Williams SW 6596\nBella Pink\nR = 241  G = 186 B = 183";

			// Column 35 - 43
			color_grid[2,41] = new Color(0.83203125f, 0.50390625f, 0.625f); // Sherwin Williams SW 6570 Haute Pink
			color_info[2,41] = "Sherwin Williams SW 6570\nHaute Pink\nR = 213  G = 129 B = 160";
			color_grid[2,42] = new Color(0.87890625f, 0.48828125f, 0.55859375f); // Sherwin Williams SW 6577 Jaipur Pink
			color_info[2,42] = "Sherwin Williams SW 6577\nJaipur Pink\nR = 225  G = 125 B = 143";
			color_grid[2,43] = new Color(0.921875f, 0.4765625f, 0.5546875f); // Sherwin Williams SW 6584 Cheery
			color_info[2,43] = "Sherwin Williams SW 6584\nCheery\nR = 236  G = 122 B = 142";
			color_grid[2,44] = new Color(0.92578125f, 0.4921875f, 0.53515625f); // Sherwin Williams SW 6591 Amaryllis
			color_info[2,44] = "Sherwin Williams SW 6591\nAmaryllis\nR = 237  G = 126 B = 137";
			color_grid[2,45] = new Color(0.9296875f, 0.484375f, 0.48046875f); // Sherwin Williams SW 6598 Dishy Coral
			color_info[2,45] = "Sherwin Williams SW 6598\nDishy Coral\nR = 238  G = 124 B = 123";

			// Column 36 - 44
			color_grid[3,41] = new Color(0.45703125f, 0.16015625f, 0.26953125f); // Sherwin Williams SW 6573 Juneberry
			color_info[3,41] = "Sherwin Williams SW 6573\nJuneberry\nR = 117  G = 41 B = 69";
			color_grid[3,42] = new Color(0.55859375f, 0.0859375f, 0.23046875f); // Sherwin Williams SW 6580 Cerise
			color_info[3,42] = "Sherwin Williams SW 6580\nCerise\nR = 143  G = 22 B = 59";
			color_grid[3,43] = new Color(0.60546875f, 0.12890625f, 0.2265625f); // Sherwin Williams SW 6587 Valentine
			color_info[3,43] = "Sherwin Williams SW 6587\nValentine\nR = 155  G = 33 B = 58";
			color_grid[3,44] = new Color(0.55859375f, 0.1171875f, 0.15625f); // Sherwin Williams SW 6594 Poinsettia
			color_info[3,44] = "Sherwin Williams SW 6594\nPoinsettia\nR = 143  G = 30 B = 40";
			color_grid[3,45] = new Color(0.59765625f, 0.125f, 0.1328125f); // Sherwin Williams SW 6601 Tanger
			color_info[3,45] = "Sherwin Williams SW 6601\nTanger\nR = 153  G = 32 B = 34";

			// Column 37 - 45
			color_grid[0,46] = new Color(0.9375f, 0.8203125f, 0.796875f); // Sherwin Williams SW 6602 Angelic
			color_info[0,46] = "Sherwin Williams SW 6602\nAngelic\nR = 240  G = 210 B = 204";
			color_grid[0,47] = new Color(0.9375f, 0.84765625f, 0.80078125f); // Sherwin Williams SW 6609 Touching White
			color_info[0,47] = "Sherwin Williams SW 6609\nTouching White\nR = 240  G = 217 B = 205";
			color_grid[0,48] = new Color(0.9375f, 0.85546875f, 0.796875f); // Sherwin Williams SW 6616 Feather White
			color_info[0,48] = "Sherwin Williams SW 6616\nFeather White\nR = 240  G = 219 B = 204";
			color_grid[0,49] = new Color(0.9375f, 0.85546875f, 0.796875f); // Sherwin Williams SW 6623 Teasing Peach
			color_info[0,49] = "Sherwin Williams SW 6623\nTeasing Peach\nR = 240  G = 219 B = 204";
			color_grid[0,50] = new Color(0.9375f, 0.859375f, 0.77734375f); // Sherwin Williams SW 6630 Posy
			color_info[0,50] = "Sherwin Williams SW 6630\nPosy\nR = 240  G = 220 B = 199";

			// Column 38 - 46
			color_grid[1,46] = new Color(0.94140625f, 0.75390625f, 0.71875f); // Sherwin Williams SW 6603 Oleander
			color_info[1,46] = "Sherwin Williams SW 6603\nOleander\nR = 241  G = 193 B = 184";
			color_grid[1,47] = new Color(0.9375f, 0.7734375f, 0.703125f); // Sherwin Williams SW 6610 Koral Kicks
			color_info[1,47] = "Sherwin Williams SW 6610\nKoral Kicks\nR = 240  G = 198 B = 180";
			color_grid[1,48] = new Color(0.921875f, 0.78125f, 0.703125f); // Sherwin Williams SW 6617 Blushing
			color_info[1,48] = "Sherwin Williams SW 6617\nBlushing\nR = 236  G = 200 B = 180";
			color_grid[1,49] = new Color(0.94140625f, 0.77734375f, 0.6796875f); // Sherwin Williams SW 6624 Peach Blossom
			color_info[1,49] = "Sherwin Williams SW 6624\nPeach Blossom\nR = 241  G = 199 B = 174";
			color_grid[1,50] = new Color(0.94140625f, 0.796875f, 0.6875f); // Sherwin Williams SW 6631 Naive Peach
			color_info[1,50] = "Sherwin Williams SW 6631\nNaive Peach\nR = 241  G = 204 B = 176";

			// Column 39 - 47
			color_grid[2,46] = new Color(0.93359375f, 0.5f, 0.4453125f); // Sherwin Williams SW 6605 Charisma
			color_info[2,46] = "Sherwin Williams SW 6605\nCharisma\nR = 239  G = 128 B = 114";
			color_grid[2,47] = new Color(0.89453125f, 0.515625f, 0.4140625f); // Sherwin Williams SW 6612 Ravishing Coral
			color_info[2,47] = "Sherwin Williams SW 6612\nRavishing Coral\nR = 229  G = 132 B = 106";
			color_grid[2,48] = new Color(0.875f, 0.51953125f, 0.40625f); // Sherwin Williams SW 6619 Sockeye
			color_info[2,48] = "Sherwin Williams SW 6619\nSockeye\nR = 224  G = 133 B = 104";
			color_grid[2,49] = new Color(0.87109375f, 0.51953125f, 0.33984375f); // Sherwin Williams SW 6626 Sunset
			color_info[2,49] = "Sherwin Williams SW 6626\nSunset\nR = 223  G = 133 B = 87";
			color_grid[2,50] = new Color(0.890625f, 0.55859375f, 0.33203125f); // Sherwin Williams SW 6633 Inventive Orange
			color_info[2,50] = "Sherwin Williams SW 6633\nInventive Orange\nR = 228  G = 143 B = 85";

			// Column 40 - 48
			color_grid[3,46] = new Color(0.57421875f, 0.14453125f, 0.12890625f); // Sherwin Williams SW 6608 Rave Red
			color_info[3,46] = "Sherwin Williams SW 6608\nRave Red\nR = 147  G = 37 B = 33";
			color_grid[3,47] = new Color(0.66796875f, 0.2421875f, 0.1796875f); // Sherwin Williams SW 6615 Peppery
			color_info[3,47] = "Sherwin Williams SW 6615\nPeppery\nR = 171  G = 62 B = 46";
			color_grid[3,48] = new Color(0.65234375f, 0.20703125f, 0.11328125f); // Sherwin Williams SW 6622 Hearty Orange
			color_info[3,48] = "Sherwin Williams SW 6622\nHearty Orange\nR = 167  G = 53 B = 29";
			color_grid[3,49] = new Color(0.640625f, 0.2421875f, 0.15234375f); // Sherwin Williams SW 6629 Jalapeno
			color_info[3,49] = "Sherwin Williams SW 6629\nJalapeno\nR = 164  G = 62 B = 39";
			color_grid[3,50] = new Color(0.68359375f, 0.3046875f, 0.15625f); // Sherwin Williams SW 6636 Husky Orange
			color_info[3,50] = "Sherwin Williams SW 6636\nHusky Orange\nR = 175  G = 78 B = 40";

			// Column 42 - 51
			color_grid[0,51] = new Color(0.9375f, 0.84375f, 0.74609375f); // Sherwin Williams SW 6637 Organza
			color_info[0,51] = "Sherwin Williams SW 6637\nOrganza\nR = 240  G = 216 B = 191";
			color_grid[0,52] = new Color(0.9375f, 0.875f, 0.7578125f); // Sherwin Williams SW 6644 Champagne
			color_info[0,52] = "Sherwin Williams SW 6644\nChampagne\nR = 240  G = 224 B = 194";
			color_grid[0,53] = new Color(0.93359375f, 0.86328125f, 0.7421875f); // Sherwin Williams SW 6651 Cherish Cream
			color_info[0,53] = "Sherwin Williams SW 6651\nCherish Cream\nR = 239  G = 221 B = 190";
			color_grid[0,54] = new Color(0.9375f, 0.87109375f, 0.734375f); // Sherwin Williams SW 6658 Welcome White
			color_info[0,54] = "Sherwin Williams SW 6658\nWelcome White\nR = 240  G = 223 B = 188";
			color_grid[0,55] = new Color(0.93359375f, 0.86328125f, 0.7265625f); // Sherwin Williams SW 6665 Gardenia
			color_info[0,55] = "Sherwin Williams SW 6665\nGardenia\nR = 239  G = 221 B = 186";

			// Column 43 - 52
			color_grid[1,51] = new Color(0.94140625f, 0.8046875f, 0.6328125f); // Sherwin Williams SW 6638 Flattering Peach
			color_info[1,51] = "Sherwin Williams SW 6638\nFlattering Peach\nR = 241  G = 206 B = 162";
			color_grid[1,52] = new Color(0.94140625f, 0.8125f, 0.62109375f); // Sherwin Williams SW 6645 Frangipane
			color_info[1,52] = "Sherwin Williams SW 6645\nFrangipane\nR = 241  G = 208 B = 159";
			color_grid[1,53] = new Color(0.94140625f, 0.8046875f, 0.59765625f); // Sherwin Williams SW 6652 Flan
			color_info[1,53] = "Sherwin Williams SW 6652\nFlan\nR = 241  G = 206 B = 153";
			color_grid[1,54] = new Color(0.94140625f, 0.8359375f, 0.6171875f); // Sherwin Williams SW 6659 Captivating Cream
			color_info[1,54] = "Sherwin Williams SW 6659\nCaptivating Cream\nR = 241  G = 214 B = 158";
			color_grid[1,55] = new Color(0.94140625f, 0.82421875f, 0.578125f); // Sherwin Williams SW 6666 Enjoyable Yellow
			color_info[1,55] = "Sherwin Williams SW 6666\nEnjoyable Yellow\nR = 241  G = 211 B = 148";

			// Column 44 - 53
			color_grid[2,51] = new Color(0.9375f, 0.62890625f, 0.3671875f); // Sherwin Williams SW 6640 Tangerine
			color_info[2,51] = "Sherwin Williams SW 6640\nTangerine\nR = 240  G = 161 B = 94";
			color_grid[2,52] = new Color(0.9296875f, 0.65625f, 0.3828125f); // Sherwin Williams SW 6647 Exciting Orange
			color_info[2,52] = "Sherwin Williams SW 6647\nExciting Orange\nR = 238  G = 168 B = 98";
			color_grid[2,53] = new Color(0.91796875f, 0.67578125f, 0.375f); // Sherwin Williams SW 6654 Surprise Amber
			color_info[2,53] = "Sherwin Williams SW 6654\nSurprise Amber\nR = 235  G = 173 B = 96";
			color_grid[2,54] = new Color(0.91796875f, 0.6953125f, 0.3828125f); // Sherwin Williams SW 6661 Papaya
			color_info[2,54] = "Sherwin Williams SW 6661\nPapaya\nR = 235  G = 178 B = 98";
			color_grid[2,55] = new Color(0.93359375f, 0.73046875f, 0.359375f); // Sherwin Williams SW 6668 Sunrise
			color_info[2,55] = "Sherwin Williams SW 6668\nSunrise\nR = 239  G = 187 B = 92";

			// Column 45 - 54
			color_grid[3,51] = new Color(0.71484375f, 0.36328125f, 0.1484375f); // Sherwin Williams SW 6643 Vam
			color_info[3,51] = "Sherwin Williams SW 6643\nVam\nR = 183  G = 93 B = 38";
			color_grid[3,52] = new Color(0.7890625f, 0.3984375f, 0.125f); // Sherwin Williams SW 6650 Marquis Orange
			color_info[3,52] = "Sherwin Williams SW 6650\nMarquis Orange\nR = 202  G = 102 B = 32";
			color_grid[3,53] = new Color(0.78515625f, 0.4453125f, 0.1484375f); // Sherwin Williams SW 6657 Amber Wave
			color_info[3,53] = "Sherwin Williams SW 6657\nAmber Wave\nR = 201  G = 114 B = 38";
			color_grid[3,54] = new Color(0.78125f, 0.44140625f, 0.08984375f); // Sherwin Williams SW 6664 Marigold
			color_info[3,54] = "Sherwin Williams SW 6664\nMarigold\nR = 200  G = 113 B = 23";
			color_grid[3,55] = new Color(0.80859375f, 0.51171875f, 0.05859375f); // Sherwin Williams SW 6671 Curry
			color_info[3,55] = "Sherwin Williams SW 6671\nCurry\nR = 207  G = 131 B = 15";

			// Column 46 - 56
			color_grid[0,56] = new Color(0.93359375f, 0.890625f, 0.75f); // Sherwin Williams SW 6672 Morning Sun
			color_info[0,56] = "Sherwin Williams SW 6672\nMorning Sun\nR = 239  G = 228 B = 192";
			color_grid[0,57] = new Color(0.9375f, 0.8828125f, 0.671875f); // Sherwin Williams SW 6679 Full Moon
			color_info[0,57] = "Sherwin Williams SW 6679\nFull Moon\nR = 240  G = 226 B = 172";
			color_grid[0,58] = new Color(0.94140625f, 0.8984375f, 0.671875f); // Sherwin Williams SW 6686 Lemoon Chiffon
			color_info[0,58] = "Sherwin Williams SW 6686\nLemoon Chiffon\nR = 241  G = 230 B = 172";
			color_grid[0,59] = new Color(0.9375f, 0.90625f, 0.69921875f); // Sherwin Williams SW 6693 Lily
			color_info[0,59] = "Sherwin Williams SW 6693\nLily\nR = 240  G = 232 B = 179";
			color_grid[0,60] = new Color(0.9296875f, 0.91015625f, 0.71875f); // Sherwin Williams SW 6700 Daybreak
			color_info[0,60] = "Sherwin Williams SW 6700\nDaybreak\nR = 238  G = 233 B = 184";

			// Column 47 - 57
			color_grid[1,56] = new Color(0.94140625f, 0.86328125f, 0.609375f); // Sherwin Williams SW 6673 Banana Cream
			color_info[1,56] = "Sherwin Williams SW 6673\nBanana Cream\nR = 241  G = 221 B = 156";
			color_grid[1,57] = new Color(0.9375f, 0.875f, 0.61328125f); // Sherwin Williams SW 6680 Friendly Yellow
			color_info[1,57] = "Sherwin Williams SW 6680\nFriendly Yellow\nR = 240  G = 224 B = 157";
			color_grid[1,58] = new Color(0.9375f, 0.875f, 0.59765625f); // Sherwin Williams SW 6687 Lantern Light
			color_info[1,58] = "Sherwin Williams SW 6687\nLantern Light\nR = 240  G = 224 B = 153";
			color_grid[1,59] = new Color(0.93359375f, 0.88671875f, 0.58984375f); // Sherwin Williams SW 6694 Glad Yellow
			color_info[1,59] = "Sherwin Williams SW 6694\nGlad Yellow\nR = 239  G = 227 B = 151";
			color_grid[1,60] = new Color(0.8984375f, 0.890625f, 0.62109375f); // Sherwin Williams SW 6701 Moonraker
			color_info[1,60] = "Sherwin Williams SW 6701\nMoonraker\nR = 230  G = 228 B = 159";

			// Column 48 - 58
			color_grid[2,56] = new Color(0.96484375f, 0.78515625f, 0.3515625f); // Sherwin Williams SW 6675 Afternoon
			color_info[2,56] = "Sherwin Williams SW 6675\nAfternoon\nR = 247  G = 201 B = 90";
			color_grid[2,57] = new Color(0.93359375f, 0.79296875f, 0.3359375f); // Sherwin Williams SW 6682 June Day
			color_info[2,57] = "Sherwin Williams SW 6682\nJune Day\nR = 239  G = 203 B = 86";
			color_grid[2,58] = new Color(0.890625f, 0.7578125f, 0.2421875f); // Sherwin Williams SW 6689 Overjoy
			color_info[2,58] = "Sherwin Williams SW 6689\nOverjoy\nR = 228  G = 194 B = 62";
			color_grid[2,59] = new Color(0.87109375f, 0.76171875f, 0.2734375f); // Sherwin Williams SW 6696 Quilt Gold
			color_info[2,59] = "Sherwin Williams SW 6696\nQuilt Gold\nR = 223  G = 195 B = 70";
			color_grid[2,60] = new Color(0.78515625f, 0.7890625f, 0.265625f); // Sherwin Williams SW 6703 Frolic
			color_info[2,60] = "Sherwin Williams SW 6703\nFrolic\nR = 201  G = 202 B = 68";

			// Column 49 - 59
			color_grid[3,56] = new Color(0.8515625f, 0.5703125f, 0.03125f); // Sherwin Williams SW 6678 Sunflower
			color_info[3,56] = "Sherwin Williams SW 6678\nSunflower\nR = 218  G = 146 B = 8";
			color_grid[3,57] = new Color(0.78125f, 0.5703125f, 0.05078125f); // Sherwin Williams SW 6685 Trinket
			color_info[3,57] = "Sherwin Williams SW 6685\nTrinket\nR = 200  G = 146 B = 13";
			color_grid[3,58] = new Color(0.69921875f, 0.50390625f, 0f); // Sherwin Williams SW 6692 Auric
			color_info[3,58] = "Sherwin Williams SW 6692\nAuric\nR = 179  G = 129 B = 0";
			color_grid[3,59] = new Color(0.6953125f, 0.56640625f, 0.05078125f); // Sherwin Williams SW 6699 Crispy Gold
			color_info[3,59] = "Sherwin Williams SW 6699\nCrispy Gold\nR = 178  G = 145 B = 13";
			color_grid[3,60] = new Color(0.5f, 0.51953125f, 0f); // Sherwin Williams SW 6706 Offbeat Green
			color_info[3,60] = "Sherwin Williams SW 6706\nOffbeat Green\nR = 128  G = 133 B = 0";

			// Column 50 - 61
			color_grid[0,61] = new Color(0.9296875f, 0.92578125f, 0.734375f); // Sherwin Williams SW 6707 Narcissus
			color_info[0,61] = "Sherwin Williams SW 6707\nNarcissus\nR = 238  G = 237 B = 188";
			color_grid[0,62] = new Color(0.8828125f, 0.92578125f, 0.7734375f); // Sherwin Williams SW 6714 Citrine
			color_info[0,62] = "Sherwin Williams SW 6714\nCitrine\nR = 226  G = 237 B = 198";
			color_grid[0,63] = new Color(0.85546875f, 0.91015625f, 0.80078125f); // Sherwin Williams SW 6721 Enlightened Lime
			color_info[0,63] = "Sherwin Williams SW 6721\nEnlightened Lime\nR = 219  G = 233 B = 205";
			color_grid[0,64] = new Color(0.875f, 0.9140625f, 0.78515625f); // Sherwin Williams SW 6728 White Willow
			color_info[0,64] = "Sherwin Williams SW 6728\nWhite Willow\nR = 224  G = 234 B = 201";
			color_grid[0,65] = new Color(0.84765625f, 0.91015625f, 0.80859375f); // Sherwin Williams SW 6735 Minted
			color_info[0,65] = "Sherwin Williams SW 6735\nMinted\nR = 217  G = 233 B = 207";

			// Column 51 - 62
			color_grid[1,61] = new Color(0.87890625f, 0.90234375f, 0.62890625f); // Sherwin Williams SW 6708 Springtime
			color_info[1,61] = "Sherwin Williams SW 6708\nSpringtime\nR = 225  G = 231 B = 161";
			color_grid[1,62] = new Color(0.8203125f, 0.8828125f, 0.65234375f); // Sherwin Williams SW 6715 Lime Granite
			color_info[1,62] = "Sherwin Williams SW 6715\nLime Granite\nR = 210  G = 226 B = 167";
			color_grid[1,63] = new Color(0.765625f, 0.859375f, 0.70703125f); // Sherwin Williams SW 6722 Cucumber
			color_info[1,63] = "Sherwin Williams SW 6722\nCucumber\nR = 196  G = 220 B = 181";
			color_grid[1,64] = new Color(0.8046875f, 0.87890625f, 0.7421875f); // Sherwin Williams SW 6729 Lacewing
			color_info[1,64] = "Sherwin Williams SW 6729\nLacewing\nR = 206  G = 225 B = 190";
			color_grid[1,65] = new Color(0.7421875f, 0.875f, 0.74609375f); // Sherwin Williams SW 6736 Jocular Green
			color_info[1,65] = "Sherwin Williams SW 6736\nJocular Green\nR = 190  G = 224 B = 191";

			// Column 52 - 63
			color_grid[2,61] = new Color(0.69140625f, 0.75390625f, 0.35546875f); // Sherwin Williams SW 6710 Melange Green
			color_info[2,61] = "Sherwin Williams SW 6710\nMelange Green\nR = 177  G = 193 B = 91";
			color_grid[2,62] = new Color(0.59375f, 0.71875f, 0.3203125f); // Sherwin Williams SW 6717 Lime Ricky
			color_info[2,62] = "Sherwin Williams SW 6717\nLime Ricky\nR = 152  G = 184 B = 82";
			color_grid[2,63] = new Color(0.5078125f, 0.69140625f, 0.41796875f); // Sherwin Williams SW 6724 Mesclun Green
			color_info[2,63] = "Sherwin Williams SW 6724\nMesclun Green\nR = 130  G = 177 B = 107";
			color_grid[2,64] = new Color(0.515625f, 0.73828125f, 0.44140625f); // Sherwin Williams SW 6731 Picinic
			color_info[2,64] = "Sherwin Williams SW 6731\nPicinic\nR = 132  G = 189 B = 113";
			color_grid[2,65] = new Color(0.4609375f, 0.734375f, 0.52734375f); // Sherwin Williams SW 6738 Vegan
			color_info[2,65] = "Sherwin Williams SW 6738\nVegan\nR = 118  G = 188 B = 135";

			// Column 53 - 64
			color_grid[3,61] = new Color(0.41796875f, 0.44921875f, 0.1171875f); // Sherwin Williams SW 6713 Verdant
			color_info[3,61] = "Sherwin Williams SW 6713\nVerdant\nR = 107  G = 115 B = 30";
			color_grid[3,62] = new Color(0.3125f, 0.4453125f, 0.1015625f); // Sherwin Williams SW 6720 Paradise
			color_info[3,62] = "Sherwin Williams SW 6720\nParadise\nR = 80  G = 114 B = 26";
			color_grid[3,63] = new Color(0.24609375f, 0.3984375f, 0.17578125f); // Sherwin Williams SW 6727 Houseplant
			color_info[3,63] = "Sherwin Williams SW 6727\nHouseplant\nR = 63  G = 102 B = 45";
			color_grid[3,64] = new Color(0.140625f, 0.328125f, 0.19140625f); // Sherwin Williams SW 6734 Espalier
			color_info[3,64] = "Sherwin Williams SW 6734\nEspalier\nR = 36  G = 84 B = 49";
			color_grid[3,65] = new Color(0.09765625f, 0.30859375f, 0.16015625f); // Sherwin Williams SW 6741 Derbyshire
			color_info[3,65] = "Sherwin Williams SW 6741\nDerbyshire\nR = 25  G = 79 B = 41";

			// Column 54 - 66
			color_grid[0,66] = new Color(0.8359375f, 0.91015625f, 0.828125f); // Sherwin Williams SW 6742 Lighter Mint
			color_info[0,66] = "Sherwin Williams SW 6742\nLighter Mint\nR = 214  G = 233 B = 212";
			color_grid[0,67] = new Color(0.8046875f, 0.90625f, 0.86328125f); // Sherwin Williams SW 6749 Embellished Blue
			color_info[0,67] = "Sherwin Williams SW 6749\nEmbellished Blue\nR = 206  G = 232 B = 221";
			color_grid[0,68] = new Color(0.828125f, 0.91015625f, 0.890625f); // Sherwin Williams SW 6756 Crystal Clear
			color_info[0,68] = "Sherwin Williams SW 6756\nCrystal Clear\nR = 212  G = 233 B = 228";
			color_grid[0,69] = new Color(0.80078125f, 0.89453125f, 0.890625f); // Sherwin Williams SW 6763 Teriring Blue
			color_info[0,69] = "Sherwin Williams SW 6763\nTeriring Blue\nR = 205  G = 229 B = 228";
			color_grid[0,70] = new Color(0.78125f, 0.890625f, 0.8984375f); // Sherwin Williams SW 6770 Bubble
			color_info[0,70] = "Sherwin Williams SW 6770\nBubble\nR = 200  G = 228 B = 230";

			// Column 55 - 67
			color_grid[1,66] = new Color(0.765625f, 0.8671875f, 0.78125f); // Sherwin Williams SW 6743 Mint Condition
			color_info[1,66] = "Sherwin Williams SW 6743\nMint Condition\nR = 196  G = 222 B = 200";
			color_grid[1,67] = new Color(0.69140625f, 0.8671875f, 0.828125f); // Sherwin Williams SW 6750 Waterfall
			color_info[1,67] = "Sherwin Williams SW 6750\nWaterfall\nR = 177  G = 222 B = 212";
			color_grid[1,68] = new Color(0.70703125f, 0.88671875f, 0.8515625f); // Sherwin Williams SW 6757 Tame Teal
			color_info[1,68] = "Sherwin Williams SW 6757\nTame Teal\nR = 181  G = 227 B = 218";
			color_grid[1,69] = new Color(0.71484375f, 0.87109375f, 0.8828125f); // Sherwin Williams SW 6764 Swimming
			color_info[1,69] = "Sherwin Williams SW 6764\nSwimming\nR = 183  G = 223 B = 226";
			color_grid[1,70] = new Color(0.7265625f, 0.8515625f, 0.875f); // Sherwin Williams SW 6771 Bathe Blue
			color_info[1,70] = "Sherwin Williams SW 6771\nBathe Blue\nR = 186  G = 218 B = 224";

			// Column 56 - 68
			color_grid[2,66] = new Color(0.43359375f, 0.71484375f, 0.5625f); // Sherwin Williams SW 6745 Lark Green
			color_info[2,66] = "Sherwin Williams SW 6745\nLark Green\nR = 111  G = 183 B = 144";
			color_grid[2,67] = new Color(0.3671875f, 0.68359375f, 0.609375f); // Sherwin Williams SW 6752 Larchmere
			color_info[2,67] = "Sherwin Williams SW 6752\nLarchmere\nR = 94  G = 175 B = 156";
			color_grid[2,68] = new Color(0.37890625f, 0.6640625f, 0.625f); // Sherwin Williams SW 6759 Cooled Blue
			color_info[2,68] = "Sherwin Williams SW 6759\nCooled Blue\nR = 97  G = 170 B = 160";
			color_grid[2,69] = new Color(0.3828125f, 0.69921875f, 0.73828125f); // Sherwin Williams SW 6766 Mariner
			color_info[2,69] = "Sherwin Williams SW 6766\nMariner\nR = 98  G = 179 B = 189";
			color_grid[2,70] = new Color(0.4375f, 0.6953125f, 0.765625f); // Sherwin Williams SW 6773 Rapture Blue
			color_info[2,70] = "Sherwin Williams SW 6773\nRapture Blue\nR = 112  G = 178 B = 196";

			// Column 57 - 69
			color_grid[3,66] = new Color(0.00390625f, 0.33984375f, 0.2109375f); // Sherwin Williams SW 6748 Greens
			color_info[3,66] = "Sherwin Williams SW 6748\nGreens\nR = 1  G = 87 B = 54";
			color_grid[3,67] = new Color(0.00390625f, 0.3515625f, 0.26171875f); // Sherwin Williams SW 6755 Starboard
			color_info[3,67] = "Sherwin Williams SW 6755\nStarboard\nR = 1  G = 90 B = 67";
			color_grid[3,68] = new Color(0f, 0.34375f, 0.32421875f); // Sherwin Williams SW 6762 Poseidon
			color_info[3,68] = "Sherwin Williams SW 6762\nPoseidon\nR = 0  G = 88 B = 83";
			color_grid[3,69] = new Color(0f, 0.34765625f, 0.41796875f); // Sherwin Williams SW 6769 Maxi Teal
			color_info[3,69] = "Sherwin Williams SW 6769\nMaxi Teal\nR = 0  G = 89 B = 107";
			color_grid[3,70] = new Color(0f, 0.3359375f, 0.4453125f); // Sherwin Williams SW 6776 Blue Nile
			color_info[3,70] = "Sherwin Williams SW 6776\nBlue Nile\nR = 0  G = 86 B = 114";

			// Column 58 - 70
			color_grid[0,71] = new Color(0.83203125f, 0.890625f, 0.89453125f); // Sherwin Williams SW 6777 Carefree
			color_info[0,71] = "Sherwin Williams SW 6777\nCarefree\nR = 213  G = 228 B = 229";
			color_grid[0,72] = new Color(0.7890625f, 0.87890625f, 0.89453125f); // Sherwin Williams SW 6784 Bravo Blue
			color_info[0,72] = "Sherwin Williams SW 6784\nBravo Blue\nR = 202  G = 225 B = 229";
			color_grid[0,73] = new Color(0.8046875f, 0.87109375f, 0.88671875f); // Sherwin Williams SW 6791 Lauren's Surprise
			color_info[0,73] = "Sherwin Williams SW 6791\nLauren's Surprise\nR = 206  G = 223 B = 227";
			color_grid[0,74] = new Color(0.8046875f, 0.859375f, 0.88671875f); // Sherwin Williams SW 6798 Iceberg
			color_info[0,74] = "Sherwin Williams SW 6798\nIceberg\nR = 206  G = 220 B = 227";
			color_grid[0,75] = new Color(0.8515625f, 0.87109375f, 0.87890625f); // Sherwin Williams SW 6805 Glass Bead
			color_info[0,75] = "Sherwin Williams SW 6805\nGlass Bead\nR = 218  G = 223 B = 225";

			// Column 59 - 71
			color_grid[1,71] = new Color(0.73828125f, 0.859375f, 0.89453125f); // Sherwin Williams SW 6778 Aviary Blue
			color_info[1,71] = "Sherwin Williams SW 6778\nAviary Blue\nR = 189  G = 220 B = 229";
			color_grid[1,72] = new Color(0.65625f, 0.8359375f, 0.890625f); // Sherwin Williams SW 6785 Quench Blue
			color_info[1,72] = "Sherwin Williams SW 6785\nQuench Blue\nR = 168  G = 214 B = 228";
			color_grid[1,73] = new Color(0.671875f, 0.828125f, 0.8984375f); // Sherwin Williams SW 6792 Minor Blue
			color_info[1,73] = "Sherwin Williams SW 6792\nMinor Blue\nR = 172  G = 212 B = 230";
			color_grid[1,74] = new Color(0.7265625f, 0.8359375f, 0.8984375f); // Sherwin Williams SW 6799 Soar
			color_info[1,74] = "Sherwin Williams SW 6799\nSoar\nR = 186  G = 214 B = 230";
			color_grid[1,75] = new Color(0.765625f, 0.80859375f, 0.87890625f); // Sherwin Williams SW 6806 Rythmic Blue
			color_info[1,75] = "Sherwin Williams SW 6806\nRythmic Blue\nR = 196  G = 207 B = 225";

			// Column 60 - 72
			color_grid[2,71] = new Color(0.390625f, 0.64453125f, 0.75f); // Sherwin Williams SW 6780 Nautilus
			color_info[2,71] = "Sherwin Williams SW 6780\nNautilus\nR = 100  G = 165 B = 192";
			color_grid[2,72] = new Color(0.30859375f, 0.62890625f, 0.76953125f); // Sherwin Williams SW 6787 Fountain
			color_info[2,72] = "Sherwin Williams SW 6787\nFountain\nR = 79  G = 161 B = 197";
			color_grid[2,73] = new Color(0.328125f, 0.60546875f, 0.8125f); // Sherwin Williams SW 6794 Flyway
			color_info[2,73] = "Sherwin Williams SW 6794\nFlyway\nR = 84  G = 155 B = 208";
			color_grid[2,74] = new Color(0.4453125f, 0.62890625f, 0.80859375f); // Sherwin Williams SW 6801 Regale Blue
			color_info[2,74] = "Sherwin Williams SW 6801\nRegale Blue\nR = 114  G = 161 B = 207";
			color_grid[2,75] = new Color(0.54296875f, 0.62109375f, 0.78515625f); // Sherwin Williams SW 6808 Celestrial
			color_info[2,75] = "Sherwin Williams SW 6808\nCelestrial\nR = 139  G = 159 B = 201";

			// Column 61 - 73
			color_grid[3,71] = new Color(0f, 0.3203125f, 0.46875f); // Sherwin Williams SW 6783 Amalfi
			color_info[3,71] = "Sherwin Williams SW 6783\nAmalfi\nR = 0  G = 82 B = 120";
			color_grid[3,72] = new Color(0f, 0.2578125f, 0.453125f); // Sherwin Williams SW 6790 Adriatic
			color_info[3,72] = "Sherwin Williams SW 6790\nAdriatic\nR = 0  G = 66 B = 116";
			color_grid[3,73] = new Color(0f, 0.25390625f, 0.4765625f); // Sherwin Williams SW 6797 Jay Blue
			color_info[3,73] = "Sherwin Williams SW 6797\nJay Blue\nR = 0  G = 65 B = 122";
			color_grid[3,74] = new Color(0.08203125f, 0.19921875f, 0.375f); // Sherwin Williams SW 6804 Dignity Blue
			color_info[3,74] = "Sherwin Williams SW 6804\nDignity Blue\nR = 21  G = 51 B = 96";
			color_grid[3,75] = new Color(0.1015625f, 0.171875f, 0.3984375f); // Sherwin Williams SW 6811 Honorable Blue
			color_info[3,75] = "Sherwin Williams SW 6811\nHonorable Blue\nR = 26  G = 44 B = 102";

			// Column 62 - 74
			color_grid[0,76] = new Color(0.84765625f, 0.84765625f, 0.88671875f); // Sherwin Williams SW 6812 White Iris
			color_info[0,76] = "Sherwin Williams SW 6812\nWhite Iris\nR = 217  G = 217 B = 227";
			color_grid[0,77] = new Color(0.8984375f, 0.875f, 0.890625f); // Sherwin Williams SW 6819 Minuet White
			color_info[0,77] = "Sherwin Williams SW 6819\nMinuet White\nR = 230  G = 224 B = 228";
			color_grid[0,78] = new Color(0.90234375f, 0.8671875f, 0.8828125f); // Sherwin Williams SW 6826 Whimisical White
			color_info[0,78] = "Sherwin Williams SW 6826\nWhimisical White\nR = 231  G = 222 B = 226";
			color_grid[0,79] = new Color(0.921875f, 0.87890625f, 0.8828125f); // Sherwin Williams SW 6833 White Lilac
			color_info[0,79] = "Sherwin Williams SW 6833\nWhite Lilac\nR = 236  G = 225 B = 226";

			// Column 63 - 75
			color_grid[1,76] = new Color(0.81640625f, 0.82421875f, 0.875f); // Sherwin Williams SW 6813 Wishful Blue
			color_info[1,76] = "Sherwin Williams SW 6813\nWishful Blue\nR = 209  G = 211 B = 224";
			color_grid[1,77] = new Color(0.85546875f, 0.8046875f, 0.87109375f); // Sherwin Williams SW 6820 Inspired Lilac
			color_info[1,77] = "Sherwin Williams SW 6820\nInspired Lilac\nR = 219  G = 206 B = 223";
			color_grid[1,78] = new Color(0.8515625f, 0.8125f, 0.875f); // Sherwin Williams SW 6827 Elation
			color_info[1,78] = "Sherwin Williams SW 6827\nElation\nR = 218  G = 208 B = 224";
			color_grid[1,79] = new Color(0.87890625f, 0.8125f, 0.87109375f); // Sherwin Williams SW 6834 Spangle
			color_info[1,79] = "Sherwin Williams SW 6834\nSpangle\nR = 225  G = 208 B = 223";

			// Column 64 - 76
			color_grid[2,76] = new Color(0.60546875f, 0.60546875f, 0.80078125f); // Sherwin Williams SW 6815 Awesome Violent
			color_info[2,76] = "Sherwin Williams SW 6815\nAwesome Violent\nR = 155  G = 155 B = 205";
			color_grid[2,77] = new Color(0.703125f, 0.625f, 0.80078125f); // Sherwin Williams SW 6822 Wisteria
			color_info[2,77] = "Sherwin Williams SW 6822\nWisteria\nR = 180  G = 160 B = 205";
			color_grid[2,78] = new Color(0.71484375f, 0.58984375f, 0.77734375f); // Sherwin Williams SW 6829 Magical
			color_info[2,78] = "Sherwin Williams SW 6829\nMagical\nR = 183  G = 151 B = 199";
			color_grid[2,79] = new Color(0.73046875f, 0.55078125f, 0.71484375f); // Sherwin Williams SW 6836 Novel Lilac
			color_info[2,79] = "Sherwin Williams SW 6836\nNovel Lilac\nR = 187  G = 141 B = 183";

			// Column 65 - 77
			color_grid[3,76] = new Color(0.19140625f, 0.16796875f, 0.36328125f); // Sherwin Williams SW 6818 Valiant Violet
			color_info[3,76] = "Sherwin Williams SW 6818\nValiant Violet\nR = 49  G = 43 B = 93";
			color_grid[3,77] = new Color(0.25f, 0.17578125f, 0.359375f); // Sherwin Williams SW 6825 Izmir Purple
			color_info[3,77] = "Sherwin Williams SW 6825\nIzmir Purple\nR = 64  G = 45 B = 92";
			color_grid[3,78] = new Color(0.33203125f, 0.1953125f, 0.3984375f); // Sherwin Williams SW 6832 Impulsive Purple
			color_info[3,78] = "Sherwin Williams SW 6832\nImpulsive Purple\nR = 85  G = 50 B = 102";
			color_grid[3,79] = new Color(0.29296875f, 0.140625f, 0.2890625f); // Sherwin Williams SW 6839 Kimono Violet
			color_info[3,79] = "Sherwin Williams SW 6839\nKimono Violet\nR = 75  G = 36 B = 74";

			// Columns 4 to 7 start at row 2 and fill in blocks across all four columns. Rows 0–1,
			// 20–21 and 62–63 of these columns are left empty.
			color_grid[4,2] = new Color(0.6796875f, 0.16796875f, 0.4140625f); // Sherwin Williams SW 6840 Exuberent Pink
			color_info[4,2] = "Sherwin Williams SW 6840\nExuberent Pink\nR = 174  G = 43 B = 106";
			color_grid[4,3] = new Color(0.90625f, 0.71484375f, 0.8203125f); // Sherwin Williams SW 6844 Merry Pink
			color_info[4,3] = "Sherwin Williams SW 6844\nMerry Pink\nR = 232  G = 183 B = 210";
			color_grid[4,4] = new Color(0.92578125f, 0.70703125f, 0.77734375f); // Sherwin Williams SW 6852 Desire Pink
			color_info[4,4] = "Sherwin Williams SW 6852\nDesire Pink\nR = 237  G = 181 B = 199";
			color_grid[4,5] = new Color(0.64453125f, 0.10546875f, 0.109375f); // Sherwin Williams SW 6864 Cherry Tomato
			color_info[4,5] = "Sherwin Williams SW 6864\nCherry Tomato\nR = 165  G = 27 B = 28";
			color_grid[4,6] = new Color(0.9375f, 0.6875f, 0.65625f); // Sherwin Williams SW 6872 Gaiety
			color_info[4,6] = "Sherwin Williams SW 6872\nGaiety\nR = 240  G = 176 B = 168";

			color_grid[5,2] = new Color(0.52734375f, 0.09765625f, 0.28125f); // Sherwin Williams SW 6842 Forward Fushia
			color_info[5,2] = "Sherwin Williams SW 6842\nForward Fushia\nR = 135  G = 25 B = 72";
			color_grid[5,3] = new Color(0.84375f, 0.5f, 0.71875f); // Sherwin Williams SW 6854 Prominent Pink
			color_info[5,3] = "Sherwin Williams SW 6854\nProminent Pink\nR = 216  G = 128 B = 184";
			color_grid[5,4] = new Color(0.8515625f, 0.375f, 0.51953125f); // Sherwin Williams SW 6855 Impatient Pink
			color_info[5,4] = "Sherwin Williams SW 6855\nImpatient Pink\nR = 218  G = 96 B = 133";
			color_grid[5,5] = new Color(0.609375f, 0.07421875f, 0.12109375f); // Sherwin Williams SW 6866 Hearthrob
			color_info[5,5] = "Sherwin Williams SW 6866\nHearthrob\nR = 156  G = 19 B = 31";
			color_grid[5,6] = new Color(0.890625f, 0.35546875f, 0.31640625f); // Sherwin Williams SW 6874 Ardent Coral
			color_info[5,6] = "Sherwin Williams SW 6874\nArdent Coral\nR = 228  G = 91 B = 81";

			color_grid[6,2] = new Color(0.76171875f, 0.1875f, 0.31640625f); // Sherwin Williams SW 6860 Eros Pink
			color_info[6,2] = "Sherwin Williams SW 6860\nEros Pink\nR = 195  G = 48 B = 81";
			color_grid[6,3] = new Color(0.92578125f, 0.71875f, 0.80078125f); // Sherwin Williams SW 6848 Panache Pink
			color_info[6,3] = "Sherwin Williams SW 6848\nPanache Pink\nR = 237  G = 184 B = 205";
			color_grid[6,4] = new Color(0.9375f, 0.73046875f, 0.7734375f); // Sherwin Williams SW 6856 Reverie Pink
			color_info[6,4] = "Sherwin Williams SW 6856\nReverie Pink\nR = 240  G = 187 B = 198";
			color_grid[6,5] = new Color(0.72265625f, 0.01953125f, 0.12109375f); // Sherwin Williams SW 6868 Real Red
			color_info[6,5] = "Sherwin Williams SW 6868\nReal Red\nR = 185  G = 5 B = 31";
			color_grid[6,6] = new Color(0.94140625f, 0.77734375f, 0.73046875f); // Sherwin Williams SW 6876 Comical Coral
			color_info[6,6] = "Sherwin Williams SW 6876\nComical Coral\nR = 241  G = 199 B = 187";

			color_grid[7,2] = new Color(0.625f, 0.1171875f, 0.234375f); // Sherwin Williams SW 6862 Cherries Jubilee
			color_info[7,2] = "Sherwin Williams SW 6862\nCherries Jubilee\nR = 160  G = 30 B = 60";
			color_grid[7,3] = new Color(0.85546875f, 0.42578125f, 0.5859375f); // Sherwin Williams SW 6850 Vivacious Pink
			color_info[7,3] = "Sherwin Williams SW 6850\nVivacious Pink\nR = 219  G = 109 B = 150";
			color_grid[7,4] = new Color(0.890625f, 0.3515625f, 0.4375f); // Sherwin Williams SW 6858 Zony Pink
			color_info[7,4] = "Sherwin Williams SW 6858\nZony Pink\nR = 228  G = 90 B = 112";
			color_grid[7,5] = new Color(0.7109375f, 0.1796875f, 0.16796875f); // Sherwin Williams SW 6870 Ablaze
			color_info[7,5] = "Sherwin Williams SW 6870\nAblaze\nR = 182  G = 46 B = 43";
			color_grid[7,6] = new Color(0.9296875f, 0.484375f, 0.4140625f); // Sherwin Williams SW 6878 Animated Coral
			color_info[7,6] = "Sherwin Williams SW 6878\nAnimated Coral\nR = 238  G = 124 B = 106";

			color_grid[4,7] = new Color(0.78515625f, 0.24609375f, 0.171875f); // Sherwin Williams SW 6880 Energetic Orange
			color_info[4,7] = "Sherwin Williams SW 6880\nEnergetic Orange\nR = 201  G = 63 B = 44";
			color_grid[4,8] = new Color(0.9375f, 0.71484375f, 0.4765625f); // Sherwin Williams SW 6888 Pizza Peach
			color_info[4,8] = "Sherwin Williams SW 6888\nPizza Peach\nR = 240  G = 183 B = 122";
			color_grid[4,9] = new Color(0.94921875f, 0.828125f, 0.515625f); // Sherwin Williams SW 6896 Sole
			color_info[4,9] = "Sherwin Williams SW 6896\nSole\nR = 243  G = 212 B = 132";
			color_grid[4,10] = new Color(0.953125f, 0.58984375f, 0.07421875f); // Sherwin Williams SW 6904 Gusto Gold
			color_info[4,10] = "Sherwin Williams SW 6904\nGusto Gold\nR = 244  G = 151 B = 19";
			color_grid[4,11] = new Color(0.94140625f, 0.875f, 0.5703125f); // Sherwin Williams SW 6912 Glisten Yellow
			color_info[4,11] = "Sherwin Williams SW 6912\nGlisten Yellow\nR = 241  G = 224 B = 146";

			color_grid[5,7] = new Color(0.7578125f, 0.2265625f, 0.1484375f); // Sherwin Williams SW 6882 Daredevil
			color_info[5,7] = "Sherwin Williams SW 6882\nDaredevil\nR = 194  G = 58 B = 38";
			color_grid[5,8] = new Color(0.94140625f, 0.53125f, 0.18359375f); // Sherwin Williams SW 6890 Usage Orange
			color_info[5,8] = "Sherwin Williams SW 6890\nUsage Orange\nR = 241  G = 136 B = 47";
			color_grid[5,9] = new Color(0.96484375f, 0.66015625f, 0.21875f); // Sherwin Williams SW 6898 Social Butterfly
			color_info[5,9] = "Sherwin Williams SW 6898\nSocial Butterfly\nR = 247  G = 169 B = 56";
			// The label 255 maps to 0.99609375 because of the /256 divisor, so no channel in this
			// grid reaches exactly 1.
			color_grid[5,10] = new Color(0.99609375f, 0.70703125f, 0f); // Sherwin Williams SW 6906 Citrus
			color_info[5,10] = "Sherwin Williams SW 6906\nCitrus\nR = 255  G = 181 B = 0";
			color_grid[5,11] = new Color(0.80859375f, 0.6484375f, 0.1171875f); // Sherwin Williams SW 6914 Eye Catching
			color_info[5,11] = "Sherwin Williams SW 6914\nEye Catching\nR = 207  G = 166 B = 30";

			color_grid[6,7] = new Color(0.78125f, 0.25f, 0.140625f); // Sherwin Williams SW 6884 Obstinate Orange
			color_info[6,7] = "Sherwin Williams SW 6884\nObstinate Orange\nR = 200  G = 64 B = 36";
			color_grid[6,8] = new Color(0.890625f, 0.43359375f, 0.1171875f); // Sherwin Williams SW 6892 Carnival
			color_info[6,8] = "Sherwin Williams SW 6892\nCarnival\nR = 228  G = 111 B = 30";
			color_grid[6,9] = new Color(0.9375f, 0.84765625f, 0.54296875f); // Sherwin Williams SW 6900 Optimistic Yellow
			color_info[6,9] = "Sherwin Williams SW 6900\nOptimistic Yellow\nR = 240  G = 217 B = 139";
			color_grid[6,10] = new Color(0.95703125f, 0.875f, 0.4609375f); // Sherwin Williams SW 6908 Fun Yellow
			color_info[6,10] = "Sherwin Williams SW 6908\nFun Yellow\nR = 245  G = 224 B = 118";
			color_grid[6,11] = new Color(0.8515625f, 0.796875f, 0.4296875f); // Sherwin Williams SW 6916 Impetuous
			color_info[6,11] = "Sherwin Williams SW 6916\nImpetuous\nR = 218  G = 204 B = 110";

			color_grid[7,7] = new Color(0.84765625f, 0.3359375f, 0.1484375f); // Sherwin Williams SW 6886 Invigorate
			color_info[7,7] = "Sherwin Williams SW 6886\nInvigorate\nR = 217  G = 86 B = 38";
			color_grid[7,8] = new Color(0.9296875f, 0.48828125f, 0.0625f); // Sherwin Williams SW 6894 Forceful Orange
			color_info[7,8] = "Sherwin Williams SW 6894\nForceful Orange\nR = 238  G = 125 B = 16";
			color_grid[7,9] = new Color(0.984375f, 0.75f, 0.2109375f); // Sherwin Williams SW 6902 Decisive Yellow
			color_info[7,9] = "Sherwin Williams SW 6902\nDecisive Yellow\nR = 252  G = 192 B = 54";
			color_grid[7,10] = new Color(0.98828125f, 0.77734375f, 0.1328125f); // Sherwin Williams SW 6910 Daisy
			color_info[7,10] = "Sherwin Williams SW 6910\nDaisy\nR = 253  G = 199 B = 34";
			color_grid[7,11] = new Color(0.69140625f, 0.65234375f, 0.13671875f); // Sherwin Williams SW 6918 Humorous Green
			color_info[7,11] = "Sherwin Williams SW 6918\nHumorous Green\nR = 177  G = 167 B = 35";

			color_grid[4,12] = new Color(0.58203125f, 0.7734375f, 0f); // Sherwin Williams SW 6920 Center Stage
			color_info[4,12] = "Sherwin Williams SW 6920\nCenter Stage\nR = 149  G = 198 B = 0";
			color_grid[4,13] = new Color(0.78125f, 0.90625f, 0.7109375f); // Sherwin Williams SW 6928 Green Vibes
			color_info[4,13] = "Sherwin Williams SW 6928\nGreen Vibes\nR = 200  G = 232 B = 182";
			color_grid[4,14] = new Color(0.66796875f, 0.87890625f, 0.84765625f); // Sherwin Williams SW 6936 Aquatint
			color_info[4,14] = "Sherwin Williams SW 6936\nAquatint\nR = 171  G = 225 B = 217";
			color_grid[4,15] = new Color(0.65625f, 0.859375f, 0.8671875f); // Sherwin Williams SW 6944 Pool Blue
			color_info[4,15] = "Sherwin Williams SW 6944\nPool Blue\nR = 168  G = 220 B = 222";
			color_grid[4,16] = new Color(0.609375f, 0.796875f, 0.8984375f); // Sherwin Williams SW 6952 Blue Click
			color_info[4,16] = "Sherwin Williams SW 6952\nBlue Click\nR = 156  G = 204 B = 230";
			color_grid[5,12] = new Color(0.421875f, 0.71484375f, 0.0703125f); // Sherwin Williams SW 6922 Outrageous Green
			color_info[5,12] = "Sherwin Williams SW 6922\nOutrageous Green\nR = 108  G = 183 B = 18";
			color_grid[5,13] = new Color(0.4296875f, 0.734375f, 0.33203125f); // Sherwin Williams SW 6930 Laudable Lime
			color_info[5,13] = "Sherwin Williams SW 6930\nLaudable Lime\nR = 110  G = 188 B = 85";
			color_grid[5,14] = new Color(0.25f, 0.70703125f, 0.65625f); // Sherwin Williams SW 6938 Synergy
			color_info[5,14] = "Sherwin Williams SW 6938\nSynergy\nR = 64  G = 181 B = 168";
			color_grid[5,15] = new Color(0.06640625f, 0.5625f, 0.60546875f); // Sherwin Williams SW 6946 Surfer
			color_info[5,15] = "Sherwin Williams SW 6946\nSurfer\nR = 17  G = 144 B = 155";
			color_grid[5,16] = new Color(0.12890625f, 0.51953125f, 0.75390625f); // Sherwin Williams SW 6954 Resonant Blue
			color_info[5,16] = "Sherwin Williams SW 6954\nResonant Blue\nR = 33  G = 133 B = 193";
			color_grid[6,12] = new Color(0.14453125f, 0.5078125f, 0.07421875f); // Sherwin Williams SW 6924 Direct Green
			color_info[6,12] = "Sherwin Williams SW 6924\nDirect Green\nR = 37  G = 130 B = 19";
			color_grid[6,13] = new Color(0.73046875f, 0.89453125f, 0.75f); // Sherwin Williams SW 6932 Spirited Green
			color_info[6,13] = "Sherwin Williams SW 6932\nSpirited Green\nR = 187  G = 229 B = 192";
			color_grid[6,14] = new Color(0.08984375f, 0.53125f, 0.578125f); // Sherwin Williams SW 6940 Biscay
			color_info[6,14] = "Sherwin Williams SW 6940\nBiscay\nR = 23  G = 136 B = 148";
			color_grid[6,15] = new Color(0.61328125f, 0.82421875f, 0.87890625f); // Sherwin Williams SW 6948 Blue Bauble
			color_info[6,15] = "Sherwin Williams SW 6948\nBlue Bauble\nR = 157  G = 211 B = 225";
			color_grid[6,16] = new Color(0.6484375f, 0.80078125f, 0.89453125f); // Sherwin Williams SW 6956 Blue Refrain
			color_info[6,16] = "Sherwin Williams SW 6956\nBlue Refrain\nR = 166  G = 205 B = 229";
			color_grid[7,12] = new Color(0.07421875f, 0.46484375f, 0.25f); // Sherwin Williams SW 6926 Lucky Green
			color_info[7,12] = "Sherwin Williams SW 6926\nLucky Green\nR = 19  G = 119 B = 64";
			color_grid[7,13] = new Color(0.39453125f, 0.734375f, 0.4375f); // Sherwin Williams SW 6934 Rally Green
			color_info[7,13] = "Sherwin Williams SW 6934\nRally Green\nR = 101  G = 188 B = 112";
			color_grid[7,14] = new Color(0f, 0.47265625f, 0.55078125f); // Sherwin Williams SW 6942 Splashy
			color_info[7,14] = "Sherwin Williams SW 6942\nSplashy\nR = 0  G = 121 B = 141";
			color_grid[7,15] = new Color(0.13671875f, 0.59375f, 0.703125f); // Sherwin Williams SW 6950 Calypso
			color_info[7,15] = "Sherwin Williams SW 6950\nCalypso\nR = 35  G = 152 B = 180";
			color_grid[7,16] = new Color(0.06640625f, 0.45703125f, 0.7578125f); // Sherwin Williams SW 6958 Dynamic Blue
			color_info[7,16] = "Sherwin Williams SW 6958\nDynamic Blue\nR = 17  G = 117 B = 194";

			color_grid[4,17] = new Color(0.6875f, 0.7578125f, 0.87109375f); // Sherwin Williams SW 6960 Bewitching Blue
			color_info[4,17] = "Sherwin Williams SW 6960\nBewitching Blue\nR = 176  G = 194 B = 223";
			color_grid[4,18] = new Color(0.72265625f, 0.734375f, 0.85546875f); // Sherwin Williams SW 6968 Hyacinth Tint
			color_info[4,18] = "Sherwin Williams SW 6968\nHyacinth Tint\nR = 185  G = 188 B = 219";
			color_grid[4,19] = new Color(0.89453125f, 0.73828125f, 0.83984375f); // Sherwin Williams SW 6976 Vanity Pink
			color_info[4,19] = "Sherwin Williams SW 6976\nVanity Pink\nR = 229  G = 189 B = 215";
			color_grid[5,17] = new Color(0.29296875f, 0.41796875f, 0.68359375f); // Sherwin Williams SW 6961 Dazzle
			color_info[5,17] = "Sherwin Williams SW 6961\nDazzle\nR = 75  G = 107 B = 175";
			color_grid[5,18] = new Color(0.390625f, 0.39453125f, 0.6484375f); // Sherwin Williams SW 6970 Venture Violet
			color_info[5,18] = "Sherwin Williams SW 6970\nVenture Violet\nR = 100  G = 101 B = 166";
			color_grid[5,19] = new Color(0.6875f, 0.40234375f, 0.62890625f); // Sherwin Williams SW 6978 Drama Violet
			color_info[5,19] = "Sherwin Williams SW 6978\nDrama Violet\nR = 176  G = 103 B = 161";
			color_grid[6,17] = new Color(0f, 0.28125f, 0.50390625f); // Sherwin Williams SW 6964 Pulsating Blue
			color_info[6,17] = "Sherwin Williams SW 6964\nPulsating Blue\nR = 0  G = 72 B = 129";
			color_grid[6,18] = new Color(0.875f, 0.7734375f, 0.85546875f); // Sherwin Williams SW 6972 Joyful Lilac
			color_info[6,18] = "Sherwin Williams SW 6972\nJoyful Lilac\nR = 224  G = 198 B = 219";
			color_grid[6,19] = new Color(0.375f, 0.21484375f, 0.4375f); // Sherwin Williams SW 6980 Gutsy Grape
			color_info[6,19] = "Sherwin Williams SW 6980\nGutsy Grape\nR = 96  G = 55 B = 112";
			color_grid[7,17] = new Color(0f, 0.19921875f, 0.46484375f); // Sherwin Williams SW 6966 Blueblood
			color_info[7,17] = "Sherwin Williams SW 6966\nBlueblood\nR = 0  G = 51 B = 119";
			color_grid[7,18] = new Color(0.609375f, 0.41796875f, 0.6484375f); // Sherwin Williams SW 6974 Plum Blossom
			color_info[7,18] = "Sherwin Williams SW 6974\nPlum Blossom\nR = 156  G = 107 B = 166";
			color_grid[7,19] = new Color(0.34375f, 0.22265625f, 0.44921875f); // Sherwin Williams SW 6982 African Violet
			color_info[7,19] = "Sherwin Williams SW 6982\nAfrican Violet\nR = 88  G = 57 B = 115";

			// Rows 20 and 21 of columns 4–7 are skipped, so those cells stay transparent.
			color_grid[4,22] = new Color(0.8515625f, 0.83203125f, 0.8125f); // Sherwin Williams SW 6000 Snowfall
			color_info[4,22] = "Sherwin Williams SW 6000\nSnowfall\nR = 218  G = 213 B = 208";
			color_grid[4,23] = new Color(0.859375f, 0.82421875f, 0.796875f); // Sherwin Williams SW 6007 Smart White
			color_info[4,23] = "Sherwin Williams SW 6007\nSmart White\nR = 220  G = 211 B = 204";
			color_grid[4,24] = new Color(0.85546875f, 0.80859375f, 0.79296875f); // Sherwin Williams SW 6014 Quartz White
			color_info[4,24] = "Sherwin Williams SW 6014\nQuartz White\nR = 219  G = 207 B = 203";
			color_grid[4,25] = new Color(0.859375f, 0.8125f, 0.7890625f); // Sherwin Williams SW 6021 Dreamy White
			color_info[4,25] = "Sherwin Williams SW 6021\nDreamy White\nR = 220  G = 208 B = 202";
			color_grid[4,26] = new Color(0.8671875f, 0.828125f, 0.79296875f); // Sherwin Williams SW 6028 Cultured Pearl
			color_info[4,26] = "Sherwin Williams SW 6028\nCultured Pearl\nR = 222  G = 212 B = 203";

			color_grid[5,22] = new Color(0.67578125f, 0.65234375f, 0.64453125f); // Sherwin Williams SW 6002 Essential Gray
			color_info[5,22] = "Sherwin Williams SW 6002\nEssential Gray\nR = 173  G = 167 B = 165";
			color_grid[5,23] = new Color(0.6875f, 0.640625f, 0.62890625f); // Sherwin Williams SW 6009 Imagine
			color_info[5,23] = "Sherwin Williams SW 6009\nImagine\nR = 176  G = 164 B = 161";
			color_grid[5,24] = new Color(0.69140625f, 0.625f, 0.625f); // Sherwin Williams SW 6016 Chaise Mauve
			color_info[5,24] = "Sherwin Williams SW 6016\nChaise Mauve\nR = 177  G = 160 B = 160";
			color_grid[5,25] = new Color(0.734375f, 0.6171875f, 0.59765625f); // Sherwin Williams SW 6023 Insightful Rose
			color_info[5,25] = "Sherwin Williams SW 6023\nInsightful Rose\nR = 188  G = 158 B = 153";
			color_grid[5,26] = new Color(0.70703125f, 0.625f, 0.59765625f); // Sherwin Williams SW 6030 Artistic Taupe
			color_info[5,26] = "Sherwin Williams SW 6030\nArtistic Taupe\nR = 181  G = 160 B = 153";

			color_grid[6,22] = new Color(0.44921875f, 0.4140625f, 0.38671875f); // Sherwin Williams SW 6004 Mink
			color_info[6,22] = "Sherwin Williams SW 6004\nMink\nR = 115  G = 106 B = 99";
			color_grid[6,23] = new Color(0.453125f, 0.390625f, 0.37890625f); // Sherwin Williams SW 6011 Chincilla
			color_info[6,23] = "Sherwin Williams SW 6011\nChincilla\nR = 116  G = 100 B = 97";
			color_grid[6,24] = new Color(0.45703125f, 0.390625f, 0.40625f); // Sherwin Williams SW 6018 Enigma
			color_info[6,24] = "Sherwin Williams SW 6018\nEnigma\nR = 117  G = 100 B = 104";
			color_grid[6,25] = new Color(0.4765625f, 0.37109375f, 0.375f); // Sherwin Williams SW 6025 Socialite
			color_info[6,25] = "Sherwin Williams SW 6025\nSocialite\nR = 122  G = 95 B = 96";
			color_grid[6,26] = new Color(0.484375f, 0.37109375f, 0.3359375f); // Sherwin Williams SW 6032 Dutch Cocoa
			color_info[6,26] = "Sherwin Williams SW 6032\nDutch Cocoa\nR = 124  G = 95 B = 86";

			color_grid[7,22] = new Color(0.19921875f, 0.1640625f, 0.15234375f); // Sherwin Williams SW 6006 Black Bean
			color_info[7,22] = "Sherwin Williams SW 6006\nBlack Bean\nR = 51  G = 42 B = 39";
			color_grid[7,23] = new Color(0.25f, 0.19140625f, 0.19140625f); // Sherwin Williams SW 6013 Bitter Chocolate
			color_info[7,23] = "Sherwin Williams SW 6013\nBitter Chocolate\nR = 64  G = 49 B = 49";
			color_grid[7,24] = new Color(0.25f, 0.1640625f, 0.1640625f); // Sherwin Williams SW 6020 Marooned
			color_info[7,24] = "Sherwin Williams SW 6020\nMarooned\nR = 64  G = 42 B = 42";
			color_grid[7,25] = new Color(0.30859375f, 0.19140625f, 0.1953125f); // Sherwin Williams SW 6027 Cordovan
			color_info[7,25] = "Sherwin Williams SW 6027\nCordovan\nR = 79  G = 49 B = 50";
			color_grid[7,26] = new Color(0.28515625f, 0.171875f, 0.16015625f); // Sherwin Williams SW 6034 Arresting Auburn
			color_info[7,26] = "Sherwin Williams SW 6034\nArresting Auburn\nR = 73  G = 44 B = 41";

			color_grid[4,27] = new Color(0.8515625f, 0.8203125f, 0.7890625f); // Sherwin Williams SW 6035 Gauzy White
			color_info[4,27] = "Sherwin Williams SW 6035\nGauzy White\nR = 218  G = 210 B = 202";
			color_grid[4,28] = new Color(0.87109375f, 0.8125f, 0.7734375f); // Sherwin Williams SW 6042 Hush White
			color_info[4,28] = "Sherwin Williams SW 6042\nHush White\nR = 223  G = 208 B = 198";
			color_grid[4,29] = new Color(0.875f, 0.8203125f, 0.7734375f); // Sherwin Williams SW 6049 Gorgeous White
			color_info[4,29] = "Sherwin Williams SW 6049\nGorgeous White\nR = 224  G = 210 B = 198";
			color_grid[4,30] = new Color(0.87890625f, 0.828125f, 0.77734375f); // Sherwin Williams SW 6056 Polite White
			color_info[4,30] = "Sherwin Williams SW 6056\nPolite White\nR = 225  G = 212 B = 199";
			color_grid[4,31] = new Color(0.875f, 0.83203125f, 0.7890625f); // Sherwin Williams SW 6063 Nice White
			color_info[4,31] = "Sherwin Williams SW 6063\nNice White\nR = 224  G = 213 B = 202";

			color_grid[5,27] = new Color(0.68359375f, 0.62890625f, 0.5859375f); // Sherwin Williams SW 6037 Temperate Taupe
			color_info[5,27] = "Sherwin Williams SW 6037\nTemperate Taupe\nR = 175  G = 161 B = 150";
			color_grid[5,28] = new Color(0.72265625f, 0.6328125f, 0.5859375f); // Sherwin Williams SW 6044 Doeskin
			color_info[5,28] = "Sherwin Williams SW 6044\nDoeskin\nR = 185  G = 162 B = 150";
			color_grid[5,29] = new Color(0.7578125f, 0.640625f, 0.578125f); // Sherwin Williams SW 6051 Sashy Sand
			color_info[5,29] = "Sherwin Williams SW 6051\nSashy Sand\nR = 194  G = 164 B = 148";
			color_grid[5,30] = new Color(0.765625f, 0.65234375f, 0.57421875f); // Sherwin Williams SW 6058 Likable Sand
			color_info[5,30] = "Sherwin Williams SW 6058\nLikable Sand\nR = 196  G = 167 B = 147";
			color_grid[5,31] = new Color(0.75f, 0.6640625f, 0.59375f); // Sherwin Williams SW 6066 Bona Fide Beige
			color_info[5,31] = "Sherwin Williams SW 6066\nBona Fide Beige\nR = 192  G = 170 B = 152";

			color_grid[6,27] = new Color(0.48046875f, 0.4296875f, 0.39453125f); // Sherwin Williams SW 6039 Poised Taupe
			color_info[6,27] = "Sherwin Williams SW 6039\nPoised Taupe\nR = 123  G = 110 B = 101";
			color_grid[6,28] = new Color(0.5f, 0.38671875f, 0.328125f); // Sherwin Williams SW 6046 Swing Brown
			color_info[6,28] = "Sherwin Williams SW 6046\nSwing Brown\nR = 128  G = 99 B = 84";
			color_grid[6,29] = new Color(0.53125f, 0.34765625f, 0.296875f); // Sherwin Williams SW 6053 Reddened Earth
			color_info[6,29] = "Sherwin Williams SW 6053\nReddened Earth\nR = 136  G = 89 B = 76";
			color_grid[6,30] = new Color(0.54296875f, 0.39453125f, 0.33203125f); // Sherwin Williams SW 6060 Moroccan Brown
			color_info[6,30] = "Sherwin Williams SW 6060\nMoroccan Brown\nR = 139  G = 101 B = 85";
			color_grid[6,31] = new Color(0.51953125f, 0.41015625f, 0.3359375f); // Sherwin Williams SW 6067 Mocha
			color_info[6,31] = "Sherwin Williams SW 6067\nMocha\nR = 133  G = 105 B = 86";

			color_grid[7,27] = new Color(0.2734375f, 0.22265625f, 0.1953125f); // Sherwin Williams SW 6041 Otter
			color_info[7,27] = "Sherwin Williams SW 6041\nOtter\nR = 70  G = 57 B = 50";
			color_grid[7,28] = new Color(0.29296875f, 0.18359375f, 0.14453125f); // Sherwin Williams SW 6048 Terra Brun
			color_info[7,28] = "Sherwin Williams SW 6048\nTerra Brun\nR = 75  G = 47 B = 37";
			color_grid[7,29] = new Color(0.30078125f, 0.18359375f, 0.15625f); // Sherwin Williams SW 6055 Fiery Brown
			color_info[7,29] = "Sherwin Williams SW 6055\nFiery Brown\nR = 77  G = 47 B = 40";
			color_grid[7,30] = new Color(0.33203125f, 0.20703125f, 0.1640625f); // Sherwin Williams SW 6062 Rugged Brown
			color_info[7,30] = "Sherwin Williams SW 6062\nRugged Brown\nR = 85  G = 53 B = 42";
			color_grid[7,31] = new Color(0.25390625f, 0.1796875f, 0.1484375f); // Sherwin Williams SW 6069 French Roast
			color_info[7,31] = "Sherwin Williams SW 6069\nFrench Roast\nR = 65  G = 46 B = 38";

			color_grid[4,32] = new Color(0.87109375f, 0.84765625f, 0.796875f); // Sherwin Williams SW 6070 Heron Plume
			color_info[4,32] = "Sherwin Williams SW 6070\nHeron Plume\nR = 223  G = 217 B = 204";
			color_grid[4,33] = new Color(0.8671875f, 0.82421875f, 0.77734375f); // Sherwin Williams SW 6077 Everyday White
			color_info[4,33] = "Sherwin Williams SW 6077\nEveryday White\nR = 222  G = 211 B = 199";
			color_grid[4,34] = new Color(0.875f, 0.828125f, 0.7734375f); // Sherwin Williams SW 6084 Modest White
			color_info[4,34] = "Sherwin Williams SW 6084\nModest White\nR = 224  G = 212 B = 198";
			color_grid[4,35] = new Color(0.87890625f, 0.83984375f, 0.77734375f); // Sherwin Williams SW 6091 Reliable White
			color_info[4,35] = "Sherwin Williams SW 6091\nReliable White\nR = 225  G = 215 B = 199";
			color_grid[4,36] = new Color(0.8671875f, 0.8359375f, 0.7578125f); // Sherwin Williams SW 6098 Pacer White
			color_info[4,36] = "Sherwin Williams SW 6098\nPacer White\nR = 222  G = 214 B = 194";

			color_grid[5,32] = new Color(0.703125f, 0.65625f, 0.59375f); // Sherwin Williams SW 6072 Versatile Gray
			color_info[5,32] = "Sherwin Williams SW 6072\nVersatile Gray\nR = 180  G = 168 B = 152";
			color_grid[5,33] = new Color(0.703125f, 0.640625f, 0.57421875f); // Sherwin Williams SW 6079 Diverse Beige
			color_info[5,33] = "Sherwin Williams SW 6079\nDiverse Beige\nR = 180  G = 164 B = 147";
			color_grid[5,34] = new Color(0.70703125f, 0.625f, 0.5390625f); // Sherwin Williams SW 6086 Sand Dune
			color_info[5,34] = "Sherwin Williams SW 6086\nSand Dune\nR = 181  G = 160 B = 138";
			color_grid[5,35] = new Color(0.75f, 0.64453125f, 0.55078125f); // Sherwin Williams SW 6093 Familiar Beige
			color_info[5,35] = "Sherwin Williams SW 6093\nFamiliar Beige\nR = 192  G = 165 B = 141";
			color_grid[5,36] = new Color(0.734375f, 0.64453125f, 0.52734375f); // Sherwin Williams SW 6101 Practical Beige
			color_info[5,36] = "Sherwin Williams SW 6101\nPractical Beige\nR = 188  G = 165 B = 135";

			color_grid[6,32] = new Color(0.4765625f, 0.42578125f, 0.3828125f); // Sherwin Williams SW 6074 Spalding Gray
			color_info[6,32] = "Sherwin Williams SW 6074\nSpalding Gray\nR = 122  G = 109 B = 98";
			color_grid[6,33] = new Color(0.484375f, 0.39453125f, 0.31640625f); // Sherwin Williams SW 6081 Down Home
			color_info[6,33] = "Sherwin Williams SW 6081\nDown Home\nR = 124  G = 101 B = 81";
			color_grid[6,34] = new Color(0.4765625f, 0.37890625f, 0.296875f); // Sherwin Williams SW 6088 Nuthatch
			color_info[6,34] = "Sherwin Williams SW 6088\nNuthatch\nR = 122  G = 97 B = 76";
			color_grid[6,35] = new Color(0.49609375f, 0.3671875f, 0.25390625f); // Sherwin Williams SW 6095 Toasty
			color_info[6,35] = "Sherwin Williams SW 6095\nToasty\nR = 127  G = 94 B = 65";
			color_grid[6,36] = new Color(0.50390625f, 0.40234375f, 0.30859375f); // Sherwin Williams SW 6102 Portabello
			color_info[6,36] = "Sherwin Williams SW 6102\nPortabello\nR = 129  G = 103 B = 79";

			color_grid[7,32] = new Color(0.25f, 0.1875f, 0.1640625f); // Sherwin Williams SW 6076 Turkish Coffee
			color_info[7,32] = "Sherwin Williams SW 6076\nTurkish Coffee\nR = 64  G = 48 B = 42";
			color_grid[7,33] = new Color(0.29296875f, 0.23046875f, 0.1875f); // Sherwin Williams SW 6083 Sable
			color_info[7,33] = "Sherwin Williams SW 6083\nSable\nR = 75  G = 59 B = 48";
			color_grid[7,34] = new Color(0.33203125f, 0.234375f, 0.17578125f); // Sherwin Williams SW 6090 Java
			color_info[7,34] = "Sherwin Williams SW 6090\nJava\nR = 85  G = 60 B = 45";
			color_grid[7,35] = new Color(0.3359375f, 0.23046875f, 0.140625f); // Sherwin Williams SW 6097 Sturdy Brown
			color_info[7,35] = "Sherwin Williams SW 6097\nSturdy Brown\nR = 86  G = 59 B = 36";
			color_grid[7,36] = new Color(0.328125f, 0.26171875f, 0.1875f); // Sherwin Williams SW 6104 Kaffee
			color_info[7,36] = "Sherwin Williams SW 6104\nKaffee\nR = 84  G = 67 B = 48";

			color_grid[4,37] = new Color(0.875f, 0.828125f, 0.75f); // Sherwin Williams SW 6105 Divine White
			color_info[4,37] = "Sherwin Williams SW 6105\nDivine White\nR = 224  G = 212 B = 192";
			color_grid[4,38] = new Color(0.89453125f, 0.8359375f, 0.73828125f); // Sherwin Williams SW 6112 Biscuit
			color_info[4,38] = "Sherwin Williams SW 6112\nBiscuit\nR = 229  G = 214 B = 189";
			color_grid[4,39] = new Color(0.87890625f, 0.8359375f, 0.71875f); // Sherwin Williams SW 6119 Antique White
			color_info[4,39] = "Sherwin Williams SW 6119\nAntique White\nR = 225  G = 214 B = 184";
			color_grid[4,40] = new Color(0.8828125f, 0.83203125f, 0.71875f); // Sherwin Williams SW 6126 Navajo White
			color_info[4,40] = "Sherwin Williams SW 6126\nNavajo White\nR = 226  G = 213 B = 184";
			color_grid[4,41] = new Color(0.8828125f, 0.84765625f, 0.71875f); // Sherwin Williams SW 6133 Muslin
			color_info[4,41] = "Sherwin Williams SW 6133\nMuslin\nR = 226  G = 217 B = 184";

			color_grid[5,37] = new Color(0.7265625f, 0.6328125f, 0.5078125f); // Sherwin Williams SW 6107 Nomadic Desert
			color_info[5,37] = "Sherwin Williams SW 6107\nNomadic Desert\nR = 186  G = 162 B = 130";
			color_grid[5,38] = new Color(0.796875f, 0.65234375f, 0.48828125f); // Sherwin Williams SW 6114 Bagel
			color_info[5,38] = "Sherwin Williams SW 6114\nBagel\nR = 204  G = 167 B = 125";
			color_grid[5,39] = new Color(0.75f, 0.65234375f, 0.4765625f); // Sherwin Williams SW 6121 While Wheat
			color_info[5,39] = "Sherwin Williams SW 6121\nWhile Wheat\nR = 192  G = 167 B = 122";
			color_grid[5,40] = new Color(0.8125f, 0.6796875f, 0.47265625f); // Sherwin Williams SW 6128 Blonde
			color_info[5,40] = "Sherwin Williams SW 6128\nBlonde\nR = 208  G = 174 B = 121";
			color_grid[5,41] = new Color(0.765625f, 0.6953125f, 0.49609375f); // Sherwin Williams SW 6135 Ecru
			color_info[5,41] = "Sherwin Williams SW 6135\nEcru\nR = 196  G = 178 B = 127";

			color_grid[6,37] = new Color(0.5390625f, 0.43359375f, 0.3125f); // Sherwin Williams SW 6109 Hopsack
			color_info[6,37] = "Sherwin Williams SW 6109\nHopsack\nR = 138  G = 111 B = 80";
			color_grid[6,38] = new Color(0.65234375f, 0.48046875f, 0.3046875f); // Sherwin Williams SW 6116 Tatami Tan
			color_info[6,38] = "Sherwin Williams SW 6116\nTatami Tan\nR = 167  G = 123 B = 78";
			color_grid[6,39] = new Color(0.62890625f, 0.50390625f, 0.3125f); // Sherwin Williams SW 6123 Baguette
			color_info[6,39] = "Sherwin Williams SW 6123\nBaguette\nR = 161  G = 129 B = 80";
			color_grid[6,40] = new Color(0.6953125f, 0.53125f, 0.3046875f); // Sherwin Williams SW 6130 Mannered Gold
			color_info[6,40] = "Sherwin Williams SW 6130\nMannered Gold\nR = 178  G = 136 B = 78";
			color_grid[6,41] = new Color(0.59765625f, 0.51953125f, 0.35546875f); // Sherwin Williams SW 6137 Burlap
			color_info[6,41] = "Sherwin Williams SW 6137\nBurlap\nR = 153  G = 133 B = 91";

			color_grid[7,37] = new Color(0.36328125f, 0.27734375f, 0.1796875f); // Sherwin Williams SW 6111 Coconut Husk
			color_info[7,37] = "Sherwin Williams SW 6111\nCoconut Husk\nR = 93  G = 71 B = 46";
			color_grid[7,38] = new Color(0.46875f, 0.31640625f, 0.17578125f); // Sherwin Williams SW 6118 Leather Bound
			color_info[7,38] = "Sherwin Williams SW 6118\nLeather Bound\nR = 120  G = 81 B = 45";
			color_grid[7,39] = new Color(0.46484375f, 0.33984375f, 0.21875f); // Sherwin Williams SW 6125 Craft Paper
			color_info[7,39] = "Sherwin Williams SW 6125\nCraft Paper\nR = 119  G = 87 B = 56";
			color_grid[7,40] = new Color(0.4921875f, 0.36328125f, 0.1796875f); // Sherwin Williams SW 6132 Relic Bronze
			color_info[7,40] = "Sherwin Williams SW 6132\nRelic Bronze\nR = 126  G = 93 B = 46";
			color_grid[7,41] = new Color(0.4140625f, 0.3359375f, 0.1953125f); // Sherwin Williams SW 6139 Mossy Gold
			color_info[7,41] = "Sherwin Williams SW 6139\nMossy Gold\nR = 106  G = 86 B = 50";

			color_grid[4,42] = new Color(0.87890625f, 0.83984375f, 0.7578125f); // Sherwin Williams SW 6140 Moderate White
			color_info[4,42] = "Sherwin Williams SW 6140\nModerate White\nR = 225  G = 215 B = 194";
			color_grid[4,43] = new Color(0.8828125f, 0.85546875f, 0.78125f); // Sherwin Williams SW 6147 Panda White
			color_info[4,43] = "Sherwin Williams SW 6147\nPanda White\nR = 226  G = 219 B = 200";
			color_grid[4,44] = new Color(0.87890625f, 0.86328125f, 0.77734375f); // Sherwin Williams SW 6154 Nacre
			color_info[4,44] = "Sherwin Williams SW 6154\nNacre\nR = 225  G = 221 B = 199";
			color_grid[4,45] = new Color(0.828125f, 0.83203125f, 0.76953125f); // Sherwin Williams SW 6161 Nonchalant White
			color_info[4,45] = "Sherwin Williams SW 6161\nNonchalant White\nR = 212  G = 213 B = 197";
			color_grid[4,46] = new Color(0.85546875f, 0.84765625f, 0.796875f); // Sherwin Williams SW 6168 Moderne White
			color_info[4,46] = "Sherwin Williams SW 6168\nModerne White\nR = 219  G = 217 B = 204";

			color_grid[5,42] = new Color(0.74609375f, 0.6640625f, 0.51953125f); // Sherwin Williams SW 6142 Macadamia
			color_info[5,42] = "Sherwin Williams SW 6142\nMacadamia\nR = 191  G = 170 B = 133";
			color_grid[5,43] = new Color(0.734375f, 0.6796875f, 0.56640625f); // Sherwin Williams SW 6149 Relaxed Khaki
			color_info[5,43] = "Sherwin Williams SW 6149\nRelaxed Khaki\nR = 188  G = 174 B = 145";
			color_grid[5,44] = new Color(0.7421875f, 0.6875f, 0.55078125f); // Sherwin Williams SW 6156 Ramie
			color_info[5,44] = "Sherwin Williams SW 6156\nRamie\nR = 190  G = 176 B = 141";
			color_grid[5,45] = new Color(0.68359375f, 0.67578125f, 0.56640625f); // Sherwin Williams SW 6163 Grassland
			color_info[5,45] = "Sherwin Williams SW 6163\nGrassland\nR = 175  G = 173 B = 145";
			color_grid[5,46] = new Color(0.6875f, 0.66796875f, 0.59375f); // Sherwin Williams SW 6170 Techno Gray
			color_info[5,46] = "Sherwin Williams SW 6170\nTechno Gray\nR = 176  G = 171 B = 152";

			color_grid[6,42] = new Color(0.50390625f, 0.4296875f, 0.31640625f); // Sherwin Williams SW 6144 Dapper Tan
			color_info[6,42] = "Sherwin Williams SW 6144\nDapper Tan\nR = 129  G = 110 B = 81";
			color_grid[6,43] = new Color(0.47265625f, 0.42578125f, 0.33203125f); // Sherwin Williams SW 6151 Quiver Tan
			color_info[6,43] = "Sherwin Williams SW 6151\nQuiver Tan\nR = 121  G = 109 B = 85";
			color_grid[6,44] = new Color(0.51953125f, 0.46875f, 0.35546875f); // Sherwin Williams SW 6158 Sawdust
			color_info[6,44] = "Sherwin Williams SW 6158\nSawdust\nR = 133  G = 120 B = 91";
			color_grid[6,45] = new Color(0.45703125f, 0.4453125f, 0.375f); // Sherwin Williams SW 6165 Connected Gray
			color_info[6,45] = "Sherwin Williams SW 6165\nConnected Gray\nR = 117  G = 114 B = 96";
			color_grid[6,46] = new Color(0.46875f, 0.4453125f, 0.3671875f); // Sherwin Williams SW 6172 Hardware
			color_info[6,46] = "Sherwin Williams SW 6172\nHardware\nR = 120  G = 114 B = 94";

			color_grid[7,42] = new Color(0.34375f, 0.265625f, 0.17578125f); // Sherwin Williams SW 6146 Umber
			color_info[7,42] = "Sherwin Williams SW 6146\nUmber\nR = 88  G = 68 B = 45";
			color_grid[7,43] = new Color(0.328125f, 0.26953125f, 0.18359375f); // Sherwin Williams SW 6153 Protégé Bronze
			color_info[7,43] = "Sherwin Williams SW 6153\nProtégé Bronze\nR = 84  G = 69 B = 47";
			color_grid[7,44] = new Color(0.2890625f, 0.25f, 0.1796875f); // Sherwin Williams SW 6160 Best Bronze
			color_info[7,44] = "Sherwin Williams SW 6160\nBest Bronze\nR = 74  G = 64 B = 46";
			color_grid[7,45] = new Color(0.30078125f, 0.28515625f, 0.23046875f); // Sherwin Williams SW 6167 Garden Gate
			color_info[7,45] = "Sherwin Williams SW 6167\nGarden Gate\nR = 77  G = 73 B = 59";
			color_grid[7,46] = new Color(0.203125f, 0.2109375f, 0.17578125f); // Sherwin Williams SW 6174 Andiron
			color_info[7,46] = "Sherwin Williams SW 6174\nAndiron\nR = 52  G = 54 B = 45";

			color_grid[4,47] = new Color(0.8515625f, 0.86328125f, 0.77734375f); // Sherwin Williams SW 6175 Sagey
			color_info[4,47] = "Sherwin Williams SW 6175\nSagey\nR = 218  G = 221 B = 199";
			color_grid[4,48] = new Color(0.8671875f, 0.86328125f, 0.82421875f); // Sherwin Williams SW 6182 Ethereal White
			color_info[4,48] = "Sherwin Williams SW 6182\nEthereal White\nR = 222  G = 221 B = 211";
			color_grid[4,49] = new Color(0.83203125f, 0.84765625f, 0.80859375f); // Sherwin Williams SW 6189 Opaline
			color_info[4,49] = "Sherwin Williams SW 6189\nOpaline\nR = 213  G = 217 B = 207";
			color_grid[4,50] = new Color(0.83203125f, 0.83984375f, 0.796875f); // Sherwin Williams SW 6196 Frosty White
			color_info[4,50] = "Sherwin Williams SW 6196\nFrosty White\nR = 213  G = 215 B = 204";
			color_grid[4,51] = new Color(0.87109375f, 0.87109375f, 0.8359375f); // Sherwin Williams SW 6203 Spare White
			color_info[4,51] = "Sherwin Williams SW 6203\nSpare White\nR = 223  G = 223 B = 214";

			color_grid[5,47] = new Color(0.67578125f, 0.69921875f, 0.59375f); // Sherwin Williams SW 6177 Softened Green
			color_info[5,47] = "Sherwin Williams SW 6177\nSoftened Green\nR = 173  G = 179 B = 152";
			color_grid[5,48] = new Color(0.6796875f, 0.69140625f, 0.62890625f); // Sherwin Williams SW 6184 Austere Gray
			color_info[5,48] = "Sherwin Williams SW 6184\nAustere Gray\nR = 174  G = 177 B = 161";
			color_grid[5,49] = new Color(0.68359375f, 0.7109375f, 0.640625f); // Sherwin Williams SW 6191 Contented
			color_info[5,49] = "Sherwin Williams SW 6191\nContented\nR = 175  G = 182 B = 164";
			color_grid[5,50] = new Color(0.65234375f, 0.66015625f, 0.61328125f); // Sherwin Williams SW 6198 Sensible Hue
			color_info[5,50] = "Sherwin Williams SW 6198\nSensible Hue\nR = 167  G = 169 B = 157";
			color_grid[5,51] = new Color(0.68359375f, 0.71484375f, 0.6640625f); // Sherwin Williams SW 6205 Comfort Gray
			color_info[5,51] = "Sherwin Williams SW 6205\nComfort Gray\nR = 175  G = 183 B = 170";

			color_grid[6,47] = new Color(0.42578125f, 0.46484375f, 0.33203125f); // Sherwin Williams SW 6179 Artichoke
			color_info[6,47] = "Sherwin Williams SW 6179\nArtichoke\nR = 109  G = 119 B = 85";
			color_grid[6,48] = new Color(0.41015625f, 0.44140625f, 0.37109375f); // Sherwin Williams SW 6186 Dried Thyme
			color_info[6,48] = "Sherwin Williams SW 6186\nDried Thyme\nR = 105  G = 113 B = 95";
			color_grid[6,49] = new Color(0.3984375f, 0.46875f, 0.390625f); // Sherwin Williams SW 6193 Privilege
			color_info[6,49] = "Sherwin Williams SW 6193\nPrivilege\nR = 102  G = 120 B = 100";
			color_grid[6,50] = new Color(0.421875f, 0.4296875f, 0.37109375f); // Sherwin Williams SW 6200 Link Gray
			color_info[6,50] = "Sherwin Williams SW 6200\nLink Gray\nR = 108  G = 110 B = 95";
			color_grid[6,51] = new Color(0.41796875f, 0.4453125f, 0.39453125f); // Sherwin Williams SW 6207 Retreat
			color_info[6,51] = "Sherwin Williams SW 6207\nRetreat\nR = 107  G = 114 B = 101";

			color_grid[7,47] = new Color(0.2421875f, 0.26953125f, 0.17578125f); // Sherwin Williams SW 6181 Secret Garden
			color_info[7,47] = "Sherwin Williams SW 6181\nSecret Garden\nR = 62  G = 69 B = 45";
			color_grid[7,48] = new Color(0.23828125f, 0.25f, 0.21484375f); // Sherwin Williams SW 6188 Shade-Grown
			color_info[7,48] = "Sherwin Williams SW 6188\nShade-Grown\nR = 61  G = 64 B = 55";
			color_grid[7,49] = new Color(0.2109375f, 0.26953125f, 0.21875f); // Sherwin Williams SW 6195 Rock Garden
			color_info[7,49] = "Sherwin Williams SW 6195\nRock Garden\nR = 54  G = 69 B = 56";
			color_grid[7,50] = new Color(0.328125f, 0.3359375f, 0.28515625f); // Sherwin Williams SW 6202 Cast Iron
			color_info[7,50] = "Sherwin Williams SW 6202\nCast Iron\nR = 84  G = 86 B = 73";
			color_grid[7,51] = new Color(0.2109375f, 0.23046875f, 0.1953125f); // Sherwin Williams SW 6209 Ripe Olive
			color_info[7,51] = "Sherwin Williams SW 6209\nRipe Olive\nR = 54  G = 59 B = 50";

			color_grid[4,52] = new Color(0.80078125f, 0.84375f, 0.80859375f); // Sherwin Williams SW 6210 Window Pane
			color_info[4,52] = "Sherwin Williams SW 6210\nWindow Pane\nR = 205  G = 216 B = 207";
			color_grid[4,53] = new Color(0.81640625f, 0.85546875f, 0.83984375f); // Sherwin Williams SW 6217 Topsail
			color_info[4,53] = "Sherwin Williams SW 6217\nTopsail\nR = 209  G = 219 B = 215";
			color_grid[4,54] = new Color(0.80859375f, 0.84375f, 0.83203125f); // Sherwin Williams SW 6224 Mountain Air
			color_info[4,54] = "Sherwin Williams SW 6224\nMountain Air\nR = 207  G = 216 B = 213";
			color_grid[4,55] = new Color(0.83203125f, 0.84765625f, 0.8359375f); // Sherwin Williams SW 6231 Rock Candy
			color_info[4,55] = "Sherwin Williams SW 6231\nRock Candy\nR = 213  G = 217 B = 214";
			color_grid[4,56] = new Color(0.8125f, 0.8359375f, 0.83984375f); // Sherwin Williams SW 6238 Icicle
			color_info[4,56] = "Sherwin Williams SW 6238\nIcicle\nR = 208  G = 214 B = 215";

			color_grid[5,52] = new Color(0.6015625f, 0.671875f, 0.625f); // Sherwin Williams SW 6212 Quietude
			color_info[5,52] = "Sherwin Williams SW 6212\nQuietude\nR = 154  G = 172 B = 160";
			color_grid[5,53] = new Color(0.59765625f, 0.67578125f, 0.68359375f); // Sherwin Williams SW 6219 Rain
			color_info[5,53] = "Sherwin Williams SW 6219\nRain\nR = 153  G = 173 B = 175";
			color_grid[5,54] = new Color(0.56640625f, 0.6484375f, 0.67578125f); // Sherwin Williams SW 6226 Languid Blue
			color_info[5,54] = "Sherwin Williams SW 6226\nLanguid Blue\nR = 145  G = 166 B = 173";
			color_grid[5,55] = new Color(0.65625f, 0.6796875f, 0.68359375f); // Sherwin Williams SW 6233 Samovar Silver
			color_info[5,55] = "Sherwin Williams SW 6233\nSamovar Silver\nR = 168  G = 174 B = 175";
			color_grid[5,56] = new Color(0.6015625f, 0.66015625f, 0.71875f); // Sherwin Williams SW 6240 Windy Blue
			color_info[5,56] = "Sherwin Williams SW 6240\nWindy Blue\nR = 154  G = 169 B = 184";

			color_grid[6,52] = new Color(0.40625f, 0.484375f, 0.453125f); // Sherwin Williams SW 6214 Underseas
			color_info[6,52] = "Sherwin Williams SW 6214\nUnderseas\nR = 104  G = 124 B = 116";
			color_grid[6,53] = new Color(0.40234375f, 0.4921875f, 0.5f); // Sherwin Williams SW 6221 Moody Blue
			color_info[6,53] = "Sherwin Williams SW 6221\nMoody Blue\nR = 103  G = 126 B = 128";
			color_grid[6,54] = new Color(0.3046875f, 0.40625f, 0.44140625f); // Sherwin Williams SW 6228 Refuge
			color_info[6,54] = "Sherwin Williams SW 6228\nRefuge\nR = 78  G = 104 B = 113";
			color_grid[6,55] = new Color(0.3671875f, 0.40234375f, 0.41796875f); // Sherwin Williams SW 6235 Foggy Day
			color_info[6,55] = "Sherwin Williams SW 6235\nFoggy Day\nR = 94  G = 103 B = 107";
			color_grid[6,56] = new Color(0.3984375f, 0.45703125f, 0.5390625f); // Sherwin Williams SW 6242 Bracing Blue
			color_info[6,56] = "Sherwin Williams SW 6242\nBracing Blue\nR = 102  G = 117 B = 138";

			color_grid[7,52] = new Color(0.1640625f, 0.1875f, 0.17578125f); // Sherwin Williams SW 6216 Jasper
			color_info[7,52] = "Sherwin Williams SW 6216\nJasper\nR = 42  G = 48 B = 45";
			color_grid[7,53] = new Color(0.23046875f, 0.29296875f, 0.3046875f); // Sherwin Williams SW 6223 Still Water
			color_info[7,53] = "Sherwin Williams SW 6223\nStill Water\nR = 59  G = 75 B = 78";
			color_grid[7,54] = new Color(0.13671875f, 0.21875f, 0.26953125f); // Sherwin Williams SW 6230 Rainstorm
			color_info[7,54] = "Sherwin Williams SW 6230\nRainstorm\nR = 35  G = 56 B = 69";
			color_grid[7,55] = new Color(0.13671875f, 0.1875f, 0.2109375f); // Sherwin Williams SW 6237 Dark Night
			color_info[7,55] = "Sherwin Williams SW 6237\nDark Night\nR = 35  G = 48 B = 54";
			color_grid[7,56] = new Color(0.15234375f, 0.1875f, 0.234375f); // Sherwin Williams SW 6244 Naval
			color_info[7,56] = "Sherwin Williams SW 6244\nNaval\nR = 39  G = 48 B = 60";

			color_grid[4,57] = new Color(0.828125f, 0.8515625f, 0.83984375f); // Sherwin Williams SW 6245 Quicksilver
			color_info[4,57] = "Sherwin Williams SW 6245\nQuicksilver\nR = 212  G = 218 B = 215";
			color_grid[4,58] = new Color(0.85546875f, 0.8671875f, 0.84375f); // Sherwin Williams SW 6252 Ice Cube
			color_info[4,58] = "Sherwin Williams SW 6252\nIce Cube\nR = 219  G = 222 B = 216";
			color_grid[4,59] = new Color(0.83203125f, 0.828125f, 0.8203125f); // Sherwin Williams SW 6259 Spatial White
			color_info[4,59] = "Sherwin Williams SW 6259\nSpatial White\nR = 213  G = 212 B = 210";
			color_grid[4,60] = new Color(0.83984375f, 0.82421875f, 0.81640625f); // Sherwin Williams SW 6266 Discrete White
			color_info[4,60] = "Sherwin Williams SW 6266\nDiscrete White\nR = 215  G = 211 B = 209";
			color_grid[4,61] = new Color(0.84765625f, 0.82421875f, 0.80859375f); // Sherwin Williams SW 6273 Nouvelle White
			color_info[4,61] = "Sherwin Williams SW 6273\nNouvelle White\nR = 217  G = 211 B = 207";

			color_grid[5,57] = new Color(0.66796875f, 0.703125f, 0.70703125f); // Sherwin Williams SW 6247 Krypton
			color_info[5,57] = "Sherwin Williams SW 6247\nKrypton\nR = 171  G = 180 B = 181";
			color_grid[5,58] = new Color(0.68359375f, 0.69140625f, 0.70703125f); // Sherwin Williams SW 6254 Lazy Gray
			color_info[5,58] = "Sherwin Williams SW 6254\nLazy Gray\nR = 175  G = 177 B = 181";
			color_grid[5,59] = new Color(0.640625f, 0.625f, 0.640625f); // Sherwin Williams SW 6261 Swanky Gray
			color_info[5,59] = "Sherwin Williams SW 6261\nSwanky Gray\nR = 164  G = 160 B = 164";
			color_grid[5,60] = new Color(0.671875f, 0.6328125f, 0.65234375f); // Sherwin Williams SW 6268 Veiled Violet
			color_info[5,60] = "Sherwin Williams SW 6268\nVeiled Violet\nR = 172  G = 162 B = 167";
			color_grid[5,61] = new Color(0.68359375f, 0.66015625f, 0.65625f); // Sherwin Williams SW 6275 Fashionable Gray
			color_info[5,61] = "Sherwin Williams SW 6275\nFashionable Gray\nR = 175  G = 169 B = 168";

			color_grid[6,57] = new Color(0.40625f, 0.4375f, 0.484375f); // Sherwin Williams SW 6249 Storm Cloud
			color_info[6,57] = "Sherwin Williams SW 6249\nStorm Cloud\nR = 104  G = 112 B = 124";
			color_grid[6,58] = new Color(0.41015625f, 0.43359375f, 0.4609375f); // Sherwin Williams SW 6256 Serious Gray
			color_info[6,58] = "Sherwin Williams SW 6256\nSerious Gray\nR = 105  G = 111 B = 118";
			color_grid[6,59] = new Color(0.37890625f, 0.359375f, 0.39453125f); // Sherwin Williams SW 6263 Exclusive Plum
			color_info[6,59] = "Sherwin Williams SW 6263\nExclusive Plum\nR = 97  G = 92 B = 101";
			color_grid[6,60] = new Color(0.44921875f, 0.3828125f, 0.41015625f); // Sherwin Williams SW 6270 Soulmate
			color_info[6,60] = "Sherwin Williams SW 6270\nSoulmate\nR = 115  G = 98 B = 105";
			color_grid[6,61] = new Color(0.40625f, 0.390625f, 0.4140625f); // Sherwin Williams SW 6277 Special Gray
			color_info[6,61] = "Sherwin Williams SW 6277\nSpecial Gray\nR = 104  G = 100 B = 106";

			color_grid[7,57] = new Color(0.265625f, 0.2890625f, 0.3125f); // Sherwin Williams SW 6251 Outerspace
			color_info[7,57] = "Sherwin Williams SW 6251\nOuterspace\nR = 68  G = 74 B = 80";
			color_grid[7,58] = new Color(0.1484375f, 0.14453125f, 0.15234375f); // Sherwin Williams SW 6258 Tricorn Black
			color_info[7,58] = "Sherwin Williams SW 6258\nTricorn Black\nR = 38  G = 37 B = 39";
			color_grid[7,59] = new Color(0.23046875f, 0.2109375f, 0.2578125f); // Sherwin Williams SW 6265 Quixotic Plum
			color_info[7,59] = "Sherwin Williams SW 6265\nQuixotic Plum\nR = 59  G = 54 B = 66";
			color_grid[7,60] = new Color(0.25f, 0.20703125f, 0.22265625f); // Sherwin Williams SW 6272 Plum Brown
			color_info[7,60] = "Sherwin Williams SW 6272\nPlum Brown\nR = 64  G = 53 B = 57";
			color_grid[7,61] = new Color(0.1875f, 0.171875f, 0.19921875f); // Sherwin Williams SW 6279 Black Swan
			color_info[7,61] = "Sherwin Williams SW 6279\nBlack Swan\nR = 48  G = 44 B = 51";

			// Rows 62 and 63 of columns 4–7 are skipped before this block.
			color_grid[4,64] = new Color(0.171875f, 0.15625f, 0.17578125f); // Sherwin Williams SW 6988 Bohemian Black
			color_info[4,64] = "Sherwin Williams SW 6988\nBohemian Black\nR = 44  G = 40 B = 45";
			color_grid[4,65] = new Color(0.921875f, 0.8984375f, 0.875f); // Sherwin Williams SW 7000 Ibis White
			color_info[4,65] = "Sherwin Williams SW 7000\nIbis White\nR = 236  G = 230 B = 224";
			color_grid[4,66] = new Color(0.890625f, 0.90625f, 0.8828125f); // Sherwin Williams SW 7007 Ceiling Bright White
			color_info[4,66] = "Sherwin Williams SW 7007\nCeiling Bright White\nR = 228  G = 232 B = 226";
			color_grid[4,67] = new Color(0.8515625f, 0.83203125f, 0.80078125f); // Sherwin Williams SW 7014 Elder White
			color_info[4,67] = "Sherwin Williams SW 7014\nElder White\nR = 218  G = 213 B = 205";
			color_grid[4,68] = new Color(0.84765625f, 0.8203125f, 0.78515625f); // Sherwin Williams SW 7021 Simple White
			color_info[4,68] = "Sherwin Williams SW 7021\nSimple White\nR = 217  G = 210 B = 201";

			color_grid[5,64] = new Color(0.140625f, 0.13671875f, 0.13671875f); // Sherwin Williams SW 6990 Caviar
			color_info[5,64] = "Sherwin Williams SW 6990\nCaviar\nR = 36  G = 35 B = 35";
			color_grid[5,65] = new Color(0.9140625f, 0.88671875f, 0.82421875f); // Sherwin Williams SW 7002 Downy
			color_info[5,65] = "Sherwin Williams SW 7002\nDowny\nR = 234  G = 227 B = 211";
			color_grid[5,66] = new Color(0.87890625f, 0.8671875f, 0.8125f); // Sherwin Williams SW 7009 Pearly White
			color_info[5,66] = "Sherwin Williams SW 7009\nPearly White\nR = 225  G = 222 B = 208";
			color_grid[5,67] = new Color(0.67578125f, 0.66015625f, 0.61328125f); // Sherwin Williams SW 7016 Mindful Gray
			color_info[5,67] = "Sherwin Williams SW 7016\nMindful Gray\nR = 173  G = 169 B = 157";
			color_grid[5,68] = new Color(0.66796875f, 0.640625f, 0.58984375f); // Sherwin Williams SW 7023 Requisite Gray
			color_info[5,68] = "Sherwin Williams SW 7023\nRequisite Gray\nR = 171  G = 164 B = 151";

			color_grid[6,64] = new Color(0.13671875f, 0.1484375f, 0.16796875f); // Sherwin Williams SW 6992 Inkwell
			color_info[6,64] = "Sherwin Williams SW 6992\nInkwell\nR = 35  G = 38 B = 43";
			color_grid[6,65] = new Color(0.9140625f, 0.8984375f, 0.8671875f); // Sherwin Williams SW 7004 Snowbound
			color_info[6,65] = "Sherwin Williams SW 7004\nSnowbound\nR = 234  G = 230 B = 222";
			color_grid[6,66] = new Color(0.859375f, 0.83984375f, 0.76171875f); // Sherwin Williams SW 7011 Natural Choise
			color_info[6,66] = "Sherwin Williams SW 7011\nNatural Choise\nR = 220  G = 215 B = 195";
			color_grid[6,67] = new Color(0.484375f, 0.46484375f, 0.4375f); // Sherwin Williams SW 7018 Dovetail
			color_info[6,67] = "Sherwin Williams SW 7018\nDovetail\nR = 124  G = 119 B = 112";
			color_grid[6,68] = new Color(0.44921875f, 0.41015625f, 0.359375f); // Sherwin Williams SW 7025 Backdrop
			color_info[6,68] = "Sherwin Williams SW 7025\nBackdrop\nR = 115  G = 105 B = 92";

			color_grid[7,64] = new Color(0.15625f, 0.16796875f, 0.16796875f); // Sherwin Williams SW 6994 Greenblack
			color_info[7,64] = "Sherwin Williams SW 6994\nGreenblack\nR = 40  G = 43 B = 43";
			color_grid[7,65] = new Color(0.91796875f, 0.92578125f, 0.90234375f); // Sherwin Williams SW 7006 Extra White
			color_info[7,65] = "Sherwin Williams SW 7006\nExtra White\nR = 235  G = 237 B = 231";
			color_grid[7,66] = new Color(0.8828125f, 0.8671875f, 0.8046875f); // Sherwin Williams SW 7013 Ivory Lace
			color_info[7,66] = "Sherwin Williams SW 7013\nIvory Lace\nR = 226  G = 222 B = 206";
			color_grid[7,67] = new Color(0.23046875f, 0.21484375f, 0.19140625f); // Sherwin Williams SW 7020 Black Fox
			color_info[7,67] = "Sherwin Williams SW 7020\nBlack Fox\nR = 59  G = 55 B = 49";
			color_grid[7,68] = new Color(0.2734375f, 0.234375f, 0.1796875f); // Sherwin Williams SW 7027 Well-Bred Brown
			color_info[7,68] = "Sherwin Williams SW 7027\nWell-Bred Brown\nR = 70  G = 60 B = 46";

			color_grid[4,69] = new Color(0.859375f, 0.8359375f, 0.80078125f); // Sherwin Williams SW 7028 Incredible White
			color_info[4,69] = "Sherwin Williams SW 7028\nIncredible White\nR = 220  G = 214 B = 205";
			color_grid[4,70] = new Color(0.8671875f, 0.84375f, 0.7890625f); // Sherwin Williams SW 7035 Aesthetic White
			color_info[4,70] = "Sherwin Williams SW 7035\nAsethetic White\nR = 222  G = 216 B = 202";
			color_grid[4,71] = new Color(0.875f, 0.84765625f, 0.78125f); // Sherwin Williams SW 7042 Shoji White
			color_info[4,71] = "Sherwin Williams SW 7042\nShoji White\nR = 224  G = 217 B = 200";
			color_grid[4,72] = new Color(0.8515625f, 0.84765625f, 0.79296875f); // Sherwin Williams SW 7049 Nuance
			color_info[4,72] = "Sherwin Williams SW 7049\nNuance\nR = 218  G = 217 B = 203";
			color_grid[4,73] = new Color(0.84765625f, 0.84765625f, 0.81640625f); // Sherwin Williams SW 7056 Reserved White
			color_info[4,73] = "Sherwin Williams SW 7056\nReserved White\nR = 217  G = 217 B = 209";

			color_grid[5,69] = new Color(0.6953125f, 0.6640625f, 0.6015625f); // Sherwin Williams SW 7030 Anew Gray
			color_info[5,69] = "Sherwin Williams SW 7030\nAnew Gray\nR = 178  G = 170 B = 154";
			color_grid[5,70] = new Color(0.6875f, 0.63671875f, 0.55078125f); // Sherwin Williams SW 7037 Balanced Beige
			color_info[5,70] = "Sherwin Williams SW 7037\nBalanced Beige\nR = 176  G = 163 B = 141";
			color_grid[5,71] = new Color(0.6953125f, 0.6640625f, 0.59765625f); // Sherwin Williams SW 7044 Amazing Gray
			color_info[5,71] = "Sherwin Williams SW 7044\nAmazing Gray\nR = 178  G = 170 B = 153";
			color_grid[5,72] = new Color(0.6796875f, 0.65625f, 0.57421875f); // Sherwin Williams SW 7051 Analytical Gray
			color_info[5,72] = "Sherwin Williams SW 7051\nAnalytical Gray\nR = 174  G = 168 B = 147";
			color_grid[5,73] = new Color(0.63671875f, 0.65625f, 0.6171875f); // Sherwin Williams SW 7058 Magnetic Gray
			color_info[5,73] = "Sherwin Williams SW 7058\nMagnetic Gray\nR = 163  G = 168 B = 158";

			color_grid[6,69] = new Color(0.45703125f, 0.4140625f, 0.34375f); // Sherwin Williams SW 7032 Warm Stone
			color_info[6,69] = "Sherwin Williams SW 7032\nWarm Stone\nR = 117  G = 106 B = 88";
			color_grid[6,70] = new Color(0.45703125f, 0.40625f, 0.328125f); // Sherwin Williams SW 7039 Virtual Taupe
			color_info[6,70] = "Sherwin Williams SW 7039\nVirtual Taupe\nR = 117  G = 104 B = 84";
			color_grid[6,71] = new Color(0.4296875f, 0.40625f, 0.3515625f); // Sherwin Williams SW 7046 Anonymous
			color_info[6,71] = "Sherwin Williams SW 7046\nAnonymous\nR = 110  G = 104 B = 90";
			color_grid[6,72] = new Color(0.44140625f, 0.421875f, 0.3515625f); // Sherwin Williams SW 7053 Adeptice Shade
			color_info[6,72] = "Sherwin Williams SW 7053\nAdeptice Shade\nR = 113  G = 108 B = 90";
			color_grid[6,73] = new Color(0.41015625f, 0.421875f, 0.38671875f); // Sherwin Williams SW 7060 Attitude Gray
			color_info[6,73] = "Sherwin Williams SW 7060\nAttitude Gray\nR = 105  G = 108 B = 99";

			color_grid[7,69] = new Color(0.2734375f, 0.234375f, 0.1640625f); // Sherwin Williams SW 7034 Status Brown
			color_info[7,69] = "Sherwin Williams SW 7034\nStatus Brown\nR = 70  G = 60 B = 42";
			color_grid[7,70] = new Color(0.26171875f, 0.21875f, 0.15625f); // Sherwin Williams SW 7041 Van Dyke Brown
			color_info[7,70] = "Sherwin Williams SW 7041\nVan Dyke Brown\nR = 67  G = 56 B = 40";
			color_grid[7,71] = new Color(0.25390625f, 0.24609375f, 0.21875f); // Sherwin Williams SW 7048 Urbane Bronze
			color_info[7,71] = "Sherwin Williams SW 7048\nUrbane Bronze\nR = 65  G = 63 B = 56";
			color_grid[7,72] = new Color(0.26171875f, 0.2421875f, 0.19140625f); // Sherwin Williams SW 7055 Enduring Bronze
			color_info[7,72] = "Sherwin Williams SW 7055\nEnduring Bronze\nR = 67  G = 62 B = 49";
			color_grid[7,73] = new Color(0.22265625f, 0.23828125f, 0.2265625f); // Sherwin Williams SW 7062 Rock Bottom
			color_info[7,73] = "Sherwin Williams SW 7062\nRock Bottom\nR = 57  G = 61 B = 58";

			// Columns 4–7 stop at row 76. Rows 77–79 there stay empty, and column 0 also leaves
			// its last rows empty where no entry is written.
			color_grid[4,74] = new Color(0.8359375f, 0.84765625f, 0.828125f); // Sherwin Williams SW 7063 Nebulous White
			color_info[4,74] = "Sherwin Williams SW 7063\nNebulous White\nR = 214  G = 217 B = 212";
			color_grid[4,75] = new Color(0.8359375f, 0.84765625f, 0.83203125f); // Sherwin Williams SW 7070 Site White
			color_info[4,75] = "Sherwin Williams SW 7070\nSite White\nR = 214  G = 217 B = 213";
			color_grid[4,76] = new Color(0.859375f, 0.83984375f, 0.828125f); // Sherwin Williams SW 7077 Original White
			color_info[4,76] = "Sherwin Williams SW 7077\nOriginal White\nR = 220  G = 215 B = 212";

			color_grid[5,74] = new Color(0.66796875f, 0.67578125f, 0.65234375f); // Sherwin Williams SW 7065 Argos
			color_info[5,74] = "Sherwin Williams SW 7065\nArgos\nR = 171  G = 173 B = 167";
			color_grid[5,75] = new Color(0.62890625f, 0.65234375f, 0.65625f); // Sherwin Williams SW 7072 Online
			color_info[5,75] = "Sherwin Williams SW 7072\nOnline\nR = 161  G = 167 B = 168";
			color_grid[5,76] = new Color(0.68359375f, 0.66015625f, 0.65625f); // Sherwin Williams SW 7079 Ponder
			color_info[5,76] = "Sherwin Williams SW 7079\nPonder\nR = 175  G = 169 B = 168";

			color_grid[6,74] = new Color(0.42578125f, 0.43359375f, 0.421875f); // Sherwin Williams SW 7067 Cityscape
			color_info[6,74] = "Sherwin Williams SW 7067\nCityscape\nR = 109  G = 111 B = 108";
			color_grid[6,75] = new Color(0.421875f, 0.44140625f, 0.44921875f); // Sherwin Williams SW 7074 Software
			color_info[6,75] = "Sherwin Williams SW 7074\nSoftware\nR = 108  G = 113 B = 115";
			color_grid[6,76] = new Color(0.4453125f, 0.421875f, 0.42578125f); // Sherwin Williams SW 7081 Sensuous Gray
			color_info[6,76] = "Sherwin Williams SW 7081\nSensuous Gray\nR = 114  G = 108 B = 109";

			color_grid[7,74] = new Color(0.203125f, 0.20703125f, 0.19921875f); // Sherwin Williams SW 7069 Iron Ore
			color_info[7,74] = "Sherwin Williams SW 7069\nIron Ore\nR = 52  G = 53 B = 51";
			color_grid[7,75] = new Color(0.203125f, 0.21875f, 0.234375f); // Sherwin Williams SW 7076 Cyberspace
			color_info[7,75] = "Sherwin Williams SW 7076\nCyberspace\nR = 52  G = 56 B = 60";
			color_grid[7,76] = new Color(0.20703125f, 0.18359375f, 0.1953125f); // Sherwin Williams SW 7083 Darkroom
			color_info[7,76] = "Sherwin Williams SW 7083\nDarkroom\nR = 53  G = 47 B = 50";
		}
	}


	//Update raycasts
	void Update()
	{
		if(selecting)
		{
			// mouse button is released
			if (Input.GetButtonUp("Fire1"))
			{
				// A second release on the same object name and the same material slot opens the
				// editor. Names are compared, so two objects sharing a name count as the same
				// target. isSecondClick is set only by an earlier release or by auto-select.
				if(currentObject != null && currentObject.name == repeatClick.name && isSecondClick && repeatMatIndex == materialIndex)
				{
					acceptObjectForEditing();
				}
				else if(hit.transform != null && (hit.transform.gameObject.layer == selectableLayer || hit.transform.gameObject.tag == "PaintMe" || hit.transform.gameObject.tag == "CoverMe"))
				{
					repeatClick = hit.transform.gameObject;
					repeatMatIndex = materialIndex;
					isSecondClick = true;
				}
				else
				{
					// A release over nothing selectable drops the highlight. It parks
					// currentObject on this controller so the next press is always seen as a
					// change.
					deactivateSelection(true);
					currentObject = this.gameObject;
				}
			}
			// mouse button is clicked
			else if (Input.GetButton("Fire1") || autoFirstSelect)
			{
				Ray ray;
				if (autoFirstSelect)
				{
					// Viewport (0.5, 0.5) is the screen centre. The z of 0.5 has no effect on the
					// ray direction.
					ray = cam.ViewportPointToRay(new Vector3(.5f, .5f, .5f));
				}
				else
				{
					ray = cam.ScreenPointToRay(Input.mousePosition);
				}
				if (Physics.Raycast(ray, out hit))
				{
					bool isSelectable = false;
					// Tag checks come before the layer check, so a tagged surface on the
					// selectable layer is handled per material slot.
					if(hit.transform.gameObject.tag == "PaintMe" || hit.transform.gameObject.tag == "CoverMe")
					{
						hideInstructions();
						isSelectable = true;
						// Also shifts currentObject and materialIndex into prevObject and
						// prevMatIndex, as the layer branch below does by hand.
						findClickedMaterial(hit);
					}
					else if (hit.transform.gameObject.layer == selectableLayer) //hit something on layer
					{
						hideInstructions();
						isSelectable = true;
						prevObject = currentObject;
						prevMatIndex = materialIndex;
						currentObject = hit.transform.gameObject;
						// Whole-object selection has no material slot.
						materialIndex = -1;
					}
					else //hit something not on the layer - something not selectable
					{
						deactivateSelection(true);
						// AcceptEditButton must be assigned in the inspector. Every press that
						// reaches a raycast hit touches it.
						AcceptEditButton.SetActive(false);
						autoFirstSelect = false;
						currentObject = this.gameObject;
						showInstructions();
					}


					if (isSelectable)
					{
						// Re-highlighting is skipped while the press stays on the same target and
						// slot. This keeps a held button from re-instancing the material every
						// frame.
						if ((prevObject == currentObject && materialIndex != prevMatIndex) || prevObject != currentObject)
						{
							// false keeps prevObject and prevMatIndex as just set, so the earlier
							// target's emission is the one restored.
							deactivateSelection(false);
							// Moving to a new target disarms any pending second tap.
							isSecondClick = false;
							if (currentObject.layer == selectableLayer)
							{
								// Requires a Renderer on the hit object. The highlight box follows
								// its world-space bounds.
								StartCoroutine(drawHighlight(currentObject.GetComponent<Renderer>().bounds));
								objectPopupMenu.GetComponent<Canvas>().enabled = false;
							}
							else
							{
								// Surfaces are marked by emission on the tapped material slot
								// instead of a box.
								activateEmission();
							}
						}
					}

					AcceptEditButton.SetActive(isSelectable);
					// Auto-select skips the first tap. It arms the current target as if already
					// tapped once, so the next release on it opens the editor.
					if (autoFirstSelect && isSelectable)
					{
						Debug.Log("AUTO SELECT: " + hit.transform.gameObject.name);
						autoFirstSelect = false;
						AcceptEditButton.SetActive(isSelectable);
						repeatClick = currentObject;
						repeatMatIndex = materialIndex;
						// Clearing prev stops a later press on the same target from being seen as
						// unchanged before the user has tapped at all.
						prevObject = null;
						prevMatIndex = -1;
						isSecondClick = true;
					}

				}
				else //empty click
				{
					// A ray that hits no collider behaves like tapping empty space.
					deactivateSelection(true);
					autoFirstSelect = false;
					currentObject = this.gameObject;
				}
			}
		}
	}

	/// <summary>
	/// Removes all highlighting and disarms the second tap. With clearCurrent true, the current
	/// target becomes prevObject first, so its material is the one restored. With false, the caller
	/// has already set prevObject and prevMatIndex.
	/// </summary>
	public void deactivateSelection(bool clearCurrent)
	{
		bool foundMat = false;
		repeatClick = this.gameObject;
		repeatMatIndex = -1;
		isSecondClick = false;
		if (clearCurrent)
		{
			prevObject = currentObject;
			prevMatIndex = materialIndex;
		}
		// highlightBox must exist. Start creates it before the first call.
		highlightBox.GetComponent<LineRenderer>().enabled = false;
		objectPopupMenu.GetComponent<Canvas>().enabled = false;

		ObjectInfoPopup info = FindObjectOfType<ObjectInfoPopup>();

		if (info)
		{
			info.infoCanvas.SetActive(false);
		}

		if (prevObject != null)
		{
			if (prevObject.tag == "CoverMe" || prevObject.tag == "PaintMe")
			{
				// Only material-slot selections carry emission changes. Layer objects and slot -1
				// have nothing to undo.
				if (prevObject.layer != selectableLayer && prevMatIndex != -1)
				{
					//If isInstance is false, need to check if there is a matching material loaded already in the scene
					if (!isInstance)
					{
						//Check if material that we have selected has (Instance)
						if (prevObject.GetComponent<Renderer>().sharedMaterials[prevMatIndex].name.Contains("(Instance)"))
						{
							Material m = prevObject.GetComponent<Renderer>().sharedMaterials[prevMatIndex];

							// Every matching entry in materialsHolder is assigned in turn, so the
							// last match in list order wins when names overlap.
							foreach (Material mat in materialsHolder)
							{
								//If the material still contains (Instance) in its name, but does not correctly indicate whether it is an Instance,
								//need to revert it back to original material
								if (m.name.Contains(mat.name))
								{
									foundMat = true;
									//Set mat back to the material in the material holder
									Material[] mats = prevObject.GetComponent<Renderer>().sharedMaterials;
									mats[prevMatIndex] = mat;
									prevObject.GetComponent<Renderer>().sharedMaterials = mats;
								}
							}
						}

						// No shared source was found, so the instance is kept and only its
						// emission is reverted.
						if (!foundMat)
						{
							turnOffEmission();
						}
					}
					else
					{
						turnOffEmission();
					}
				}
			}
		}
	}

	/// <summary>
	/// Restores the emission captured by activateEmission on slot prevMatIndex of prevObject. It
	/// relies on originalEmissionColor still describing that slot, so another activateEmission must
	/// not run in between.
	/// </summary>
	private void turnOffEmission()
	{
		Material[] materials = prevObject.GetComponent<Renderer>().sharedMaterials;
		Material currentMaterial = prevObject.GetComponent<Renderer>().sharedMaterials[prevMatIndex];
		
		// Color.clear marks that emission was off before highlighting. Any other value, even black
		// with alpha, restores colour and map.
		if(!originalEmissionColor.Equals(Color.clear))
		{
			currentMaterial.SetColor("_EmissionColor", originalEmissionColor);
			currentMaterial.SetTexture("_EmissionMap", originalEmissionTexture);
			
		} else {
			currentMaterial.DisableKeyword("_EMISSION");
		}

		// Writing the array back is required. Changes to the array returned by sharedMaterials
		// alone are not applied to the renderer.
		materials[prevMatIndex] = currentMaterial;
		prevObject.GetComponent<Renderer>().sharedMaterials = materials;
	}

	/// <summary>
	/// Highlights slot materialIndex of currentObject with a dim checkerboard emission. It first
	/// records the slot's emission state and shared material for restoring. Does nothing when the
	/// slot is -1.
	/// </summary>
	private void activateEmission()
	{
		//Stops from saving highlighted instances
		if(materialIndex != -1 && currentObject.GetComponent<Renderer>().sharedMaterials[materialIndex].name.Contains("(Instance)"))
		{
			isInstance = true;
		} else {
			isInstance = false;
		}

		if(materialIndex != -1) {
			// Copies properties rather than keeping a reference, so later edits to the live
			// material do not change the saved pre-edit state.
			originalMaterial.CopyPropertiesFromMaterial(currentObject.GetComponent<Renderer>().sharedMaterials[materialIndex]);
			originalSharedMaterial = currentObject.GetComponent<Renderer>().sharedMaterials[materialIndex];
			if (originalMaterial.IsKeywordEnabled ("_EMISSION"))
			{
				originalEmissionColor = originalMaterial.GetColor("_EmissionColor");
				originalEmissionTexture = originalMaterial.GetTexture("_EmissionMap");
			} else {
				originalEmissionColor = Color.clear;
				originalEmissionTexture = null;
			}

			Material[] current = currentObject.GetComponent<Renderer>().sharedMaterials;
			// Renderer.materials returns per-renderer instances. The highlight therefore never
			// modifies the shared asset, and the slot's name gains "(Instance)".
			Material highlightMaterial = currentObject.GetComponent<Renderer>().materials[materialIndex];
			highlightMaterial.EnableKeyword("_EMISSION");
			highlightMaterial.SetColor("_EmissionColor", highlightColor);
			// The texture must exist under a Resources folder. A missing load leaves the emission
			// map null and only the tint shows.
			highlightMaterial.SetTexture("_EmissionMap", (Texture)Resources.Load("checkerboard-emissive", typeof(Texture)));
			// Realtime emissive lets the highlight show under realtime global illumination without
			// a rebake.
			highlightMaterial.globalIlluminationFlags = MaterialGlobalIlluminationFlags.RealtimeEmissive;
			// The instance is placed into the shared array and written back so the rest of the
			// code sees it through sharedMaterials.
			current[materialIndex] = highlightMaterial;
			currentObject.GetComponent<Renderer>().sharedMaterials = current;
		}
	}

	/// <summary>
	/// Finds which submesh, and so which material slot, owns the triangle under the hit. It shifts
	/// the previous selection into prevObject and prevMatIndex first. It leaves materialIndex at -1
	/// when the collider is not a MeshCollider, the object has no renderer or material, or no
	/// submesh holds the triangle.
	/// </summary>
	private void findClickedMaterial(RaycastHit hit)
	{
		prevMatIndex = materialIndex;
		prevObject = currentObject;
		currentObject = hit.transform.gameObject;

		Renderer rend = hit.collider.GetComponent<Renderer>();
		MeshCollider mc = hit.collider as MeshCollider;

		// hit.triangleIndex is only meaningful for mesh colliders. Box and other primitive
		// colliders cannot resolve a slot.
		if (rend == null || rend.sharedMaterial == null || mc == null)
		{
			Debug.Log("No renderer or collider");
			Debug.Log("Renderer: " + rend);
			Debug.Log("MeshCollider: " + mc);
			Debug.Log("SharedMaterial: " + (rend != null ? rend.sharedMaterial : null));
			materialIndex = -1;
			return;
		}
		
		materialIndex = -1;
		Mesh m = mc.sharedMesh;
		int hitT = hit.triangleIndex;
		// triangleIndex counts triangles in the combined index list. For example, triangle 5 uses
		// entries 15, 16 and 17.
		int actualFirst = m.triangles[hitT * 3];
		int actualSecond = m.triangles[hitT * 3 + 1];
		int actualThird = m.triangles[hitT * 3 + 2];
		
		// The submesh number equals the material slot index, so the first submesh listing the same
		// three vertex indices in the same order gives the slot.
		for (int i = 0, c = m.subMeshCount; i < c; i++)
		{
			int[] triangles = m.GetTriangles(i);

			for (int j = 0; j < triangles.Length; j += 3)
			{
				// The vertex order must match exactly. A rotated copy of the triangle, such as
				// second-third-first, does not count as a match.
				if (triangles[j] == actualFirst && triangles[j + 1] == actualSecond && triangles[j + 2] == actualThird)
				{
					materialIndex = i;
					break;
				}
			}

			if (materialIndex != -1)
			{
				break;
			}
		}

		if (materialIndex != -1)
		{							
			return;
		}
		
		materialIndex = -1;
	}

	/// <summary>
	/// Confirms the selection and leaves selection mode. Tagged surfaces open the material menu for
	/// the chosen slot. Selectable objects open the object menu, or view mode when the object
	/// controller has no asset for it.
	/// </summary>
	public void acceptObjectForEditing()
	{
		selecting = false;
		// Re-enabled when selection ends.
		cameraCollider.enabled = true;
		// The highlight is removed before the slot's material is copied below, so the saved
		// original is the un-highlighted material.
		deactivateSelection(true);
		string objectTag = currentObject.tag;
		if (objectTag == "PaintMe" || objectTag == "CoverMe")
		{
			// A surface with no resolved slot closes selection without opening a menu.
			if (materialIndex != -1) {
				originalMaterial.CopyPropertiesFromMaterial(currentObject.GetComponent<Renderer>().sharedMaterials[materialIndex]);
				originalSharedMaterial = currentObject.GetComponent<Renderer>().sharedMaterials[materialIndex];
				originalObject = currentObject;
				selector = (GameObject)Instantiate(Resources.Load("MaterialChangeMenu", typeof(GameObject)));
			}
		} else if (currentObject.layer == selectableLayer)
		{
			// Must run before the currentAssetObject check, which reflects the object just passed
			// in.
			objController.setCurrentObject(currentObject);
			if (objController.currentAssetObject != null)
			{
				selector = (GameObject)Instantiate(Resources.Load("ObjectChangeMenu", typeof(GameObject)));
			}
			else
			{
				FindObjectOfType<DesignerUIButtonScripts>().enterViewMode();
			}
		}
	}

	/// <summary>
	/// Matched by the clone name Instantiate gives the prefab. Renaming the prefab breaks both this
	/// and showInstructions.
	/// </summary>
	private void hideInstructions()
	{
		if (GameObject.Find("MaterialSelectionInstructions(Clone)"))
		{
			Destroy(GameObject.Find("MaterialSelectionInstructions(Clone)"));
		}
	}

	/// <summary>
	/// Creates at most one instructions overlay at a time.
	/// </summary>
	public void showInstructions()
	{
		if (!GameObject.Find("MaterialSelectionInstructions(Clone)"))
		{
			Instantiate(Resources.Load("MaterialSelectionInstructions"));
		}
	}

	/// <summary>
	/// Reuses an object named "Highlight" if present. Otherwise it makes one with a LineRenderer
	/// whose position count is left at the component default.
	/// </summary>
	void getHighlight()
	{
		if (GameObject.Find("Highlight"))
		{
			highlightBox = GameObject.Find("Highlight");
		}
		else
		{
			highlightBox = new GameObject("Highlight");
			highlightBox.AddComponent<LineRenderer>();
		}
		line = highlightBox.GetComponent<LineRenderer>();
	}

	/// <summary>
	/// Traces the edges of the axis-aligned bounds as one continuous 16-point line. The
	/// LineRenderer must hold at least 16 positions for all corners to be set. voffset and smallbox
	/// are both 1, so the coordinates equal box.min and box.max.
	/// </summary>
	IEnumerator drawHighlight(Bounds box)
	{
		float voffset = 1f;
		float smallbox = 1f;

		if (highlightBox == null)
		{
			getHighlight();
		}

		LineRenderer HLB = highlightBox.GetComponent<LineRenderer>();
		// .material gives this renderer its own copy, so tinting does not affect other users of
		// the shared material.
		highlightBox.GetComponent<Renderer>().material.color = Color.yellow;

		// Points 0–3 run around the bottom face. Points 4–9 climb and cross the top. Points 10–15
		// retrace the remaining vertical and bottom edges, so every edge of the box is drawn at
		// least once.
		HLB.SetPosition(0, new Vector3((smallbox * box.min.x), (smallbox * box.min.y), (smallbox * box.min.z)));
		HLB.SetPosition(1, new Vector3((voffset * box.max.x), (smallbox * box.min.y), (smallbox * box.min.z)));
		HLB.SetPosition(2, new Vector3((voffset * box.max.x), (smallbox * box.min.y), (voffset * box.max.z)));
		HLB.SetPosition(3, new Vector3((smallbox * box.min.x), (smallbox * box.min.y), (voffset * box.max.z)));

		HLB.SetPosition(4, new Vector3((smallbox * box.min.x), (voffset * box.max.y), (voffset * box.max.z)));
		HLB.SetPosition(5, new Vector3((smallbox * box.min.x), (voffset * box.max.y), (smallbox * box.min.z)));

		HLB.SetPosition(6, new Vector3((voffset * box.max.x), (voffset * box.max.y), (smallbox * box.min.z)));
		HLB.SetPosition(7, new Vector3((voffset * box.max.x), (voffset * box.max.y), (voffset * box.max.z)));

		HLB.SetPosition(8, new Vector3((smallbox * box.min.x), (voffset * box.max.y), (voffset * box.max.z)));
		HLB.SetPosition(9, new Vector3((smallbox * box.min.x), (voffset * box.max.y), (smallbox * box.min.z)));

		//Back corner
		HLB.SetPosition(10, new Vector3((smallbox * box.min.x), (smallbox * box.min.y), (smallbox * box.min.z)));
		HLB.SetPosition(11, new Vector3((smallbox * box.min.x), (smallbox * box.min.y), (voffset * box.max.z)));
		HLB.SetPosition(12, new Vector3((voffset * box.max.x), (smallbox * box.min.y), (voffset * box.max.z)));
		HLB.SetPosition(13, new Vector3((voffset * box.max.x), (voffset * box.max.y), (voffset * box.max.z)));
		HLB.SetPosition(14, new Vector3((voffset * box.max.x), (voffset * box.max.y), (smallbox * box.min.z)));
		HLB.SetPosition(15, new Vector3((voffset * box.max.x), (smallbox * box.min.y), (smallbox * box.min.z)));

		// The line is shown only after all points are set, so no partly updated box is ever drawn.
		highlightBox.GetComponent<LineRenderer>().enabled = true;
		// Everything is already drawn before these yields, so the waits only delay the coroutine's
		// end and have no visible effect.
		yield return null;
		yield return new WaitForSeconds(0.3f);
	}
}
