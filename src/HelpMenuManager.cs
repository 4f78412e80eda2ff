/*
 * Closes the on-screen help menu, or replaces it with the settings or screenshare panel. Before
 * opening a panel, it saves the main camera's position and rotation into MainMenuManager and
 * freezes camera movement through CameraMove's static flags. A coroutine then instantiates the
 * panel prefab from Resources. Both panel paths and the close path turn off the more icon on
 * ActiveScreenManager when one exists.
 */
using UnityEngine;
using System.Collections;

using Photon;
using UnityEngine.Networking;
using Newtonsoft.Json;
using Assets.Scripts.UI;

public class HelpMenuManager : MonoBehaviour
{

    public HelpMenuManager()
    {
    }

    //hide the help menu
    public void hideHelp()
    {

        //Stop network hyperlink interactions with the bookmarking mode
        PhotonNetwork.RaiseEvent(10, JsonConvert.SerializeObject(0), false, null);

        MainMenuManager.isMenuShowing = false;
        if (FindObjectOfType<ActiveScreenManager>())
        {
            FindObjectOfType<ActiveScreenManager>().moreIconOn = false;
        }

        // Destroying the host object removes the help menu itself, so this step comes after the
        // shared flags are reset.
        Destroy(gameObject);
    }

    public void showMeasurement()
    {
    }

    public void showSettings()
    {
        // The help menu is found by the name Unity gives its instantiated clone, so this lookup
        // depends on that prefab name.
        Destroy(GameObject.Find("OnScreenHelpMenu(Clone)"));

        MainMenuManager.holdCameraPosition = Camera.main.transform.position;
        MainMenuManager.holdCameraRotation = Camera.main.transform.rotation.eulerAngles;

        //stop camera movement
        if (FindObjectOfType<CameraMove>())
        {
            CameraMove.openedMenu = true;
            CameraMove.openedModelSetupMenu = true;
        }

        StartCoroutine(loadSettings());

    }

    public void showScreenshare()
    {
        Destroy(GameObject.Find("OnScreenHelpMenu(Clone)"));

        MainMenuManager.holdCameraPosition = Camera.main.transform.position;
        MainMenuManager.holdCameraRotation = Camera.main.transform.rotation.eulerAngles;

        //stop camera movement
        if (FindObjectOfType<CameraMove>())
        {
            CameraMove.openedMenu = true;
            CameraMove.openedModelSetupMenu = true;
        }
        // Unlike showSettings, this path marks the menu as showing; the screenshare panel's
        // closeMenu clears the flag again.
        MainMenuManager.isMenuShowing = true;
        StartCoroutine(loadScreenshare());

    }

    // Loads the settings
    IEnumerator loadSettings()
    {
        Instantiate(Resources.Load("ModelAdvancedSetup", typeof(GameObject)));
        // Yielding one frame lets the new panel's Start methods run before showSettings is called
        // on its MainMenuManager, found by the "(Clone)" name.
        yield return null;
        GameObject.Find("ModelAdvancedSetup(Clone)").GetComponent<MainMenuManager>().showSettings();
        if (FindObjectOfType<ActiveScreenManager>())
        {
            FindObjectOfType<ActiveScreenManager>().moreIconOn = false;
        }
    }

    // Loads the screenshare
    IEnumerator loadScreenshare()
    {
        Instantiate(Resources.Load("ScreenshareSetup", typeof(GameObject)));
        yield return null;
        if (FindObjectOfType<ActiveScreenManager>())
        {
            FindObjectOfType<ActiveScreenManager>().moreIconOn = false;
        }
    }
}
