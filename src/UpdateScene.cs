/*
 * Adds the cloud scene on top of the current one, using the spectator variant when
 * broadcastScreenshare is set, then refreshes environment lighting with
 * DynamicGI.UpdateEnvironment.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UpdateScene : MonoBehaviour
{

    GameObject player;
    GameObject manager;
    // Use this for initialization
    void Start()
    {
        if (UserSettingsManager.broadcastScreenshare == true)
        {
            SceneManager.LoadScene("CloudSceneAdditiveSpectator", LoadSceneMode.Additive);
        }
        else
        {
            SceneManager.LoadScene("CloudSceneAdditive", LoadSceneMode.Additive);
        }


        DynamicGI.UpdateEnvironment();
    }

}
