/*
 * Checked once in Start: when SyraRia.getUserEmail() is empty, the registration button shows and
 * My Projects is disabled; any other email hides the button and makes My Projects clickable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using System.Security.Cryptography;

public class RegistrationCheck : MonoBehaviour
{
    [SerializeField] private GameObject registrationButton;
    [SerializeField] private GameObject myProjectsButton;

    void Start()
    {
        if ( (SyraRia.getUserEmail()).Length != 0 )
        {
            registrationButton.SetActive(false);
            myProjectsButton.GetComponent<UnityEngine.UI.Button>().interactable = true;
        }
        else
        {
            registrationButton.SetActive(true);
            myProjectsButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
        }
    }
}
