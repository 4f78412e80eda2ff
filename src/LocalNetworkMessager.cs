using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Sends commands from this client to the server.
/// </summary>
public class LocalNetworkMessager : NetworkBehaviour {


	//Server
    [Command]
	public void CmdSetCurrentFileID(int id)
	{
		Debug.Log (id);
	}


	/* SERVER CALLS. 'CommandActions' are commands that need to first be sent to the client and run on the server*/

	// Use this for initialization
	void Start () {
		// Sends a fixed id of 676 once on Start; as a Command it runs on the server.
		CmdSetCurrentFileID (676);
	}


}
