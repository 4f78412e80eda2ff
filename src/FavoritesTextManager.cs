/*
 * Each frame, hides the login button while SyraRia reports an email longer than one character, and
 * shows it otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class FavoritesTextManager : MonoBehaviour
{

    [SerializeField] GameObject loginText;
    [SerializeField] GameObject loginButton;

    private void Update()
    {
        if (SyraRia.getUserEmail().Length > 1)
        {
            loginButton.SetActive(false);
        }
        else
        {
            loginButton.SetActive(true);
        }

    }
   
}
