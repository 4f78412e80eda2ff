/*
 * Shows one menu canvas at a time in a model-selection scene and mirrors that in the static
 * showingMenu flag. Start opens the cloud model list when SyraRia.getApiToken returns a non-empty
 * token, otherwise the demo list. showVRGallery and showHome only record a pending exit. Update
 * then shows LeavingVRCanvas and loads the Gallery or Login scene after more than three seconds,
 * or on the next frame when VR is off.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using UnityEngine.VR;

public class CanvasManager : Queueable
{
	/// <summary>
	/// Set by every method that shows a model list and cleared by hideAll.
	/// </summary>
	public static bool showingMenu = false;
	
    public GameObject LoadingCanvas;
    public GameObject CloudModelsCanvas;
    public GameObject DemoModelsCanvas;
    public GameObject HelpCanvas;
    public GameObject LeavingVRCanvas;
    public GameObject SyraRiaDome;
    private float timer2D; // added to delay leaving app
    /// <summary>
    /// -1 means no exit is pending, 0 means gallery and 1 means login; timer2D grows only while an
    /// exit is pending.
    /// </summary>
    private int pendingExit = -1;

    void Start() {
        // If we are logged in, show our models, otherwise the demo models.
        if (SyraRia.getApiToken() != null && SyraRia.getApiToken().Length > 0) {
            CloudModelsCanvas.SetActive(true);
            showingMenu = true;
        } else {
            DemoModelsCanvas.SetActive(true);
            showingMenu = true;
        }
    }

    /// <summary>
    /// Hides the four menu canvases; LeavingVRCanvas and SyraRiaDome are left as they are.
    /// </summary>
    private void hideAll()
    {
		showingMenu = false;
        this.LoadingCanvas.SetActive(false);
        CloudModelsCanvas.SetActive(false);
        DemoModelsCanvas.SetActive(false);
        HelpCanvas.SetActive(false);
    }

    public void showLoadingCanvas(string loadingText)
    {
        hideAll();
        this.LoadingCanvas.SetActive(true);
        // Writes the text to the first Text found under the loading canvas.
        this.LoadingCanvas.GetComponentInChildren<Text>().text = loadingText;
    }

    public static CanvasManager getCanvasManager()
    {
        // Searches the scene on every call and returns null when no instance exists.
        return FindObjectOfType<CanvasManager>();
    }

    public void hideHelpCanvas()
    {
        // Returns to the cloud model list whatever the model array holds, including null or empty.
        if (ProModelManager.getProModelManager().getProModelDataArray() == null || ProModelManager.getProModelManager().getProModelDataArray().Length == 0)
            showCloudModels();
        else
            showCloudModels();
    }

    public void showHelpCanvas()
    {
        hideAll();
        HelpCanvas.SetActive(true);
    }

    public void showDemoModels()
    {
        hideAll();
        DemoModelsCanvas.SetActive(true);
		showingMenu = true;
    }

    public void showCloudModels()
    {
        hideAll();
        CloudModelsCanvas.SetActive(true);
		showingMenu = true;
    }

    public void showTutorial()
    {
        Debug.Log("scene load");
        SceneManager.LoadScene("Scenes/IntroScene", LoadSceneMode.Single);
    }

    public void showVRGallery() {
        pendingExit = 0;
    }

    public void showHome() {
        pendingExit = 1;
    }

    void Update()
    {
        if (pendingExit == -1) {
            timer2D = 0.0f;

        } else if(pendingExit >= 0) {
            timer2D += Time.deltaTime;
            LeavingVRCanvas.SetActive(true);
        }

        // && binds tighter than ||. With pendingExit 0, VR on and frames of about 0.016 s, the
        // timer passes 3 s after roughly 188 frames and the gallery loads. With VR off, it loads
        // on the first Update. pendingExit is reset first, so the load runs once.
        if ((timer2D) > 3f && pendingExit == 0 || (pendingExit == 0 && !ActiveScreenManager.enableVR)) {
            pendingExit = -1;
            LeavingVRCanvas.SetActive(false);
            SceneManager.LoadScene("Scenes/Gallery", LoadSceneMode.Single);
        } else if ((timer2D) > 3f && pendingExit == 1 || (pendingExit == 1 && !ActiveScreenManager.enableVR)) {
            pendingExit = -1;
            LeavingVRCanvas.SetActive(false);
            SceneManager.LoadScene("Login", LoadSceneMode.Single);
        }
    }
}
