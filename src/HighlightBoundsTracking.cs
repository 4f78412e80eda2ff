/*
 * Mirrors a renderer's world bounds from the broadcasting client to spectators over Photon. The
 * broadcaster writes size then center, and a spectator reads them in that same order. FixedUpdate
 * applies them as this object's local scale and position.
 */
using UnityEngine;

public class HighlightBoundsTracking : MonoBehaviour {

	bool isActive;
	Vector3 size;
	Vector3 center;

	public HighlightBoundsTracking(){

	}
	
	public void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info)
	{ 
		if (stream.isWriting) {

            if (SpectatorManager.getSpectatorManager().mode == SpectatorManager.SpectatorMode.Broadcast)
            {

                stream.SendNext(GetComponent<Renderer>().bounds.size);
                stream.SendNext(GetComponent<Renderer>().bounds.center);

            }

        } else {

            if (SpectatorManager.getSpectatorManager().mode == SpectatorManager.SpectatorMode.Spectate)
            {

                size = (Vector3)stream.ReceiveNext();
                center = (Vector3)stream.ReceiveNext();

			}

		}

	}

	void FixedUpdate(){

        if (SpectatorManager.getSpectatorManager().mode == SpectatorManager.SpectatorMode.Spectate)
        {

            // Before the first update arrives, size is zero, so a spectator sees the object scaled
            // to nothing.
            gameObject.transform.localScale = size;
            gameObject.transform.position = center;

        }
	}

}
