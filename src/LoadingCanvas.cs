/*
 * Drives the loading overlay shown while a model downloads. Callers push a title through
 * setDownloadName and progress through setDownloadProgress, while Update pulses the loading
 * image's alpha whenever the static loadingOn flag is set. The cancel button stops the download
 * through SyraRia, sets ProModel.fromModel, and loads ProModel.homeScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingCanvas : MonoBehaviour {
    [SerializeField] GameObject LoadingCancelButton;
    public static bool loadingOn = false;

    public Text loadingText;
    public Text downloadPercentage;

    public Text loadingMessageText;

    public Image loadingImage;
    public Image cadImage;
    float loadingTimer = 0.0f;
    RenderTexture rt;

    public LoadingCanvas () {

    }

    public void cancelDownload () {
        Debug.Log ("Start Cancel");
        SyraRia.cancelDownload ();
        ProModel.fromModel = true;
        SceneManager.LoadScene (ProModel.homeScene);
        Debug.Log ("Load Scene");
    }

    public static LoadingCanvas getLoadingCanvas () {
        return FindObjectOfType<LoadingCanvas> ();
    }

    /// <summary>
    /// Shows nothing until prog passes 0.001; after that the count is in whole megabytes because
    /// both values are cut to int. For example, prog 0.5 and filesize 120.7 give "60 of 120 MB",
    /// with the image filled to 0.5.
    /// </summary>
    public void setDownloadProgress (float prog, float filesize) {

        if (prog > 0.001f) {
            downloadPercentage.text = ((int) (prog * filesize)).ToString () + " of " + ((int) (filesize)).ToString () + " MB";
            loadingImage.enabled = true;
            loadingImage.fillAmount = prog;
            LoadingCancelButton.SetActive (true);
        }

        // Above 0.99 both blocks run, and this later one wins: the bar and count are cleared, a
        // wait message replaces the name, and cancelling is no longer offered.
        if (prog > (0.99f)) {
            loadingImage.enabled = false;
            downloadPercentage.text = string.Empty;
            loadingText.text = "Please Wait";
            rt = new RenderTexture (Screen.width, Screen.height, 16, RenderTextureFormat.ARGB32);
            rt.Create ();
            LoadingCancelButton.SetActive (false);
        }
    }

    public void setDownloadName (string name) {
        loadingText.text = name;
    }

    void Update () {

        loadingTimer += Time.deltaTime;

        if (loadingOn) {

            Color solidbar = loadingImage.color;
            // Alpha is sin(timer)/8, so it swings between -0.125 and 0.125 over about 6.28
            // seconds. The timer keeps counting while loadingOn is false, so the phase carries on.
            loadingImage.color = new Color (solidbar.r, solidbar.g, solidbar.b, Mathf.Sin (loadingTimer) / 8.0f);
            loadingImage.enabled = true;

        }
    }
}
