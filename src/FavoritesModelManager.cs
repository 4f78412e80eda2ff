/*
 * Shows the signed-in user's favorite models as a paged, sorted list of rows inside
 * GalleryModelHolder, with a guest panel or an empty-state panel in place of the list when there
 * is nothing to show. loadProModels drives everything: it destroys the previous rows and panels,
 * asks FavoritesAPI for the list, falls back to the "favorite" JSON cache when the request fails,
 * and hands the data to insertProModels. insertProModels sorts by SortTypeManager.sortType, lets
 * pageRows trim the data to the current page, then spawns one row per model. Paging, sorting and a
 * refresh flag raised by the gallery all end in a fresh loadProModels call.
 */
using System.Linq;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using System;
using Newtonsoft.Json;
using Facebook.Unity;

public class FavoritesModelManager : ModelManager
{
    public GoogleAnalyticsV4 googleAnalytics;
    private ProModel[] galleryModelGameObjectsArray;
    private ProModelData[] galleryModelDataArray;


    /// <summary>
    /// Filled only by findProModels; resetProModels walks it to reset each row.
    /// </summary>
    private ProModel[] proModelGameObjectsArray;
    /// <summary>
    /// Last list received from the server or read from the cache; nextPage and prevPage page
    /// through it without a new request.
    /// </summary>
    private ProModelData[] proModelDataArray;
    public static Channel[] channels;
    public GameObject LLoadingCanvas;
    [SerializeField]
    private GameObject GalleryModelHolder;

    [SerializeField]
    private GameObject GalleryButton, FavoritesButton, SharesButton, ProjectsButton; //Footer Buttons
    [SerializeField]
    private GameObject chooseLoadingCanvas;
    [SerializeField]
    private GameObject largeModelSizeCanvas;
    public static int homeChannel;
    public static bool requestFavoritesRefreshOn = false;
    /// <summary>
    /// Vertical spacing of rows: row i sits at y = -i * 550, so the third row (i = 2) is at -1100.
    /// </summary>
    private float promodelHeight = 550;
    private int modelsPerPage = 4; //Constant for Models Per Page
    /// <summary>
    /// Static, so the current page and page count are shared by every instance and survive a scene
    /// reload.
    /// </summary>
    private static int pageNum = 1;
    private static int maxPageNum = 1;
    [SerializeField]
    private Button nextPageButton;
    [SerializeField]
    private Button prevPageButton;
    [SerializeField]
    private Text maxPageText;
    [SerializeField]
    private Text pageText;

    /// <summary>
    /// Net effect: Gallery, Shares and Projects end up enabled, while Favorites stays disabled
    /// because showFooter never re-enables it.
    /// </summary>
    void Awake()
    {
        hideFooter();
        showFooter();
    }

    void Start()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        loadProModels();
    }

    /// <summary>
    /// Polls the gallery's static flag once per frame; the flag is cleared after the reload so it
    /// triggers only one reload.
    /// </summary>
    void Update()
    {
        if (GalleryModelManager.requestGalleryRefreshOn)
        {
            loadProModels();
            GalleryModelManager.requestGalleryRefreshOn = false;
        }
    }

    void OnEnable(){
        LoadingCanvas.loadingOn = false;
    }



    /// <summary>
    /// Collects every ProModel in the scene and orders them by GameObject name.
    /// </summary>
    private void findProModels()
    {
        proModelGameObjectsArray = FindObjectsOfType<ProModel>();

        proModelGameObjectsArray = proModelGameObjectsArray.OrderBy(go => go.name).ToArray();
    }

    /// <summary>
    /// Looks up a ProModelManager in the scene, not this class; FindObjectOfType returns null when
    /// none exists.
    /// </summary>
    public static ProModelManager getProModelManager()
    {
        return FindObjectOfType<ProModelManager>();
    }

    public ProModelData[] getProModelDataArray()
    {
        return proModelDataArray;
    }

    public void cancelDownload()
    {
        SyraRia.cancelDownload();
        LLoadingCanvas.SetActive(false);
    }

    /// <summary>
    /// Each loop keeps finding and destroying until no match is left; DestroyImmediate removes the
    /// object at once, so the next Find moves on to the next clone instead of returning the same
    /// one again.
    /// </summary>
    public void loadProModels()
    {

        while (GameObject.Find("GalleryModel(Clone)"))
        {
            DestroyImmediate(GameObject.Find("GalleryModel(Clone)"));
        }
        while (GameObject.Find("NoFavoritesPrefab(Clone)"))
        {
            DestroyImmediate(GameObject.Find("NoFavoritesPrefab(Clone)"));
        }
        while (GameObject.Find("GuestFavoritesPrefab(Clone)"))
        {
            DestroyImmediate(GameObject.Find("GuestFavoritesPrefab(Clone)"));
        }
        showSortButton(true);
        Debug.Log("Trying...");
        Debug.Log("favs      : " + UserSettingsManager.userRole);
        // Roles below 1 count as guests: no request is sent, and the guest panel is shown instead.
        if((UserSettingsManager.userRole < 1))//Guest
        {
            showGuestFavorites();
            showFooter();
            return;
        }
        Debug.Log("RELOADING PRO MODELS");

        Debug.Log("1.) Retriving Pro Models From Cloud...");
        // The callback receives the parsed models, the raw JSON, the HTTP status code and a
        // failure flag; exactly one of the branches below fills proModelDataArray before the
        // shared empty check.
        StartCoroutine(FavoritesAPI.createFavoritesAPI().GetModels((models, json, code, failed) =>
        {
            // A 401 logs the user out, who then sees the guest panel.
            if(code == 401)
            { FindObjectOfType<AccountManager>().LogoutButtonPressed(); showGuestFavorites(); showFooter(); return; }
            // A null list with no failure means the account holds no favorites.
            if (models == null && !failed)
            {
                Debug.Log($"There are no models in your account!");
                proModelDataArray = null;
                showNoFavorites();
                showFooter();
                return;
            }
            else if (models == null && failed)
            {
                // Offline path: the cached JSON from the last successful load is used; if it
                // deserializes to null or empty, the check below shows the empty panel.
                Debug.Log($"No internet was found... Loading Models From Cache");
                proModelDataArray = JsonConvert.DeserializeObject<ProModelData[]>(ModelCacheManager.getModelJson("favorite"));
            }

            else if (models != null)
            {
                Debug.Log($"Models were found. Writing to file for offline use.");
                proModelDataArray = models;
                // Any server result, an empty array included, replaces the list and the cache.
                string favoritesJson = JsonConvert.SerializeObject(proModelDataArray);
                ModelCacheManager.writeModelJson(favoritesJson, "favorite");
                Debug.Log(favoritesJson); 
            }

            // Catches an empty server array as well as an empty or missing cache.
            if (proModelDataArray == null || proModelDataArray.Length == 0)
            {
                Debug.Log("There are no models in proModelDataArray!");
                resetProModels();
                showNoFavorites();
                showFooter();
                return;
            }

            insertProModels(proModelDataArray);

            showFooter();
            Debug.Log($"done loading proj");


        }));
    }

    /// <summary>
    /// Favorites is left untouched, so its tab stays disabled while this screen is open.
    /// </summary>
    void showFooter()
    {
        GalleryButton.GetComponent<Button>().interactable = true;
        GalleryButton.GetComponentInChildren<Text>().color = GalleryButton.GetComponent<Button>().colors.normalColor;

        SharesButton.GetComponent<Button>().interactable = true;
        SharesButton.GetComponentInChildren<Text>().color = SharesButton.GetComponent<Button>().colors.normalColor;

        ProjectsButton.GetComponent<Button>().interactable = true;
        ProjectsButton.GetComponentInChildren<Text>().color = ProjectsButton.GetComponent<Button>().colors.normalColor;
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

    /// <summary>
    /// GameObject.Find only sees active objects, so nothing changes when the sorting header is
    /// inactive or absent.
    /// </summary>
    void showSortButton(bool show)
    {
        if (GameObject.Find("SortingHeader"))
        {
            GameObject.Find("SortMsgText").GetComponent<Text>().enabled = (show);
            GameObject.Find("SortButtonText").GetComponent<Button>().interactable = (show);
            GameObject.Find("SortCarotImage").GetComponent<UnityEngine.UI.Image>().enabled = (show);
        }
    }

    /// <summary>
    /// The panel sits at the holder's top (0 * -promodelHeight is 0), and the holder takes the
    /// panel's size so the scroll area fits it; sorting is turned off because there is nothing to
    /// sort.
    /// </summary>
    void showNoFavorites()
    {
       

        GameObject model = Instantiate((Resources.Load("UX/NoFavoritesPrefab") as GameObject), new Vector3(0, 0 * -promodelHeight, 0), Quaternion.Euler(0, 0, 0));
        model.transform.SetParent(GalleryModelHolder.transform);
        model.transform.localPosition = new Vector3(0, 0 * -promodelHeight, 0);
        model.transform.localScale = new Vector3(1, 1, 1); //Sets the scale of the model to be uniform.

        

        GalleryModelHolder.GetComponent<RectTransform>().sizeDelta = model.GetComponent<RectTransform>().sizeDelta;
        showSortButton(false);
    }

    void showGuestFavorites()
    {
        GameObject model = Instantiate((Resources.Load("UX/GuestFavoritesPrefab") as GameObject), new Vector3(0, 0 * -promodelHeight, 0), Quaternion.Euler(0, 0, 0));
        model.transform.SetParent(GalleryModelHolder.transform);
        model.transform.localPosition = new Vector3(0, 0 * -promodelHeight, 0);
        model.transform.localScale = new Vector3(1, 1, 1); //Sets the scale of the model to be uniform.
        
        GalleryModelHolder.GetComponent<RectTransform>().sizeDelta = model.GetComponent<RectTransform>().sizeDelta;
        showSortButton(false);
    }

    public void showLoadingCanvas(string loadingText)
    {
        LLoadingCanvas.SetActive(true);
        LLoadingCanvas.GetComponentInChildren<Text>().text = loadingText;
    }

    /// <summary>
    /// Each yield lets one frame render, so the disabled footer, hidden account button and loading
    /// canvas are shown before the synchronous LoadScene call.
    /// </summary>
    private IEnumerator loadNextScene()
    {
        hideFooter();
        yield return null;
        if (GameObject.Find("AccountButton"))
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

    /// <summary>
    /// Starts the coroutine that switches to the loading scene.
    /// </summary>
    public override void downloadModel(ProModel model)
    {
        StartCoroutine(loadNextScene());
    }

    /// <summary>
    /// Waits one frame at a time until the confirm menu's static flag is set, then reports true.
    /// </summary>
    IEnumerator WaitForMenuConfirm(Action<bool> done)
    {
        while (!ConfirmSelectionMenu.madeSelection) { yield return null; }

        done(true);
    }

    /// <summary>
    /// Sort keys: 0 is id descending, 1 is id ascending, 2 is upload_name ascending, 3 is
    /// upload_name descending, and any other value falls back to id descending; for ids 3, 9 and 5
    /// with sortType 0, the order is 9, 5, 3.
    /// </summary>
    public void insertProModels(ProModelData[] newModelData)
    {
        Debug.Log($"INSERTING PRO MODELS");
        if (SortTypeManager.sortType == 0) //newest
        {
            newModelData = newModelData.OrderByDescending(go => go.id).ToArray();
        }
        else if (SortTypeManager.sortType == 1) //oldest
        {
            newModelData = newModelData.OrderBy(go => go.id).ToArray();
        }
        else if (SortTypeManager.sortType == 2) //A-D
        {
            newModelData = newModelData.OrderBy(go => go.upload_name).ToArray();
        }
        else if (SortTypeManager.sortType == 3) //D-A
        {
            newModelData = newModelData.OrderByDescending(go => go.upload_name).ToArray();
        }

        else
        {
            newModelData = newModelData.OrderByDescending(go => go.id).ToArray();
        }
        // pageNum and maxPageNum go in by ref so pageRows can update them; only the array it
        // returns is laid out.
        newModelData = pageRows(newModelData, ref pageNum, pageText, modelsPerPage, ref maxPageNum, maxPageText, nextPageButton);

        for (int i = 0; i < newModelData.Length; i++)
        {

            // Instantiate places the row in world space first; the position is set again as
            // localPosition after parenting so it is measured from the holder.
            GameObject model = Instantiate((Resources.Load("GalleryModel") as GameObject), new Vector3(0, i * -promodelHeight, 0), Quaternion.Euler(0, 0, 0)); //Spawns in the Models.
            model.transform.SetParent(GalleryModelHolder.transform);
            model.transform.localPosition = new Vector3(0, i * -promodelHeight, 0);
            model.transform.localScale = new Vector3(1, 1, 1); //Sets the scale of the model to be uniform.

            model.GetComponent<ProModel>().setProModelData(newModelData[i], this);

            // Every row on this screen is a favorite, so each one shows the filled button and
            // hides the empty one.
            bool favorited = true;

            if(favorited)
            {
                model.GetComponent<ProModel>().FavoritesFilledButton.SetActive(true);
                model.GetComponent<ProModel>().FavoritesButton.SetActive(false);
            }
            else
            {

                model.GetComponent<ProModel>().FavoritesFilledButton.SetActive(false);
                model.GetComponent<ProModel>().FavoritesButton.SetActive(true);
            }
        }
        // The holder is resized to fit the rows: width 800 and height rows * 550, e.g. 4 rows give
        // 2200.
        GalleryModelHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(800, newModelData.Length * promodelHeight);

    }


    /// <summary>
    /// Does nothing when findProModels has not filled the array.
    /// </summary>
    public void resetProModels()
    {
        if (proModelGameObjectsArray != null)
        {
            for (int i = 0; i < proModelGameObjectsArray.Length; i++)
            {
                proModelGameObjectsArray[i].resetToDefault();
            }
        }
        
    }

    public void nextPage()
    {
        // Paging moves on only while models are left past the current page. With modelsPerPage = 4, 10
        // models and page 2: 10 - 8 > 0, so page 3 is allowed.
        if (proModelDataArray != null && proModelDataArray.Length - (pageNum*modelsPerPage) > 0)
        {
            pageNum++;
            resetProModels();
            insertProModels(proModelDataArray);
            pageText.text = pageNum.ToString();
        }
        if (pageNum == maxPageNum)
        {
            nextPageButton.interactable = false;
        }
        prevPageButton.interactable = true;
        // After the page change, loadProModels clears the rows and rebuilds the list from a new
        // request, using the updated pageNum.
        loadProModels();
    }

    public void prevPage()
    {
        // Goes back only from page 2 or higher; the previous button is disabled once page 1 is
        // reached.
        if (pageNum >= 2 && proModelDataArray != null)
        {
            pageNum--;
            insertProModels(proModelDataArray);
            pageText.text = pageNum.ToString();
        }
        if (pageNum == 1)
        {
            prevPageButton.interactable = false;
        }
        nextPageButton.interactable = true;
        loadProModels();
    }

    /// <summary>
    /// Reloading makes insertProModels read the current SortTypeManager.sortType.
    /// </summary>
    public void sortTypeToggle()
    {
        loadProModels();
    }




}
