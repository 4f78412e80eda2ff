/*
 * Button handlers on a UX prefab open web pages or the registration scene and log a matching
 * screen view and event to Google Analytics. Start finds the GAv4 object to get the analytics
 * component, so the handlers rely on Start having run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UXPrefabScript : MonoBehaviour {

	public GoogleAnalyticsV4 googleAnalytics;

	void Start () {
		GameObject ga4 = GameObject.Find ("GAv4");
		googleAnalytics = ga4.GetComponent<GoogleAnalyticsV4>();
	}

	public void gotoVhomeContact(){
		Application.OpenURL ("http://go.viewer.example/vhome-app-contact");
		googleAnalytics.LogScreen("vHOME Contact Us");
		googleAnalytics.LogEvent ("vHOME Contact Us", "Scene - vHome Gallery", "Realtime", 99);
	}

	public void gotoNorvozaTrial(){
		Application.OpenURL ("https://app.viewer.example/trial/");
		googleAnalytics.LogScreen("Trial Prefab: to Trial-norvoZa");
		googleAnalytics.LogEvent ("Trial Prefab: to Trial-norvoZa", "Scene - Gallery", "Realtime", 99);
	}
	public void gotoNorvozaPricing(){
		Application.OpenURL ("http://www.viewer.example/subscribe/");
		googleAnalytics.LogScreen("Pricing Prefab: to Pricing-norvoZa");
		googleAnalytics.LogEvent ("Pricing Prefab: to Pricing-norvoZa", "Scene - Gallery", "Realtime", 99);
	}
	public void gotoNorvoza(){
		Application.OpenURL ("http://www.viewer.example/");
		googleAnalytics.LogScreen("Register Prefab: to norvoZa Case Studies");
		googleAnalytics.LogEvent ("Register Prefab: to norvoZa Case Studies", "Scene - Gallery", "Realtime", 99);
	}
		

	public void gotoSignup(){
		// LoadScene in Single mode completes after the current frame, so the analytics calls after
		// it still run.
		SceneManager.LoadScene ("Scenes/Register", LoadSceneMode.Single);
		googleAnalytics.LogScreen("Register Prefab: to login");
		googleAnalytics.LogEvent ("Register Prefab: to login", "Scene - Gallery", "Realtime", 99);
	}
}
