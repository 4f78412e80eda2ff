/*
 * Mirrors a two-point laser line across the network. A client in Broadcast mode sends both
 * endpoints at each serialization. A client in Spectate mode stores them and applies them to its
 * own LineRenderer on the physics step.
 */
using UnityEngine;
using UnityEngine.UI;

public class LaserTracking : MonoBehaviour
{
    public LineRenderer line;
    Vector3 position0;
    Vector3 position1;

    public bool shouldWrite = true;

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            if (SpectatorManager.getSpectatorManager().mode == SpectatorManager.SpectatorMode.Broadcast)
            {
                stream.SendNext(line.GetPosition(0));
                stream.SendNext(line.GetPosition(1));
            }
        }
        else
        {
            if (SpectatorManager.getSpectatorManager().mode == SpectatorManager.SpectatorMode.Spectate)
            {
                position0 = (Vector3)stream.ReceiveNext();
                position1 = (Vector3)stream.ReceiveNext();
            }
        }
    }

    void FixedUpdate()
    {
        if (SpectatorManager.getSpectatorManager().mode == SpectatorManager.SpectatorMode.Spectate)
        {
            line.SetPosition(0, position0);
            // Endpoint 1 eases toward the received value. With a 0.02 s fixed step the factor is
            // 0.1, so each step closes a tenth of the remaining gap.
            line.SetPosition(1, Vector3.Lerp(line.GetPosition(1), position1, Time.deltaTime*5));
        }
    }
}
