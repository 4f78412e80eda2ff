/*
 * Fills the account dialog with the signed-in user's email and avatar. Start writes the stored
 * email into a text element it finds by name. It then downloads the avatar when
 * UserSettingsManager.InternetOn is set, or otherwise loads a copy cached under the persistent
 * data path. AvatarDownload caches a downloaded image into the same per-user folder that the
 * offline branch reads, so an avatar fetched once can be shown later without a connection. If the
 * download fails, a Facebook marker in PlayerPrefs decides whether the Graph API callbacks supply
 * the picture and name or the email is shown instead.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Networking;
using Facebook.Unity;

public class AccountModalManager : MonoBehaviour {

    
    //which facebook info we are changing UI elements to
    public GameObject DialogProfilePic;
    public GameObject DialogUsername;
    
    // Use this for initialization
    void Start()
    {
        //set email or ""
        if (PlayerPrefs.GetString("email").Length > 1)
        {
            // Reached only when the stored email is longer than one character; a one-character or
            // missing value falls to the else branch and clears the text.
            GameObject.Find("UsernameText").GetComponent<Text>().text = PlayerPrefs.GetString("email");
        }
        else
        {
            GameObject.Find("UsernameText").GetComponent<Text>().text = string.Empty;
        }
        
        if (UserSettingsManager.InternetOn)
        {
            StartCoroutine(AvatarDownload());
        }
        else
        {
            Sprite avatarSprite;
            int id = PlayerPrefs.GetInt("UserID");
            // This is the folder AvatarDownload writes to, keyed by the stored user id; a missing
            // id reads as 0.
            string path = Application.persistentDataPath + "/vCAD/Avatars/" + id;

            if (System.IO.File.Exists(path+"/app.jpg"))
            {
                Debug.Log("loading thumbnail from storage");

                byte[] fileData;
                Texture2D tex = null;
                fileData = System.IO.File.ReadAllBytes(path+"/app.jpg");
                // The 2x2 size is only a starting size, because LoadImage resizes the texture to
                // match the decoded image.
                tex = new Texture2D(2, 2);
                tex.LoadImage(fileData);

                // The rect covers the whole texture, and the pivot (0.5, 0.5) centres the sprite.
                avatarSprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));

                // overrideSprite is shown in place of the Image's own sprite without replacing it.
                DialogProfilePic.GetComponent<Image>().overrideSprite = avatarSprite;

            }
            else
            {
                // With no cached file, the username text gets the stored email instead of a
                // picture appearing.
                DialogUsername.GetComponent<Text>().text = PlayerPrefs.GetString("email");
            }
        }
        
    }
    


    IEnumerator AvatarDownload()
    {
        
        int userID = PlayerPrefs.GetInt("UserID");
        string dir = Application.persistentDataPath + "/vCAD/Avatars/" + userID;
        
         UnityWebRequest req = UnityWebRequest.GetTexture("https://s3.amazonaws.com/modelviewer-storage/avatars/"+userID+"/app.jpg");
         yield return req.Send();
            // Only a 200 response counts as success; any other code goes to the Facebook or email
            // fallback.
            if(req.responseCode == 200)
            {
                Texture2D texture = DownloadHandlerTexture.GetContent(req);
                Sprite avatarSprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                //profile on main menu
                DialogProfilePic.GetComponent<Image>().overrideSprite = avatarSprite;
            
                Debug.Log("Loading vCAD Avatar");
                //cache avatar
                if (texture != null)
                {
                    // Creates the per-user folder on the first cache, so WriteAllBytes has a
                    // directory to write into.
                    if (!System.IO.Directory.Exists(dir))
                    {
                        System.IO.Directory.CreateDirectory(dir);
                        Debug.Log("write folder");
                    }
                    else
                    {
                        Debug.Log(dir);
                    }
                    
                    // The bytes are PNG-encoded under the app.jpg name; LoadImage in Start decodes
                    // either format when reading it back.
                    System.IO.File.WriteAllBytes(dir + "/" + "app.jpg", texture.EncodeToPNG());
                    Debug.Log("Avatar Cached");
                }
            }
            else
            {
                //fb avatar and name
                if (PlayerPrefs.HasKey("FacebookID"))
                {
                    // The Graph calls run only when the key holds exactly "yes"; a present key
                    // with any other value leaves the dialog as it is.
                    if (PlayerPrefs.GetString("FacebookID") == "yes")
                    {
                        // Both calls are asynchronous and answer through DisplayProfilePic and
                        // DisplayUsername in whatever order they complete.
                        FB.API("/me/picture?type=square&height=128&width=128", Facebook.Unity.HttpMethod.GET, DisplayProfilePic);
                        FB.API("/me?fields=name,first_name,last_name,email", Facebook.Unity.HttpMethod.GET, DisplayUsername);

                    }


                }
                else
                {
                    DialogUsername.GetComponent<Text>().text = PlayerPrefs.GetString("email");

                }
            }
        
    }

    //logout for email login
    public void Logout()
    {
        AccountManager manager = FindObjectOfType<AccountManager>();
        manager.LogoutButtonPressed();
        // After AccountManager handles the logout, the static gallery refresh flag is raised and
        // the dialog removes itself.
        GalleryModelManager.requestGalleryRefreshOn = true;
        Destroy(gameObject);
    }


    //fb methods
    void DisplayProfilePic(IGraphResult result)
    {

        if (result.Texture != null)
        {
            Image spr = DialogProfilePic.GetComponent<Image>();
            // The 128x128 rect matches the size asked for in the Graph request, and the default
            // Vector2 puts the pivot at the bottom-left.
            spr.sprite = Sprite.Create(result.Texture, new Rect(0, 0, 128, 128), new Vector2());
        }
    }
    void DisplayUsername(IResult result)
    {
        Text UserName = DialogUsername.GetComponent<Text>();

        if (result.Error == null)
        {
            // Builds two lines: a greeting with the first and last name, then the email on the
            // next line.
            UserName.text = "Welcome " + result.ResultDictionary["first_name"] + " " + result.ResultDictionary["last_name"] + "\n" + result.ResultDictionary["email"];

            DialogUsername.GetComponent<Text>().text = UserName.text;
        }

        else
        {
            // On error the message is only logged, and the username text keeps its earlier
            // contents.
            Debug.Log(result.Error);
        }
    }



}
