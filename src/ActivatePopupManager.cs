/*
 * Backs the email-activation popup: on wake it shows the stored email, it closes by destroying its
 * clone by name, it resends the activation link using the saved API token, or it logs out and
 * returns to the Login scene.
 */
using UnityEngine;

public class ActivatePopupManager : MonoBehaviour {

    void Awake()
    {
        GameObject.Find("ActivateEmailText").GetComponent<UnityEngine.UI.Text>().text = PlayerPrefs.GetString("email");
    }


    public void okButton()
    {
        Destroy(GameObject.Find("PopupActivatePrefab(Clone)"));
    }

    public void resendActivation()
    {
        AccountManager accountManager = FindObjectOfType<AccountManager>();

        // Copies the stored email into AccountManager's email field before the request starts.
        accountManager.email.text = PlayerPrefs.GetString("email");
        SyraRia api = new SyraRia();
        // no password is stored: the resend goes with the token that the login or registration saved
        StartCoroutine(api.resendActivationLink(SyraRia.getApiToken(), done =>
        {
            GameObject.Find("PopupResendText").GetComponent<UnityEngine.UI.Text>().text = "Email sent to:  " + PlayerPrefs.GetString("email");
        }));

    }

    public void resetRegistration()
    {
        AccountManager accountManager = FindObjectOfType<AccountManager>();

        // The stored session is cleared before the Login scene replaces every loaded scene.
        accountManager.LogoutButtonPressed();


        UnityEngine.SceneManagement.SceneManager.LoadScene("Scenes/Login", UnityEngine.SceneManagement.LoadSceneMode.Single);
        
    }
}
