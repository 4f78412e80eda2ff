/*
 * Shows the account's cloud models as a paged list of instantiated rows, opens a chosen model by
 * downloading its bundle and loading the scene it names, and deletes a model after the user
 * confirms. loadProModels clears earlier rows and asks SyraRia for the model list. If that request
 * fails it reads cached JSON instead, and a fresh answer is written to the cache. The list then
 * goes to insertProModels, which sorts it, cuts it to one page with pageRows and builds a row for
 * each entry. Sort order and page position are static, so they keep their values across instances.
 * Every confirmation dialog shares static flags on ConfirmSelectionMenu, which are cleared before
 * the dialog opens and polled by WaitForMenuConfirm.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ProModelManager2D : ModelManager
{
    /// <summary>
    /// ProModel components found in the scene, ordered by object name; resetProModels walks this
    /// array, so findProModels must fill it first.
    /// </summary>
    ProModel[] proModelGameObjectsArray;
    /// <summary>
    /// The full model list from the server or the cache, not just the current page; paging and the
    /// favorites check read it, and it is null when the account has no models.
    /// </summary>
    ProModelData[] proModelDataArray;
    [SerializeField] private GameObject deleteConfirmCanvas;
    [SerializeField] private GameObject chooseLoadingCanvas;
    [SerializeField] private GameObject largeModelSizeCanvas;
    [SerializeField] private GameObject GalleryModelHolder;
    [SerializeField] private GameObject GalleryButton;
    [SerializeField] private GameObject VRModeButton;
    /// <summary>
    /// Overlay shown while a download link or bundle is being fetched; it is hidden on every early
    /// exit.
    /// </summary>
    public GameObject LLoadingCanvas;
    /// <summary>
    /// Size of the model currently downloading, kept so the progress callback and the size
    /// thresholds can read it.
    /// </summary>
    private float loadingFilesizeMB;
    [SerializeField] private Button sortTypeButton;
    [SerializeField] private Text sortTypeText;
    [SerializeField] private Button nextPageButton;
    [SerializeField] private Button prevPageButton;
    [SerializeField] private Text maxPageText;
    [SerializeField] private Text pageText;
    /// <summary>
    /// modelsPerPage is the number of models per page that the paging arithmetic uses.
    /// </summary>
    private int modelsPerPage = 4;
    /// <summary>
    /// 0 sorts by upload name and 1, the default, sorts by id descending and is labelled DATE.
    /// </summary>
    private static int sortType = 1;
    /// <summary>
    /// Current page, counted from 1; pageRows takes it by ref, along with maxPageNum.
    /// </summary>
    private static int pageNum = 1;
    private static int maxPageNum = 1;
    // Use this for initialization
    void Start()
    {
        // Runs once per instance: it sets the VR flag and portrait orientation before the first
        // load.
        ActiveScreenManager.enableVR = true;
        Screen.orientation = ScreenOrientation.Portrait;
        loadProModels();
    }
    void OnEnable()
    {
        // The label is set from the static sortType because the field may have been changed on an
        // earlier visit to this screen.
        LoadingCanvas.loadingOn = false;

        if (sortType == 0)
        {
            sortTypeText.text = "NAME";
        }
        else
        {
            sortTypeText.text = "DATE";
        }
    }
    void findProModels()
    {
        // Only loaded, active ProModel objects are found; sorting by name gives a fixed order for
        // reset.
        proModelGameObjectsArray = FindObjectsOfType<ProModel>();
        proModelGameObjectsArray = proModelGameObjectsArray.OrderBy(go => go.name).ToArray();
    }
    public static ProModelManager2D getProModelManager()
    {
        // Searches the scene on each call, so callers get whatever instance is currently loaded.
        return FindObjectOfType<ProModelManager2D>();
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
    public void loadProModels()
    {
        // Rows and the guest prefab from an earlier load are removed first, so a reload never
        // stacks a second copy.
        while (GameObject.Find("Projects2DModel(Clone)"))
        {
            // DestroyImmediate removes the object at once, so the next GameObject.Find sees the
            // following clone; with a deferred Destroy the same object would still be found and
            // the loop would not end.
            DestroyImmediate(GameObject.Find("Projects2DModel(Clone)"));
        }
        while (GameObject.Find("FavoritesPrefab(Clone)"))
        {
            DestroyImmediate(GameObject.Find("FavoritesPrefab(Clone)"));
        }
        // The clones are already gone, so only the ProModels left in the scene are collected and
        // reset.
        findProModels();
        resetProModels();
        Debug.Log("Trying...");
        // With no token (null or empty) the gallery shows only the favorites prefab, and no
        // request is made.
        if (SyraRia.getApiToken() == null || SyraRia.getApiToken().Length < 1)
        {
            GameObject favoritesPrefab = Instantiate(Resources.Load("FavoritesPrefab") as GameObject, new Vector3(
                0,
                 0,
                0),
             Quaternion.Euler(0, 0, 0));
            // After parenting, local position and scale are reset so the prefab sits at the
            // holder's origin at unit scale; the holder is then sized 800 by 1300.
            favoritesPrefab.transform.parent = GalleryModelHolder.transform;
            favoritesPrefab.transform.localPosition = new Vector3(0, 0, 0);
            favoritesPrefab.transform.localScale = new Vector3(1, 1, 1);
            GalleryModelHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(800f, 1300f);

            return;
        }
        Debug.Log("RELOADING PRO MODELS");
        Debug.Log("1.) Retriving Pro Models From Cloud...");
        // The gallery and VR buttons stay disabled until the answer is in; a 401 leaves them so.
        GalleryButton.GetComponent<Button>().interactable = false;
        VRModeButton.GetComponent<Button>().interactable = false;
        SyraRia i_cad = new SyraRia();
        // The callback runs when the coroutine finishes and receives the parsed models, the raw
        // JSON, the HTTP code and a failure flag.
        StartCoroutine(i_cad.getModels((ProModelData[] models, string json, long code, bool failed) =>
        {

            // A 401 logs the account out and returns to the home scene without touching the list.
            if (code == 401)
            {
                FindObjectOfType<AccountManager>().LogoutButtonPressed();
                SceneLoader.getSceneLoader().showHome();
                return;
            }
            GalleryButton.GetComponent<Button>().interactable = true;
            VRModeButton.GetComponent<Button>().interactable = true;
            // Null with no failure means the account is empty, so the rows are cleared and the
            // cache is left as it was.
            if (models == null && !failed)
            {
                Debug.Log("There are no models in your account!");
                proModelDataArray = null;
                resetProModels();
                return;
            }
            if (models == null && failed)
            {
                Debug.Log("No internet was found... Loading Models From Cache");
                // Load From Cache
                proModelDataArray = JsonConvert.DeserializeObject<ProModelData[]>(
                   ModelCacheManager.getModelJson("promodel"));

            }
            // Any answer, an empty array included, replaces the list and the cache; a failed
            // response leaves the previous cache in place.
            if (models != null)
            {
                Debug.Log("Models were found. Writing to file for offline use.");
                proModelDataArray = models;
                string modelsJson = JsonConvert.SerializeObject(proModelDataArray);
                ModelCacheManager.writeModelJson(modelsJson, "promodel");
                Debug.Log(modelsJson);

            }
            // Covers both an empty server answer and an empty or missing cache.
            if (proModelDataArray == null || proModelDataArray.Length == 0)
            {
                // Show nothing...
                resetProModels();
                return;
            }

            insertProModels(proModelDataArray);

            Debug.Log("done loading proj");
        }));
    }

    public void showLoadingCanvas(string loadingText)
    {
        LLoadingCanvas.SetActive(true);
        // Writes the text into the first Text component under the overlay.
        LLoadingCanvas.GetComponentInChildren<Text>().text = loadingText;
    }
    /// <summary>
    /// Asks for a download link for the model's id and build folder, checks its size, downloads the
    /// bundle and then loads the scene named by build_folder.
    /// </summary>
    public override void downloadModel(ProModel model)
    {

        showLoadingCanvas("Loading...");
        SyraRia i_cad = new SyraRia();
        LoadingCanvas loadingCanvas = LoadingCanvas.getLoadingCanvas();
        loadingCanvas.setDownloadName(model.getProModelData().upload_name);
        StartCoroutine(i_cad.getDownloadLinkForID(model.getProModelData().id, model.getProModelData().build_folder, (DownloadLink downloadLink) =>
            {

                // With no link there is nothing to download, so the overlay closes and nothing
                // else happens.
                if (string.IsNullOrEmpty(downloadLink.link))
                {
                    LLoadingCanvas.SetActive(false);

                    return;
                }

                // downloadLink.size is converted using decimal megabytes. For example, 450,000,000 bytes
                // gives 450 MB, which takes the large-model prompt below.
                loadingFilesizeMB = downloadLink.size / 1000000f; //Convert B to MB

                Debug.Log("filesize   " + loadingFilesizeMB);
                // The shared dialog flags are cleared before any prompt, so a selection left over
                // from an earlier dialog cannot end WaitForMenuConfirm at once.
                ConfirmSelectionMenu.madeSelection = false;
                ConfirmSelectionMenu.ConfirmOn = false;
                ConfirmSelectionMenu.dontShowAgain = false;

                // Above 400 MB the model is refused: this branch returns without starting
                // downloadFile, and OK closes the warning over the list.
                if (loadingFilesizeMB > 400)
                {
                    LLoadingCanvas.SetActive(false);
                    largeModelSizeCanvas.SetActive(true);
                    StartCoroutine(WaitForMenuConfirm(obj2 =>
                    {
                        if (ConfirmSelectionMenu.ConfirmOn)
                        {
                            largeModelSizeCanvas.SetActive(false);
                        }
                        else
                        {
                            return;
                        }

                    }));

                    return;
                }

                // The first callback gets an error flag and the loaded bundle, and the second
                // callback gets progress updates.
                StartCoroutine(i_cad.downloadFile(downloadLink, (bool error, AssetBundle bundle) =>
            {

                if (error)
                {

                    LLoadingCanvas.SetActive(false);
                    return;
                }

                // Load the model...
                loadingCanvas.setDownloadName("Please Wait");
                loadingCanvas.loadingMessageText.gameObject.SetActive(true);
                LoadingCanvas.loadingOn = true;
                Debug.Log(model.getProModelData().build_folder);

                //get the skysphere value that was uploaded to the server,which would have been chosen in asset upload
                CloudTrackandMove.SkySphere = model.getProModelData().sky_sphere;
                // Model data and file id are stored in static fields so the scene loaded next can
                // read them.
                CloudTrackandMove.modelData = model.getProModelData();
                NetworkManager.currentFileID = model.getProModelData().id;


                // Show don't show again
                if (PlayerPrefs.GetString("dontshowloading") == "true")
                {
                    ConfirmSelectionMenu.dontShowAgain = true;
                }

                Debug.Log("PREF   :  " + PlayerPrefs.GetString("dontshowloading"));
                // Sizes strictly between 20 and 400 MB get the loading prompt; for example 150 MB
                // prompts, while 10 MB goes straight to the asynchronous load below.
                if (loadingFilesizeMB < 400 && loadingFilesizeMB > 20)
                {
                    LLoadingCanvas.SetActive(false);
                    chooseLoadingCanvas.SetActive(true);


                    if (ConfirmSelectionMenu.dontShowAgain)
                    {
                        // LoadScene is called synchronously here, so the canvas changes after it
                        // only matter for as long as this scene remains.
                        SceneManager.LoadScene(model.getProModelData().build_folder);
                        chooseLoadingCanvas.SetActive(false);
                        LLoadingCanvas.SetActive(true);
                    }
                    else
                    {
                        // A confirmation loads the scene, first saving the preference if "don't
                        // show again" was ticked. A cancel only closes the prompt, and the overlay
                        // is already hidden.
                        StartCoroutine(WaitForMenuConfirm(obj2 =>
                        {
                            if (ConfirmSelectionMenu.ConfirmOn)
                            {
                                if (ConfirmSelectionMenu.dontShowAgain)
                                {
                                    PlayerPrefs.SetString("dontshowloading", "true");
                                    PlayerPrefs.Save();
                                    Debug.Log("SET PREF   :  " + PlayerPrefs.GetString("dontshowloading"));
                                }
                                SceneManager.LoadScene(model.getProModelData().build_folder);

                            }

                            chooseLoadingCanvas.SetActive(false);

                        }));
                    }

                }
                else
                {

                    // Small models load asynchronously with background loading priority raised to
                    // High.
                    SceneManager.LoadSceneAsync(model.getProModelData().build_folder);
                    Application.backgroundLoadingPriority = ThreadPriority.High;
                    chooseLoadingCanvas.SetActive(false);
                }

            }, (float downloadProg) =>
            {

                // Progress is passed on together with the size in MB so the canvas can show both.
                loadingCanvas.setDownloadProgress(downloadProg, loadingFilesizeMB);
            }));

            }));
    }


    /// <summary>
    /// Polls the static madeSelection flag once per frame and then calls done(true) in every case;
    /// callers read ConfirmOn for the actual answer.
    /// </summary>
    IEnumerator WaitForMenuConfirm(Action<bool> done)
    {

        while (!ConfirmSelectionMenu.madeSelection)
        {
            yield return null;
        }
        done(true);

    }

    /// <summary>
    /// Opens the confirm canvas and waits for it. A confirmation sends the delete request and
    /// resets the row once the request returns, while a cancel restores the row. The canvas closes
    /// either way.
    /// </summary>
    public override void deleteProModel(ProModel model)
    {

        ConfirmSelectionMenu.madeSelection = false;
        ConfirmSelectionMenu.ConfirmOn = false;
        deleteConfirmCanvas.SetActive(true);
        StartCoroutine(WaitForMenuConfirm(_ =>
        {
            if (ConfirmSelectionMenu.ConfirmOn)
            {
                SyraRia i_cad = new SyraRia();
                Debug.Log("1.) Sending delete request for model...");
                StartCoroutine(i_cad.deleteModel(model.getProModelData().id, (bool error) =>
                {

                    Debug.Log("Deleted");
                    model.resetToDefault();

                }));

            }
            else
            {
                // Applying the row's own data again restores its normal display after the dialog.
                model.setProModelData(model.getProModelData(), this);
            }

            deleteConfirmCanvas.SetActive(false);
        })); // screen to prompt confirmation / deny.

    }

    public void insertProModels(ProModelData[] newModelData)
    {
        Debug.Log("INSERTING PRO MODELS");
        // LINQ sorts are stable, so this name order breaks ties when the list is next sorted by
        // id.
        newModelData = newModelData.OrderBy(go => go.upload_name).ToArray();
        if (sortType == 0)
        {
            newModelData = newModelData.OrderBy(go => go.upload_name).ToArray();
        }
        else
        {
            // Higher ids come first in DATE mode.
            newModelData = newModelData.OrderByDescending(go => go.id).ToArray();
        }

        // pageRows may change pageNum and maxPageNum through ref and updates the page controls it
        // is given; only its result is turned into rows.
        newModelData = pageRows(newModelData, ref pageNum, pageText, modelsPerPage, ref maxPageNum, maxPageText, nextPageButton);

        for (int i = 0; i < newModelData.Length; i++)
        {


            // Rows are spaced 500 units downward: row i sits at y = -500 * i, so the third row
            // sits at -1000.
            GameObject obj = Instantiate(Resources.Load("Projects2DModel") as GameObject, new Vector3(
                0,
                i * -500,
                0),
             Quaternion.Euler(0, 0, 0));
            obj.transform.parent = GalleryModelHolder.transform;
            obj.transform.localPosition = new Vector3(0, i * -500, 0);
            obj.transform.localScale = new Vector3(1, 1, 1);

            obj.GetComponent<ProModel>().setProModelData(newModelData[i], this);

            bool inFavorites = false;

            // Looks for the row's id anywhere in the full list to pick the favorites label.
            foreach (ProModelData proData in proModelDataArray)
            {

                if (newModelData[i].id == proData.id)
                {
                    inFavorites = true;
                    break;
                }
            }

            if (inFavorites)
            {
                obj.GetComponent<ProModel>().AddToProjectsText.GetComponent<Text>().text = "IN FAVORITES";
            }
            else
            {
                obj.GetComponent<ProModel>().AddToProjectsText.GetComponent<Text>().text = "+ ADD TO FAVORITES";
            }

        }
        // The holder is 500 units tall per row so the scroll area fits the page exactly; four rows
        // give a height of 2000.
        GalleryModelHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(800f, newModelData.Length * 500f);

    }

    public void resetProModels()
    {

        // Throws if findProModels has not yet filled the array.
        for (int i = 0; i < proModelGameObjectsArray.Length; i++)
        {

            proModelGameObjectsArray[i].resetToDefault();
        }
    }


    public void nextPage()
    {
        // A further page exists only while items remain past pageNum * modelsPerPage. For example, with 10
        // models and modelsPerPage 4, page 2 covers items up to 8, 10 - 8 = 2 > 0, so page 3 is allowed.
        if (proModelDataArray != null && (proModelDataArray.Length - (pageNum * modelsPerPage)) > 0)
        {
            pageNum = pageNum + 1;
            resetProModels();
            insertProModels(proModelDataArray);
            pageText.text = pageNum.ToString();
        }

        // The next button is disabled once the last page, as reported by pageRows, is reached.
        if (pageNum == maxPageNum)
        {
            nextPageButton.interactable = false;
        }

        prevPageButton.interactable = true;
        // Reloading clears the rows and fetches the list again, then rebuilds the page for the
        // updated static pageNum.
        loadProModels();
    }

    public void prevPage()
    {
        // Moving back is possible only from page 2 upward, and only once a list has loaded.
        if (pageNum >= 2 && proModelDataArray != null)
        {
            pageNum = pageNum - 1;
            insertProModels(proModelDataArray);
            pageText.text = pageNum.ToString();
        }
        if (pageNum == 1)
        {
            prevPageButton.interactable = false;
        }
        nextPageButton.interactable = true;
        // As in nextPage, the reload rebuilds the rows for the new page.
        loadProModels();


    }

    public void sortTypeToggle()
    {
        // Switches between 0 and 1; any other value is left as it is, and the label then reads
        // DATE.
        if (sortType == 0)
        {
            sortType = 1;
        }
        else if (sortType == 1)
        {
            sortType = 0;
        }

        if (sortType == 0)
        {
            sortTypeText.text = "NAME";
        }
        else
        {
            sortTypeText.text = "DATE";
        }

        // The rows are rebuilt in the new order; pageNum is not reset, so the same page number
        // shows the re-sorted items.
        loadProModels();

    }

}
