/*
 * Drives a setup menu for a loaded model. On Start it marks the menu open, decides whether the
 * spawn button shows, and fills the navigation, sky/floor and lighting/quality controls, either
 * from the stored model data or, in demo mode, from the live scene and shared static settings.
 * Accepting copies the control values into those statics and the model data, and in broadcast
 * spectator mode also sends them as network event 5. Cancelling puts the scene back from the model
 * data or from the demo's starting values. Other buttons upload the current settings or a spawn
 * position, or move the player back to the stored spawn; the quality level is kept in the
 * PlayerPrefs key "quality".
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.UI;
using System.Globalization;

public class ModelAdvancedSetup : MonoBehaviour
{
    [SerializeField] GameObject _SetSpawnButton;
    /// <summary>
    /// Index 0 is fly, 1 is ghost and 2 is walk, in both the read and the write paths; whenever
    /// neither index 1 nor 2 is on, the mode is taken as fly.
    /// </summary>
    [SerializeField] Toggle[] _moveModeToggle;
    [SerializeField] Slider _heightSlider;
    [SerializeField] Slider _speedSlider;
    [SerializeField] Slider _skyRotationSlider;
    [SerializeField] Slider _skyHeightSlider;
    [SerializeField] Toggle _floorToggle;
    [SerializeField] Slider _floorHeightSlider;
    /// <summary>
    /// One toggle per quality level, indexed the same as QualitySettings levels; its Length is the
    /// bound used to clamp the stored "quality" value.
    /// </summary>
    [SerializeField] Toggle[] _qualityToggle;
    [SerializeField] Slider _brightSlider;
    [SerializeField] Slider _sunSlider;
    [SerializeField] Slider _houseSlider;
    [SerializeField] Button setSpawnBtn;
    [SerializeField] Button setSettingsBtn;
    // Start is called before the first frame update
    void Start()
    {
        // Both flags stay true until acceptSettings or cancelSettings clears them.
        CameraMove.openedModelSetupMenu = true;
        CameraMove.openedMenu = true;

        // In demo mode showModelSetupOn is always true and the spawn button is always hidden.
        // Otherwise both follow has_gallery, when there is model data.
        if (SceneLoader.fromDemo)
        {
            HasGalleryCheck.showModelSetupOn = SceneLoader.fromDemo;
            _SetSpawnButton.SetActive(!SceneLoader.fromDemo);
        }
        else if (CloudTrackandMove.modelData != null)
        {
            HasGalleryCheck.showModelSetupOn = CloudTrackandMove.modelData.has_gallery;
            _SetSpawnButton.SetActive(!CloudTrackandMove.modelData.has_gallery);
        }
        Debug.Log("Has a gallery   :   " + HasGalleryCheck.showModelSetupOn);

        // Select gives the navigation tab focus and isOn makes it the active tab when the menu
        // opens.
        GameObject.Find("NavSelectButton").GetComponent<Toggle>().Select();
        GameObject.Find("NavSelectButton").GetComponent<Toggle>().isOn = true;

        // StartCoroutine runs each coroutine up to its first yield at once, so the navigation and
        // sky panels are fully set before Start returns; only the final quality toggle selection
        // in initModelPanel waits a frame.
        StartCoroutine(initNavPanel());
        StartCoroutine(initSkyPanel());
        StartCoroutine(initModelPanel());
    }

    // Update is called once per frame
    void Update()
    {
        // While the quality panel is showing, only the toggle whose index equals the current level
        // keeps its Image, so the highlight follows level changes made by the toggles.
        if (_qualityToggle[0].IsActive())
        {
            for (int index = 0; index < _qualityToggle.Length; index++)
            {
                if (index == QualitySettings.GetQualityLevel())
                {
                    _qualityToggle[index].gameObject.GetComponent<Image>().enabled = true;
                }
                else
                {
                    _qualityToggle[index].gameObject.GetComponent<Image>().enabled = false;
                }
            }
        }
    }

    void OnEnable()
    {
        // Each toggle's isOn is set to match the current quality level, and every Image is
        // switched on; Update then hides all but the matching one while the panel is active.
        for (int index = 0; index < _qualityToggle.Length; index++)
        {
            if (index == QualitySettings.GetQualityLevel())
            {
                _qualityToggle[index].isOn = true;
                _qualityToggle[index].gameObject.GetComponent<Image>().enabled = true;
            }
            else
            {
                _qualityToggle[index].isOn = false;
                _qualityToggle[index].gameObject.GetComponent<Image>().enabled = true;
            }
        }
    }
    /// <summary>
    /// Sets the move mode toggle and the height and speed sliders. The height slider is
    /// interactable only for ghost and walk, and any unknown moveMode string falls through to fly.
    /// </summary>
    IEnumerator initNavPanel()
    {
        if (!SceneLoader.fromDemo)
        {
            if (CloudTrackandMove.modelData != null)
            {
                _heightSlider.value = CloudTrackandMove.modelData.height;
                _speedSlider.value = CloudTrackandMove.modelData.speed;

                string _movemode = CloudTrackandMove.modelData.moveMode;
                Debug.Log("movemode    : " + _movemode);

                if (_movemode == "ghost")
                {
                    _moveModeToggle[1].isOn = true;
                    _heightSlider.interactable = true;
                }
                else if (_movemode == "walk")
                {
                    _moveModeToggle[2].isOn = true;
                    _heightSlider.interactable = true;
                }
                else
                {
                    _moveModeToggle[0].isOn = true; //Fly
                    _heightSlider.interactable = false;
                }
            }
            else
            {
                _moveModeToggle[0].isOn = true; // Fly
                _heightSlider.interactable = false;
                // Without model data the defaults are fly, a height of 1.7 and a speed of 5.0.
                _heightSlider.value = 1.7f;
                _speedSlider.value = 5.0f;
            }
        }
        else
        {
            // The starting mode comes from DemoPlayerInit, but height and speed come from the
            // statics, so values accepted earlier in the session show up when the menu is
            // reopened.
            string _movemode = FindObjectOfType<DemoPlayerInit>().startingMode;

            if (_movemode == "ghost")
            {
                _moveModeToggle[1].isOn = true;
                _heightSlider.interactable = true;
            }
            else if (_movemode == "walk")
            {
                _moveModeToggle[2].isOn = true;
                _heightSlider.interactable = true;
            }
            else
            {
                _moveModeToggle[0].isOn = true; //Fly
                _heightSlider.interactable = false;
            }

            _heightSlider.value = HeightMenu.height;
            _speedSlider.value = SpeedMenu.navigationSpeed;
        }
        yield return null;
    }
    /// <summary>
    /// Fills the sky and floor controls and sets the matching statics skyHeight and showFloor. With
    /// model data but no sky_spheres, both sky sliders are zeroed and locked, while the floor still
    /// follows the model data.
    /// </summary>
    IEnumerator initSkyPanel()
    {
        if (!SceneLoader.fromDemo && CloudTrackandMove.modelData != null)
        {
            if (CloudTrackandMove.modelData.sky_spheres != null)
            {
                _skyRotationSlider.value = CloudTrackandMove.modelData.sky_spheres.rotation;
                _skyHeightSlider.value = CloudTrackandMove.modelData.sky_spheres.height;
                CloudTrackandMove.skyHeight = CloudTrackandMove.modelData.sky_spheres.height;
                _floorToggle.isOn = CloudTrackandMove.modelData.floor;
                _floorHeightSlider.value = CloudTrackandMove.modelData.floor_height;
                CloudTrackandMove.showFloor = CloudTrackandMove.modelData.floor;
            }
            else
            {
                _skyRotationSlider.value = 0;
                _skyRotationSlider.interactable = false;
                _skyHeightSlider.value = 0;
                _skyHeightSlider.interactable = false;
                CloudTrackandMove.skyHeight = 0.0f;
                _floorToggle.isOn = CloudTrackandMove.modelData.floor;
                _floorHeightSlider.value = CloudTrackandMove.modelData.floor_height;
                CloudTrackandMove.showFloor = CloudTrackandMove.modelData.floor;

            }
        }
        else
        {
            _skyRotationSlider.value = 0;
            _skyRotationSlider.interactable = true;
            _skyHeightSlider.value = 0;
            _skyHeightSlider.interactable = true;
            CloudTrackandMove.skyHeight = 0.0f;
            // In demo mode, or without model data, the toggle reads the floor's live renderer
            // state, because there is no stored model data.
            _floorToggle.isOn = GameObject.Find("modelFloor").GetComponent<MeshRenderer>().enabled;
            _floorToggle.interactable = true;
            _floorHeightSlider.value = 0;
            _floorHeightSlider.interactable = true;
            // showFloor is set to true whatever the toggle value read from the renderer above.
            CloudTrackandMove.showFloor = true;
        }
        yield return null;
    }
    /// <summary>
    /// Fills brightness, sun and house sliders, then applies the stored quality level.
    /// LightMenu.lightSetting is updated here only when model data exists; without it the defaults
    /// are 0.7, 0 and 0.
    /// </summary>
    IEnumerator initModelPanel()
    {
        if (!SceneLoader.fromDemo)
        {
            if (CloudTrackandMove.modelData != null)
            {
                LightMenu.lightSetting = CloudTrackandMove.modelData.lighting;
                _brightSlider.value = CloudTrackandMove.modelData.lighting;
                _sunSlider.value = CloudTrackandMove.modelData.sun_angle;
                _houseSlider.value = CloudTrackandMove.modelData.house_angle;
            }
            else
            {
                _brightSlider.value = 0.7f;
                _sunSlider.value = 0;
                _houseSlider.value = 0;
            }
        }
        else
        {
            GameObject sun = GameObject.Find("Directional light");
            _brightSlider.value = LightMenu.lightSetting;
            // In demo mode the sun slider takes the light's x Euler angle and the house slider its
            // y angle.
            _sunSlider.value = sun.transform.eulerAngles.x;
            _houseSlider.value = sun.transform.eulerAngles.y;
        }
        
        // Clamps the stored level into the toggle range: with 4 toggles a stored 6 becomes 3 and a
        // stored -1 becomes 0. A missing key reads as 0, so it passes both checks and is handled
        // by the HasKey branch below.
        if (PlayerPrefs.GetInt("quality") >= _qualityToggle.Length)
        {
            PlayerPrefs.SetInt("quality", (_qualityToggle.Length - 1));
            PlayerPrefs.Save();
        }
        else if (PlayerPrefs.GetInt("quality") < 0)
        {
            PlayerPrefs.SetInt("quality", 0); //low
            PlayerPrefs.Save();
        }
        if (PlayerPrefs.HasKey("quality"))
        {
            QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("quality"), true);
            yield return null;
        }
        else
        {
            // With no stored level, level 1 is applied first and written to PlayerPrefs a frame
            // later.
            QualitySettings.SetQualityLevel(1, true);
            yield return null;
            PlayerPrefs.SetInt("quality", 1);
            PlayerPrefs.Save();
        }

        // The toggle matching the stored level is turned on and focused after the quality level
        // has been applied.
        _qualityToggle[PlayerPrefs.GetInt("quality")].isOn = true;
        _qualityToggle[PlayerPrefs.GetInt("quality")].Select();
    }
    /// <summary>
    /// Builds the upload from the stored model data, not from the sliders, and adds the held camera
    /// position and yaw as the new spawn. It does nothing in demo mode and needs modelData to be
    /// set; the sky fields keep their defaults when sky_spheres is null.
    /// </summary>
    public void onSetSpawn()
    {
        if (!SceneLoader.fromDemo)
        {
            PreferencesData settings = new PreferencesData();
            settings.height = CloudTrackandMove.modelData.height;
            settings.speed = CloudTrackandMove.modelData.speed;
            settings.moveMode = CloudTrackandMove.modelData.moveMode;
            if (CloudTrackandMove.modelData.sky_spheres != null)
            {
                settings.sky_rotation = CloudTrackandMove.modelData.sky_spheres.rotation;
                settings.sky_height = CloudTrackandMove.modelData.sky_spheres.height;
            }
            settings.has_floor = CloudTrackandMove.modelData.floor;
            settings.floor_height = CloudTrackandMove.modelData.floor_height;
            settings.lighting = CloudTrackandMove.modelData.lighting;
            settings.sun_angle = CloudTrackandMove.modelData.sun_angle;
            settings.house_angle = CloudTrackandMove.modelData.house_angle;

            PositionData newSpawn = new PositionData();
            // With the invariant culture 1.5 is written as "1.5" on every locale, which matches
            // the invariant float.Parse in onResetSpawn.
            newSpawn.x = MainMenuManager.holdCameraPosition.x.ToString(CultureInfo.InvariantCulture);
            newSpawn.y = MainMenuManager.holdCameraPosition.y.ToString(CultureInfo.InvariantCulture);
            newSpawn.z = MainMenuManager.holdCameraPosition.z.ToString(CultureInfo.InvariantCulture);
            // Only the yaw is kept; pitch and roll are not part of the spawn.
            newSpawn.ry = MainMenuManager.holdCameraRotation.y.ToString(CultureInfo.InvariantCulture);
            settings.position = newSpawn;

            submitSpawnPreferencesChanges(settings);
        }
    }

    /// <summary>
    /// Sends the preferences for the current file id through updateCadPreferences; the callback is
    /// empty, so the result is not used.
    /// </summary>
    void submitSpawnPreferencesChanges(PreferencesData data)
    {
        SyraRia _modelCall = new SyraRia();
        StartCoroutine(_modelCall.updateCadPreferences(NetworkManager.currentFileID.ToString(), data, (obj) =>
        {
        }));
    }

    void submitSettingsPreferencesChanges(PreferencesData data)
    {
        SyraRia _modelCall = new SyraRia();
        StartCoroutine(_modelCall.updateCadPreferences(NetworkManager.currentFileID.ToString(), data, (obj) =>
        {
        }));
    }
    /// <summary>
    /// Uploads the current control values, with position left null, but changes neither the local
    /// model data nor the statics; only acceptSettings does that.
    /// </summary>
    public void onSetSettings()
    {
        if (!SceneLoader.fromDemo)
        {
            PreferencesData _preferencesData = new PreferencesData();
            _preferencesData.position = null;

            if (_moveModeToggle[1].isOn)
            {
                _preferencesData.moveMode = "ghost";
            }
            else if (_moveModeToggle[2].isOn)
            {
                _preferencesData.moveMode = "walk";
            }
            else
            {
                _preferencesData.moveMode = "fly";
            }
            _preferencesData.height = _heightSlider.value;
            _preferencesData.speed = _speedSlider.value;
            _preferencesData.sky_rotation = _skyRotationSlider.value;
            _preferencesData.sky_height = _skyHeightSlider.value;
            _preferencesData.has_floor = _floorToggle.isOn;
            _preferencesData.floor_height = _floorHeightSlider.value;
            _preferencesData.lighting = _brightSlider.value;
            _preferencesData.sun_angle = _sunSlider.value;
            _preferencesData.house_angle = _houseSlider.value;

            submitSettingsPreferencesChanges(_preferencesData);
        }
    }
    /// <summary>
    /// Clears the menu flags and saves the quality level in use now, so a level picked with the
    /// toggles survives a later cancel.
    /// </summary>
    public void acceptSettings()
    {
        CameraMove.openedMenu = false;
        CameraMove.openedModelSetupMenu = false;
        FindObjectOfType<ActiveScreenManager>().moreIconOn = false;
        PlayerPrefs.SetInt("quality", QualitySettings.GetQualityLevel());
        PlayerPrefs.Save();
        string _tmpMoveMode;
        if (_moveModeToggle[1].isOn)
        {
            _tmpMoveMode = "ghost";
        }
        else if (_moveModeToggle[2].isOn)
        {
            _tmpMoveMode = "walk";
        }
        else
        {
            _tmpMoveMode = "fly";
        }
        if (!SceneLoader.fromDemo)
        {
            // Outside demo mode both the statics and modelData are updated, so a later
            // cancelSettings restores to these accepted values.
            MoveMenu.updatePlayerPrefMoveMode(_tmpMoveMode);
            CloudTrackandMove.modelData.moveMode = _tmpMoveMode;
            HeightMenu.height = _heightSlider.value;
            CloudTrackandMove.modelData.height = _heightSlider.value;
            SpeedMenu.navigationSpeed = _speedSlider.value;
            CloudTrackandMove.modelData.speed = _speedSlider.value;
            if (CloudTrackandMove.modelData.sky_spheres != null)
            {
                CloudTrackandMove.modelData.sky_spheres.rotation = _skyRotationSlider.value;
                CloudTrackandMove.modelData.sky_spheres.height = _skyHeightSlider.value;
            }
            // skyHeight takes the slider value even when sky_spheres is null and the rotation and
            // height were not stored.
            CloudTrackandMove.skyHeight = _skyHeightSlider.value;
            CloudTrackandMove.modelData.floor = _floorToggle.isOn;
            CloudTrackandMove.showFloor = _floorToggle.isOn;
            CloudTrackandMove.modelData.floor_height = _floorHeightSlider.value;
            CloudTrackandMove.modelData.lighting = _brightSlider.value;
            LightMenu.lightSetting = _brightSlider.value;
            CloudTrackandMove.modelData.sun_angle = _sunSlider.value;
            CloudTrackandMove.modelData.house_angle = _houseSlider.value;
            Debug.Log(CloudTrackandMove.modelData.floor);
            Debug.Log(CloudTrackandMove.showFloor);


            // Spectators in broadcast mode receive the same values as JSON under event code 5,
            // built from the controls by createSettingsPreferences.
            if (FindObjectOfType<SpectatorManager>())
            {
                if (FindObjectOfType<SpectatorManager>().mode == SpectatorManager.SpectatorMode.Broadcast)
                {
                    PhotonNetwork.RaiseEvent(5, JsonConvert.SerializeObject(createSettingsPreferences()), false, null);
                }
            }
           
        }
        else
        {
            // In demo mode only move mode, height, speed and light are kept; the sky, floor, sun
            // and house values are not stored.
            MoveMenu.updatePlayerPrefMoveMode(_tmpMoveMode);
            HeightMenu.height = _heightSlider.value;
            SpeedMenu.navigationSpeed = _speedSlider.value;
            LightMenu.lightSetting = _brightSlider.value;
        }

        FindObjectOfType<MainMenuManager>().hide();
    }

    /// <summary>
    /// Puts the quality level back to the saved one, which drops any level change that was not
    /// accepted. Outside demo mode the scene objects are reset from modelData, which holds the last
    /// accepted values.
    /// </summary>
    public void cancelSettings()
    {
        CameraMove.openedMenu = false;
        CameraMove.openedModelSetupMenu = false;
        FindObjectOfType<ActiveScreenManager>().moreIconOn = false;
        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("quality"), true);

        if (!SceneLoader.fromDemo)
        {
            // The sky object is looked up by name and is touched only when sky_spheres is set.
            GameObject sky = GameObject.Find("modelSphere");
            if (CloudTrackandMove.modelData.sky_spheres != null)
            {
                sky.transform.localEulerAngles = new Vector3(0, CloudTrackandMove.modelData.sky_spheres.rotation, 0);
                CloudTrackandMove.skyHeight = CloudTrackandMove.modelData.sky_spheres.height;
            }
            CloudTrackandMove.showFloor = CloudTrackandMove.modelData.floor;
            GameObject floor = GameObject.Find("modelFloor");
            // The floor is placed at x 0 and z 0 at the stored height.
            floor.transform.position = new Vector3(0, CloudTrackandMove.modelData.floor_height, 0);

            // When the named light exists only it gets the stored intensity; otherwise every Light
            // in the scene does.
            if (GameObject.Find("Directional light"))
            {
                GameObject.Find("Directional light").GetComponent<Light>().intensity = CloudTrackandMove.modelData.lighting;
            }
            else
            {
                Light[] lights = FindObjectsOfType<Light>();
                foreach (var light in lights)
                {
                    light.intensity = CloudTrackandMove.modelData.lighting;
                }
            }

            GameObject sun = GameObject.Find("Directional light");
            // Without the named light there is no sun to turn back.
            if (sun)
            {
                Vector3 _tmpRotation = sun.transform.eulerAngles;
                Vector3 _hold;
                // The x angle is rebuilt from sun_angle according to the current z: with sun_angle
                // 30, a z of 180 gives x 30 and a z of 0 gives x 150.
                if (_tmpRotation.z > 170)
                {
                    _hold = new Vector3(CloudTrackandMove.modelData.sun_angle, _tmpRotation.y, _tmpRotation.z);
                }
                else
                {
                    _hold = new Vector3(180 - CloudTrackandMove.modelData.sun_angle, _tmpRotation.y, _tmpRotation.z);
                }
                sun.transform.eulerAngles = _hold;
                // The house rotation is the y angle of the same light, read back after the x
                // change so the new x is kept.
                GameObject house = GameObject.Find("Directional light");
                Vector3 _tmphouseRotation = sun.transform.eulerAngles;
                Vector3 _household;

                _household = new Vector3(_tmphouseRotation.x, CloudTrackandMove.modelData.house_angle, _tmphouseRotation.z);
                Debug.Log(_tmphouseRotation);
                house.transform.eulerAngles = _household;
            }
        }
        else
        {
            // In demo mode the statics go back to the DemoPlayerInit starting values instead of
            // the model data.
            MoveMenu.updatePlayerPrefMoveMode(FindObjectOfType<DemoPlayerInit>().startingMode);
            HeightMenu.height = FindObjectOfType<DemoPlayerInit>().startingHeight;
            SpeedMenu.navigationSpeed = FindObjectOfType<DemoPlayerInit>().startingSpeed;
            LightMenu.lightSetting = FindObjectOfType<DemoPlayerInit>().startingLight;
            
        }

        FindObjectOfType<MainMenuManager>().hide();
    }

    /// <summary>
    /// Gathers the same control values as onSetSettings but returns them instead of uploading them;
    /// acceptSettings uses it for the spectator broadcast.
    /// </summary>
    PreferencesData createSettingsPreferences()
    {
        PreferencesData _preferencesData = new PreferencesData();
        _preferencesData.position = null;

        if (_moveModeToggle[1].isOn)
        {
            _preferencesData.moveMode = "ghost";
        }
        else if (_moveModeToggle[2].isOn)
        {
            _preferencesData.moveMode = "walk";
        }
        else
        {
            _preferencesData.moveMode = "fly";
        }
        _preferencesData.height = _heightSlider.value;
        _preferencesData.speed = _speedSlider.value;
        _preferencesData.sky_rotation = _skyRotationSlider.value;
        _preferencesData.sky_height = _skyHeightSlider.value;
        _preferencesData.has_floor = _floorToggle.isOn;
        _preferencesData.floor_height = _floorHeightSlider.value;
        _preferencesData.lighting = _brightSlider.value;
        _preferencesData.sun_angle = _sunSlider.value;
        _preferencesData.house_angle = _houseSlider.value;

        return _preferencesData;
    }

    /// <summary>
    /// Reads the spawn from the stored model data, or from DemoPlayerInit on the object named
    /// DemoPlayer in demo mode. float.Parse throws on a null or unparsable string, which stops the
    /// move.
    /// </summary>
    public void onResetSpawn()
    {
        Debug.Log("start reposition");
        Vector3 newPos;
        if (!SceneLoader.fromDemo)
        {
            newPos = new Vector3(
           float.Parse(CloudTrackandMove.modelData.position.x, CultureInfo.InvariantCulture),
           float.Parse(CloudTrackandMove.modelData.position.y, CultureInfo.InvariantCulture),
           float.Parse(CloudTrackandMove.modelData.position.z, CultureInfo.InvariantCulture));
        }
        else
        {
            Debug.Log("DEMO reposition");
            GameObject player = GameObject.Find("DemoPlayer");
            newPos = new Vector3(
                float.Parse(player.GetComponent<DemoPlayerInit>().startingSpawnX, CultureInfo.InvariantCulture),
                float.Parse(player.GetComponent<DemoPlayerInit>().startingSpawnY, CultureInfo.InvariantCulture),
                float.Parse(player.GetComponent<DemoPlayerInit>().startingSpawnZ, CultureInfo.InvariantCulture));
        }
        Debug.Log("end reposition");
        // The player and the held camera position move to the spawn. The rotation is left as it is.
        MainMenuManager.holdCameraPosition = newPos;
        CameraMove.pPlayer.transform.position = newPos;
        FindObjectOfType<MainMenuManager>().hide();
    }
}
