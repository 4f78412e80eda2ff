/*
 * Runs the screenshare lobby panel, where a toggle group picks off, host or spectate, with indices
 * matching the Screenshare constants. The chosen mode lives in the static screenshareMode, so it
 * survives the panel being destroyed and reopened, and each change is passed to SpectatorManager.
 * Start fills the lobby and name fields from PlayerPrefs. Each frame, Update keeps the buttons,
 * master-client ownership and status line in step with the mode. The Photon callbacks handle
 * duplicate nicknames and leaving the room.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

using System;
using UnityEngine.UI;
using UnityEngine.Networking;
using Assets.Scripts.UI;

public class ScreenshareLobbyScript : MonoBehaviour {
    /// <summary>
    /// Indexed 0 off, 1 host, 2 spectate; the code indexes these directly, so at least three
    /// toggles are needed.
    /// </summary>
    [SerializeField]
    private Toggle[] screenshareType;
    [SerializeField]
    private InputField screenshareLobbyInput;
    [SerializeField]
    private InputField screenshareNameInput;
    [SerializeField]
    private GameObject screensharehareButton;
    [SerializeField]
    private GameObject userControlButton;
    [SerializeField]
    private GameObject removeButton;
    [SerializeField]
    private GameObject contentList;
    [SerializeField]
    private Text statusText;



    private SpectatorManager spectatormanager;

    /// <summary>
    /// Nickname chosen from the player list; empty means none is chosen, which disables the remove
    /// button.
    /// </summary>
    public string userSelected = string.Empty;

    public static int screenshareMode = Screenshare.NONE;
    public static class ScreenshareMode { public const int Off = 0; }
    /// <summary>
    /// Copied once in Start from UserSettingsManager, so a role change made while the panel is open
    /// is not seen here.
    /// </summary>
    private int userRole;
    public bool inSession;

    public ScreenshareLobbyScript(){}

	// Use this for initialization
	void Start () {

        spectatormanager = SpectatorManager.getSpectatorManager();
        turnOffButtons();

        userRole = UserSettingsManager.userRole;

        //set Lobby field name
        if (PlayerPrefs.HasKey("screensharelobby"))
        {
            screenshareLobbyInput.text = PlayerPrefs.GetString("screensharelobby");
        }else if (PlayerPrefs.HasKey("email"))
        {
            screenshareLobbyInput.text = PlayerPrefs.GetString("email");
        }else
        {
            // With neither a saved lobby nor an email, the lobby name is built from the loaded
            // model's id.
            screenshareLobbyInput.text = "Meeting" + CloudTrackandMove.modelData.id;
        }

        //set User name field
        if (PlayerPrefs.HasKey("screensharename"))
        {
            screenshareNameInput.text = PlayerPrefs.GetString("screensharename");
        }else if (PlayerPrefs.HasKey("email"))
        {
            screenshareNameInput.text = PlayerPrefs.GetString("email");
        }else
        {
            screenshareNameInput.text = "GuestUser";
        }

        //set toggle
        for (int i = 0; i < screenshareType.Length; i++)
        {
            screenshareType[i].isOn = false;
        }

        // Relies on the toggle order matching the Screenshare values; for example, VIEW_CONTROL
        // (2) turns on the spectate toggle.
        screenshareType[ScreenshareLobbyScript.screenshareMode].isOn = true;

        // Any mode above NONE means a session was started earlier, so a reopened panel starts as
        // in session.
        if(ScreenshareLobbyScript.screenshareMode > Screenshare.NONE){

            inSession = true;

        }else{

            inSession = false;

        }

    }

    private void turnOffButtons()
    {
        for (int i = 0; i < screenshareType.Length; i++)
        {
            screenshareType[i].isOn = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Set every frame so the camera stays frozen while the panel is open; closeMenu clears
        // both flags.
        CameraMove.openedMenu = true;
        CameraMove.openedModelSetupMenu = true;
        userControlButton.SetActive(false);

        //user changing screensharing level
        if (screenshareMode == Screenshare.NONE)
        {
            removeButton.SetActive(false);
        }else if (screenshareMode == Screenshare.BROADCAST_CONTROLLED)
        {
            // With only this player in the room there is nobody to remove, so the button is
            // hidden.
            if (PhotonNetwork.playerList.Length <= 1)
            {
                removeButton.SetActive(false);
            }else
            {

                removeButton.SetActive(true);

                if (userSelected == string.Empty)
                {
                    removeButton.GetComponent<Button>().interactable = false;
                }
                else
                {
                    removeButton.GetComponent<Button>().interactable = true;
                }
            }

        }else if (screenshareMode == Screenshare.VIEW_CONTROL)
        {
            removeButton.SetActive(false);

        }

        // Roles below 3 cannot host, so the host toggle is hidden for them.
        if (userRole < 3)
        {
            screenshareType[1].gameObject.SetActive(false);
        }else
        {
            screenshareType[1].gameObject.SetActive(true);
        }

        //if not the master client, become the master client
        if (screenshareMode == Screenshare.BROADCAST_CONTROLLED && !PhotonNetwork.isMasterClient)
        {
            // In host mode this claims master client on every frame until Photon reports the local
            // player as master.
            PhotonNetwork.SetMasterClient(PhotonNetwork.player);
        }

        //update status text
        if (PhotonNetwork.connected && inSession && screenshareMode == Screenshare.BROADCAST_CONTROLLED)
        {

            // Checked in order: a connected host, a connected spectator, any other connected
            // session, then a session still waiting for the connection.
            statusText.text = "Connected as Host";

        }else if (PhotonNetwork.connected && inSession && screenshareMode == Screenshare.VIEW_CONTROL)
        {

            statusText.text = "Connected to room";

        }else if (PhotonNetwork.connected && inSession)
        {

            statusText.text = "Connected";

        }else if (inSession)
        {

            statusText.text = "Connecting to server...";

        }else if (!inSession)
        {

            statusText.text = "Not connected to server";

        }else
        {

            statusText.text = string.Empty;
        }

    }

    // Closes the menu
    public void closeMenu()
    {
        // Enables camera movement
        CameraMove.openedMenu = false;
        CameraMove.openedModelSetupMenu = false;
        MainMenuManager.isMenuShowing = false;

        if (FindObjectOfType<ActiveScreenManager>())
        {
            FindObjectOfType<ActiveScreenManager>().moreIconOn = false;
        }

        Destroy(gameObject);
    }

    //when click a toggle
    public void onShareToggleChange()
    {
        //turn broadcast off, go back to model mode
        if (screenshareType[0].isOn && screenshareMode != Screenshare.NONE)
        {
            // Each branch also requires a mode change, so a repeat call for the mode already
            // active does nothing.
            screenshareMode = Screenshare.NONE;
            spectatormanager.setMode(SpectatorManager.SpectatorMode.Off);
            inSession = false;

        }else if (screenshareType[1].isOn && screenshareMode != Screenshare.BROADCAST_CONTROLLED)
        {
            //if in model mode, go to broadcast mode
            screenshareMode = Screenshare.BROADCAST_CONTROLLED;
            // The lobby name is saved only when a session starts, so Start can fill it in next
            // time.
            PlayerPrefs.SetString("screensharelobby", screenshareLobbyInput.text);
            PlayerPrefs.Save();
            spectatormanager.setMode(SpectatorManager.SpectatorMode.Broadcast);
            inSession = true;

        }else if (screenshareType[2].isOn && screenshareMode != Screenshare.VIEW_CONTROL)
        {
            //if in model mode, go to spectator mode
            screenshareMode = Screenshare.VIEW_CONTROL;
            PlayerPrefs.SetString("screensharelobby", screenshareLobbyInput.text);
            PlayerPrefs.Save();
            Debug.Log("SPEC SPEC");
            spectatormanager.setMode(SpectatorManager.SpectatorMode.Spectate);
            inSession = true;
        }
    }

    public void onPlayerNameChange()
    {
        PlayerPrefs.SetString("screensharename", screenshareNameInput.text);
        PlayerPrefs.Save();

        // Only in a session does the Photon nickname change, get rechecked for duplicates, and
        // refresh the players list.
        if(ScreenshareLobbyScript.screenshareMode > Screenshare.NONE){
            
            PhotonNetwork.player.NickName = screenshareNameInput.text;
            OnPhotonPlayerConnected(PhotonNetwork.player);
            if (FindObjectOfType<ShowPlayersListScript>())
            {
                FindObjectOfType<ShowPlayersListScript>().ListLobbyUsers();
            }

        }
            
    }

    // Photon event watcher 
    public void OnPhotonPlayerConnected(PhotonPlayer player)
    {
        // Counts players whose name equals both the given player's and the local player's. The
        // first match is kept and each later one appends a plus. For example, with the local
        // player and another both named Ann, the second match renames the given player Ann+ and
        // shows that name in the field.
        int matches = 0;

        //every further player with the same user name gets a marker appended
        foreach (PhotonPlayer other in PhotonNetwork.playerList)
        {
            Debug.Log("Finding player : " + other.NickName);

            if (player.NickName == other.NickName && PhotonNetwork.player.NickName == other.NickName)
            {
                if (matches > 0)
                {
                    player.NickName = player.NickName + "+";

                    screenshareNameInput.text = player.NickName;
                }

                matches++;
            }
        }
    }

    // Photon event watcher 
    public void OnLeftRoom()
    {
        Debug.Log(PhotonNetwork.player.NickName + " has left the room");

        // Only a spectator is reset to off here; a host that leaves the room keeps its mode.
        if (spectatormanager.mode == SpectatorManager.SpectatorMode.Spectate){
            //turns off spectator
            spectatormanager.setMode(SpectatorManager.SpectatorMode.Off);
            Debug.Log("Spec turned off");
            ScreenshareLobbyScript.screenshareMode = Screenshare.NONE;
            inSession = false;
        }

    }

    public void onRemoveUser()
    {
        foreach (PhotonPlayer player in PhotonNetwork.playerList)
        {
            // Players are matched by nickname, and a name equal to the master client's is skipped,
            // so selecting the host's own name disconnects nobody.
            if(userSelected == player.NickName && userSelected != PhotonNetwork.masterClient.NickName){

                //Remove the selected user from the room
                PhotonNetwork.CloseConnection(player);
            }
        }
    }

    /// <summary>
    /// Yields once per frame until the local player is master client, then calls done with true.
    /// </summary>
    IEnumerator WaitForMasterClientUpdate(Action<bool> done)
    {

        while (PhotonNetwork.masterClient != PhotonNetwork.player)
        {

            yield return null;

        }

        done(true);

    }

    IEnumerator WaitForBroadcastMode(Action<bool> done)
    {

        while (spectatormanager.mode != SpectatorManager.SpectatorMode.Broadcast)
        {

            yield return null;

        }

        done(true);

    }

    public void requestControl()
    {
        // Passes the broadcast request on to SpectatorManager.
        spectatormanager.requestBroadcast();
    }

}

/// <summary>
/// Values of ScreenshareLobbyScript.screenshareMode, as the spectator code names them.
/// </summary>
public static class Screenshare {
    public const int NONE = 0;
    /// <summary>
    /// These numbers double as indices into screenshareType, so reordering them or the toggles
    /// changes which toggle each mode selects.
    /// </summary>
    public const int BROADCAST_CONTROLLED = 1;
    public const int VIEW_CONTROL = 2;
}
