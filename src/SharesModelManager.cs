/*
 * Fills the shares list with one GalleryModel row per shared model, a page at a time, and disables
 * the footer tabs while a load runs. loadProModels clears old placeholders and rows, then fetches
 * shares through SharesAPI for users whose role is 1 or more. Results are cached under "share",
 * and that cache is read back when the request fails. Before any rows are built it starts
 * loadFavModels, and insertProModels waits on the favModelsHaveLoaded flag so each row's star can
 * be set from the favorites list. Placeholder prefabs cover guests and empty lists, and
 * downloadModel moves on to the loading scene.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The SharesModelManager is responsible for downloading models from the API and inserting the corresponding models into the proper containers.
/// This script is also responsible for transitioning to the LoadingScene.
/// </summary>
public class SharesModelManager : ModelManager
{

    public GoogleAnalyticsV4 googleAnalytics;
    ProModel[] galleryModelGameObjectsArray;
    /// <summary>
    /// ProModel components found in the scene, sorted by object name. resetProModels walks this
    /// array, so findProModels must run first.
    /// </summary>
    ProModel[] proModelGameObjectsArray;
    ProModelData[] galleryModelDataArray;
    /// <summary>
    /// The full list of shares from the API or the cache. The paging methods run insertProModels
    /// over this whole array again.
    /// </summary>
    ProModelData[] proModelDataArray;
    /// <summary>
    /// Favorites, used only to choose which rows show the filled star. It is null after a
    /// successful call that returns no favorites.
    /// </summary>
    ProModelData[] favModelDataArray;

    public static Channel[] channels;

    //UI
    public GameObject LLoadingCanvas;
    [SerializeField] GameObject GalleryModelHolder;
    [SerializeField] GameObject GalleryButton;
    [SerializeField] GameObject FavoritesButton;
    [SerializeField] GameObject SharesButton;
    [SerializeField] GameObject ProjectsButton;
    [SerializeField] GameObject chooseLoadingCanvas;
    [SerializeField] GameObject largeModelSizeCanvas;

    /// <summary>
    /// Row spacing: row i sits at y = -550 * i, and the holder's height is the number of rows times
    /// 550.
    /// </summary>
    float promodelHeight = 550f;
    float loadingFilesizeMB;

    //channel data
    public static int homeChannel;

    public static bool requestFavoritesRefreshOn;

    /// <summary>
    /// Set false when a favorites fetch starts and true on each way it ends. WaitForFavModelLoad
    /// polls it every frame.
    /// </summary>
    bool favModelsHaveLoaded;

    int modelsPerPage = 4;

    [SerializeField] Button nextPageButton;
    [SerializeField] Button prevPageButton;

    [SerializeField] Text maxPageText;
    [SerializeField] Text pageText;
    /// <summary>
    /// Static, so the page number is shared by all instances and kept between scene loads.
    /// </summary>
    static int pageNum = 1;
    static int maxPageNum = 1;

    void Awake()
	{
        // Hiding and then showing leaves Gallery, Favorites and Projects enabled but Shares
        // disabled and greyed, because showFooter never touches the Shares button.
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
        // GalleryModelManager raises this flag; it is cleared straight after the reload so it acts
        // only once.
        if (GalleryModelManager.requestGalleryRefreshOn)
        {
            loadProModels();
            GalleryModelManager.requestGalleryRefreshOn = false;
        }
    }

    void OnEnable()
    {
        // Clears the static flag so LoadingCanvas stops pulsing its image when this menu is
        // enabled again.
        LoadingCanvas.loadingOn = false;
    }

    void findProModels()
    {
        proModelGameObjectsArray = FindObjectsOfType<ProModel>();
        // Sorting by name gives a fixed order, whatever order FindObjectsOfType returns.
        proModelGameObjectsArray = proModelGameObjectsArray.OrderBy(go => go.name).ToArray();//sort the array
    }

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

    public void loadFavModels()
    {
        favModelsHaveLoaded = false;

        Debug.Log("Trying...");
        Debug.Log("RELOADING PRO MODELS");

        Debug.Log("1.) Retriving Pro Models From Cloud...");
        // With no stored email there is no request: loading is marked done at once and
        // favModelDataArray keeps its old value.
        if (SyraRia.getUserEmail().Length < 1)
        {
            favModelsHaveLoaded = true;
            return;
        }
        StartCoroutine(FavoritesAPI.createFavoritesAPI().GetModels((models, json, code, failed) => {          

            // A 401 logs the user out, but the rest of the callback still runs.
            if (code == 401)
            {
                FindObjectOfType<AccountManager>().LogoutButtonPressed();
            }
            if (models == null && (!failed))
            {
                Debug.Log("There are no models in your account!");
                favModelDataArray = null;
                favModelsHaveLoaded = true;
                return;
            }
            else if (models == null && failed)
            {
                // When the request failed, the favorites JSON last written under "favorite" is
                // used instead.
                Debug.Log("No internet was found... Loading Models From Cache");

                favModelDataArray = JsonConvert.DeserializeObject<ProModelData[]>(ModelCacheManager.getModelJson("favorite"));
                favModelsHaveLoaded = true;
            }
            if (models != null)
            {
                Debug.Log("Models were found. Writing to file for offline use.");

                favModelDataArray = models;

                // Fresh favorites replace the cache so a later offline load can star rows.
                string favoritesJson = JsonConvert.SerializeObject(favModelDataArray);
                ModelCacheManager.writeModelJson(favoritesJson, "favorite");
                favModelsHaveLoaded = true;
                Debug.Log(favoritesJson);
            }

            if (favModelDataArray == null || favModelDataArray.Length == 0)
            {
                favModelsHaveLoaded = true;
            }
        }));
    }

    /// <summary>
    /// Rebuilds the list from scratch: it removes the placeholders and every row, resets the
    /// ProModels, and then branches on the user's role.
    /// </summary>
    public void loadProModels()
    {
        GameObject noShares = GameObject.Find("NoSharesPrefab(Clone)");
        if (noShares != null)
        {
            Destroy(noShares);

        }
         
        GameObject guestShares = GameObject.Find("GuestSharesPrefab(Clone)");
        if (guestShares != null)
        {
            Destroy(guestShares);
        }
        // DestroyImmediate is needed here: Destroy only removes the object at the end of the
        // frame, so Find would keep returning the same row and the loop would never end.
        while (GameObject.Find("GalleryModel(Clone)"))
        {
            DestroyImmediate(GameObject.Find("GalleryModel(Clone)"));
        }
        // The footer stays disabled until one of the paths below calls showFooter.
        hideFooter();
        showSortButton(true);
        findProModels();
        resetProModels();
        Debug.Log("Trying...");
        Debug.Log("favs      : " + UserSettingsManager.userRole);
        // Roles below 1 are treated as guests: they get the guest placeholder and no API call is
        // made.
        if (UserSettingsManager.userRole < 1)
        {
            showGuestFavorites();
            showFooter();
            favModelsHaveLoaded = true;
            return;
        }
        Debug.Log("RELOADING PRO MODELS");

        Debug.Log("1.) Retriving Pro Models From Cloud...");
        StartCoroutine(SharesAPI.createSharesAPI().GetModels((models, json, code, failed) =>
        {
            // An unauthorised response logs the user out and shows the guest view instead of a
            // list.
            if (code == 401)
            {
                FindObjectOfType<AccountManager>().LogoutButtonPressed();
                showGuestFavorites();
                showFooter();
                return;
            }
            // A successful call with no models shows the no-shares placeholder and skips the
            // cache.
            if (models == null && (!failed))
            {
                Debug.Log("There are no models in your account!");
                proModelDataArray = null;
                resetProModels();
                showNoShares();
                showFooter();
                return;
            }
            else if (models == null && failed)
            {
                Debug.Log("No internet was found... Loading Models From Cache");

                // Offline case: falls back to the last shares JSON written under "share".
                proModelDataArray = JsonConvert.DeserializeObject<ProModelData[]>(ModelCacheManager.getModelJson("share"));
            }
            if (models != null)
            {
                Debug.Log("Models were found. Writing to file for offline use.");

                proModelDataArray = models;
                string sharesJson = JsonConvert.SerializeObject(proModelDataArray);
                ModelCacheManager.writeModelJson(sharesJson, "share");

                Debug.Log(sharesJson);
            }

            // Also catches an empty API result and a missing or empty cache.
            if (proModelDataArray == null || proModelDataArray.Length == 0)
            {
                Debug.Log("There are no models in proModelDataArray!");
                resetProModels();
                showNoShares();
                showFooter();
                return;
            }
            // The favorites fetch is started first. insertProModels builds no rows until
            // favModelsHaveLoaded turns true, so the stars match this fetch.
            this.loadFavModels();
            this.insertProModels(proModelDataArray);
            showFooter();
            Debug.Log("done loading proj");
            

        }));
    }

    IEnumerator WaitForFavModelLoad(Action<bool> done)
    {

        while (!favModelsHaveLoaded)
        {
            yield return null;
        }
        done(true);
    }

    /// <summary>
    /// Re-enables three tabs and gives their labels each button's normal colour; the Shares button
    /// stays as hideFooter left it.
    /// </summary>
    void showFooter()
    {
        GalleryButton.GetComponent<Button>().interactable = true;
        GalleryButton.GetComponentInChildren<Text>().color = GalleryButton.GetComponent<Button>().colors.normalColor;
        FavoritesButton.GetComponent<Button>().interactable = true;
        FavoritesButton.GetComponentInChildren<Text>().color = FavoritesButton.GetComponent<Button>().colors.normalColor;
        ProjectsButton.GetComponent<Button>().interactable = true;
        ProjectsButton.GetComponentInChildren<Text>().color = ProjectsButton.GetComponent<Button>().colors.normalColor;
    }

    /// <summary>
    /// Disables all four tabs and greys their labels with each button's disabled colour, so the tab
    /// cannot change during a load.
    /// </summary>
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
    /// Only touches the sort controls when an object named SortingHeader exists in the scene.
    /// </summary>
    void showSortButton(bool show)
    {
        if (GameObject.Find("SortingHeader"))
        {
            GameObject.Find("SortMsgText").GetComponent<Text>().enabled = show;
            GameObject.Find("SortButtonText").GetComponent<Button>().interactable = show;
            GameObject.Find("SortCarotImage").GetComponent<Image>().enabled = show;
        }
    }

    /// <summary>
    /// The holder takes the placeholder's size so the scroll area fits it, and sorting is hidden
    /// because there is nothing to sort.
    /// </summary>
    void showNoShares()
    {
        GameObject holder = GameObject.Instantiate(Resources.Load("UX/NoSharesPrefab") as GameObject, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        holder.transform.SetParent(GalleryModelHolder.transform);
        holder.transform.localPosition = new Vector3(0, 0, 0);
        holder.transform.localScale = new Vector3(1, 1, 1);
        GalleryModelHolder.GetComponent<RectTransform>().sizeDelta = holder.GetComponent<RectTransform>().sizeDelta;
        showSortButton(false);
    }

    /// <summary>
    /// Same layout as showNoShares, using the guest prefab that loadProModels shows for roles below
    /// 1.
    /// </summary>
    void showGuestFavorites()
    {

        GameObject holder = GameObject.Instantiate(Resources.Load("UX/GuestSharesPrefab") as GameObject, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        holder.transform.SetParent(GalleryModelHolder.transform);
        holder.transform.localPosition = new Vector3(0, 0, 0);
        holder.transform.localScale = new Vector3(1, 1, 1);
        GalleryModelHolder.GetComponent<RectTransform>().sizeDelta = holder.GetComponent<RectTransform>().sizeDelta;
        showSortButton(false);
    }

    void showSharesComingSoon()
    {
        GameObject holder = GameObject.Instantiate(Resources.Load("UX/SharesSoonPrefab") as GameObject, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        holder.transform.SetParent(GalleryModelHolder.transform);
        holder.transform.localPosition = new Vector3(0, 0, 0);
        holder.transform.localScale = new Vector3(1, 1, 1);
        GalleryModelHolder.GetComponent<RectTransform>().sizeDelta = holder.GetComponent<RectTransform>().sizeDelta;
        showSortButton(false);
    }

    /// <summary>
    /// Shows the loading canvas.
    /// </summary>
    /// <param name="loadingText">The text to display.</param>
    public void showLoadingCanvas(string loadingText)
    {
        LLoadingCanvas.SetActive(true);
        LLoadingCanvas.GetComponentInChildren<Text>().text = loadingText;
    }

    /// <summary>
    /// Spreads the UI changes over several frames, with a yield after each step so the step can be
    /// drawn before the synchronous LoadScene call.
    /// </summary>
    IEnumerator loadNextScene()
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

    public override void downloadModel(ProModel model)
    {
        StartCoroutine(loadNextScene());

    }

    /// <summary>
    /// Yields each frame until ConfirmSelectionMenu's Cancel or Confirm button sets its static
    /// madeSelection flag.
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

        // sortType 0 sorts by id descending, 1 by id ascending, 2 by upload_name ascending and 3
        // by upload_name descending; any other value falls back to id descending.
        if (SortTypeManager.sortType == 0)
        {
            newModelData = newModelData.OrderByDescending(go => go.id).ToArray();//sort by update
        }
        else if (SortTypeManager.sortType == 1)
        {
            newModelData = newModelData.OrderBy(go => go.id).ToArray();//sort by update
        }
        else if (SortTypeManager.sortType == 2)
        {
            newModelData = newModelData.OrderBy(go => go.upload_name).ToArray();//sort by name
        }
        else if (SortTypeManager.sortType == 3)
        {
            newModelData = newModelData.OrderByDescending(go => go.upload_name).ToArray();//sort by name
        }
        else
        {
            newModelData = newModelData.OrderByDescending(go => go.id).ToArray();//sort by update
        }

        // Only the array returned here gets rows. pageNum and maxPageNum are passed by ref, so
        // pageRows may change them.
        newModelData = pageRows(newModelData, ref pageNum, pageText, modelsPerPage, ref maxPageNum, maxPageText, nextPageButton);

        // Rows are built only after the favorites have loaded, so the star check below reads the
        // current favModelDataArray.
        StartCoroutine(WaitForFavModelLoad((bool obj) =>
        {
            for (int i = 0; i < newModelData.Length; i++)
            {

                GameObject holder = GameObject.Instantiate(Resources.Load("GalleryModel") as GameObject, new Vector3(0, i * -promodelHeight, 0), Quaternion.Euler(0, 0, 0));
                holder.transform.SetParent(GalleryModelHolder.transform);
                // The position is set again in local space after parenting, because the
                // Instantiate position is in world space.
                holder.transform.localPosition = new Vector3(0, i * -promodelHeight, 0);
                holder.transform.localScale = new Vector3(1, 1, 1);

                holder.GetComponent<ProModel>().setProModelData(newModelData[i], this);




                // Linear search by id through the favorites. A match shows the filled star and
                // hides the empty one; otherwise the reverse.
                bool isStarred = false;
                Debug.Log(favModelDataArray);

                if (favModelDataArray != null)
                {

                    foreach (ProModelData favModel in favModelDataArray)
                    {

                        if (newModelData[i].id == favModel.id)
                        {
                            isStarred = true;
                            break;
                        }
                    }
                }

                if (isStarred)
                {
                    holder.GetComponent<ProModel>().FavoritesFilledButton.SetActive(true);
                    holder.GetComponent<ProModel>().FavoritesButton.SetActive(false);
                }

                else
                {
                    holder.GetComponent<ProModel>().FavoritesFilledButton.SetActive(false);
                    holder.GetComponent<ProModel>().FavoritesButton.SetActive(true);
                }
            }


            // Width is fixed at 800 and height grows with this page's rows; for example, 4 rows
            // give 4 * 550 = 2200.
            GalleryModelHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(800f, newModelData.Length * promodelHeight);

        }));
    }

    /// <summary>
    /// Requires findProModels to have filled proModelGameObjectsArray.
    /// </summary>
    public void resetProModels()
    {
        for (int i = 0; i < proModelGameObjectsArray.Length; i++)
        {
            proModelGameObjectsArray[i].resetToDefault();
        }
    }

    public void nextPage()
    {
        // Advances only while models remain past this page. With 10 models at 4 per page, page 2
        // may advance since 10 - 8 > 0, but page 3 may not since 10 - 12 < 0. Either way it ends
        // by refetching through loadProModels.
        if (proModelDataArray != null && proModelDataArray.Length - (pageNum * modelsPerPage) > 0)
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
        loadProModels();
    }

    public void prevPage()
    {
        // Steps back only from page 2 or higher, then refetches through loadProModels like
        // nextPage.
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

    public void sortTypeToggle()
    {
        // Refetches so that insertProModels applies the newly chosen SortTypeManager.sortType.
        loadProModels();
    }
}
