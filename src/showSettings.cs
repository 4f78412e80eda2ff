/*
 * Shows or hides the settings button from the static showSettingsOn flag, which is read only once,
 * in Start.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class showSettings : MonoBehaviour
{

    [SerializeField]
    private GameObject SettingsButton;

    public static bool showSettingsOn = true;
    public static bool showModelSetup = true;

    // Use this for initialization
    void Start()
    {
        Debug.Log("from show: " + showSettingsOn);
        if (showSettingsOn)
            SettingsButton.SetActive(true);
        else
            SettingsButton.SetActive(false);

    }

}
