using UnityEngine;
using System.Collections;

/// <summary>
/// Joins the Photon room named by SetRoom and replaces the local spectator with a networked one.
/// </summary>
public class NetworkManager : Photon.PunBehaviour {

	bool connectedToRoom = false;
	string room = "";
	string gameVersion = "0.1";

	public static int currentFileID = 0;

	public void SetRoom(string _room){
		room = _room;
	}

	public override void OnJoinedLobby(){
		PhotonNetwork.autoCleanUpPlayerObjects = true;
		// The room is hidden from lobby listings, so it can only be joined by its exact name;
		// MaxPlayers 0 means no player limit in Photon.
		RoomOptions ro = new RoomOptions(){ IsVisible = false, MaxPlayers = 0 };
		PhotonNetwork.JoinOrCreateRoom(room, ro, TypedLobby.Default);
	}

	/// <summary>
	/// Toggles the connection: if already connected it disconnects, and OnDisconnectedFromPhoton
	/// then reconnects.
	/// </summary>
	public void connect(){
		if(PhotonNetwork.connected){
			PhotonNetwork.Disconnect();
		}else{
			PhotonNetwork.ConnectUsingSettings(gameVersion);
		}
	}

	/// <summary>
	/// Reconnects on any disconnect, including one caused by connect itself.
	/// </summary>
	public override void OnDisconnectedFromPhoton ()
	{
		connect();
	}

	public void spawnSpectator(GameObject from){
		if(PhotonNetwork.connected && SpectatorManager.getSpectatorManager().mode == SpectatorManager.SpectatorMode.Broadcast && from != null){
			from.SetActive(false);
			//Instantiate a new prefab to be the local player's avatar in the scene
			GameObject to = PhotonNetwork.Instantiate("Photon", from.transform.position, from.transform.rotation, 0);

			StartCoroutine(setPositions(from, to));	//use a coroutine to handle waiting otherwise there are synchronization issues between photon instantiation and local movements
		}else if(from != null){
			from.SetActive(false);
		}
	}

	/// <summary>
	/// Three end-of-frame waits give the networked copy time to initialise before its pose is
	/// overwritten.
	/// </summary>
	IEnumerator setPositions(GameObject from, GameObject to){
		yield return new WaitForEndOfFrame();       //wait for Instantiate
		yield return new WaitForEndOfFrame();       //wait for Start and Awake
		yield return new WaitForEndOfFrame();       //wait for Update
		//set Position from one to the other

		to.transform.position = from.transform.position;
		Camera fromCamera = from.GetComponentInChildren<Camera>(true);
		Camera toCamera = to.GetComponentInChildren<Camera>();
		toCamera.transform.rotation = fromCamera.transform.rotation;

		yield return null;
	}


	public override void OnJoinedRoom ()
	{
		PhotonNetwork.player.NickName = SpectatorManager.nickname;
		connectedToRoom = true;
		spawnSpectator(SpectatorManager.getSpectatorManager().localPlayer);
	}


}
