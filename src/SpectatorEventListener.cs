/*
 * Receives the events raised in a screenshare room and applies them to the local scene. Awake
 * subscribes OnEvent to the network event callback and OnDestroy removes it, so the listener acts
 * only while its component exists. OnEvent switches on the event code: 1 loads the host's model
 * and scene, 2 and 3 hand the broadcaster role to a requesting viewer, 4 and 6 show and hide a
 * pointer line and an outline, 5 copies view settings, and 7 to 10 mirror the measurement tool.
 * The static currentSceneID, seeded by SpectatorManager, records which model this client shows or
 * is loading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.Networking;
using Newtonsoft.Json;
using UnityEngine.UI;
using Assets.Scripts.UI;

public class SpectatorEventListener : MonoBehaviour
{
    /// <summary>
    /// Static, so it keeps its value across scene loads; SpectatorManager.init sets it from the
    /// loaded model's id.
    /// </summary>
    public static int currentSceneID = 0;
    public Text downloadingText;
    bool gotPosition;
    float timer;
    LineRenderer line;
    /// <summary>
    /// Outline object; while unset, getHighlight finds one named Highlight or builds one.
    /// </summary>
    public GameObject highlightBox;

    private void Awake()
    {

        // SpectatorManager adds and destroys this component to turn listening on and off, and the
        // matching removal in OnDestroy keeps the static event from calling a destroyed component.
        PhotonNetwork.OnEventCall += OnEvent;
    }

    
    private void OnDestroy()
    {
        PhotonNetwork.OnEventCall -= OnEvent;
    }


    private void OnEvent(byte eventcode, object content, int senderid)
    {

        switch(eventcode)
        {
            case 1:
                 {
                    //Add behavior for what to do when broadcaster wants us to change our scene
                   
                    if(!PhotonNetwork.isMasterClient && PhotonNetwork.connected && (ScreenshareLobbyScript.screenshareMode == Screenshare.VIEW_CONTROL))
                    {
                        SyraRia cad = new SyraRia();
                        // content must be a boxed int model id; any other type throws
                        // InvalidCastException here.
                        int selected = (int)content;

                        // Because currentSceneID changes before the download starts, a repeated
                        // event for a model that is still loading also stops here.
                        if (currentSceneID == selected)
                        {
                            return;
                        }

                        Application.ExternalCall("listenerIsReady");

                        // Keeps the previous id for loadFailed; e.g. showing 12 and asked for 40,
                        // currentSceneID becomes 40 now and goes back to 12 if the link or the
                        // download fails.
                        int shownSceneID = currentSceneID;
                        currentSceneID = selected;

                        //Show alert for to show viewer needs to log in
                        GameObject alertPrefab = Instantiate(Resources.Load("RequestToDrive") as GameObject);
                        // This alert comes from the same RequestToDrive prefab that case 2 looks
                        // for by name, so while it exists case 2 skips its prompt and grants a
                        // drive request at once.
                        var alert = alertPrefab.GetComponent<Alert>();
                        alert.setMessage("Host is in a different model, loading it now...\n(requires user login)");
                        // With every button hidden the alert can't be closed by hand; only
                        // loadFailed or a finished download removes it.
                        Button[] buttons = alert.GetComponentsInChildren<Button>();
                        foreach(Button child in buttons)
                        {
                            child.gameObject.SetActive(false);
                        }

                        //A failed look-up or download takes the alert down and forgets the model, so a later request loads it again
                        Action loadFailed = () =>
                        {
                            currentSceneID = shownSceneID;
                            DestroyImmediate(alertPrefab);
                        };

                        //Start coroutine to get model data, then start coroutine to get model link, then start coroutine to download model
                        StartCoroutine(cad.getModel(currentSceneID, (proModelData) =>
                        {
                          // Runs inside getModel's callback, so the link request starts only when
                          // that callback fires; selected equals the id passed to getModel.
                          StartCoroutine(cad.getDownloadLinkForID(selected, null, (downloadLink) =>
                          {
                              // A null model record or an empty link ends the attempt through
                              // loadFailed.
                              if (proModelData == null || string.IsNullOrEmpty(downloadLink.link))
                              {
                                  loadFailed();
                                  return;
                              }
                              else
                              {
                                  // The first callback gets an error flag and the bundle when the
                                  // download ends; the second gets progress values.
                                  StartCoroutine(cad.downloadFile(downloadLink, (error, bundle) =>
                                  {

                                      //Loading is done, time to load the level
                                      if (error)
                                      {
                                          loadFailed();
                                          return;
                                      }

                                      //Leave room that we're in
                                      PhotonNetwork.LeaveRoom();

                                      //Set forceSpectate flag to true
                                      SpectatorManager.forceSpectate = true;

                                      // Leaving the room, raising forceSpectate and storing
                                      // modelData all happen before LoadScene. In the new scene
                                      // SpectatorManager.Start sees forceSpectate, sets
                                      // VIEW_CONTROL, switches to spectate mode, which reconnects,
                                      // and clears the flag.
                                      CloudTrackandMove.modelData = proModelData;

                                      DestroyImmediate(alertPrefab);
                                     

                                      //Load level
                                      SceneManager.LoadScene(proModelData.build_folder, LoadSceneMode.Single);
                                      MainMenuManager.isMenuShowing = false;
                                  },
                                  (downloadProg) =>
                                  {
                                      Application.ExternalCall("downloadProgressUpdated", downloadProg);
                                  }));

                              }
                          }));


                        }));


                     }

                    else
                    {
                        // The master client, a disconnected client or one not in VIEW_CONTROL
                        // loads nothing and only switches to spectate mode.
                        FindObjectOfType<SpectatorManager>().setMode(SpectatorManager.SpectatorMode.Spectate);
                    }

                    break;
                }
            case 2:
                {
                    // content is the requesting player's id, sent by
                    // SpectatorManager.requestBroadcast.
                    int playerId = (int)content;
                    PhotonPlayer player = SpectatorManager.getSpectatorManager().getCurrentBroadcaster();
                    // Only the current broadcaster, the owner of the PhotonView on the main
                    // camera's parent, acts on a request; every other client ignores event 2.
                    if (player != null && player.ID == PhotonNetwork.player.ID)
                    {
                        // In BROADCAST_CONTROLLED mode with no RequestToDrive alert showing, the
                        // host is asked first; in any other mode, or while such an alert exists,
                        // the request is granted at once.
                        if (ScreenshareLobbyScript.screenshareMode == Screenshare.BROADCAST_CONTROLLED && ( GameObject.Find("RequestToDrive(Clone)") == null ) )
                        {
                            PhotonPlayer viewer = SpectatorManager.getSpectatorManager().getPlayerByID(playerId);

                            GameObject alertPrefab = Instantiate(Resources.Load("RequestToDrive") as GameObject);
                            var alert = alertPrefab.GetComponent<Alert>();
                            alert.setMessage(viewer.NickName + " wants to broadcast.");
                            // Accepting raises event 3 with the requester's id, and declining
                            // raises nothing; the alert is destroyed either way.
                            alert.response = (response) =>
                            {
                                if (response)
                                {
                                    PhotonNetwork.RaiseEvent(3, playerId, false, null);

                                    // The old broadcaster steps down to spectate once an object
                                    // named Photon(Clone) appears, not by handling event 3 itself.
                                    StartCoroutine(waitForNewBroadcast());
                                }
                                DestroyImmediate(alertPrefab);
                            };
                            
                        }
                        else
                        {
                            PhotonNetwork.RaiseEvent(3, playerId, false, null);

                            StartCoroutine(waitForNewBroadcast());
                        }

                    }
                        break;
                }
            case 3:
                {
                    // Each receiver compares the announced id with its own: that player becomes
                    // the broadcaster and all others become spectators.
                    int playerID = (int)content;
                    if (PhotonNetwork.player.ID == playerID)
                    {
                        
                        Debug.Log(GameObject.Find("Photon(Clone)"));
                        SpectatorManager.getSpectatorManager().setMode(SpectatorManager.SpectatorMode.Broadcast);
                        Debug.Log(GameObject.Find("Photon(Clone)"));
                        //I am the new broadcaster
                    }
                    else
                    {
                        SpectatorManager.getSpectatorManager().setMode(SpectatorManager.SpectatorMode.Spectate);
                    }
                    break;
                }
            case 4:
                {
                    // content is a JSON Vector3, the point the sender aims at.
                    Vector3 target = JsonConvert.DeserializeObject<Vector3>((string)content);
                    line = Camera.main.transform.parent.GetComponentInChildren<LineRenderer>();
                    // Only the master client moves the line's start, to the ray origin at viewport
                    // (1, 0, 0), the bottom-right corner of its view; other clients keep the start
                    // they have.
                    if (PhotonNetwork.isMasterClient)
                    {
                        line.SetPosition(0, Camera.main.ViewportPointToRay(new Vector3(1, 0, 0)).origin);
                    }
                    line.SetPosition(1, target);
                    // Red marks a pointer sent by the master client, blue one sent by anyone else.
                    if (senderid == PhotonNetwork.masterClient.ID)
                    {
                        line.startColor = Color.red;
                        line.endColor = Color.red;
                    }
                    else
                    {
                        line.startColor = Color.blue;
                        line.endColor = Color.blue;
                    }
                    RaycastHit hit = new RaycastHit();
                    // The ray goes from the camera toward the target for at most 100 units; only a
                    // hit object that has a Renderer gets outlined, using its world-space bounds.
                    Ray ray = new Ray();
                    ray.origin = Camera.main.transform.position;
                    ray.direction = target - ray.origin;
                    if (Physics.Raycast(ray, out hit, 100f) && hit.transform.GetComponent<Renderer>() != null)
                    {
                        StartCoroutine(drawHighlight(hit.transform.GetComponent<Renderer>().bounds));
                    }
                    line.enabled = true;
                    break;
                }
            case 5: //Eventcode 5 updates View model settings
                {
                    Debug.Log("Updating Settings from Broadcaster");
                    // content is a JSON PreferencesData. Its values are applied to scene objects
                    // found by name, then copied into CloudTrackandMove.modelData and the menus'
                    // static settings so both match the broadcaster.
                    PreferencesData preferences = JsonConvert.DeserializeObject<PreferencesData>((string)content);

                    Light[] lights = FindObjectsOfType<Light>(); //Test to see if free accurate preview is on.
                    // More than two Light components switches the camera's own light off; two or
                    // fewer switches it on.
                    if (lights.Length > 2)
                    {
                        Camera.main.GetComponent<Light>().enabled = false;
                    }
                    else
                    {
                        Camera.main.GetComponent<Light>().enabled = true;
                    }

                    // If an object named Directional light exists, only it gets the new intensity;
                    // otherwise every light found above does, the camera's own light included.
                    if (GameObject.Find("Directional light"))
                    {
                        GameObject.Find("Directional light").GetComponent<Light>().intensity = preferences.lighting;
                    }
                    else
                    {
                        foreach (Light light in lights) //On Pro there is more than on directional light, so we need to update all of them
                        {
                            light.intensity = preferences.lighting;
                        }
                    }

                    //Adjust Sun's direction
                    GameObject sun = GameObject.Find("Directional light");
                    if (sun != null)
                    {
                        Vector3 rotation = sun.transform.eulerAngles;
                        // The pitch depends on the sun's current roll: above 170 degrees it is
                        // sun_angle, otherwise 180 minus sun_angle; e.g. sun_angle 30 with roll 0
                        // gives pitch 150. Yaw becomes house_angle and the roll is kept.
                        if (rotation.z > 170)
                        {
                            sun.transform.eulerAngles = new Vector3(preferences.sun_angle, preferences.house_angle, rotation.z);
                        }
                        else
                        {
                            sun.transform.eulerAngles = new Vector3(180 - preferences.sun_angle, preferences.house_angle, rotation.z);
                        }
                    }

                    CloudTrackandMove.modelData.lighting = preferences.lighting;
                    LightMenu.lightSetting = preferences.lighting;
                    CloudTrackandMove.modelData.sun_angle = preferences.sun_angle;
                    CloudTrackandMove.modelData.house_angle = preferences.house_angle;

                    // Sky and floor change only when their objects exist; when sky_spheres is
                    // null, only the live sky and skyHeight are updated.
                    if (GameObject.Find("modelSphere"))
                    {
                        GameObject sky = GameObject.Find("modelSphere");
                        sky.transform.localEulerAngles = new Vector3(0, preferences.sky_rotation, 0);
                        CloudTrackandMove.skyHeight = preferences.sky_height;
                        if (CloudTrackandMove.modelData.sky_spheres != null)
                        {
                            CloudTrackandMove.modelData.sky_spheres.rotation = preferences.sky_rotation;
                            CloudTrackandMove.modelData.sky_spheres.height = preferences.sky_height;
                        }
                    }

                    if (GameObject.Find("modelFloor"))
                    {
                        GameObject floor = GameObject.Find("modelFloor");
                        // has_floor only toggles the mesh renderer, so the floor object stays in
                        // place at floor_height.
                        floor.transform.position = new Vector3(0, preferences.floor_height, 0);
                        floor.GetComponent<MeshRenderer>().enabled = preferences.has_floor;
                        CloudTrackandMove.modelData.floor_height = preferences.floor_height;
                        CloudTrackandMove.modelData.floor = preferences.has_floor;
                        CloudTrackandMove.showFloor = preferences.has_floor;
                    }

                    // Move mode, eye height and speed are always applied, even when there is no
                    // sky or floor object.
                    MoveMenu.updatePlayerPrefMoveMode(preferences.moveMode);
                    CloudTrackandMove.modelData.moveMode = preferences.moveMode;

                    HeightMenu.height = preferences.height;
                    CloudTrackandMove.modelData.height = preferences.height;

                    SpeedMenu.navigationSpeed = preferences.speed;
                    CloudTrackandMove.modelData.speed = preferences.speed;
                    break;
                }
            case 6:
                {
                    int targetId = JsonConvert.DeserializeObject<int>((string)content);
                    // Both the outline and the pointer line are hidden half a second later, inside
                    // hideHighlight.
                    StartCoroutine(hideHighlight());
                    
                    break;
                }
            case 7:   //Measure Point 0
                {
                    Debug.Log("measurement 0");
                    showMeasureMenu();
                    Vector3 pt0 = JsonConvert.DeserializeObject<Vector3>((string)content);
                    MeasureTool.point0 = pt0;
                    MeasureTool measureTool = FindObjectOfType<MeasureTool>();
                    measureTool.measuringPT0 = true; //don't send measurement to broadcast again
                    measureTool.DrawLine();
                    measureTool.updatePT0Text(pt0);
                    // The distance is recomputed only when both points are non-zero, so a point
                    // lying exactly at the world origin counts as not yet measured.
                    if (MeasureTool.point0 != Vector3.zero && MeasureTool.point1 != Vector3.zero)
                    {
                        measureTool.updateDistance();
                    }
                    // The flag is cleared again after the updates, so the tool treats later points
                    // as local ones.
                    measureTool.measuringPT0 = false;
                }
                break;
            case 8:  //Measure Point 1
                {
                    showMeasureMenu();
                    Vector3 pt1 = JsonConvert.DeserializeObject<Vector3>((string)content);
                    MeasureTool.point1 = pt1;
                    MeasureTool measureTool = FindObjectOfType<MeasureTool>();
                    measureTool.measuringPT1 = true;
                    measureTool.DrawLine();
                    measureTool.updatePT1Text(pt1);
                    if (MeasureTool.point0 != Vector3.zero && MeasureTool.point1 != Vector3.zero)
                    {
                        measureTool.updateDistance();
                    }
                    measureTool.measuringPT1 = false;
                    break;
                }
            case 9: //Measurement tool clear measurements
                {
                    int playerId = JsonConvert.DeserializeObject<int>((string)content);
                    MeasureTool measureTool = FindObjectOfType<MeasureTool>();
                    measureTool.clearMeasurementTool(false);
                    break;
                }
            case 10: //Measurement tool close measurement panel
                {
                    int playerId = JsonConvert.DeserializeObject<int>((string)content);
                    hideMeasurementTool();
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// If the on-screen help menu is missing, creates it, marks the menus as showing and opens the
    /// measurement panel; if the menu exists but the panel doesn't, only opens the panel; if both
    /// exist, does nothing.
    /// </summary>
    void showMeasureMenu () {
        if (GameObject.Find("OnScreenHelpMenu(Clone)") == null)
        {
            ActiveScreenManager activeScreenManager = FindObjectOfType<ActiveScreenManager>();
            activeScreenManager.moreIconOn = true;

            MainMenuManager.isMenuShowing = true;
            Instantiate(Resources.Load("OnScreenHelpMenu", typeof(GameObject)));

            MainMenuManager mainMenuManager = FindObjectOfType<MainMenuManager>();
            mainMenuManager.showPanel("MeasurementPanel");
        }
        else if ((GameObject.Find("MeasurementPanel") == null))
        {
            MainMenuManager mainMenuManager = FindObjectOfType<MainMenuManager>();
            mainMenuManager.showPanel("MeasurementPanel");
        }
    }

    /// <summary>
    /// Does nothing unless the help menu exists. Otherwise it clears the menu flags, stores the
    /// position of the Rigidbody object above the main camera and the camera's Euler rotation in
    /// MainMenuManager, then hides the menu.
    /// </summary>
    void hideMeasurementTool () {
        if (GameObject.Find("OnScreenHelpMenu(Clone)"))
        {

            ActiveScreenManager activeScreenManager = FindObjectOfType<ActiveScreenManager>();
            activeScreenManager.moreIconOn = false;
            
            MainMenuManager.isMenuShowing = false;
            MainMenuManager.holdCameraPosition = Camera.main.GetComponentInParent<Rigidbody>().gameObject.transform.position;
            MainMenuManager.holdCameraRotation = Camera.main.transform.rotation.eulerAngles;

            MainMenuManager mainMenuManager = FindObjectOfType<MainMenuManager>();
            mainMenuManager.hide();
        }
    }

    /// <summary>
    /// Polls once per frame with no time limit until an object named Photon(Clone) exists, then
    /// switches this client to spectate; Unity ends the loop if this component is destroyed first.
    /// </summary>
    IEnumerator waitForNewBroadcast()
    {
        while(GameObject.Find("Photon(Clone)") == null)
        {
            Debug.Log("waitForNewBroadcast camera null");
            yield return null;
        }
        SpectatorManager.getSpectatorManager().setMode(SpectatorManager.SpectatorMode.Spectate);
    }

    /// <summary>
    /// A created object gets a LineRenderer, which is a Renderer, so hideHighlight can reach it
    /// through GetComponent&lt;Renderer&gt;.
    /// </summary>
    void getHighlight()
    {
        if(GameObject.Find("Highlight"))
        {

            highlightBox = GameObject.Find("Highlight");
        }
        else
        {
            highlightBox = new GameObject();
            highlightBox.AddComponent<LineRenderer>();
        }
    }

    /// <summary>
    /// Waits 0.5 seconds, then hides the outline's renderer and the pointer line under the main
    /// camera's parent.
    /// </summary>
    IEnumerator hideHighlight()
    {
        yield return new WaitForSeconds(0.5f);
        if(highlightBox == null)
        {
            getHighlight();
        }
        while(highlightBox == null)
        {
            yield return null;
        }

        highlightBox.GetComponent<Renderer>().enabled = false;
        line = Camera.main.transform.parent.GetComponentInChildren<LineRenderer>();
        line.enabled = false;
    }

    /// <summary>
    /// Traces the box's 12 edges as one path of 16 points, some edges twice, with every min
    /// coordinate scaled by 0.99 and every max by 1.01; for positive coordinates this places the
    /// outline just outside the mesh, e.g. x from 10 to 20 becomes 9.9 to 20.2.
    /// </summary>
    IEnumerator drawHighlight(Bounds box)
    {
        float sm = 0.99f;
        float lg = 1.01f;
        if (highlightBox == null)
        {
            getHighlight();
        }
        LineRenderer HLB = highlightBox.GetComponent<LineRenderer>();
        HLB.SetPosition(0, new Vector3(sm * box.min.x, sm * box.min.y, sm * box.min.z));
        HLB.SetPosition(1, new Vector3(lg * box.max.x, sm * box.min.y, sm * box.min.z));
        HLB.SetPosition(2, new Vector3(lg * box.max.x, sm * box.min.y, lg * box.max.z));
        HLB.SetPosition(3, new Vector3(sm * box.min.x, sm * box.min.y, lg * box.max.z));
        HLB.SetPosition(4, new Vector3(sm * box.min.x, lg * box.max.y, lg * box.max.z));
        HLB.SetPosition(5, new Vector3(sm * box.min.x, lg * box.max.y, sm * box.min.z));
        HLB.SetPosition(6, new Vector3(lg * box.max.x, lg * box.max.y, sm * box.min.z));
        HLB.SetPosition(7, new Vector3(lg * box.max.x, lg * box.max.y, lg * box.max.z));
        HLB.SetPosition(8, new Vector3(sm * box.min.x, lg * box.max.y, lg * box.max.z));
        HLB.SetPosition(9, new Vector3(sm * box.min.x, lg * box.max.y, sm * box.min.z));
        HLB.SetPosition(10, new Vector3(sm * box.min.x, sm * box.min.y, sm * box.min.z));
        HLB.SetPosition(11, new Vector3(sm * box.min.x, sm * box.min.y, lg * box.max.z));
        HLB.SetPosition(12, new Vector3(lg * box.max.x, sm * box.min.y, lg * box.max.z));
        HLB.SetPosition(13, new Vector3(lg * box.max.x, lg * box.max.y, lg * box.max.z));
        HLB.SetPosition(14, new Vector3(lg * box.max.x, lg * box.max.y, sm * box.min.z));
        HLB.SetPosition(15, new Vector3(lg * box.max.x, sm * box.min.y, sm * box.min.z));
        HLB.GetComponent<LineRenderer>().enabled = true;
        yield return null;
        yield return new WaitForSeconds(0.4f);

    }
}
