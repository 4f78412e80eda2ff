/*
 * Listens for LAN broadcasts as a client and joins the first server that announces itself.
 */
using UnityEngine;
using UnityEngine.Networking;

public class LocalNetworkDiscover : NetworkDiscovery {

	// Use this for initialization
	void Start () {
		Initialize ();
		StartAsClient ();

	}


	//Client Methods
	public override void OnReceivedBroadcast (string fromAddress, string data)
	{
		Debug.Log ("HERE!");
		UnityEngine.Networking.NetworkManager.singleton.networkAddress = fromAddress;
		UnityEngine.Networking.NetworkManager.singleton.StartClient ();
		// Stops listening once connecting, so later broadcasts don't start the client again.
		StopBroadcast ();

	}



}
