/*
 * Logs a screen view, named after the active scene, to Google Analytics when the object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AnalyticsMonitor : MonoBehaviour {

    //google analytics game object
    public GoogleAnalyticsV4 googleAnalytics;

    //auto call start method to log activity on analytics portal
	void Start () {
        googleAnalytics.LogScreen("Analytics: " + SceneManager.GetActiveScene().name);
	}
}
