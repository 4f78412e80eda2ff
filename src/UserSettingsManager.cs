using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;
using UnityEngine.VR;

/// <summary>
/// Works out the user's plan at startup, from saved settings when offline or from the account
/// service when online, then opens the intro or the first scene.
/// </summary>
public class UserSettingsManager : MonoBehaviour {

	private float timer = 0.0f;
	/// <summary>
	/// Only 0 and 1 survive the sanitizing in getUserSettings; any other stored value, 2 included,
	/// is reset to 0.
	/// </summary>
	public static int requestedWiFiType = 0; //0 = Wi-Fi only, 1 = mobile data allowed (MorePanelManager)
	/// <summary>
	/// -1 means no network, 1 carrier data, 2 wifi or LAN; it stays -1 until getWiFiStatus sees a
	/// known reachability.
	/// </summary>
	public static int findWifiType = -1;
	public static bool internetDetermined = false;
	/// <summary>
	/// 0 guest, 1 free, 2 personal, 3 professional; -1 until a role is set.
	/// </summary>
	public static int userRole = -1;
	public static bool InternetOn = false;
	public static bool broadcastScreenshare = false;
	public static int phoneGraphicsMemory;

	private bool timerToggle = true;

	// Use this for initialization
	void Start () {

		Application.targetFrameRate = 60;
		Application.runInBackground = true;

		getUserSettings ();

		phoneGraphicsMemory = SystemInfo.graphicsMemorySize;

		Debug.Log ("sys Memory   " + SystemInfo.systemMemorySize);
		Debug.Log("graphicsMemory   " +  SystemInfo.graphicsMemorySize);


	}

	// Update is called once per frame
	void Update () {


		// A new coroutine starts every frame, and each one waits until VR is off before it
		// advances the timer.
		StartCoroutine(WaitOnVRSetup(obj1 => {

			if(timerToggle)
				timer += Time.deltaTime;
		
			// After 5 seconds with the intro text counter still at 0 the intro is started again;
			// timerToggle then stops the timer.
			if (timer > 5f  && IntroMenuManager.nextTextCounter == 0){

				GameObject.FindObjectOfType<IntroMenuManager> ().startIntro ();
				timer = 0f;
				timerToggle = false;

			}
		}));

	}

	IEnumerator WaitOnVRSetup(Action<bool> done){

		while (VRSettings.enabled) {
			yield return null;
		}
		done (true);

	}

	/// <summary>
	/// Resets the role and reachability flags first, so the two wait coroutines below hold until
	/// fresh values are set.
	/// </summary>
	public void getUserSettings(){

		SyraRia.haveUserRole = false;

		internetDetermined = false;
		UserSettingsManager.getWiFiStatus ();

		StartCoroutine(WaitForInternetFound(obj1 => {

			if (PlayerPrefs.HasKey ("wifiMode")) {
				requestedWiFiType = PlayerPrefs.GetInt ("wifiMode");
			} else {
				requestedWiFiType = 0;
			}

			//sanitize request wifi type
			if (requestedWiFiType != 0 && requestedWiFiType != 1) {
				requestedWiFiType = 0;
			}
				
			PlayerPrefs.SetInt ("wifiMode", requestedWiFiType);
			PlayerPrefs.Save ();

			// No network at all: the role comes from the saved "UserRole" string, and a first run
			// saves "Guest".
			if (findWifiType < 0) { //no internet, if wifet type is -1 there is no connection (set user ,ode for offline)

				InternetOn = false;

				if (!PlayerPrefs.HasKey ("UserRole")) { 
					PlayerPrefs.SetString ("UserRole", "Guest");
					PlayerPrefs.Save ();
					userRole = 0; //0 for guest
					SyraRia.haveUserRole = true;
				} else {

					var roleName = PlayerPrefs.GetString ("UserRole");

					if (roleName == "Free") {
                        UserSettingsManager.userRole = 1;
					} else if (roleName == "Personal") {

                        UserSettingsManager.userRole = 2;

					} else if (roleName == "Professional") { //currently Professional trumps corporate in the Syraria site app
                        UserSettingsManager.userRole = 3;
					} else { //0. Guest
                        UserSettingsManager.userRole = 0;
					}

					SyraRia.haveUserRole = true;

				}

			} else if (findWifiType < 2 && requestedWiFiType == 0) { //not connected to wifi, use offline mode

				InternetOn = false;

				if (PlayerPrefs.HasKey ("email")) {

					var roleName = PlayerPrefs.GetString ("UserRole");
					if (roleName == "Free") {
						UserSettingsManager.userRole = 1;
					} else if (roleName == "Personal") {
						UserSettingsManager.userRole = 2;
					} else if (roleName == "Professional") { //currently Professional trumps corporate in the Syraria site app
						UserSettingsManager.userRole = 3;
					} else { //0. Guest
						UserSettingsManager.userRole = 0;
					}

					SyraRia.haveUserRole = true;

				} else {

					saveUserRole ("Guest", 0); // 0 for Guest

				}

			} else { //connected to internet as requested wifi type

				InternetOn = true;
				if (PlayerPrefs.HasKey ("email")) {

					// Role arrives asynchronously from the account service; WaitForUserRole below
					// holds until the callback sets haveUserRole.
					setUserRole ();

				} else {

					saveUserRole ("Guest", 0); // 0 for Guest

				}

			}

			// Without a saved email the user is always a guest, whatever branch ran above.
			if (!PlayerPrefs.HasKey ("email")) {
				PlayerPrefs.SetString ("UserRole", "Guest");
				PlayerPrefs.Save ();
				UserSettingsManager.userRole = 0; //0 for guest
				SyraRia.haveUserRole = true;
			}

			Debug.Log ("UserName = " + PlayerPrefs.GetString ("email"));

			Debug.Log ("waiting on user role");
			StartCoroutine(WaitForUserRole(obj2 => {

				Debug.Log ("just got user role");


				if (PlayerPrefs.HasKey ("intro")) {

					// A saved email longer than one character skips the intro even when it was
					// never completed.
					if (PlayerPrefs.GetString ("intro") == "complete" || PlayerPrefs.GetString("email").Length > 1) { //already seen

						Screen.orientation = ScreenOrientation.Portrait;
						Screen.autorotateToPortrait = true;
						loadFirstScene (userRole);

					} else { //haven't seen

						GameObject.FindObjectOfType<IntroMenuManager> ().startIntro ();

					}

				} else { //haven't seen

					GameObject.FindObjectOfType<IntroMenuManager> ().startIntro ();

				}

				}));

			}));
	}

	//0 - guest, 1 - free, 2 - personal, 3 - professional
	private void loadFirstScene(int role){

		// Guests and free users go to the gallery; personal and professional go to projects.
		if (role <= 1) {
			SceneManager.LoadScene ("Scenes/Gallery", LoadSceneMode.Single);
		} else {
			SceneManager.LoadScene ("Scenes/ProjectsScene", LoadSceneMode.Single);
		}
	
	}

	private void saveUserRole(string roleName, int role){

		PlayerPrefs.SetString ("UserRole", roleName);
		PlayerPrefs.Save ();
		userRole = role; //0 for Guest
		SyraRia.haveUserRole = true;

	}

	/// <summary>
	/// Saves the role, user id and notes permission from the account service, then maps the role
	/// name to its number; an unknown name maps to guest, and so does a failed request.
	/// </summary>
	private void setUserRole(){

		SyraRia syraRia = new SyraRia ();

		StartCoroutine(syraRia.getAuthenticatedUser (
			(failed, user) => 
			{
				if (failed) {
					saveUserRole ("Guest", 0);
					return;
				}
                var roleName = user.type;

				PlayerPrefs.SetString ("UserRole", user.type);
				PlayerPrefs.SetInt ("UserID", user.id);

				if(user.allow_notes){
					PlayerPrefs.SetInt ("allowNotes", 1);
				}else{
					PlayerPrefs.SetInt ("allowNotes", 0);
				}

				Debug.Log("ALLOW NOTES  " + user.allow_notes);

				PlayerPrefs.Save ();

				Debug.Log("SETTING USERID  " + user.id);

				if (roleName == "Free") {
					UserSettingsManager.userRole = 1;
				} else if (roleName == "Personal") {
					UserSettingsManager.userRole = 2;
				} else if (roleName == "Professional") { //currently Professional trumps corporate in the Syraria site app
					UserSettingsManager.userRole = 3;
				} else { //0. Guest
					UserSettingsManager.userRole = 0;
				}

				SyraRia.haveUserRole = true;

				Debug.Log("UserRole set in Intro: " + PlayerPrefs.GetString("UserRole"));

			}
		));


	}

	/// <summary>
	/// Leaves internetDetermined unchanged for any reachability value other than the three checked
	/// here.
	/// </summary>
	public static void getWiFiStatus(){


			if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) { //wifi or lan

				findWifiType = 2;

				internetDetermined = true;

			} else if (Application.internetReachability == NetworkReachability.NotReachable) { // no network

				findWifiType = -1;

				internetDetermined = true;

			} else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) { //carrier data network

				findWifiType = 1;

				internetDetermined = true;

			}

	}

	IEnumerator WaitForUserRole(Action<bool> done){

		while (!SyraRia.haveUserRole) {
			yield return null;
		}

		done (true);

	}

	IEnumerator WaitForInternetFound(Action<bool> done){

		while (!internetDetermined) {
			yield return null;
		}

		done (true);

	}
}
