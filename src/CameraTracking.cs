using UnityEngine;

/// <summary>
/// Sends the host camera rotation to spectators and eases each spectator's camera toward it.
/// </summary>
public class CameraTracking : MonoBehaviour {

	public Camera cam;

	Quaternion rotation;
	float lastTime;
	float lastSynchronizationTime;

    //allows us to turn off writing while world bookmarking gizmos are active
    public bool shouldWrite = true;

    public CameraTracking(){

	}
	
	public void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info)
	{ 

		// Write and read both depend on the local mode, so sender and receivers must be in
		// broadcast and spectate.
		if (stream.isWriting) {

            //if the client is the master and able to send, it send the camera gameObject's  rotation

            if (SpectatorManager.getSpectatorManager().mode == SpectatorManager.SpectatorMode.Broadcast) {

                stream.SendNext(Camera.main.transform.rotation); 

            }

        } else {

            //if the object is not the master client
            //accept (read) the rotation and apply it

            if (SpectatorManager.getSpectatorManager().mode == SpectatorManager.SpectatorMode.Spectate){

				lastTime = Time.time - lastSynchronizationTime;
				lastSynchronizationTime = Time.time;

                rotation = (Quaternion)stream.ReceiveNext();

            }

		}

	}

	void FixedUpdate(){

        //if in spectator mode, get the transform info from the server
        if (PhotonNetwork.connected && SpectatorManager.getSpectatorManager().mode == SpectatorManager.SpectatorMode.Spectate)
        {
            // Lerp factor Time.deltaTime * 5 covers about 10% of the gap per step at a 0.02 s
            // fixed step.
            cam.transform.rotation = Quaternion.Lerp(cam.transform.rotation, rotation, Time.deltaTime * 5);
        }
        else if (PhotonNetwork.connected && PhotonNetwork.isMasterClient && PhotonNetwork.playerList.Length > 1)
        {

            // With others in the room, the master sends event 1 with the open model id every fixed
            // step.
            PhotonNetwork.RaiseEvent(1, CloudTrackandMove.modelData.id, true, null);
        }
	}

}
