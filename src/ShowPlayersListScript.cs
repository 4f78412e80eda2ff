using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShowPlayersListScript : MonoBehaviour
{

    [SerializeField] GameObject playerHolder;
    int playerCount = 1;
    // Use this for initialization
    void Start()
    {
        ListLobbyUsers();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        ListLobbyUsers();
    }

    public void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        ListLobbyUsers();
    }

    public void OnPhotonPlayerConnected(PhotonPlayer player)
    {
        ListLobbyUsers();
    }

    public void OnJoinedRoom()
    {
        ListLobbyUsers();
    }

    public void ListLobbyUsers()
    {
        // Entries are only removed and created once the holder is active, since OnEnable and the
        // player events can fire while it is hidden; each waiting call rebuilds the whole list.
        StartCoroutine(WaitForContentHolder((bool obj5) => {
            foreach (var item in FindObjectsOfType<LobbyUserScript>())
            {
                // DestroyImmediate removes the old entries before the rebuild, so they are not counted
                // or shown next to the new ones.
                DestroyImmediate(item.gameObject);
            }
            foreach (PhotonPlayer item in PhotonNetwork.playerList) //loads all current users 
            {
                // Requires a prefab named "LobbyUser" under a Resources folder, with a Text child
                // that holds the nickname.
                GameObject lobbyUser = (GameObject)Instantiate(Resources.Load("LobbyUser", typeof(GameObject)));
                lobbyUser.transform.SetParent(playerHolder.transform);
                lobbyUser.transform.localScale = new Vector3(1f, 1f, 1f);
                lobbyUser.transform.localPosition = new Vector3(0, 0, 0);
                lobbyUser.GetComponentInChildren<Text>().text = item.NickName;
                Debug.Log("Lobby : " + item.NickName);
            }
            playerCount = PhotonNetwork.playerList.Length;
        }));
    }

    IEnumerator WaitForContentHolder(System.Action<bool> done)
    {
        while (!playerHolder.GetActive())
        {
            Debug.Log(playerHolder.GetActive());
            yield return null;
        }
        done(true);
    }
}
