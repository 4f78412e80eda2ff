/*
 * On start, clears the lobby's selected user. On click, selects the name shown in this entry's
 * Text, or clears the selection when that name belongs to the master client.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyUserScript : MonoBehaviour
{
    void Start()
    {
        FindObjectOfType<ScreenshareLobbyScript>().userSelected = string.Empty;
    }

    void Update()
    {
    }

    public void onUserClick()
    {
        if (GetComponentInChildren<Text>().text == PhotonNetwork.masterClient.NickName)
        {
            FindObjectOfType<ScreenshareLobbyScript>().userSelected = string.Empty;
        }
        else
        {
            FindObjectOfType<ScreenshareLobbyScript>().userSelected = GetComponentInChildren<Text>().text;
        }
    }
}
