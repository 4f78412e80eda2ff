/*
 * Declares two network-synced values; Update resets currentID to 1 every frame.
 */
using UnityEngine;
using UnityEngine.Networking;

public class CameraSync : NetworkBehaviour {

	[SyncVar] int currentID = 1;
	[SyncVar] string currentBuild;


	void Update(){
		currentID = 1;
	}
}
