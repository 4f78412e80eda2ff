/*
 * Polls SyraRia's email every frame to choose between the account button and the login button,
 * making the visible one clickable.
 */
using UnityEngine;
using UnityEngine.UI;

public class GalleryTextManager : MonoBehaviour
{

    [SerializeField] private GameObject loginButton;
    [SerializeField] private GameObject accountButton;


    private void Update()
    {
        // An email that is empty or one character long counts as logged out.
        if (SyraRia.getUserEmail().Length > 1)
        {
            loginButton.SetActive(false);
            accountButton.SetActive(true);
            accountButton.GetComponent<Button>().interactable = true;
        }
        else
        {
            loginButton.SetActive(true);
            loginButton.GetComponent<Button>().interactable = true;
            accountButton.SetActive(false);
        }
    }
   
  

}
