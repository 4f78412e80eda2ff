/*
 * Drives the model setup panel. It returns the player to a stored spawn, saves the current spawn
 * or the movement settings to the server, and opens or closes three help overlays. Spawn values
 * are saved as invariant-culture strings taken from the position and rotation that MainMenuManager
 * holds. Each save starts a coroutine on a new SyraRia, and only on success shows a check mark and
 * disables its button; OnEnable undoes both each time the panel appears.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Assets.Scripts.UI;
using System.Globalization;

public class ModelSetupHelpMenus : MonoBehaviour
{
    /// <summary>
    /// True while a help overlay is open; Update reads it to close the overlays on the next click.
    /// </summary>
    bool bHelpOpen = false;

    [SerializeField]
    private Button setSpawnBtn;
    [SerializeField]
    private Button setSpawnGotoBtn;
    [SerializeField]
    private Button setSettingsBtn;
    [SerializeField]
    private GameObject checkSpawnObj;
    [SerializeField]
    private GameObject checkSpawnGotoObj;
    [SerializeField]
    private GameObject checkSettingsObj;

    [SerializeField]
    private Button setSpawnHelp;
    [SerializeField]
    private GameObject setSpawnHelpMenu;
    [SerializeField]
    private Button setSpawnCloseHelp;

    [SerializeField]
    private Button setSettingsHelp;
    [SerializeField]
    private GameObject setSettingsHelpMenu;
    [SerializeField]
    private Button setSettingsCloseHelp;

    [SerializeField]
    private Button ModelSetupHelp;
    [SerializeField]
    private GameObject ModelSetupHelpMenu;
    [SerializeField]
    private Button ModelSetupCloseHelp;

    // Use this for initialization
    void OnEnable()
    {

        // Runs every time the panel is enabled, so a save done during an earlier opening no longer
        // shows as done.
        setSpawnBtn.interactable = true;
        setSpawnGotoBtn.interactable = true;
        setSettingsBtn.interactable = true;
        checkSpawnObj.gameObject.SetActive(false);
        checkSettingsObj.gameObject.SetActive(false);
        checkSpawnGotoObj.gameObject.SetActive(false);
    }

    public void onResetSpawn()
    {
        Debug.Log("start reposition");
        Vector3 lastPostion;
        // The stored coordinates are strings; float.Parse throws on malformed text. They are read
        // with the invariant culture, as onSetSpawn writes them.
        if (!SceneLoader.fromDemo)
        {
            lastPostion = new Vector3(float.Parse(CloudTrackandMove.modelData.position.x, CultureInfo.InvariantCulture),
        float.Parse(CloudTrackandMove.modelData.position.y, CultureInfo.InvariantCulture),
        float.Parse(CloudTrackandMove.modelData.position.z, CultureInfo.InvariantCulture));
        } else
        {
            Debug.Log("DEMO reposition");
            // In the demo the spawn comes from the starting values on the DemoPlayer object, which
            // GameObject.Find locates by that exact name.
            GameObject demoPlayer = GameObject.Find("DemoPlayer");
            lastPostion = new Vector3(float.Parse(demoPlayer.GetComponent<DemoPlayerInit>().startingSpawnX, CultureInfo.InvariantCulture),
        float.Parse(demoPlayer.GetComponent<DemoPlayerInit>().startingSpawnY, CultureInfo.InvariantCulture),
        float.Parse(demoPlayer.GetComponent<DemoPlayerInit>().startingSpawnZ, CultureInfo.InvariantCulture));                
        }
        Debug.Log("end reposition");
        // The player and the held position move to the spawn; the held rotation is kept.
        MainMenuManager.holdCameraPosition = lastPostion;
        // The gameplay controller's player is moved in both branches, so CameraMove.pPlayer must
        // be set.
        CameraMove.pPlayer.transform.position = lastPostion;
        checkSpawnGotoObj.SetActive(true);
        // Stays disabled until OnEnable runs again.
        setSpawnGotoBtn.interactable = false;
    }

    public void onSetSpawn()
    {
        PreferencesData data = new PreferencesData();
        // In this request only position carries values; height, speed and lighting are -1 and
        // moveMode is null. onSetSettings does the reverse and sends a null position.
        data.height = -1;
        data.speed = -1;
        data.lighting = -1;
        data.moveMode = null;

        PositionData position = new PositionData();
        // The invariant culture keeps a decimal point, so 1.5 is written as "1.5" and never as
        // "1,5".
        position.x = ((MainMenuManager.holdCameraPosition.x).ToString(CultureInfo.InvariantCulture));
        position.y = ((MainMenuManager.holdCameraPosition.y).ToString(CultureInfo.InvariantCulture));
        position.z = ((MainMenuManager.holdCameraPosition.z).ToString(CultureInfo.InvariantCulture));
        // Only the y rotation is sent; the camera's x and z angles are dropped.
        position.ry = ((MainMenuManager.holdCameraRotation.y).ToString(CultureInfo.InvariantCulture));
        data.position = position;

        submitSpawnPreferencesChanges(data);
    }

    void submitSpawnPreferencesChanges(PreferencesData data)
    {
        SyraRia icad = new SyraRia();

        // The callback runs when the coroutine reports back. On failure nothing changes, so the
        // button stays enabled for another try.
        StartCoroutine(icad.updateCadPreferences(NetworkManager.currentFileID.ToString(), data, success =>
        {
            if (success)
            {
                checkSpawnObj.gameObject.SetActive(true);
                setSpawnBtn.interactable = false;
            }

        }));
    }

    void submitSettingsPreferencesChanges(PreferencesData data)
    {
        SyraRia icad = new SyraRia();

        StartCoroutine(icad.updateCadPreferences(NetworkManager.currentFileID.ToString(), data, success =>
        {
            if (success)
            {
                checkSettingsObj.gameObject.SetActive(true);
                setSettingsBtn.interactable = false;
            }

        }));
    }

    public void onSetSettings()
    {
        PreferencesData data = new PreferencesData();
        // PlayerPrefs.GetFloat returns 0 and GetString returns an empty string for a key that was
        // never saved, so unset settings are sent as 0 or "".
        data.height = PlayerPrefs.GetFloat("height");
        data.speed = PlayerPrefs.GetFloat("speed");
        data.lighting = PlayerPrefs.GetFloat("light");
        data.moveMode = (PlayerPrefs.GetString("moveMode"));
        data.position = null;

        submitSettingsPreferencesChanges(data);
    }

    public void showSettingsHelp()
    {
        setSettingsHelpMenu.SetActive(true);
        bHelpOpen = true;
    }
    public void showSpawnHelp()
    {
        setSpawnHelpMenu.SetActive(true);
        bHelpOpen = true;
    }
    public void showModelSetupHelp()
    {
        ModelSetupHelpMenu.SetActive(true);
        bHelpOpen = true;
    }
    public void hideSpawnHelp()
    {
        setSpawnHelpMenu.SetActive(false);
        bHelpOpen = false;
    }
    public void hideSettingsHelp()
    {
        setSettingsHelpMenu.SetActive(false);
        bHelpOpen = false;
    }
    public void hideModelSetupHelp()
    {
        ModelSetupHelpMenu.SetActive(false);
        bHelpOpen = false;
    }

    // Update is called once per frame
    void Update()
    {

        // Any left mouse press while an overlay is open closes all three overlays, not only the
        // one that was opened.
        if (Input.GetMouseButtonDown(0) && bHelpOpen)
        {
            setSpawnHelpMenu.SetActive(false);
            setSettingsHelpMenu.SetActive(false);
            ModelSetupHelpMenu.SetActive(false);
            bHelpOpen = false;
        }
    }
}
