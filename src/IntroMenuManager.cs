/*
 * Runs a step-by-step intro overlay. Once VR is off, Start puts up a loading modal, and if no
 * email is stored in PlayerPrefs it calls startIntro, which builds a blank background and shows
 * the current step. The static nextTextCounter picks which step panel showStep turns on:
 * nextButton increments it, and the showStepN methods set it directly. Every switch first hides
 * all panels. Showing step 2 records the intro as complete in PlayerPrefs, while the other actions
 * show the sign-up-later panel or hand registration to AccountManager behind a loading modal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.VR;
using UnityEngine.XR;
using UnityEngine.UI;
using DarModal;


public class IntroMenuManager : MonoBehaviour {

    [SerializeField] private GameObject IntroHolder;
    [SerializeField] private GameObject Step0;
    [SerializeField] private Text Step0ModalText;
    [SerializeField] private GameObject Step1;
    [SerializeField] private Text Step1DescriptionText;
    [SerializeField] private Text Step1ModalText;
    [SerializeField] private GameObject Step2;
    [SerializeField] private GameObject Step4;
    [SerializeField] private GameObject Step_later;
    [SerializeField] private GameObject Step_register;
    /// <summary>
    /// Static, so the step index is shared by every instance and keeps its value between scene
    /// loads; neither Start nor startIntro resets it.
    /// </summary>
    public static int nextTextCounter = 0;

    //Fixed to a list size.
    float listLength = 1300.0f;

    /// <summary>
    /// Polls once per frame until VRSettings.enabled is false, then calls done with true; if VR
    /// never turns off, the callback never runs.
    /// </summary>
    private IEnumerator WaitOnVRSetup(Action<bool> done) {
        while (VRSettings.enabled) {
            yield return null;
        }
        done(true);
    }

    // Use this for initialization
    void Start () {
        // The loader is created before the email check, so when an email is stored it stays up
        // here; only startIntro destroys it.
        StartCoroutine(WaitOnVRSetup((obj1) => {
            Instantiate(Resources.Load("UX/LoadingUXPrefab", typeof(GameObject)));
            FindObjectOfType<SetUXPrefabSize>().modalType = ModalType.Loader;
            // Found by the "(Clone)" suffix Unity gives instantiated copies, which assumes only
            // one such modal exists.
            GameObject loadModal = GameObject.Find("LoadingUXPrefab(Clone)");

            GameObject.Find("loadingMessage").GetComponent<Text>().text = "Checking the server for login information";
            loadModal.transform.SetParent(GameObject.Find("Home").transform);
            loadModal.transform.localScale = new Vector3(1f, 1f, 1f);

            // GetString returns an empty string for a missing key, so a first run with no saved
            // email starts the intro.
            if (UnityEngine.PlayerPrefs.GetString("email").Length < 1) {
                startIntro();
            }
        }));
    }
	
	/// <summary>
	/// Builds the background before destroying the loader so the Home area is never left bare, then
	/// shows whichever step the static counter already holds.
	/// </summary>
	public void startIntro() {
        makeUXBackground();
        hideAllSteps();
        Destroy(GameObject.Find("LoadingUXPrefab(Clone)"));
        showStep();

        RectTransform rtIntro = IntroHolder.GetComponent<RectTransform>();
        rtIntro.sizeDelta = new Vector2(800, listLength);
    }

    private void hideAllSteps() {
        Step0.SetActive(false);
        Step1.SetActive(false);
        Step2.SetActive(false);
        Step4.SetActive(false);
        Step_later.SetActive(false);
        Step_register.SetActive(false);
    }

    public void nextButton()
    {
        // There is no upper bound. From 2 this gives 3, which matches no branch in showStep, so
        // every panel stays hidden until a further press reaches 4.
        nextTextCounter = nextTextCounter+1;
        showStep();
    }

    public void showStep0() {
        nextTextCounter = 0;
        showStep();
    }

    public void showStep1()
    {
        nextTextCounter = 1;
        showStep();
    }

    public void showStep2()
    {
        nextTextCounter = 2;
        showStep();
    }

    /// <summary>
    /// Hides everything, then turns on only the panel matching nextTextCounter and refills its
    /// texts each time it is shown.
    /// </summary>
    private void showStep()
    {
        Debug.Log("Next Index: " + nextTextCounter);
        hideAllSteps();

        if (nextTextCounter == 0)
        {
            Step0.SetActive(true);
            Step0ModalText.text = "• Continuous volumetric navigation of CAD models.\n• Simple 3D-CAD cloud conversion & distribution.\n• Web browser and sharable email links.\n• Mobile VR or full screen visualization modes.\n• No tethered, expensive viewers needed.";
        }
        else if (nextTextCounter == 1)
        {
            Step1.SetActive(true);
            Step1DescriptionText.text = "With our patent-pending One-Touch Navigation® you can roam everywhere in the model with no VR motion sickness.";
            Step1ModalText.text = "\r• Intuitive, full-volume navigation.\n\n\r• Non-VR mode full screen viewing.\n\n\r    - Tap and Drag to Look.\n\n\r    - Double-Tab and Drag to Look & Move.\n\n\r• Smooth, continuous movement (Walk or Fly anywhere).";
        }
        else if(nextTextCounter == 2)
        {
            Step2.SetActive(true);
            //Turn off intro.
            UnityEngine.PlayerPrefs.SetString("intro", "complete");
            // Save writes the flag to disk at once rather than leaving it until the app quits.
            UnityEngine.PlayerPrefs.Save();
        }
        else if (nextTextCounter==4)
        {
            Step4.SetActive(true);
        }

        IntroHolder.transform.localPosition = new Vector3(0f, 0f, 0f);
        RectTransform rtIntro = IntroHolder.GetComponent<RectTransform>();
        rtIntro.sizeDelta = new Vector2(800, listLength);
    }

    /// <summary>
    /// Leaves nextTextCounter unchanged, so a later nextButton continues from the step shown
    /// before.
    /// </summary>
    public void signUpLater()
    {
        hideAllSteps();
        Step_later.SetActive(true);

        IntroHolder.transform.localPosition = new Vector3(0f, 0f, 0f);
        RectTransform rtIntro = IntroHolder.GetComponent<RectTransform>();
        rtIntro.sizeDelta = new Vector2(800, listLength);
    }

    /// <summary>
    /// The loader shown here is not removed by this class.
    /// </summary>
    public void startRegistration()
    {
        Instantiate(Resources.Load("UX/LoadingUXPrefab", typeof(GameObject)));
        FindObjectOfType<SetUXPrefabSize>().modalType = ModalType.Loader;
        GameObject loadModal = GameObject.Find("LoadingUXPrefab(Clone)");

        GameObject.Find("loadingMessage").GetComponent<Text>().text = "Creating your account...";
        loadModal.transform.SetParent(GameObject.Find("Home").transform);
        loadModal.transform.localScale = new Vector3(1f, 1f, 1f);
        FindObjectOfType<AccountManager>().registerAction();
    }

    private void makeUXBackground()
    {
        Instantiate(Resources.Load("UX/BlankUXPrefab", typeof(GameObject)));
        FindObjectOfType<SetUXPrefabSize>().modalType = 1;
        GameObject UXback = GameObject.Find("BlankUXPrefab(Clone)");

        UXback.transform.SetParent(GameObject.Find("Home").transform);
        UXback.transform.localScale = new Vector3(1f, 1f, 1f);
        // Moving it to first sibling draws it behind Home's other UI children, since earlier
        // siblings render first.
        UXback.transform.SetAsFirstSibling();
    }
}
