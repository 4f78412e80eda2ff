/*
 * Keeps a UI list of the names of everyone in the current room, one elementPrefab instance per
 * player under this transform. Joining sets the local nickname first and then builds the list; a
 * player joining or leaving, or the object being enabled, rebuilds it from scratch; leaving the
 * room empties it.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon;
using System.Collections.Generic;
using System;

public class UserList : PunBehaviour {
    public Transform elementPrefab;
    void OnJoinedRoom()
    {
        PhotonNetwork.player.NickName = SpectatorManager.nickname;
        UpdatePlayerList();
    }

    void OnLeftRoom()
    {
        ClearPlayerList();
    }

    void OnPhotonPlayerConnected(PhotonPlayer other)
    {
        UpdatePlayerList();
    }

    void OnPhotonPlayerDisconnected(PhotonPlayer other)
    {
        UpdatePlayerList();
    }

    void UpdatePlayerList()
    {
        ClearPlayerList();

        foreach (PhotonPlayer player in PhotonNetwork.playerList)
        {
            Transform telement = Instantiate<Transform>(elementPrefab);
            telement.SetParent(transform, false);

            telement.GetComponentInChildren<Text>().text = player.NickName;
        }
    }

    void OnEnable()
    {
        UpdatePlayerList();
    }

    static Action<GameObject> DestroyChild = x => Destroy(x);
    /// <summary>
    /// Children are gathered before any is destroyed, and Destroy takes effect at the end of the
    /// frame, so the new entries briefly sit beside the old ones.
    /// </summary>
    void ClearPlayerList()
    {
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in transform)
        {
            children.Add(child.gameObject);
        }
        children.ForEach(DestroyChild);
    }
}
