/*
 * Sends the main camera's rotation when Photon serializes this view; incoming data is ignored.
 */
using UnityEngine;

public class CameraTracking2 : MonoBehaviour {

	public void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info){
		if(stream.isWriting){
			stream.SendNext(Camera.main.transform.rotation);
		}
	}
}
