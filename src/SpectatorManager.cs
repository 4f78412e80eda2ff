/*
 * Decides whether this client is off, spectating or broadcasting in a screenshare session and sets
 * up the network pieces for each state. init adds a NetworkManager and a SpectatorEventListener to
 * this object and connects to the room named by the screensharelobby preference, which Awake makes
 * sure exists. setMode handles each transition: broadcast to spectate removes this player's
 * network objects, spectate to broadcast spawns from the old broadcaster's object or the local
 * player, off to on calls init, and anything to off hands the broadcaster's pose to the local
 * player and leaves the room. The current broadcaster is the owner of the PhotonView on the main
 * camera's parent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class SpectatorManager : MonoBehaviour
{
	public SpectatorMode mode;
	public enum SpectatorMode
	{
		Off = 0,
		Spectate = 1,
		Broadcast = 2
	}
    /// <summary>
    /// Raised by SpectatorEventListener before it loads a scene; Start reads it once and clears it.
    /// </summary>
    public static bool forceSpectate = false;

	private NetworkManager networkManager;
	private SpectatorEventListener eventListener;

	private bool showWaitingMessage = false;


    private GameObject waitingPrefab;


    public GameObject localPlayer;

    /// <summary>
    /// While unset, the getter returns the stored screensharename, or the user's email if that key
    /// is missing, reading PlayerPrefs on every call.
    /// </summary>
    private static string _nickname;
    public static string nickname {
        get {
            if (_nickname == null) {
                return PlayerPrefs.HasKey("screensharename") ? PlayerPrefs.GetString("screensharename") : SyraRia.getUserEmail();
            }

            return _nickname;
        }
        set{
            _nickname = value;
        }
    }

	void Awake(){
        // The lobby name is decided once and saved: the user's email if an email is stored,
        // otherwise vcad followed by a random float from 0 to 100.
        if (PlayerPrefs.HasKey("screensharelobby"))
        {
            //no op
        }
        else if (PlayerPrefs.HasKey("email"))
        {
            PlayerPrefs.SetString("screensharelobby", SyraRia.getUserEmail());
            PlayerPrefs.Save();
        }
        else
        {
            PlayerPrefs.SetString("screensharelobby", "vcad" + UnityEngine.Random.Range(0f, 100f));
            PlayerPrefs.Save();
        }
	}

	void Start(){
        Debug.Log("STARTING IN MODE : " + mode);
        // A mode other than Off set in the inspector connects right away.
        if(mode != SpectatorMode.Off)
        {
            Debug.Log("FORCING IN MODE : " + mode);
            init();
        }else if(forceSpectate)
        {
            // Resetting to Off makes setMode see Off to Spectate and take the branch that calls
            // init.
            mode = SpectatorMode.Off;
            // Set before setMode, which connects only when a screenshare mode is set.
            ScreenshareLobbyScript.screenshareMode = Screenshare.VIEW_CONTROL;
            setMode(SpectatorMode.Spectate);
            forceSpectate = false;
            Debug.Log("FORCING IN MODE : " + mode);
        }
        // Reuses an existing waiting overlay or creates one; it stays hidden until Update shows
        // it.
        waitingPrefab = GameObject.Find("WaitingOnBroadcaster(Clone)");
        if(waitingPrefab == null)
        {
            waitingPrefab = Instantiate(Resources.Load("WaitingOnBroadcaster") as GameObject);
        }
        waitingPrefab.SetActive(false);
	}

    

    IEnumerator WaitForRoomCreation(string lobbyName, Action<bool> done)
    {
        networkManager.SetRoom(lobbyName);
        foreach(RoomInfo room in PhotonNetwork.GetRoomList())
        {
            Debug.Log(room.Name);
        }
        yield return null;
        done(true);
    }

	/// <summary>
	/// PlayerPrefs returns an empty string when screensharename is missing. currentSceneID is
	/// seeded from the loaded model so that event 1 for the same model is ignored.
	/// </summary>
	public void init(){
        networkManager = this.gameObject.AddComponent<NetworkManager>();
		networkManager.SetRoom(PlayerPrefs.GetString("screensharelobby"));
		PhotonNetwork.player.name = PlayerPrefs.GetString("screensharename");
		networkManager.connect();

		eventListener = this.gameObject.AddComponent<SpectatorEventListener>();
        SpectatorEventListener.currentSceneID = CloudTrackandMove.modelData.id;
	}

    /// <summary>
    /// Searches the scene on every call and returns null when there is no manager.
    /// </summary>
    public static SpectatorManager getSpectatorManager() {
        return FindObjectOfType<SpectatorManager>();
    }

	void Update(){
        
		// While spectating or broadcasting, the waiting overlay shows whenever there is no main
		// camera.
		if (mode != SpectatorMode.Off) {
			if(Camera.main == null ) {
				waitingPrefab.SetActive(true);
			} else {
				waitingPrefab.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Waits six end-of-frame points after swapping which object is active, then copies the pose
	/// and camera rotation. When from and to are the same local player, it is deactivated and
	/// reactivated and the copy changes nothing.
	/// </summary>
	IEnumerator setPositions(GameObject from, GameObject to){
		from.SetActive(false);
		to.SetActive(true);

		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        if (from != null)
        {
            to.transform.position = from.transform.position;
            to.transform.rotation = from.transform.rotation;

            var fromCamera = from.GetComponentInChildren<Camera>();
            var toCamera = to.GetComponentInChildren<Camera>();

            toCamera.transform.rotation = fromCamera.transform.rotation;
        }
		PhotonNetwork.DestroyPlayerObjects(PhotonNetwork.player.ID);
		disconnect();
	}

	/// <summary>
	/// Destroys only the components init added; a later init adds new ones.
	/// </summary>
	public void disconnect()
    {
        Debug.Log("DISCONNECTING...");
        if (networkManager != null)
        {
            DestroyImmediate(networkManager);
        }
        if (eventListener != null)
        {
            DestroyImmediate(eventListener);
        }
		
	}


    public PhotonView getCurrentBroadcasterView()
    {
        if(Camera.main == null)
        {
            return null;
        }
		PhotonView other = Camera.main.transform.parent.gameObject.GetComponent<PhotonView>();
		
		if(other == null)
		{
			return null;
		}
        return other;
    }

    public PhotonPlayer getCurrentBroadcaster(){
        PhotonView other = getCurrentBroadcasterView();
        if (other == null)
        {
            return null;
        }
        return other.owner;
    } 

	/// <summary>
	/// Searches only the other players, so the local player's own id returns null.
	/// </summary>
	public PhotonPlayer getPlayerByID(int id)
	{
		PhotonPlayer[] players = PhotonNetwork.otherPlayers;
		foreach(PhotonPlayer player in players)
		{
			if(player.ID == id)
			{
				return player;
			}
		}
		return null;
	}



	/// <summary>
	/// The broadcaster's object at the time of the request; setMode spawns the new broadcaster from
	/// it when this client is promoted.
	/// </summary>
	GameObject spectatorPlayerToBe;
	public void requestBroadcast(){
		Debug.Log("Calling...");
		if(getCurrentBroadcaster() == PhotonNetwork.player)
		{
			return;
		}
		Debug.Log("Seting new broadcaster...");
		spectatorPlayerToBe = getBroadcasterGameobject();
		PhotonNetwork.RaiseEvent(2, PhotonNetwork.player.ID, false, null);
	}

    public GameObject getBroadcasterGameobject()
	{
		PhotonView view = getCurrentBroadcasterView();
		if(view == null)
		{
			Debug.LogError("Cannot find a broadcaster...");
			return null;
		}

		return view.gameObject;
	}

	/// <summary>
	/// Does nothing when the mode is unchanged, and every branch ends with the new mode stored.
	/// With screenshareMode NONE, going from Off to Spectate matches no branch and only stores the
	/// mode.
	/// </summary>
	public void setMode(SpectatorMode newMode)
    {


		if (mode != newMode) {

			if ( (mode == SpectatorMode.Broadcast) && (newMode == SpectatorMode.Spectate) ) {	//Host clicked Viewlist's Sync


				PhotonNetwork.DestroyPlayerObjects(PhotonNetwork.player.ID);//destroys "newBroadcasterPref(Clone)"
				localPlayer.SetActive(false);
				ScreenshareLobbyScript.screenshareMode = Screenshare.VIEW_CONTROL;

			} else if ( (mode == SpectatorMode.Spectate) && (newMode == SpectatorMode.Broadcast) ) {
				//Broadcast our new model to other clients
				mode = newMode;
				ScreenshareLobbyScript.screenshareMode = Screenshare.BROADCAST_CONTROLLED;
				if (spectatorPlayerToBe != null)
				{
					networkManager.spawnSpectator(spectatorPlayerToBe);
				}
				else
				{
					networkManager.spawnSpectator(localPlayer);
				}

			} else if (mode == SpectatorMode.Off && ScreenshareLobbyScript.screenshareMode != Screenshare.NONE) {
                mode = newMode;
                init();

			} else if (newMode == SpectatorMode.Off) { //Remote Desktop connected when in Viewlist Sync mode, Host let go of Viewlist sync.
				waitingPrefab.SetActive(false);
                //Clean up feature, Allows Viewer to keep camera control even after host lets go of screen sync
                GameObject player = (getBroadcasterGameobject() == null) ? localPlayer : getBroadcasterGameobject();
				
				StartCoroutine(setPositions(player, localPlayer));

			    PhotonNetwork.LeaveRoom();
			}

			mode = newMode;
		}
	}

    /// <summary>
    /// The int maps straight to the enum: 0 Off, 1 Spectate, 2 Broadcast.
    /// </summary>
    public void setEditorMode(int mode)
    {
        Debug.Log("SET EDITOR MODE");
        setMode((SpectatorMode)mode);
    }
}
