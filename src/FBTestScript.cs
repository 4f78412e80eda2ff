/*
 * Drives Facebook sign-in and trades the Facebook access token for a server account. Awake starts
 * FB.Init, and once it finishes SetInit either shows the logged-in menus or starts a
 * read-permission login. That login's AuthCallBack feeds the same DealWithFBMenus switch. For a
 * logged-in user, DealWithFBMenus fires Graph requests for name, picture and email and starts the
 * sendToken coroutine. The coroutine's callback stores the server's token, email, role, id and
 * notes flag and re-enables the gallery button. A failed token request or a logged-out state shows
 * the logged-out dialog and the home screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Facebook.Unity;
using UnityEngine.UI;
using Newtonsoft.Json;
using UnityEngine.Networking;

public class FBTestScript : MonoBehaviour
{
    /// <summary>
    /// These two dialog roots are toggled as a pair by DealWithFBMenus, so one is active and the
    /// other inactive after each call.
    /// </summary>
    public GameObject DialogLoggedIn;
    public GameObject DialogLoggedOut;
    /// <summary>
    /// DialogUsername must carry a Text and DialogProfilePic an Image, because the display
    /// callbacks fetch these components on every result.
    /// </summary>
    public GameObject DialogUsername;
    public GameObject DialogProfilePic;

    /// <summary>
    /// The gallery entry button is disabled with a waiting label while the server login runs, and
    /// only the sendToken success callback re-enables it.
    /// </summary>
    [SerializeField] private GameObject FBGalleryButton;
   
    private void Awake()
    {

        // SetInit runs once the SDK is ready, so no FB call is made before it. OnHideUnity
        // receives whether the game is shown.
        FB.Init(SetInit, OnHideUnity);
       
    }

    void SetInit()
    {
        // A session the SDK already holds skips the login dialog; otherwise the user is asked to
        // log in right away.
        if (FB.IsLoggedIn)
        {
            Debug.Log("FB is logged in");
            DealWithFBMenus(FB.IsLoggedIn);
        }
        else
        {
            Debug.Log("FB is not logged in");
            FBlogin();
        }
     
    }

    /// <summary>
    /// Posts the access token as a URL-encoded form field. The callback only runs when the request
    /// reports no error; on an error the logged-out menus are shown.
    /// </summary>
    public IEnumerator sendToken(string token, Action<UserData> responseToken)
    {
        string url = SyraRia.url;
        UnityWebRequest request = new UnityWebRequest(url+"/api/social/login");
        byte[] bodyRaw = Encoding.UTF8.GetBytes("token=" + token);
        request.uploadHandler = new UploadHandlerRaw(bodyRaw);
        request.downloadHandler = new DownloadHandlerBuffer();
        request.method = "POST";
        request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded; charset=utf-8");
        request.SetRequestHeader("Accept", "application/json");

        // The coroutine resumes only when the request completes, so nothing below runs before a
        // response or error.
        yield return request.Send();

        Debug.Log("Social login response received");
        if (request.isError)
        {
            // no server token: back to the logged-out menus and the login screen
            DealWithFBMenus(false);
        }
        else
        {
            // The body is read as JSON into UserData; its token, email, type, id and allow_notes
            // fields are consumed by the callback built in DealWithFBMenus.
            UserData data = JsonConvert.DeserializeObject<UserData>(request.downloadHandler.text);
            responseToken(data);
        }
    }

    void OnHideUnity(bool isGameShown)
    {
        // A time scale of 0 freezes Time.deltaTime-driven updates while the game is hidden, and 1
        // restores normal speed.
        if (!isGameShown) { Time.timeScale = 0; } else { Time.timeScale = 1; }
    }

    public void FBlogin()
    {
        // public_profile and email back the first_name and email Graph requests made in
        // DealWithFBMenus.
        List<string> readPermissions = new List<string>();
        readPermissions.Add("public_profile");
        readPermissions.Add("email");
        readPermissions.Add("user_friends");
        FB.LogInWithReadPermissions(readPermissions, AuthCallBack);

    }

    public void FBshares()
    {
        List<string> sharePermissions = new List<string>();
        sharePermissions.Add("publish_actions");
        // This shares AuthCallBack, so a successful publish-permission login also reruns
        // DealWithFBMenus and the server login.
        FB.LogInWithPublishPermissions(sharePermissions, AuthCallBack);

    }

    public void FBLogout()
    {
        // Only the SDK session is ended here; the menus, PlayerPrefs values and SyraRia state set
        // at login are not touched by this method.
        FB.LogOut();
    }

    void AuthCallBack(IResult result)
    {
        // On an error the menus are left as they are; otherwise the current login state chooses
        // which menus to show.
        if (result.Error != null)
        {
            Debug.Log(result.Error);
        }
        else
        {
            if (FB.IsLoggedIn)
            {
                Debug.Log("FB is logged in");
            }
            else
            {
                Debug.Log("FB is not logged in");
            }

            DealWithFBMenus(FB.IsLoggedIn);
        }
    }

    void DealWithFBMenus(bool isLoggedIn)
    {
        if (isLoggedIn)
        {
            // The button stays locked until the sendToken callback below unlocks it and switches
            // its label.
            FBGalleryButton.GetComponent<Button>().interactable = false;
            FBGalleryButton.GetComponentInChildren<Text>().text = "Logging in to vCAD...";
            DialogLoggedIn.SetActive(true);
            DialogLoggedOut.SetActive(false);
            // The three Graph requests and the token post run independently, so their callbacks
            // can arrive in any order. DisplayEmail and the token callback both set the email, and
            // whichever finishes last wins.
            FB.API("/me?fields=first_name", HttpMethod.GET, DisplayUsername);

            FB.API("/me/picture?type=square&height=128&width=128", HttpMethod.GET, DisplayProfilePic);

            FB.API("/me?fields=email", HttpMethod.GET, DisplayEmail);

            // This reads the SDK's current access token, which a successful login provides; the
            // lambda runs only when the post returns without an error.
            StartCoroutine(sendToken(Facebook.Unity.AccessToken.CurrentAccessToken.TokenString, data =>
            {
                SyraRia.setApiToken(data.token);
                SyraRia.setEmail(data.email);

                // allow_notes is stored as 1 or 0 because PlayerPrefs has no boolean type.
                PlayerPrefs.SetString("UserRole", data.type);
                PlayerPrefs.SetInt("UserID", data.id);
                PlayerPrefs.SetInt("allowNotes", data.allow_notes ? 1 : 0);
                PlayerPrefs.Save();

                // The role names map to userRole 1, 2 and 3; any other value, for example "Admin",
                // falls through to 0.
                if (data.type == "Free")
                {
                    UserSettingsManager.userRole = 1;
                }
                else if (data.type == "Personal")
                {
                    UserSettingsManager.userRole = 2;
                }
                else if (data.type == "Professional")
                {
                    UserSettingsManager.userRole = 3;
                }
                else
                {
                    UserSettingsManager.userRole = 0;
                }

                // This marks that a Facebook login succeeded; the stored value is the literal
                // "yes", not an id.
                PlayerPrefs.SetString("FacebookID", "yes");
                PlayerPrefs.Save();
                FBGalleryButton.GetComponent<Button>().interactable = true;
                FBGalleryButton.GetComponentInChildren<Text>().text = "Go to the Gallery";

            }));


            Debug.Log("FB access token received");
        }
        else
        {
            DialogLoggedIn.SetActive(false);
            DialogLoggedOut.SetActive(true);
            // A SceneLoader must exist in the scene, because the home screen is shown on every
            // logged-out result, including a failed token request.
            FindObjectOfType<SceneLoader>().showHome();
        }
    }

    void DisplayUsername(IResult result)
    {
        Text UserName = DialogUsername.GetComponent<Text>();
        if (result.Error == null)
        {
            // first_name comes from the /me?fields=first_name request, and the greeting is written
            // back to the same Text component.
            UserName.text = "Welcome to the vCAD App, " + result.ResultDictionary["first_name"];

            DialogUsername.GetComponent<Text>().text = UserName.text;
        }
        else
        {
            Debug.Log("FB ERROR");
            Debug.Log(result.Error);
        }
    }

    void DisplayProfilePic(IGraphResult result)
    {
        // Only a returned texture updates the image. The sprite rect covers 128 by 128 pixels, the
        // size asked for in the picture request, and its pivot is the bottom-left corner (Vector2
        // zero).
        if (result.Texture != null)
        {
            Image ProfilePic = DialogProfilePic.GetComponent<Image>();
            ProfilePic.sprite = Sprite.Create(result.Texture, new Rect(0, 0, 128, 128), new Vector2());
        }
    }

    void DisplayEmail(IResult result)
    {
        if (result.Error == null)
        {
            // A successful result overwrites any email the server callback has already set.
            SyraRia.setEmail(result.ResultDictionary["email"].ToString());
        }
    }
}
