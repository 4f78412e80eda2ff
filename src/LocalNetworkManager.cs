/*
 * Extends the network manager so that losing the server connection restarts LAN discovery, letting
 * the client rejoin.
 */
using UnityEngine;
using UnityEngine.Networking;

public class LocalNetworkManager : UnityEngine.Networking.NetworkManager {

	//Override Network Manager Methods

	public override void OnClientDisconnect(NetworkConnection conn)
	{
		// Discovery is set up again before listening, since it was stopped when the client
		// connected.
		FindObjectOfType<LocalNetworkDiscover> ().Initialize ();
		FindObjectOfType<LocalNetworkDiscover> ().StartAsClient();
		base.OnClientDisconnect (conn);
	}

	public override void OnClientConnect(NetworkConnection conn)
	{
		Debug.Log ("Hello I Connected");
		base.OnClientConnect (conn);
	}

}
