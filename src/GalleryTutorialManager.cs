/*
 * Runs a help-prompt tutorial in the gallery, starting with the scroll prompt that
 * showScrollHelper places. Once the user has scrolled and held for a second, it sets up the
 * dropdown prompt, destroys the prompt object and saves completion in PlayerPrefs. Update does
 * nothing until showScrollHelper has found GalleryModelHolder, so that method must be called
 * first. The prompt, the helper text and the parents are found by name each time, so objects with
 * those names must exist in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// First-run gallery tutorial. It shows a scroll prompt and then stores "complete" under
/// "GalleryScrollHelper" so later runs skip it.
/// </summary>
public class GalleryTutorialManager : MonoBehaviour
{

    /// <summary>
    /// This stays null until showScrollHelper runs, and Update treats null as not started.
    /// </summary>
    private GameObject GalleryModelHolder;
	/// <summary>
	/// This is a copy of GalleryModelManager.homeChannel, taken when the scroll step completes.
	/// </summary>
	private int homeChannel_save;
    /// <summary>
    /// Both steps share this timer, which counts seconds while either flag is set.
    /// </summary>
    private float holdTimer;
    private bool startHoldTimer;
    private bool startCategoryTracker;

    void Start()
    {
        if (PlayerPrefs.HasKey("GalleryScrollHelper"))
        {
            string tutorialDone = PlayerPrefs.GetString("GalleryScrollHelper");

            // For a finished tutorial, the component is disabled and any prompt already present is
            // destroyed, so the tutorial is not shown again.
            if (tutorialDone == "complete")
            {
                //disable this script
                Object.FindObjectOfType<GalleryTutorialManager>().enabled = false;
                onScrollAction();
                onScrollChange();
            }
        }
    }

    void Update()
    {

        // Until showScrollHelper assigns GalleryModelHolder, the tutorial waits. The check means
        // the holder has scrolled more than 100 units up.
        if (GalleryModelHolder == null) return;
        // Dividing by 100 and comparing with 1 means the holder's y must exceed 100, e.g. y = 150
        // gives 1.5 and starts the hold. The tracker flag stops this once the dropdown step has
        // begun.
        if (GalleryModelHolder.transform.localPosition.y / 100 > 1 && startCategoryTracker == false)
        {
            onScrollAction();
        }
        if (startHoldTimer == true || startCategoryTracker == true)
        {
            holdTimer += Time.deltaTime;
        }

        // After more than one second of hold, the timer resets, the channel is copied, the
        // dropdown step runs, the prompt is destroyed and completion is stored.
        if (holdTimer > 1 && startHoldTimer == true)
        {
            holdTimer = 0;
            startHoldTimer = false;
            homeChannel_save = GalleryModelManager.homeChannel;
            onScrollChangeSetup();
            onScrollChange();
            PlayerPrefs.SetString("GalleryScrollHelper", "complete");
        }
    }

    public void showScrollHelper()
    {
        GalleryModelHolder = GameObject.Find("GalleryModelHolder");
        GameObject helpPrompt = GameObject.Find("HelpTextPrompt(Clone)");
        Text txt = GameObject.Find("HelperText").GetComponent<Text>();
        txt.text = "Scroll down to view all models in this category.";
 
        helpPrompt.transform.SetParent(GalleryModelHolder.transform);
        // The prompt is parented to the scrolling holder and placed 500 units below its origin, so
        // it moves with the content. Its scale is reset to 1 after reparenting.
        helpPrompt.transform.localPosition = new Vector3(0f, -500f, 0f);
        helpPrompt.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    void onScrollChangeSetup()
    {
        GameObject helpPrompt = GameObject.Find("HelpTextPrompt(Clone)");
        Text txt = GameObject.Find("HelperText").GetComponent<Text>();
        txt.text = "Touch the dropdown menu to view and select a category.";

        helpPrompt.transform.SetParent(GameObject.Find("Home").transform);
        // The prompt is placed under Home, 20 units below the header height, e.g. a 100-unit
        // header gives y = -120.
        helpPrompt.transform.localPosition = new Vector3(0f, -AutoListSize.headerHeight - 20f, 0f);
        helpPrompt.transform.localScale = new Vector3(1f, 1f, 1f);
        startCategoryTracker = true;
    }

    void onScrollChange()
    {
        // DestroyImmediate removes the object within the same frame, so a later GameObject.Find
        // for that name will not return it.
        Object.DestroyImmediate(GameObject.Find("HelpTextPrompt(Clone)"));
    }
    void onScrollAction()
    {
        startHoldTimer = true;

    }
}
