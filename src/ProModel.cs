/*
 * Drives one model tile in the gallery. setProModelData receives a ProModelData and the
 * ModelManager used for downloads and deletion, then fills the label, cached marker and thumbnail.
 * Thumbnails and branding logos are fetched by URL built from the model id and written under
 * persistentDataPath, and are read back from there when offline. Clicking a tile outside VR opens
 * a description canvas and waits on the shared ConfirmSelectionMenu flags; on confirmation it
 * checks cache, connectivity and the mobile-data preference before asking the manager to download.
 * Static fields carry the clicked model, its memory figures, scroll position and origin scene
 * beyond this tile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using System.IO;

public class ProModel : MonoBehaviour {
    public GoogleAnalyticsV4 googleAnalytics;

    /// <summary>
    /// Scene to return to after a model is opened; initModelLandingPage overwrites it with the
    /// active scene's name.
    /// </summary>
    public static string homeScene = "Scenes/Gallery";

    public GameObject AddToProjectsText;

	private ProModelData modelData;
	private int requiredMemory = 600;

    /// <summary>
    /// These statics hold the last clicked tile's data until another click overwrites them.
    /// initModelLandingPage writes them, and shareModel writes CAD_ID and clickedModelData.
    /// </summary>
    public static ProModelData clickedModelData;
    public static int clickedMem_iOS;
    public static int clickedMem_android;

    public static Vector3 galleryScrollPosition;
    public static Image clickedModelImage;
    public static int CAD_ID;

    public static bool favFilledOn;
    public static bool fromModel;

    public static bool proModelsHaveLoaded;

    public Button loadModelButton;
    public GameObject FavoritesButton;
    public GameObject FavoritesFilledButton;
    public GameObject HelpTextPrompts;
    public Text nameLabel;
    public Button deleteButton;
    public Image VRGalleryImage;
    // If BrandingLogo exists in storage use it, otherwise use the App Icon
    public static Texture BrandingLogoImage; 
    public Image isCachedBackgroundColor;
    public Image downloadIcon;
    private bool isCached;
    private Texture2D textureBlank;
    private Sprite spriteBlank;

    private ModelManager manager;

    /// <summary>
    /// Set false when a favorites or projects request starts, and true when its callback runs or
    /// when no request is needed; WaitForProjectUpdate polls it.
    /// </summary>
    private bool waitingOnAdd = false;

    /// <summary>
    /// Hides the help prompt 2 seconds after showHelpText. A new message resets helpTimer, so each
    /// message gets its own full 2 seconds.
    /// </summary>
    void Update() {
        if (helpTextIsShowing) {
            helpTimer += Time.deltaTime;
        }

        if (helpTimer > 2.0f) {
            helpTextIsShowing = false;
            helpTimer = 0;
            HelpTextPrompts.SetActive(false);
        }
    }

    void Start() {
        // Creates a backup sprite that's uniform to the existing ones used for models
        Texture2D domeTexture = (Texture2D)Resources.Load("Dome", typeof(Texture2D));
        // The dome texture becomes the fallback sprite, used whenever no thumbnail is available
        // and by resetToDefault.
        spriteBlank = Sprite.Create(domeTexture, new Rect(0, 0, domeTexture.width, domeTexture.height), new Vector2(0.5f, 0.5f));
        VRGalleryImage.sprite = spriteBlank;

        GameObject GoogleAnalyticsObject = GameObject.Find("GAv4");
        googleAnalytics = GoogleAnalyticsObject.GetComponent<GoogleAnalyticsV4>();

        // Offline, the thumbnail and logo come only from files cached by earlier downloads. This
        // branch reads modelData, so setProModelData must run before Start; online, updateGUI's
        // coroutine does the loading instead.
        if (!UserSettingsManager.InternetOn)
        {
            string imageFolder = Application.persistentDataPath + "/norvoZa/Thumbnails/" + modelData.id;
            if (File.Exists(imageFolder + "/app.jpg"))
            {
                Debug.Log("loading thumbnail from storage");
                byte[] bytes;
                Texture2D texture = null;
                bytes = File.ReadAllBytes(imageFolder + "/app.jpg");
                // The 2x2 size is only a starting size; LoadImage resizes the texture to the
                // decoded JPG.
                texture = new Texture2D(2, 2);
                texture.LoadImage(bytes);
                VRGalleryImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
            else
            {
                VRGalleryImage.sprite = spriteBlank;
            }

            loadCachedLogo(Application.persistentDataPath + "/norvoZa/Logos/" + modelData.id);
        }

        
        
    }

    /// <summary>
    /// Replaces the tile's data and redraws it. The manager is kept for later download and delete
    /// requests.
    /// </summary>
    public void setProModelData(ProModelData modelData, ModelManager _manager) {
        this.modelData = modelData;
        manager = _manager;

        updateGUI();
    }

    /// <summary>
    /// Online only, it fetches the thumbnail by model id, shows it and writes it as app.jpg under
    /// Thumbnails/&lt;id&gt;, replacing any earlier copy. Any status other than 200 shows the dome
    /// sprite. Offline the coroutine ends at once, since Start already loaded the cached file.
    /// </summary>
    IEnumerator VRGalleryIconDownload()
    {
        string imageFolder = Application.persistentDataPath + "/norvoZa/Thumbnails/" + modelData.id;

        if (UserSettingsManager.InternetOn)
        {
            UnityWebRequest www = UnityWebRequest.GetTexture("https://storage.vendor.example/thumbnails/" + modelData.id.ToString() + "/app.jpg");
            yield return www.Send();
            if (www.responseCode == 200) {
                Texture2D texture = DownloadHandlerTexture.GetContent(www);
                VRGalleryImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                if (texture != null)
                {

                    // saving image to persistent file
                    if (!Directory.Exists(imageFolder))
                    {
                        Directory.CreateDirectory(imageFolder);
                        Debug.Log("write folder");
                    } else
                    {
                        Debug.Log(imageFolder);
                    }

                    File.WriteAllBytes(imageFolder + "/app.jpg", texture.EncodeToJPG());

                    Debug.Log("Gallery Cached");
                }
            }
            else
            {

                VRGalleryImage.sprite = spriteBlank;
            }

        }
    }

    // Will load the image used make the project branding logo from URL or from already cached data
    IEnumerator BrandingLogoDownload()
    {
        string imageFolder = Application.persistentDataPath + "/norvoZa/Logos/" + modelData.id;
        // BrandingLogoImage is static and shared by every tile, so it is set to the default icon
        // before the request and a previous model's logo is not left in place. A 200 response is
        // used and cached, a network error falls back to the cached file, and any other status,
        // for example 404, keeps the default.
        BrandingLogoImage = Resources.Load("Icons/smallvcadIcon", typeof(Texture)) as Texture;

        UnityWebRequest www = UnityWebRequest.GetTexture("https://storage.vendor.example/branding_logo/" + modelData.id.ToString() + "/app.jpg");
        yield return www.Send();
        if (www.responseCode == 200)
        {
            Texture texture = DownloadHandlerTexture.GetContent(www);
            BrandingLogoImage = texture;

            Debug.Log("Loading Branding");
            if (texture != null)
            {

                // texture is typed as Texture, so the content is fetched again as a Texture2D in
                // order to call EncodeToJPG.
                Texture2D t = DownloadHandlerTexture.GetContent(www);

                // saving image to persistent file
                if (!Directory.Exists(imageFolder))
                {
                    Directory.CreateDirectory(imageFolder);
                    Debug.Log("write folder");
                }
                else
                {
                    Debug.Log(imageFolder);
                }

                File.WriteAllBytes(imageFolder + "/app.jpg", t.EncodeToJPG());

                Debug.Log("Logo Cached");
            }
        } else if (www.isError)
        {
            loadCachedLogo(imageFolder);
        } else
        {
            BrandingLogoImage = Resources.Load("Icons/smallvcadIcon", typeof(Texture)) as Texture;
            Debug.Log("No Branding");
        }
    }

    // Shows the logo cached on disk, or the default icon when none is cached (offline, or no answer)
    void loadCachedLogo(string imageFolder)
    {
        if (File.Exists(imageFolder + "/app.jpg"))
        {
            Debug.Log("loading logo from storage");
            byte[] bytes;
            Texture2D texture = null;
            bytes = File.ReadAllBytes(imageFolder + "/app.jpg");
            texture = new Texture2D(2, 2);
            texture.LoadImage(bytes);
            BrandingLogoImage = texture;
        }
        else
        {
            BrandingLogoImage = Resources.Load("Icons/smallvcadIcon", typeof(Texture)) as Texture;
            Debug.Log("No Branding");
        }
    }

    private void updateGUI() {
		nameLabel.text = modelData.upload_name;
        setBackgroundColor();

        deleteButton.gameObject.SetActive(true);
        // The download icon mirrors ModelCacheManager's view of build_folder; modelClicked later
        // skips the connectivity checks while it is enabled.
        if (ModelCacheManager.isModelCached(modelData.build_folder))
        {
            Debug.Log(modelData.upload_name + " is cached!");
            downloadIcon.enabled = true;
        } else
        {
            downloadIcon.enabled = false;
        }

        StartCoroutine(VRGalleryIconDownload());
        loadModelButton.enabled = true;
	}

    private void setBackgroundColor() {
            // Each tile gets the same dark blue here. modelClicked turns it red to flag a blocked
            // download, and resetToDefault sets black.
            isCachedBackgroundColor.color = new Color(0.0f, (60 / 255.0f), (120 / 255.0f), 1.00f);
    }

    public ProModelData getProModelData() {
        return modelData;
    }

    public void descriptionClicked(ProModel model)
    {
        // The description comes from the model argument, while the analytics event uses this
        // tile's own data. The DescriptionCanvas clone and DescriptionMenuText must already exist.
        GameObject DescriptionCanvas = GameObject.Find("DescriptionCanvas(Clone)");
        GameObject DescriptionText = GameObject.Find("DescriptionMenuText");

        googleAnalytics.LogEvent("Description: " + modelData.upload_name, SceneManager.GetActiveScene().name, "Select Description", modelData.id);

        Debug.Log(model.getProModelData().description);
        DescriptionText.GetComponent<Text>().text = model.getProModelData().description;
        DescriptionCanvas.GetComponent<Canvas>().enabled = true;
    }

    public void AddProjectClicked(ProModel model) {
        // The label text doubles as state. Unless it reads IN FAVORITES, the model is added
        // through the projects API and the label changes once the callback runs. Otherwise the
        // manager deletes this tile at once and the label is reset. Without a non-empty API token,
        // only the login prompt appears.
        if (SyraRia.getApiToken() != null && SyraRia.getApiToken().Length > 0) {
            waitingOnAdd = false;
            SyraRia libraryAPI = new SyraRia();
            if ((AddToProjectsText.GetComponent<Text>().text != "IN FAVORITES")) {
                StartCoroutine(libraryAPI.addModelToProjects(model.getProModelData().id, (add) => {
                    Debug.Log("added to projects");
                    waitingOnAdd = true;
                    AddToProjectsText.GetComponent<Text>().text = "IN FAVORITES";
                }));
            } else {
                waitingOnAdd = true;
                manager.deleteProModel(this);
                AddToProjectsText.GetComponent<Text>().text = "+ ADD TO FAVORITES";
            }
        } else {
            showHelpText("Please, Log In to add a Favorite");
        }
    }

    public void deleteModelClicked() {
        deleteButton.gameObject.SetActive(false);
        Debug.Log("Model was deleted!");
        manager.deleteProModel(this);
    }

    private void initModelLandingPage()
    {
        // Copies this tile into the static fields and records the GalleryModelHolder position, or
        // zero when that object is absent. It then fills the description canvas, which must
        // already exist; favFilledOn mirrors whether the filled favorites button is active.
        clickedModelData = modelData;
        clickedMem_iOS = modelData.mem_ios;
        clickedMem_android = modelData.mem_android;
        CAD_ID = modelData.id;
        if(GameObject.Find("GalleryModelHolder")) {
            galleryScrollPosition = GameObject.Find("GalleryModelHolder").transform.localPosition;
        }
        else {
            galleryScrollPosition = new Vector3(0, 0, 0);
        }
        Debug.Log("ProModel Holder   :   " + galleryScrollPosition);
        clickedModelImage = VRGalleryImage;
        homeScene = SceneManager.GetActiveScene().name;
        Debug.Log("\nhomeScene = " + homeScene + "\n");
        

        GameObject DescriptionText = GameObject.Find("DescriptionMenuText");
        GameObject DescriptionTitle = GameObject.Find("DescriptionTitle");
        GameObject DescriptionThumbnail = GameObject.Find("DescriptionThumbnail");

        DescriptionThumbnail.GetComponent<Image>().sprite = VRGalleryImage.sprite;
        DescriptionTitle.GetComponent<Text>().text = modelData.upload_name;
        DescriptionText.GetComponent<Text>().text = modelData.description;

        // The downloaded label is blanked first, so text from a previously opened model does not
        // remain when this one is not cached.
        GameObject.Find("DescriptionDownloadedText").GetComponent<Text>().text = " ";
        Debug.Log("cleared DL icon");
        if (downloadIcon.enabled){
            GameObject.Find("DescriptionDownloadedText").GetComponent<Text>().text = "Downloaded";
            Debug.Log("have a downloaded icon.");
        }

        DescriptionManager.favSelectionsOn = false;
        if (FavoritesFilledButton.activeSelf) {
            favFilledOn = true;
        } else {
            favFilledOn = false;
        }
    }

    public void modelClicked()
    {
        Debug.Log("Checking on custom images");
        // The branding logo request starts in both modes. Outside VR, the rest waits on
        // ConfirmSelectionMenu: rejection only applies the favorite choice and closes the canvas,
        // while acceptance must pass the cache, connectivity and null checks before the manager
        // downloads. In VR the download is requested immediately, with none of those checks.
        StartCoroutine(BrandingLogoDownload());
        if (!ActiveScreenManager.enableVR)
        {
            // Pop up the Description Modal and attach it to the current canvas
            Instantiate(Resources.Load("Menus/DescriptionCanvas", typeof(GameObject)));
            GameObject descCanvas = GameObject.Find("DescriptionCanvas(Clone)");
            descCanvas.GetComponent<Canvas>().enabled = true;
            // Attach the Description Canvas to the Home Canvas instead of screen overlay
            descCanvas.transform.SetParent(GameObject.Find("Home").transform);
            descCanvas.transform.localScale = new Vector3(1, 1, 1);

            GameObject scrollList = GameObject.Find("ScrollList");
            // Top bar height + distance to save flexibility
            descCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(scrollList.GetComponent<RectTransform>().rect.width, scrollList.GetComponent<RectTransform>().rect.height + 110);

            initModelLandingPage();
            // Cleared before waiting, so an answer left over from another prompt cannot end the
            // wait in the first frame.
            ConfirmSelectionMenu.madeSelection = false;
            StartCoroutine(WaitForMenuConfirm((obj2) => {
                if (!ConfirmSelectionMenu.ConfirmOn)
                {
                    // GameObject.Find returns only active objects, so the favorite choice is read
                    // from whether the description's filled favorite button is currently shown.
                    if (GameObject.Find("DescFavoriteFilledButton"))
                    {
                        makeFav(this);
                    } else
                    {
                        removeFav(this);
                        Debug.Log("Removed Fav!");
                    }
                    descCanvas.GetComponent<Canvas>().enabled = false;
                    if (GameObject.Find("AccountButton"))
                    {
                        GameObject.Find("AccountButton").GetComponent<Button>().interactable = true;
                    }
                    Destroy(descCanvas);
                    return;
                } else if (downloadIcon.enabled)
                {
                    // User can load already cached / downloaded init.norvoza
                } else
                {
                    // Reached only when the model is not cached. findWifiType -1 blocks the
                    // download. Values below 2, such as 1 for carrier data, block it unless
                    // requestedWiFiType is nonzero, and 2 for LAN always passes.
                    UserSettingsManager.getWiFiStatus();

                    if (UserSettingsManager.findWifiType < 0)
                    {
                        // User can't load anything if no Internet connection, not cached (WiFi not off!)
                        isCachedBackgroundColor.color = new Color(156 / 255.0f, 33 / 255.0f, 33 / 255.0f, 1.00f);
                        nameLabel.text = "To download this model, please connect to the internet";
                        descCanvas.GetComponent<Canvas>().enabled = false;
                        if (GameObject.Find("AccountButton"))
                        {
                            GameObject.Find("AccountButton").GetComponent<Button>().interactable = true;
                        }
                        Destroy(descCanvas);
                        return;
                    }
                    else if (UserSettingsManager.findWifiType < 2)
                    {
                        // If user is on mobile data, but hasn't requested a mobile download
                        if (UserSettingsManager.requestedWiFiType == 0)
                        {
                            isCachedBackgroundColor.color = new Color(156 / 255.0f, 33 / 255.0f, 33 / 255.0f, 1.00f);
                            nameLabel.text = "Please, connect to WiFi or go to Options to allow Mobile Data downloads";
                            Destroy(descCanvas);
                            if (GameObject.Find("AccountButton"))
                            {
                                GameObject.Find("AccountButton").GetComponent<Button>().interactable = true;
                            }
                            return;
                        }
                    }
                }

                // resetToDefault sets modelData to null, so a cleared tile closes the canvas here
                // instead of downloading.
                if (getProModelData() == null) {
                    descCanvas.GetComponent<Canvas>().enabled = false;
                    Destroy(descCanvas);
                    if (GameObject.Find("AccountButton"))
                    {
                        GameObject.Find("AccountButton").GetComponent<Button>().interactable = true;
                    }
                    return;
                }

                if (GameObject.Find("DescFavoriteFilledButton"))
                {
                    makeFav(this);
                } else
                {
                    removeFav(this);
                    Debug.Log("not a Fav!!!");
                }

                ActiveScreenManager.sendSceneName = modelData.upload_name;

                googleAnalytics.LogEvent("ProModel: " + modelData.upload_name, SceneManager.GetActiveScene().name, "Select Model", modelData.id);
                if (GameObject.Find("AccountButton"))
                {
                    // The account button is deactivated for the download, whereas the early exits
                    // above only make it interactable again.
                    GameObject.Find("AccountButton").SetActive(false);
                }
                manager.downloadModel(this);
            }));
        } else
        {
            manager.downloadModel(this);
        }
    }

    /// <summary>
    /// Polls waitingOnAdd each frame and calls done once a favorites or projects callback, or a
    /// branch that needs no request, has set it.
    /// </summary>
    IEnumerator WaitForProjectUpdate(System.Action<bool> done) {
        while (!waitingOnAdd) {
            yield return null;
        }
        done.Invoke(true);
    }

    /// <summary>
    /// Returns the tile to an empty, non-clickable state. The null modelData is what modelClicked
    /// checks before downloading.
    /// </summary>
    public void resetToDefault() {
        modelData = null;
        downloadIcon.enabled = false;
        deleteButton.gameObject.SetActive(false);
        nameLabel.text = "  ";
        VRGalleryImage.sprite = spriteBlank;
        loadModelButton.enabled = false;
        isCachedBackgroundColor.color = new Color(0, 0, 0, 1.00f);
    }

    private bool helpTextIsShowing = false;
    private float helpTimer = 0;

    /// <summary>
    /// Restarts the 2-second countdown that Update uses to hide the prompt. The text goes to the
    /// first Text component found under HelpTextPrompts.
    /// </summary>
    public void showHelpText(string msg) {
        helpTimer = 0;
        helpTextIsShowing = true;
        HelpTextPrompts.SetActive(true);
        HelpTextPrompts.GetComponentInChildren<Text>().text = msg;
    }

    public void makeFav(ProModel model) {
        // Needs a non-empty API token. The buttons swap only when the favorites callback runs, and
        // the confirmation prompt appears only while ConfirmOn is set, so a rejected description
        // updates without a message.
        if (SyraRia.getApiToken() != null && SyraRia.getApiToken().Length > 0) {
            waitingOnAdd = false;
            StartCoroutine(FavoritesAPI.createFavoritesAPI().FavoriteModel(model.getProModelData().id, (add) => {
                Debug.Log("added to FAVs");
                waitingOnAdd = true;
                FavoritesButton.SetActive(false);
                FavoritesFilledButton.SetActive(true);
                if (ConfirmSelectionMenu.ConfirmOn) {
                    showHelpText("Model added to Favorites.");
                }
            }));
        } else {
            showHelpText("Please, Log In to add a Favorite");
        }
    }

    public void removeFav(ProModel model) {
        // Counterpart of makeFav: it deletes the favorite and shows the empty button once the
        // callback runs, with the same token and ConfirmOn rules.
        if (SyraRia.getApiToken() != null && SyraRia.getApiToken().Length > 0) {
            waitingOnAdd = false;
            StartCoroutine(FavoritesAPI.createFavoritesAPI().DeleteModel(model.getProModelData().id, (del) => {
                Debug.Log("removed from FAVs");
                waitingOnAdd = true;
                FavoritesButton.SetActive(true);
                FavoritesFilledButton.SetActive(false);
                if (ConfirmSelectionMenu.ConfirmOn) {
                    showHelpText("Model removed from Favorites.");
                }
            }));
        } else {
            showHelpText("Please, Log In to add a Favorite");
        }
    }

    public void shareModel()
    {
        // Sets CAD_ID and clickedModelData as initModelLandingPage does, writes the name and
        // description into the two dummy share objects, then opens the share canvas under Home at
        // unit scale and zero position.
        GameObject DescriptionText = GameObject.Find("dummyShareTitle");
        GameObject DescriptionTitle = GameObject.Find("dummyShareDesc");
        CAD_ID = modelData.id;
        clickedModelData = modelData;
        DescriptionTitle.GetComponent<Text>().text = modelData.upload_name;
        DescriptionText.GetComponent<Text>().text = modelData.description;

        Instantiate(Resources.Load("Menus/ShareCanvas", typeof(GameObject)));        
        GameObject shareCanvas = GameObject.Find("ShareCanvas(Clone)");
        shareCanvas.transform.SetParent(GameObject.Find("Home").transform);
        shareCanvas.transform.localScale = new Vector3(1, 1, 1);
        shareCanvas.transform.localPosition = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Waits on the shared madeSelection flag, so whichever handler answers through
    /// ConfirmSelectionMenu releases it; the callback reads ConfirmOn itself.
    /// </summary>
    IEnumerator WaitForMenuConfirm(System.Action<bool> done)
    {
        while (!ConfirmSelectionMenu.madeSelection)
        {
            yield return null; 
        }
        done.Invoke(true);
    }
}
