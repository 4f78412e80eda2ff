/*
 * Builds the scrolling gallery screen. It fetches the channel list into a dropdown. For the chosen
 * channel it fetches the user's favourites first, then the channel's models, and lays them out as
 * rows marked saved or not. Favourites come from FavoritesAPI, fall back to a local cache when the
 * request fails, and are kept in proModelDataArray so each inserted row can be matched by id. Two
 * flags coordinate the coroutines: favModelsHaveLoaded gates on the favourites fetch, and the
 * static ProModel.proModelsHaveLoaded makes a new channel load wait for one already running. The
 * footer buttons are disabled during a load and re-enabled when it ends or fails.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;
using System;
using UnityEngine.Networking;

public class GalleryModelManager : ModelManager
{

    public GoogleAnalyticsV4 googleAnalytics;
    ProModel[] galleryModelGameObjectsArray;
    ProModelData[] galleryModelDataArray;

    ProModel[] proModelGameObjectsArray;
    /// <summary>
    /// Favourites of the signed-in user, from the cloud or the "favorite" cache; insertProModels
    /// matches rows against it by id. It is set to null when the account has none.
    /// </summary>
    ProModelData[] proModelDataArray;

    public GameObject LLoadingCanvas;

    [SerializeField]
    private GameObject DropDownList;
    [SerializeField]
    private GameObject GalleryModelHolder;
    [SerializeField]
    private GameObject GalleryButton;
    [SerializeField]
    private GameObject FavoritesButton;
    [SerializeField]
    private GameObject SharesButton;
    [SerializeField]
    private GameObject ProjectsButton;
    [SerializeField]
    private GameObject chooseLoadingCanvas;
    [SerializeField]
    private GameObject largeModelSizeCanvas;


    /// <summary>
    /// Vertical spacing in canvas units for each row: row i sits at local y = -i * 550, and the
    /// holder grows by this much per row.
    /// </summary>
    float promodelHeight = 550.0f;

    /// <summary>
    /// Dropdown index of the chosen channel, static so the choice outlives this component; it
    /// indexes channels and is not a channel id.
    /// </summary>
    public static int homeChannel = 0;
    /// <summary>
    /// Last successfully fetched channel list, in dropdown order; a failed or empty fetch leaves
    /// the previous list in place.
    /// </summary>
    public static Channel[] channels = null;

    /// <summary>
    /// Set from elsewhere to ask for a reload; Update consumes it on the next frame.
    /// </summary>
    public static bool requestGalleryRefreshOn = false;
    /// <summary>
    /// Gate for WaitForFavModelLoad: cleared when loadProModels starts and set again by every
    /// branch of its callback.
    /// </summary>
    bool favModelsHaveLoaded = false;

    /// <summary>
    /// Running hideFooter then showFooter leaves only the Gallery button disabled with greyed text,
    /// because showFooter never touches it; the other three end up enabled in their normal colour.
    /// </summary>
    private void Awake() {
        hideFooter();
        showFooter();
    }

    // Use this for initialization
    void Start()
    {
        Screen.orientation = ScreenOrientation.Portrait;

        // No channel fetch of this screen is running yet; one left unfinished by a screen that
        // closed never sets the flag back. A refresh later waits for the running fetch instead.
        ProModel.proModelsHaveLoaded = true;
        loadGalleries();

    }

    // Update is called once per frame
    int frames = 0;
    void Update()
    {

        // Cleared right after the call; loadGalleries only starts a coroutine, so each request
        // triggers one reload.
        if (requestGalleryRefreshOn)
        {
            loadGalleries();
            requestGalleryRefreshOn = false;
        }

    }

    private void OnEnable()
    {
        LoadingCanvas.loadingOn = false;
    }

    public static GalleryModelManager getGalleryModelManager()
    {

        // Searches the scene on every call and returns the first active instance found, or null
        // when there is none.
        return FindObjectOfType<GalleryModelManager>();
    }

    /// <summary>
    /// Null until a channel's model fetch succeeds, then that list in the order received; a failed
    /// fetch keeps the previous list.
    /// </summary>
    public ProModelData[] getGalleryModelDataArray()
    {
        return galleryModelDataArray;
    }

    public void cancelDownload()
    {
        SyraRia.cancelDownload();
        LLoadingCanvas.SetActive(false);
    }
        
    public void loadProModels() {
		// Cleared first so that waiters block until this fetch's callback runs.
		favModelsHaveLoaded = false;
        Debug.Log("Trying...");
        Debug.Log("RELOADING PRO MODELS");

        Debug.Log("1.) Retriving Pro Models From Cloud...");
		StartCoroutine(FavoritesAPI.createFavoritesAPI().GetModels((models, json, code, failed) => {
            Debug.Log("CODE == " + code);
            // A 401 logs the user out and stops; the collection still loads, with no hearts.
            if (code == 401) {
                Debug.Log("\n\n\n" + SyraRia.getApiToken() + "\n\n\n");
				FindObjectOfType<AccountManager>().LogoutButtonPressed();
                Debug.Log("\n\n401 ERROR CODE\n\n");
                favModelsHaveLoaded = true;
                return;
            }
			// No models and no failure means an empty account, so the array is cleared and no row
			// is marked saved.
			if (models == null && !failed){
                Debug.Log("There are no models in your account!");
				proModelDataArray = null;
                favModelsHaveLoaded = true;
                return;
            }
			if (models == null && failed) {
                Debug.Log("No internet was found... Loading Models From Cache");
					// The offline fallback reads the favourites last written under "favorite".
					proModelDataArray = JsonConvert.DeserializeObject<ProModelData[]>(ModelCacheManager.getModelJson("favorite"));
                favModelsHaveLoaded = true;
            }

			// A successful result overwrites the cache, so the offline fallback sees the latest
			// list.
			if (models != null) {
                Debug.Log("Models were found. Writing to file for offline use.");
                proModelDataArray = models;
				var favoriteModelsJson = JsonConvert.SerializeObject(proModelDataArray);
				ModelCacheManager.writeModelJson(favoriteModelsJson, "favorite");
                favModelsHaveLoaded = true;
                Debug.Log(favoriteModelsJson);
            }

                if (proModelDataArray == null || proModelDataArray.Length == 0) {
                    favModelsHaveLoaded = true;
                }



		}));
    }

    public void loadGalleries() {

        // && binds tighter than ||, so this branch runs when findWifiType is below 0, or below 2
        // while requestedWiFiType is 0; the dropdown then gets a single hint entry and nothing is
        // fetched.
        if (UserSettingsManager.findWifiType < 2 && UserSettingsManager.requestedWiFiType == 0 || UserSettingsManager.findWifiType < 0)
        {
            DropDownList.GetComponent<Dropdown>().options.Clear();

            DropDownList.GetComponent<Dropdown>().options.Add(new Dropdown.OptionData()
            {
                text = "Connect to the internet, click \"Options\" to change Wi-Fi Settings."

            });
            DropDownList.GetComponent<Dropdown>().captionText.text = "Connect to the Internet";
        }
        else
        {
            SyraRia downloadManager = new SyraRia();
            StartCoroutine(downloadManager.getGalleries((error, _channels) =>
            {
                // On an error or an empty list, the dropdown and channels stay as they were and no
                // channel loads.
                if (error || _channels == null || _channels.Length == 0)
                {
                    return;


                }
                else
                {

                    channels = _channels;

                    DropDownList.GetComponent<Dropdown>().options.Clear();

                    // Options are added in channel order, so dropdown index i names channels[i].
                    foreach (var c in channels)
                    {
                        DropDownList.GetComponent<Dropdown>().options.Add(new Dropdown.OptionData()
                        {
                            text = c.name

                        });
                    }

                    Debug.Log("Homechannel  = " + homeChannel +  "   " + channels.Length);

                    Debug.Log("Homechannel  = " + homeChannel +  "   " + channels.Length);
                    DropDownList.GetComponent<Dropdown>().value = homeChannel;
                    // The dropdown keeps its value within the channels, so a stored homeChannel of 1
                    // with only one channel now names and loads channel 0.
                    DropDownList.GetComponent<Dropdown>().captionText.text = channels[DropDownList.GetComponent<Dropdown>().value].name;

                    // Called directly, so the selected channel's models load as part of this
                    // refresh.
                    onDropdownChange();

                }


            }));
        }
    }

    /// <summary>
    /// Polls once per frame until no channel load is running; there is no timeout, and done always
    /// receives true.
    /// </summary>
    IEnumerator WaitForProModelLoad(Action<bool> done) {
        while (!ProModel.proModelsHaveLoaded) {
            yield return null;
        }
        done(true);
    }

    /// <summary>
    /// Same polling for the favourites fetch started by loadProModels.
    /// </summary>
    IEnumerator WaitForFavModelLoad(Action<bool> done) {
        while (!favModelsHaveLoaded) {
            yield return null;
        }
        done(true);
    }


    /// <summary>
    /// Takes a channel id, not a dropdown index. Favourites are fetched first so rows can show
    /// hearts. The method then waits for any earlier channel load, clears the flag to claim the
    /// slot, and removes the old rows before fetching.
    /// </summary>
    public void loadModelsForChannel(int channelID)
    {
        // Buttons are disabled without changing their text colour; showFooter later re-enables all
        // of them except Gallery.
        GalleryButton.GetComponent<Button>().interactable = false;
        FavoritesButton.GetComponent<Button>().interactable = false;
        SharesButton.GetComponent<Button>().interactable = false;
        ProjectsButton.GetComponent<Button>().interactable = false;;

        loadProModels();
        StartCoroutine(WaitForFavModelLoad((bool obj) => {
            StartCoroutine(WaitForProModelLoad((bool obj2) => {
                // Clearing the flag here makes any other load started meanwhile wait in
                // WaitForProModelLoad.
                ProModel.proModelsHaveLoaded = false;
                resetProModels();

                SyraRia downloadManager = new SyraRia();
                StartCoroutine(downloadManager.getGalleryModels(channelID, (error, _galleryModelData) =>
                {
                    // The old rows are already gone, so a failed fetch leaves an empty list; the
                    // flag is released so that later loads are not stuck.
                    if (error || _galleryModelData == null || _galleryModelData.Length == 0)
                    {
                        ProModel.proModelsHaveLoaded = true;
                        showFooter();
                        return;


                    }
                    else
                    {

                        galleryModelDataArray = _galleryModelData;
                        insertProModels(galleryModelDataArray);
                        ProModel.proModelsHaveLoaded = true;

                    }


                }));

                // The flag is set again in the callback, once this channel's rows are in; the
                // footer comes back while they load.
                showFooter();


            }));

        }));

    }


    /// <summary>
    /// Enables Favorites, Shares and Projects and tints each label with its button's normal colour;
    /// Gallery is left as it was.
    /// </summary>
    private void showFooter()
    {
        FavoritesButton.GetComponent<Button>().interactable = true;
        FavoritesButton.GetComponentInChildren<Text>().color = FavoritesButton.GetComponent<Button>().colors.normalColor;
        SharesButton.GetComponent<Button>().interactable = true;
        SharesButton.GetComponentInChildren<Text>().color = SharesButton.GetComponent<Button>().colors.normalColor;
        ProjectsButton.GetComponent<Button>().interactable = true;
        ProjectsButton.GetComponentInChildren<Text>().color = ProjectsButton.GetComponent<Button>().colors.normalColor;

    }

    /// <summary>
    /// Disables all four buttons and greys their labels with each button's disabled colour.
    /// </summary>
    private void hideFooter()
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

    public void showLoadingCanvas(string loadingText)
    {
        LLoadingCanvas.SetActive(true);
        // Writes to the first Text found under the canvas.
        LLoadingCanvas.GetComponentInChildren<Text>().text = loadingText;
    }
    /// <summary>
    /// Yields a frame between steps so each UI change renders before LoadScene in Single mode
    /// replaces this scene.
    /// </summary>
    IEnumerator loadNextScene()
    {
        hideFooter();
        yield return null;
        // Find only returns active objects, so the button is hidden only when it is currently
        // shown.
        if (GameObject.Find("AccountButton"))
        {
            GameObject.Find("AccountButton").SetActive(false);
            yield return null;
        }
        LoadingCanvas loadingCanvas = LoadingCanvas.getLoadingCanvas();
        yield return null;
        LLoadingCanvas.SetActive(true);
        yield return null;
        SceneManager.LoadScene("Scenes/LoadingScene", LoadSceneMode.Single);
        yield return null;



    }

    /// <summary>
    /// The model argument is not read; selecting a row only hides the UI and switches to the
    /// loading scene.
    /// </summary>
    public override void downloadModel(ProModel model)
    {
        StartCoroutine(loadNextScene());
    }

    /// <summary>
    /// Polls the static ConfirmSelectionMenu.madeSelection once per frame and calls done(true) when
    /// it is set; there is no timeout.
    /// </summary>
    IEnumerator WaitForMenuConfirm(Action<bool> done)
    {
        while (!ConfirmSelectionMenu.madeSelection)
        {
            yield return null;
        }
        done(true);
    }

    public void insertProModels(ProModelData[] newModelData)
    {
        Debug.Log("INSERTING PRO MODELS");
        // Sorting by id, highest first, yields a new array, so the caller's array keeps its order;
        // row 0 holds the largest id.
        newModelData = newModelData.OrderByDescending(go => go.id).ToArray();
        for (int i = 0; i < newModelData.Length; i++) {
            var gameObject = Instantiate(Resources.Load("GalleryModel") as GameObject, new Vector3(0, i * -promodelHeight, 0), Quaternion.Euler(0, 0, 0));
            gameObject.transform.SetParent(GalleryModelHolder.transform);
            // Set again after SetParent, which keeps the world position, so the row lands at its
            // slot relative to the holder; for example, i = 2 gives y = -1100.
            gameObject.transform.localPosition = new Vector3(0, i * -promodelHeight, 0);
            gameObject.transform.localScale = new Vector3(1, 1, 1);
            gameObject.GetComponent<ProModel>().setProModelData(newModelData[i], this);

			bool modelIsSaved = false;
            // Linear search of the favourites for a matching id; with no favourites, every row
            // shows the empty heart.
            if (proModelDataArray != null && proModelDataArray != null) {
                foreach (ProModelData fav_data in proModelDataArray) {

                    if (newModelData[i].id == fav_data.id) {
                        modelIsSaved = true;
                        break;
                    }
                }
            }

            if (modelIsSaved) {
                gameObject.GetComponent<ProModel>().FavoritesFilledButton.SetActive(true);
                gameObject.GetComponent<ProModel>().FavoritesButton.SetActive(false);
            } else {
                gameObject.GetComponent<ProModel>().FavoritesFilledButton.SetActive(false);
                gameObject.GetComponent<ProModel>().FavoritesButton.SetActive(true);
            }
        }

        // Roles up to 2 get the free-trial panel below the rows, which also sizes the holder.
        // Otherwise the holder is 800 wide and rows * 550 tall; for example, 4 rows give 2200.
        if (UserSettingsManager.userRole <= 2)
        {
            showFreeTrialPrefab(newModelData.Length);

        }
        else {
            GalleryModelHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(800, newModelData.Length * promodelHeight);
        }

    }

    /// <summary>
    /// rectLength is a row count. The panel sits right under the last row and the holder grows by
    /// 500; with 3 rows the panel lands at y = -1650 and the holder is 2150 tall.
    /// </summary>
    void showFreeTrialPrefab(float rectLength) {
        var freeTrialLength = 500.0f;
        var gameObject = Instantiate(Resources.Load("UX/FreeStartTrialPrefab") as GameObject, new Vector3(0, rectLength * -promodelHeight - freeTrialLength, 0), Quaternion.Euler(0, 0, 0));
        gameObject.transform.SetParent(GalleryModelHolder.transform);
        gameObject.transform.localPosition = new Vector3(0, rectLength * -promodelHeight, 0);
        gameObject.transform.localScale = new Vector3(1, 1, 1);
        GalleryModelHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(800, rectLength * promodelHeight + freeTrialLength);
    }

    public void resetProModels() {
        // Finds ProModel components on active objects anywhere in the scene; DestroyImmediate
        // removes them at once, so they are gone before new rows are inserted.
        ProModel[] proModels = FindObjectsOfType<ProModel>();
        foreach (ProModel pm in proModels) {
            DestroyImmediate(pm.gameObject);
        }
        // Demo rows are removed only when the DemoGallery6 clone exists; the names carry the
        // "(Clone)" suffix that Instantiate appends.
        if (GameObject.Find("DemoGallery6(Clone)")) {
            DestroyImmediate(GameObject.Find("DemoGallery6(Clone)"));
            DestroyImmediate(GameObject.Find("DemoGallery1(Clone)"));
            DestroyImmediate(GameObject.Find("DemoGallery2(Clone)"));
            DestroyImmediate(GameObject.Find("DemoGallery3(Clone)"));
        }
        // Plain Destroy takes effect at the end of the frame, so these panels can still be found
        // until then.
        if (GameObject.Find("FreeStartTrialPrefab(Clone)")) {
            GameObject destroyMe = GameObject.Find("FreeStartTrialPrefab(Clone)");
            Destroy(destroyMe);
        }
        if (GameObject.Find("RegisterPrefab(Clone)"))
        {
            GameObject destroyMe = GameObject.Find("RegisterPrefab(Clone)");
            Destroy(destroyMe);
        }

    }

    /// <summary>
    /// Runs when the selection changes and from loadGalleries. It scrolls the list back to the top
    /// and stores the index in homeChannel.
    /// </summary>
    public void onDropdownChange()
    {
        GalleryModelHolder.transform.localPosition = new Vector3(0, 0, 0);
        homeChannel = DropDownList.GetComponent<Dropdown>().value;
        Debug.Log("homeChannel : " + homeChannel);
            // Status is refreshed first. In either offline case, loadGalleries replaces the
            // dropdown with the hint entry and returns without calling back here, so the two
            // methods do not loop.
            UserSettingsManager.getWiFiStatus();
            if (UserSettingsManager.findWifiType < 0) {
				loadGalleries();
            } else if (UserSettingsManager.findWifiType < 2 && UserSettingsManager.requestedWiFiType == 0)
            {
                loadGalleries();
            }
            else
            {
            Debug.Log("\n\nchannel  " + channels[DropDownList.GetComponent<Dropdown>().value].name + "   value   " + DropDownList.GetComponent<Dropdown>().value + "\n\n");
            // The channel is looked up by dropdown index and loaded by its id; the analytics event
            // carries the channel's name and index.
            loadModelsForChannel(channels[DropDownList.GetComponent<Dropdown>().value].id);
				googleAnalytics.LogEvent("Collection: " + channels[DropDownList.GetComponent<Dropdown>().value].name, homeChannel.ToString(), "Select Collection", homeChannel);
            }

    }

    //This is for the Demo models
    public void LoadDemosChannel()
    {
        // A fixed layout with no fetch: prefabs DemoGallery6, 2 and 3 go at rows 0, 1 and 2, then
        // a panel is chosen by role.
        resetProModels();

        int i = 0;
        GameObject demoModel1 = Instantiate(Resources.Load("ModelPrefabs/DemoGallery6") as GameObject, new Vector3(0, i * -promodelHeight, 0), Quaternion.Euler(0, 0, 0));
        demoModel1.transform.SetParent(GalleryModelHolder.transform);
        demoModel1.transform.localPosition = new Vector3(0, i * -promodelHeight, 0);
        demoModel1.transform.localScale = new Vector3(1, 1, 1);

        i = 1;
        GameObject demoModel2 = Instantiate(Resources.Load("ModelPrefabs/DemoGallery2") as GameObject, new Vector3(0, i * -promodelHeight, 0), Quaternion.Euler(0, 0, 0));
        demoModel2.transform.SetParent(GalleryModelHolder.transform);
        demoModel2.transform.localPosition = new Vector3(0, i * -promodelHeight, 0);
        demoModel2.transform.localScale = new Vector3(1, 1, 1);

        i = 2;
        GameObject demoModel3 = Instantiate(Resources.Load("ModelPrefabs/DemoGallery3") as GameObject, new Vector3(0, i * -promodelHeight, 0), Quaternion.Euler(0, 0, 0));
        demoModel3.transform.SetParent(GalleryModelHolder.transform);
        demoModel3.transform.localPosition = new Vector3(0, i * -promodelHeight, 0);
        demoModel3.transform.localScale = new Vector3(1, 1, 1);

        // Roles below 1 get the register panel at row 3 (y = -1650) and a holder 3 * 550 + 800 =
        // 2450 tall; the -800 spawn position is overwritten by the local position.
        if (UserSettingsManager.userRole < 1)
        {
            i = 3;
            GameObject LoginPrefab = Instantiate(Resources.Load("UX/RegisterPrefab") as GameObject, new Vector3(0, i * -800, 0), Quaternion.Euler(0, 0, 0));
            LoginPrefab.transform.SetParent(GalleryModelHolder.transform);
            LoginPrefab.transform.localPosition = new Vector3(0, i * -promodelHeight, 0);
            LoginPrefab.transform.localScale = new Vector3(1, 1, 1);

            GalleryModelHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(800, i * promodelHeight + 800);

        }
        else if (UserSettingsManager.userRole == 1)
        {
            // Role 1 gets the free-trial panel at row 3, making the holder 3 * 550 + 500 = 2150
            // tall.
            i = 3;
            showFreeTrialPrefab(i);

        }
        else
        {
            // Higher roles see just the three rows: (2 + 1) * 550 = 1650 tall.
            GalleryModelHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(800, (i + 1) * promodelHeight);
        }

        // Marks the load done so a later channel load does not wait.
        ProModel.proModelsHaveLoaded = true;
        showFooter();


		// GetString returns an empty string when the key is missing, so the scroll hint shows
		// until something stores "complete".
		if (PlayerPrefs.GetString("GalleryScrollHelper") != "complete") {
			Instantiate(Resources.Load ("Menus/HelpTextPrompt") as GameObject);
			FindObjectOfType<GalleryTutorialManager>().showScrollHelper();
		}
    }

}
