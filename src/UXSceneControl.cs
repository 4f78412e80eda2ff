/*
 * Login-screen controls: Start gets the analytics component and builds the shared blank background
 * behind the scene's UI. The handlers open password reset, load registration, or show and hide the
 * password text.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DarModal;

public class UXSceneControl : MonoBehaviour {

	public GoogleAnalyticsV4 googleAnalytics;

	[SerializeField] InputField PasswordInput;
	bool showPassword = false;

	void Start () {
		GameObject ga4 = GameObject.Find ("GAv4");
		googleAnalytics = ga4.GetComponent<GoogleAnalyticsV4>();
		makeUXBackground();
	}

	void makeUXBackground(){
		Instantiate(Resources.Load("UX/BlankUXPrefab",typeof(GameObject)));
		FindObjectOfType <SetUXPrefabSize>().modalType = 1;
		GameObject UXback = GameObject.Find ("BlankUXPrefab(Clone)");
		UXback.transform.SetParent (GameObject.Find ("Home").transform);
		UXback.transform.localScale = new Vector3(1,1,1);
		// Placed first among Home's children so it draws behind the other UI.
		UXback.transform.SetAsFirstSibling();
	}

	public void forgotPassword(){
		Application.OpenURL("https://app.viewer.example/login?status=forgot");
		googleAnalytics.LogEvent ("Request Password Reset", "Scene - Login", "Realtime", 99);
	}
	public void registerNow(){
		SceneManager.LoadScene ("Scenes/Register", LoadSceneMode.Single);
	}

	public void toggleChange(){
		showPassword = !showPassword;
		Debug.Log (showPassword);
		if (showPassword) {
			PasswordInput.contentType = InputField.ContentType.Standard;

		} else {
			PasswordInput.contentType = InputField.ContentType.Password;
		}
		// Activating and then deactivating the field refreshes its displayed text with the new
		// content type.
		PasswordInput.ActivateInputField ();
		PasswordInput.DeactivateInputField();
	}
}
