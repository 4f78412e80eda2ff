/*
 * Drives one row of the saved-designs list: a name button plus detail and edit panels. The
 * selected row is marked by its button being non-interactable; showConfigDetails sets that and
 * closeAllDetails clears it. Delete and rename find the selected row by scanning every
 * DesignConfigController for that flag. Each design's file sits at persistentDataPath +
 * "/scenename_" + row text + ".homedesigner", and after a change
 * FileManagementController.saveGamesList is called. Showing or hiding a panel is followed at the
 * end of the frame by toggling the parent scroll view.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

public class DesignConfigController : MonoBehaviour {

    #region Serialized Fields

    [SerializeField]
    private Button configName;

    [SerializeField]
    private GameObject configDetails;

    [SerializeField]
    private GameObject editConfigDetails;

    [SerializeField]
    private GameObject spacer1, spacer2;

    [SerializeField]
    private InputField renameSaveInput;

    #endregion

    #region Private Fields

    private GameObject scrollView;

    #endregion

    #region MonoBehaviour Callbacks

    void Start()
    {
        // The parent's GameObject is the view that updateWindow toggles.
        scrollView = this.gameObject.transform.parent.transform.gameObject;
    }

    #endregion

    public void deleteSaveGame() {
        DesignConfigController[] designConfigControllers = GameObject.FindObjectsOfType<DesignConfigController>();
        for (int i = 0; i < designConfigControllers.Length;i++) {
            // The first Button in the row's children being non-interactable marks it as the
            // selected row.
            if (designConfigControllers[i].gameObject.GetComponentInChildren<Button>().interactable == false) {
                // The design's file goes with its row, so a later design of that name starts empty.
                File.Delete(Application.persistentDataPath + "/scenename_" + designConfigControllers[i].GetComponentInChildren<Text>().text + ".homedesigner");
                // DestroyImmediate removes the row before saveGamesList runs, where Destroy would
                // wait until the end of the frame.
                DestroyImmediate(designConfigControllers[i].gameObject);
                
            }
        }

        

        FindObjectOfType<FileManagementController>().saveGamesList();
    }

    public void cancelFileRename() {
        editConfigDetails.SetActive(false);
        StartCoroutine(waitForUpdateWindow());
    }

    public void acceptFileRename() {
        DesignConfigController[] designConfigControllers = GameObject.FindObjectsOfType<DesignConfigController>();
        for (int i = 0; i < designConfigControllers.Length; i++) {
            if (designConfigControllers[i].gameObject.GetComponentInChildren<Button>().interactable == false) {
                // The typed name passes through uniqueSaveGame before it is shown on the selected
                // row, and the design's file moves to the new name.
                string newName = FindObjectOfType<FileManagementController>().uniqueSaveGame(renameSaveInput.text);
                File.Move(Application.persistentDataPath + "/scenename_" + designConfigControllers[i].GetComponentInChildren<Text>().text + ".homedesigner", Application.persistentDataPath + "/scenename_" + newName + ".homedesigner");
                designConfigControllers[i].GetComponentInChildren<Text>().text = newName;
            }
        }

        FindObjectOfType<FileManagementController>().saveGamesList();

        editConfigDetails.SetActive(false);
    }

    public void showConfigDetails() {
        // Every row's panels close first, so only this row stays open and selected.
        hideAllEditPanels();
        configName.interactable = false;
        if (configDetails.GetActive() == false) {
            configDetails.SetActive(true);

            spacer1.SetActive(true);
            spacer2.SetActive(true);
        }
        StartCoroutine(waitForUpdateWindow());
    }

    public void loadConfig() {
        // LOAD THE SCENE!
        SceneManager.LoadScene("HomeDesigner/Scenes/HD_Cylenor_Evbetec");

        // SceneManager.LoadScene finishes on a later frame, so this path is set before the new
        // scene runs; loadQueuedFile loads it and then clears it.
        DesignerActionController.getDesignerActionController().fileToLoad = Application.persistentDataPath + "/scenename_" + configName.GetComponentInChildren<Text>().text + ".homedesigner";

}

    private void hideAllEditPanels() {
        DesignConfigController[] designConfigControllers = GameObject.FindObjectsOfType<DesignConfigController>();
        for (int i = 0; i < designConfigControllers.Length; i++) {
            designConfigControllers[i].closeAllDetails();
        }
    }

    public void showEditDetails() {
        editConfigDetails.SetActive(true);
        StartCoroutine(waitForUpdateWindow());
    }

    public void closeAllDetails() {
        configName.interactable = true;
        configDetails.SetActive(false);
        editConfigDetails.SetActive(false);
        spacer1.SetActive(false);
        spacer2.SetActive(false);
    }

    /// <summary>
    /// Waiting until the end of the frame lets the panel activations settle before the scroll view
    /// is refreshed.
    /// </summary>
    IEnumerator waitForUpdateWindow() {
        yield return new WaitForEndOfFrame();
        updateWindow();
    }

    private void updateWindow() {
        // Deactivating and reactivating the scroll view rebuilds its layout around the panels just
        // shown or hidden.
        scrollView.SetActive(false);
        scrollView.SetActive(true);
    }

    /// <summary>
    /// Polls once per frame until MaterialController.materialsReady is true, so the saved actions
    /// run only once their materials can be found by name.
    /// </summary>
    IEnumerator waitForMaterials(string fileToLoad) {
        while (!MaterialController.materialsReady) {
            yield return null;
        }
        Debug.Log("Loading Scene!!");
        DesignerActionController.getDesignerActionController().load(fileToLoad);
    }
}
