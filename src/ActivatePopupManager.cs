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
        AccountManager _SA = FindObjectOfType<AccountManager>();

        _SA.email.text = PlayerPrefs.GetString("email");
        _SA.password.text = PlayerPrefs.GetString("password");
        SyraRia api = new SyraRia();
        Debug.Log("start login");
        StartCoroutine(api.login(PlayerPrefs.GetString("email"), PlayerPrefs.GetString("password"), loginVal =>
        {
            Debug.Log("token");
            if (loginVal.access_token != null)
            {
                Debug.Log("token not null");
                if (!loginVal.activated)
                {
                    StartCoroutine(api.resendActivationLink(loginVal.access_token, done =>
                    {
                        GameObject.Find("PopupResendText").GetComponent<UnityEngine.UI.Text>().text = "Email sent to:  " + PlayerPrefs.GetString("email");
                    }));
                   
                }
            }
            else {
                Debug.Log("token IS null");
            }

        }, error =>
        {
            Debug.Log("bool error");
        }));

    }

    public void resetRegistration()
    {
        AccountManager _SA = FindObjectOfType<AccountManager>();

        _SA.LogoutButtonPressed();


        UnityEngine.SceneManagement.SceneManager.LoadScene("Scenes/Login", UnityEngine.SceneManagement.LoadSceneMode.Single);
        
    }
}
