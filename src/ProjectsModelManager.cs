/*
 * Fills a scrolling list with the user's project models, one GalleryModel prefab per model on the
 * current page, and marks each one that is also a favourite. loadProModels clears the list and
 * asks ProjectsAPI for the projects, falling back to the JSON cached under "project" when the
 * request fails. It then calls loadFavModels and insertProModels, which meet through
 * favModelsHaveLoaded: loadFavModels clears the flag before its request and sets it when done, and
 * insertProModels builds rows only once it is set. Guests, accounts without projects and a 401
 * answer get the ViewPlansPrefab panel instead of rows.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;

public class ProjectsModelManager : ModelManager
{
	public GoogleAnalyticsV4 googleAnalytics;
	[SerializeField] GameObject GalleryModelHolder;
	[SerializeField] GameObject GalleryButton;
	[SerializeField] GameObject FavoritesButton;
	[SerializeField] GameObject SharesButton;
	[SerializeField] GameObject ProjectsButton;
    [SerializeField] GameObject chooseLoadingCanvas;
	[SerializeField] GameObject largeModelSizeCanvas;
	private float loadingFilesizeMB = 0;

	ProModel[] galleryModelGameObjectsArray;
	ProModelData[] galleryModelDataArray;

	ProModel[] proModelGameObjectsArray;
	ProModelData[] proModelDataArray;
	ProModelData[] favModelDataArray;
	/// <summary>
	/// Handshake with insertProModels: false while a favourites request is pending, true once
	/// favModelDataArray holds its value for this load.
	/// </summary>
	bool favModelsHaveLoaded = false;
	/// <summary>
	/// Row height in holder units, used both to place rows and to size GalleryModelHolder.
	/// </summary>
	private float promodelHeight = 550f;
	public static Channel[] channels;
	public static int homeChannel = 0;
	public static bool requestFavoritesRefreshOn = false;
    public GameObject LLoadingCanvas;

	private int modelsPerPage = 4;
	/// <summary>
	/// Static, so the page number is shared by every instance and outlives this object; each reload
	/// reads it again.
	/// </summary>
	private static int pageNum = 1;
	private static int maxPageNum = 1;
	[SerializeField] private Button nextPageButton;
	[SerializeField] private Button prevPageButton;
	[SerializeField] private Text maxPageText;
	[SerializeField] private Text pageText;

	void Awake()
	{
		// Hiding and then showing leaves Gallery, Favorites and Shares usable but Projects
		// disabled, since showFooter never re-enables ProjectsButton.
		hideFooter();
		showFooter();
	}

	void Start()
	{
		Screen.orientation = ScreenOrientation.Portrait;

		loadProModels();
		
	}

	void Update()
	{
		// Polls another component's flag each frame and clears it after reloading, so one request
		// causes one reload.
		if (GalleryModelManager.requestGalleryRefreshOn)
		{
			loadProModels();
			GalleryModelManager.requestGalleryRefreshOn = false;
		}
	}

	void OnEnable()
	{
		LoadingCanvas.loadingOn = false;
	}

	void findProModels()
	{
		// Gathers every ProModel component in the scene, ordered by name.
		proModelGameObjectsArray = FindObjectsOfType<ProModel>();
		proModelGameObjectsArray = proModelGameObjectsArray.OrderBy(go => go.name).ToArray();
	}

    public void cancelDownload()
    {
        SyraRia.cancelDownload();
        LLoadingCanvas.SetActive(false);
    }

	public static ProModelManager getProModelManager()
	{
		return FindObjectOfType<ProModelManager>();
	}

	public ProModelData[] getProModelDataArray()
	{
		return proModelDataArray;
	}

	/// <summary>
	/// Sets favModelsHaveLoaded back to true on every path; insertProModels waits on that flag, so
	/// a path that left it false would leave the list empty.
	/// </summary>
	public void loadFavModels()
	{
		favModelsHaveLoaded = false;
		Debug.Log("Trying...");

		Debug.Log("RELOADING PRO MODELS");
		Debug.Log("1.) Retriving Pro Models From Cloud...");
        // Without a signed-in email no request is made, and favModelDataArray keeps whatever the
        // last load left in it.
        if (SyraRia.getUserEmail().Length < 1)
        {
            favModelsHaveLoaded = true;
            return;
        }
		StartCoroutine(FavoritesAPI.createFavoritesAPI().GetModels((ProModelData[] models, string json, long code, bool failed) =>
				{
					// A 401 logs the user out but does not return, so the branches below still
					// settle favModelsHaveLoaded.
					if(code == 401)
					{
						Debug.Log("\n\n\nPROJECTS MODEL MANAGER FAV\n\n\n");
						FindObjectOfType<AccountManager>().LogoutButtonPressed();
						Debug.Log("\n\n401 ERROR CODE\n\n");
					}
					//there are no models
					if(models == null && !failed)
					{
						Debug.Log("There are no models in your account!");
						favModelDataArray = null;
						favModelsHaveLoaded = true;
						return;
					}


					// Offline fallback reads the favourites last written under "favorite".
					if(models == null && failed)
					{
						Debug.Log("No internet was found... Loading Models From Cache");

						//means there was an error in wifi
						favModelDataArray = JsonConvert.DeserializeObject<ProModelData[]>(ModelCacheManager.getModelJson("favorite"));
						favModelsHaveLoaded = true;
					}

					// A non-empty answer replaces both the favourites and the "favorite" cache. An
					// empty one replaces the array without touching the cache, and the check below
					// sets the flag for it.
					if(models != null)
					{
						favModelDataArray = models;
						if(models.Length != 0)
						{

							Debug.Log("Models were found. Writing to file for offline use.");
							string jsonData = JsonConvert.SerializeObject(favModelDataArray);
							ModelCacheManager.writeModelJson(jsonData, "favorite");

							favModelsHaveLoaded = true;

							Debug.Log(jsonData);

						}
					}

					// Also catches a cache read that gives null or an empty array.
					if(favModelDataArray == null || favModelDataArray.Length == 0)
					{
						favModelsHaveLoaded = true;
					}
					
					

				}));

	}

	public void loadProModels() {
		//Delete all The Objects on the List
		while(GameObject.Find("GalleryModel(Clone)") != null)
		{
			// DestroyImmediate removes the object at once; with Destroy, GameObject.Find would
			// keep returning the same object until the frame ends and the loop would not stop.
			DestroyImmediate(GameObject.Find("GalleryModel(Clone)"));
		}
		// ViewPlansPrefab clones come from showNoShares, showGuestPlans and showSharesComingSoon.
		while(GameObject.Find("ViewPlansPrefab(Clone)") != null)
		{
			DestroyImmediate(GameObject.Find("ViewPlansPrefab(Clone)"));
		}
		
		hideFooter();
		showSortButton(true);

		findProModels();
		resetProModels();

		Debug.Log("Trying...");
		Debug.Log("favs      : " + UserSettingsManager.userRole);
        // Roles 0 and 1 make no request and see the plans panel.
        if (UserSettingsManager.userRole <= 1)
        {
			showGuestPlans();
			showFooter();
			return;
		}

		Debug.Log("RELOADING PRO MODELS");
		Debug.Log("1.) Retriving Pro Models From Cloud...");
		// The callback receives the models, the raw JSON, the HTTP status and whether the request
		// failed; each path through it ends with the footer shown.
		StartCoroutine(ProjectsAPI.createProjectsAPI().GetModels((ProModelData[] models, string json, long code, bool failed) =>
				{
					// A 401 logs the user out and shows the plans panel instead of rows.
					if(code == 401)
					{
						Debug.Log("\n\n\nPROJECTS MODEL MANAGER\n\n\n");
						FindObjectOfType<AccountManager>().LogoutButtonPressed();
						Debug.Log("\n\n401 ERROR CODE\n\n");
						showGuestPlans();
						showFooter();
						return;
					}
					//there are no models
					if(models == null && !failed)
					{
						Debug.Log("There are no models in your account!");
						proModelDataArray = null;
						
						showNoShares();
						showFooter();
						return;
					}


					// Offline, the projects last cached under "project" are shown.
					if(models == null && failed)
					{
						Debug.Log("No internet was found... Loading Models From Cache");

						//means there was an error in wifi
						proModelDataArray = JsonConvert.DeserializeObject<ProModelData[]>(ModelCacheManager.getModelJson("project"));
					}

					// Any answer, an empty array included, replaces the list and the cache.
					if(models != null)
					{

							Debug.Log("Models were found. Writing to file for offline use.");
							proModelDataArray = models;
							string jsonData = JsonConvert.SerializeObject(proModelDataArray);
							ModelCacheManager.writeModelJson(jsonData, "project");

							Debug.Log(jsonData);

					}

					// An empty array from the server or the cache also lands here.
					if(proModelDataArray == null || proModelDataArray.Length == 0)
					{
						Debug.Log("There are no models in proModelDataArray!");
						resetProModels();
						//if player has not purchased
						showNoShares();
						showFooter();
						return;
					}

					// loadFavModels clears favModelsHaveLoaded before returning, or sets it at
					// once when there is no email. That makes the wait inside insertProModels hold
					// until this load's favourites arrive. Swapping the two calls could let rows
					// be built with the previous favourites.
					loadFavModels();
					insertProModels(proModelDataArray);


					showFooter();
				Debug.Log("done loading proj");
				}));


	}

	void showFooter()
	{
		GalleryButton.GetComponent<Button>().interactable = true;
		// Each label takes the button's normal or disabled tint, so the text matches the button
		// state.
		GalleryButton.GetComponentInChildren<Text>().color = GalleryButton.GetComponent<Button>().colors.normalColor;

		FavoritesButton.GetComponent<Button>().interactable = true;
		FavoritesButton.GetComponentInChildren<Text>().color = FavoritesButton.GetComponent<Button>().colors.normalColor;

		SharesButton.GetComponent<Button>().interactable = true;
		SharesButton.GetComponentInChildren<Text>().color = SharesButton.GetComponent<Button>().colors.normalColor;
	
	}

	void hideFooter()
	{
		GalleryButton.GetComponent<Button>().interactable = false;
		GalleryButton.GetComponentInChildren<Text>().color = GalleryButton.GetComponent<Button>().colors.disabledColor;

		FavoritesButton.GetComponent<Button>().interactable = false;
		FavoritesButton.GetComponentInChildren<Text>().color = FavoritesButton.GetComponent<Button>().colors.disabledColor;

		SharesButton.GetComponent<Button>().interactable = false;
		SharesButton.GetComponentInChildren<Text>().color = SharesButton.GetComponent<Button>().colors.disabledColor;

		ProjectsButton.GetComponent<Button>().interactable = false;
		ProjectsButton.GetComponentInChildren<Text>().color = ProjectsButton.GetComponent<Button>().colors.disabledColor;
	
	}

	void showSortButton(bool show)
	{
		
		// The three sorting controls are looked up only when SortingHeader exists, and each must
		// then exist under its exact name.
		if(GameObject.Find("SortingHeader"))
		{
			GameObject.Find("SortMsgText").GetComponent<Text>().enabled = show;
			GameObject.Find("SortButtonText").GetComponent<Button>().interactable = show;
			GameObject.Find("SortCarotImage").GetComponent<Image>().enabled = show;
		}
	}


	void showNoShares()
	{
		GameObject proPromo;
		// The panel sits at the holder's origin, and the holder takes the panel's size in place of
		// the row-based height.
		proPromo = Instantiate(Resources.Load("UX/ViewPlansPrefab") as GameObject, new Vector3(0,  0, 0), Quaternion.Euler(0, 0, 0));
		proPromo.transform.SetParent(GalleryModelHolder.transform);
		proPromo.transform.localPosition = new Vector3(0, 0, 0);
		proPromo.transform.localScale = new Vector3(1, 1, 1);
		GalleryModelHolder.GetComponent<RectTransform>().sizeDelta = proPromo.GetComponent<RectTransform>().sizeDelta;
		
        //Turns off the sorting controls
		showSortButton(false);
    }

	void showGuestPlans()
	{
		GameObject proPromo;
		proPromo = Instantiate(Resources.Load("UX/ViewPlansPrefab") as GameObject, new Vector3(0,  0, 0), Quaternion.Euler(0, 0, 0));
		proPromo.transform.SetParent(GalleryModelHolder.transform);
		proPromo.transform.localPosition = new Vector3(0, 0, 0);
		proPromo.transform.localScale = new Vector3(1, 1, 1);
		GalleryModelHolder.GetComponent<RectTransform>().sizeDelta = proPromo.GetComponent<RectTransform>().sizeDelta;
		
		//Turns off the sorting controls
		showSortButton(false);
	}

	/// <summary>
	/// Unlike the other two panels, this one leaves the sorting controls as they are.
	/// </summary>
	void showSharesComingSoon()
	{
		GameObject proPromo;
		proPromo = Instantiate(Resources.Load("UX/ViewPlansPrefab") as GameObject, new Vector3(0,  0, 0), Quaternion.Euler(0, 0, 0));
		proPromo.transform.SetParent(GalleryModelHolder.transform);
		proPromo.transform.localPosition = new Vector3(0, 0, 0);
		proPromo.transform.localScale = new Vector3(1, 1, 1);
		GalleryModelHolder.GetComponent<RectTransform>().sizeDelta = proPromo.GetComponent<RectTransform>().sizeDelta;


	}

	public void showLoadingCanvas(string loadingText)
	{

		LLoadingCanvas.SetActive(true);
		LLoadingCanvas.GetComponentInChildren<Text>().text = loadingText;
	}

	/// <summary>
	/// Each yield waits one frame, so hiding the footer, hiding AccountButton and showing the
	/// loading canvas take effect in turn before LoadingScene replaces this scene.
	/// </summary>
	IEnumerator loadNextScene()
	{
		hideFooter();

		yield return null;

		if(GameObject.Find("AccountButton"))
		{
			GameObject.Find("AccountButton").SetActive(false);
			yield return null;	
		}

		yield return null;
		LLoadingCanvas.SetActive(true);
		yield return null;
		SceneManager.LoadScene("Scenes/LoadingScene");
		yield return null;
	}

	public override void downloadModel(ProModel model)
	{
		// The model argument is not read; choosing any model switches to LoadingScene.
		StartCoroutine(loadNextScene());
	}

	IEnumerator WaitForMenuConfirm(System.Action<bool> done) {
			while (!ConfirmSelectionMenu.madeSelection)
				yield return null;
			done(true);
	}

	IEnumerator WaitForFavModelLoad(System.Action<bool> done) {
			// Polls once per frame, and done never runs while the flag stays false.
			while (!favModelsHaveLoaded)
				yield return null;
			done(true);
	}
 
	public void insertProModels(ProModelData[] newModelData)
	{
		Debug.Log("INSERTING PRO MODELS");
		// Order 0 sorts by id descending, 1 by id ascending, 2 by upload_name ascending and 3 by
		// upload_name descending; any other value logs and uses order 0.
		if(SortTypeManager.sortType == 0)
		{
			newModelData = newModelData.OrderByDescending(go => go.id).ToArray();
		}
		else if(SortTypeManager.sortType == 1)
		{
            newModelData = newModelData.OrderBy(go => go.id).ToArray();
		}
		else if(SortTypeManager.sortType == 2)
		{
			newModelData = newModelData.OrderBy(go => go.upload_name).ToArray();
		}
		else if(SortTypeManager.sortType == 3)
		{
			newModelData = newModelData.OrderByDescending(go => go.upload_name).ToArray();
		}
		else
		{
			Debug.Log("Invalid sort type in ProjectsModelManager");
			newModelData = newModelData.OrderByDescending(go => go.id).ToArray();
		}

		// Sorting runs before paging, so each page holds a slice of the sorted list. pageNum and
		// maxPageNum are passed by reference, together with the page text and the next button.
		newModelData = pageRows(newModelData, ref pageNum, pageText, modelsPerPage, ref maxPageNum, maxPageText, nextPageButton);

		//add a a small buffer for favmodels to load. usually favmodels take around the same time
		StartCoroutine(WaitForFavModelLoad((bool obj) => {
		for (int i = 0; i < newModelData.Length; i++)
		{
			GameObject pm;
			// Rows step down by promodelHeight, so the third row (i = 2) sits at y = -1100.
			pm = Instantiate(Resources.Load("GalleryModel") as GameObject, new Vector3(0, i * -promodelHeight, 0), Quaternion.Euler(0, 0, 0));
			pm.transform.SetParent(GalleryModelHolder.transform);
			pm.transform.localPosition = new Vector3(0, i * -promodelHeight, 0);
			pm.transform.localScale = new Vector3(1, 1, 1);

			pm.GetComponent<ProModel>().setProModelData(newModelData[i], this);
			
			bool isFaved = false;

				// Favourites are matched by id with a linear scan; a null favourites array leaves
				// every row unstarred.
				if(favModelDataArray != null)
				{
					foreach(var fmodel in favModelDataArray)
					{
						if(newModelData[i].id == fmodel.id)
						{
							isFaved = true;
							break;
						}
					}
				}
				
			

			if(isFaved)
			{
				//turn off black star, turn on filled star
				pm.GetComponent<ProModel>().FavoritesFilledButton.SetActive(true);
				pm.GetComponent<ProModel>().FavoritesButton.SetActive(false);
			}
			else
			{
				pm.GetComponent<ProModel>().FavoritesFilledButton.SetActive(false);
				pm.GetComponent<ProModel>().FavoritesButton.SetActive(true);
			}
		}
		
		// The holder is 800 wide and as tall as its rows, for example 4 rows give 2200.
		GalleryModelHolder.GetComponent<RectTransform>().sizeDelta = new Vector2( 800, newModelData.Length * promodelHeight);
		
		}));

		


	}



	public void resetProModels() {
		// proModelGameObjectsArray must already be filled by findProModels, or this loop fails on
		// null.
		for (int i = 0; i < proModelGameObjectsArray.Length; i++)
		{
			proModelGameObjectsArray[i].resetToDefault();
		}

	}

	public void nextPage()
	{
		// Moves forward only while models remain beyond the current page, for example 10 models
		// with modelsPerPage 4 allows pages 1 to 3.
		if(proModelDataArray != null && proModelDataArray.Length - pageNum * modelsPerPage > 0)
		{
			pageNum++;
			resetProModels();
			insertProModels(proModelDataArray);
			pageText.text = pageNum.ToString();
		}
		// The button states are set whether or not the page moved.
		if(pageNum == maxPageNum)
			nextPageButton.interactable = false;
		prevPageButton.interactable = true;
		// The reload clears the list and fetches the projects again; because pageNum is static,
		// the rebuilt list shows the page chosen above.
		loadProModels();
	}

	public void prevPage()
	{
		// Stops at page 1. As in nextPage, the reload afterwards rebuilds the list for the new
		// pageNum.
		if(pageNum >= 2 && proModelDataArray != null)
		{
			pageNum--;
			insertProModels(proModelDataArray);
			pageText.text = pageNum.ToString();
		}
		if(pageNum == 1)
			prevPageButton.interactable = false;
		nextPageButton.interactable = true;
		loadProModels();
	}

	public void sortTypeToggle()
	{
		// insertProModels reads SortTypeManager.sortType once the reload's request finishes, so a
		// full reload applies the new order.
		loadProModels();
	}
}
