/*
 * Shares the currently viewed model by email or Facebook, and invites Facebook friends. Awake
 * initializes the SDK if needed, and Start enables the share button only when the stored
 * FacebookID preference is "yes". The public handlers start coroutines: email builds an escaped
 * mailto URL from static ProModel data, while the Facebook paths wait frame by frame until the SDK
 * reports initialized, then logged in, before posting or inviting. SetInit starts a
 * read-permission login when nobody is logged in; the remaining callbacks log results, activate
 * the app, or pause game time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class ShareManager : MonoBehaviour {

	[SerializeField] GameObject FBShareButton;

	void Start(){
		//show fb share button
		if (PlayerPrefs.HasKey ("FacebookID")) {
			// Any stored value other than "yes" is treated like a missing key: the button is
			// disabled and relabelled with a login prompt.
			if (PlayerPrefs.GetString ("FacebookID") == "yes") {
				FBShareButton.GetComponent<Button> ().interactable = true;
			} else {
				FBShareButton.GetComponent<Button> ().interactable = false;
				FBShareButton.GetComponentInChildren<Text> ().text = "Login with Facebook to post to your Timeline";
			}
		} else {
			FBShareButton.GetComponent<Button>().interactable = false;
			FBShareButton.GetComponentInChildren<Text> ().text = "Login with Facebook to post to your Timeline";
		}
	}
	void Awake ()
	{
		// Awake runs before Start; InitCallback activates the app once initialization finishes, or
		// logs the failure.
		if (!FB.IsInitialized) {
			// Initialize the Facebook SDK
			FB.Init (InitCallback, OnHideUnity);
		} else {
			// Already initialized, signal an app activation App Event
			FB.ActivateApp ();
		}
		Debug.Log("\n\n   FB now initialized, now activated\n\n");
	}

	IEnumerator getWWW(){
		// No recipient is set, so the mail app opens with the address left blank.
		string email = string.Empty;
		string link = "https://app.viewer.example/model/"+ProModel.CAD_ID.ToString();

		yield return null;

		// Subject and body are escaped separately because each becomes a query value in the mailto
		// URL.
		string subject = MyEscapeURL("norvoZa Interactive Visualization of : "+ProModel.clickedModelData.upload_name);
		string body = MyEscapeURL("Please Enter your personal message here" + "\n\n\n\n" +
			"________" + "\n\n" +
			"View this model for yourself:" + "\n\n" + link + "\n\n" +
			"Model Name: " + ProModel.clickedModelData.upload_name + "  \n" +
			"Description: " + ProModel.clickedModelData.description + "  \n\n" +
			"On a PC/MAC this link will open the model in your web browser.  For Android and iOS devices, this link will open the norvoZa app " + "(or take you to the App Store to download the App)." + "\n\n");

		Application.OpenURL("mailto:"+email+"?subject="+subject+"&body="+body);
	}

	public void EmailShare(){
		
		StartCoroutine(getWWW());
	}

	//used to make the text look pretty in email app with spaces being filled in. if UnityWebRequest.EscapeURL is used then, no spaces exist after writing/sending the email
	string MyEscapeURL (string url){
		// Example: "Model Name" escapes to "Model+Name", and the Replace turns that into
		// "Model%20Name".
		return WWW.EscapeURL(url).Replace("+","%20");
	}

	public void FacebookShareTimelinePressed(){
		Debug.Log("\n\nhave email... starting to look at FB\n\n");

		Debug.Log("\n\n    Begin waiting on init    \n\n");
		//ensures FB is initialized to FBInviteFriends is run FIRST time
		StartCoroutine (WaitOnFBInit (obj2 => {
			
			Debug.Log("\n\n    init complete    \n\n");

			FB.Init(SetInit, OnHideUnity);
			FB.ActivateApp();

			Debug.Log("\n\n    Begin waiting on login    \n\n");
			StartCoroutine (WaitOnFBLogin (obj3 => {
				Debug.Log("\n\n    login complete   \n\n");

				bool havePublishPerm = false;

				// This runs only after FB.IsLoggedIn is true, so the current access token is read
				// here.
				List<string> perms = new List<string>(AccessToken.CurrentAccessToken.Permissions);
				Debug.Log(perms);


				foreach (string perm in perms) {
					Debug.Log("\n\n"+perm+"\n\n");
					// Only the exact name publish_actions counts; without it, a publish-permission
					// login is requested.
					if (perm == "publish_actions") {
						havePublishPerm = true;
						Debug.Log("\n\nfound pub\n\n");
					}
				}

				if (havePublishPerm) {
					Debug.Log ("\n\nwe have publish permissions\n\n");

				} else {
					Debug.Log ("\n\nlogging in with publish permissions\n\n");
					List<string> permissions = new List<string> ();
					permissions.Add ("publish_actions");
					FB.LogInWithPublishPermissions (permissions, AuthCallBack);
				}

				Debug.Log("\n\nFB requests\n\n");

				string norvoZaPostTitle;
				string norvoZaPostDesc;
				// With the description canvas open, the post text comes from its title and
				// description; otherwise it comes from the placeholder share objects.
				if (GameObject.Find ("DescriptionCanvas(Clone)")) {
					GameObject Desc = GameObject.Find ("DescriptionMenuText");
					GameObject Title = GameObject.Find ("DescriptionTitle");
					norvoZaPostTitle = Title.GetComponent<Text> ().text;
					norvoZaPostDesc = Desc.GetComponent<Text> ().text;
				} else {
					GameObject Desc = GameObject.Find ("dummyShareTitle");
					GameObject Title = GameObject.Find ("dummyShareDesc");
					norvoZaPostTitle = Title.GetComponent<Text> ().text;
					norvoZaPostDesc = Desc.GetComponent<Text> ().text;
				}

				string norvoZaPostLink = "https://app.viewer.example/model/"+ProModel.CAD_ID.ToString();
				Debug.Log(norvoZaPostLink);
				string norvoZaPostSub = "I just experienced an Interactive Visualization from norvoZa";
				// The thumbnail URL uses the same CAD_ID as the link, plus .jpg.
				string norvoZaPostPic = "https://s3.amazonaws.com/example-storage/thumbnails/" + ProModel.CAD_ID.ToString() + ".jpg";

				Debug.Log("    ============    ");

				FB.FeedShare(
					toId: string.Empty,
					link: new Uri(norvoZaPostLink),
					linkName: norvoZaPostSub,
					linkCaption: norvoZaPostTitle + "\n\n" + norvoZaPostDesc,
					linkDescription: string.Empty,
					picture: new Uri(norvoZaPostPic),
					mediaSource: string.Empty,
					callback: ShareCallback
				);

					Debug.Log("\n\nposting to FeedShare complete\n\n");


			}));
		}));
	}

	private void InitCallback ()
	{
		if (FB.IsInitialized) {
			// Signal an app activation App Event
			FB.ActivateApp();
		} else {
			Debug.Log("Failed to Initialize the Facebook SDK");
		}
	}

	private void ShareCallback (IShareResult result) {
		// A cancelled share is logged as an error even when Error is empty.
		if (result.Cancelled || !String.IsNullOrEmpty(result.Error)) {
			Debug.Log("ShareLink Error: "+result.Error);
		} else if (!String.IsNullOrEmpty(result.PostId)) {
			// Print post identifier of the shared content
			Debug.Log(result.PostId);
		} else {
			// Share succeeded without postID
			Debug.Log("ShareLink success!");
		}
	}

	public void closeShare(){
		Destroy (GameObject.Find ("ShareCanvas(Clone)"));
		// While the description canvas is open, an existing AccountButton is made
		// non-interactable.
		if (GameObject.Find ("DescriptionCanvas(Clone)")) {
			if (GameObject.Find ("AccountButton")) {
				GameObject.Find ("AccountButton").GetComponent<Button> ().interactable = false;
			} else if (GameObject.Find ("AccountButton")) {
				GameObject.Find ("AccountButton").GetComponent<Button> ().interactable = true;
			}
		}
	}

	public void inviteFBFriends(){
		// Init runs first so SetInit can start the login that WaitOnFBLogin waits for.
		FB.Init(SetInit, OnHideUnity);

		//ensures FB is initialized to FBInviteFriends is run FIRST time
		StartCoroutine (WaitOnFBInit (obj2 => {

			StartCoroutine (WaitOnFBLogin (obj3 => {

				if (DateTime.Now < AccessToken.CurrentAccessToken.ExpirationTime) {
					FB.Mobile.RefreshCurrentAccessToken();
				}
				string storeCloneURL;
				// Every platform other than Android, the editor included, gets the App Store link.
				if (Application.platform == RuntimePlatform.Android) {
					storeCloneURL = "https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID&hl=en";
				} else {
					storeCloneURL = "https://itunes.apple.com/app/apple-store/idYOUR_APP_ID?pt=YOUR_PROVIDER_TOKEN&ct=Web%20-%20Home%20Page&mt=8";
				}
				FB.Mobile.AppInvite(new Uri(storeCloneURL), new Uri ("http://www.viewer.example/images/footerlogo.png"), AuthCallBack);

				}));
		}));
	}

	private void SetInit(){
		if(FB.IsLoggedIn){
			Debug.Log("FB is logged in");
		}else{
			Debug.Log("FB is not logged in");
			FBlogin();
		}
	}

	/// <summary>
	/// Called when Facebook UI covers or uncovers the game: timeScale 0 pauses time-based updates
	/// and 1 resumes them.
	/// </summary>
	private void OnHideUnity(bool isGameShown){
		if(!isGameShown){
			Time.timeScale = 0;
		}else{
			Time.timeScale = 1;
		}
	}

	public void FBlogin(){
		// Read permissions only; publish_actions is requested separately when sharing.
		List<string> permissions = new List<string>();
		permissions.Add("public_profile");
		permissions.Add("email");
		permissions.Add("user_friends");

		FB.LogInWithReadPermissions(permissions, AuthCallBack);
	}

	private void AuthCallBack(IResult result){
		if(result.Error != null){
			Debug.Log(result.Error);
		}else{			
			if(FB.IsLoggedIn){
				Debug.Log("FB is logged in");
			}else{
				Debug.Log("FB is not logged in");
			}
		}
	}

	private IEnumerator WaitOnFBInit(System.Action<bool> done) {
		// Polls once per frame with no timeout; if initialization never completes, done is never
		// called.
		while (!FB.IsInitialized) {
			yield return null;
		}
		done(true);
	}

	private IEnumerator WaitOnFBLogin(System.Action<bool> done) {
		// Same per-frame polling, here until a user is logged in.
		while (!FB.IsLoggedIn) {
			yield return null;
		}
		done(true);
	}
}
