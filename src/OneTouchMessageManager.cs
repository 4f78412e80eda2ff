/*
 * Shows first-run hints and retires each one once the user performs its gesture: a VR hint while
 * VR is enabled and a portrait thumb hint otherwise. Update chooses the active hint object every
 * frame, tracks taps and hold time on the Fire1 button, and stores "complete" in PlayerPrefs for
 * each finished hint so Start can skip it next time. When both hints are done, the component
 * removes itself.
 */
using UnityEngine;

public class OneTouchMessageManager : MonoBehaviour {
    [SerializeField] private GameObject oneTouchMessageObject;
    [SerializeField] private GameObject PortraitMessageObject2;

    private float tapTimer;
    private float tapTouchTimer;
    private int tapCount;

    private float touchTimer;

    private bool showVRHelp = true;
    private bool showThumbHelp = true;
    private bool showPortraitStep1 = true;

	// Use this for initialization
	void Start () {
        oneTouchMessageObject.SetActive(false);

        // A hint whose completion is saved is not shown again.
        showVRHelp = PlayerPrefs.GetString("VRTutorial") != "complete";
        showThumbHelp = PlayerPrefs.GetString("ThumbTutorial") != "complete";
        if (!showVRHelp && !showThumbHelp) {
            // closePortraitMessage hides the thumb hint here. With both hints already complete,
            // the first Update destroys the component.
            closePortraitMessage();
        }
    }
	
	// Update is called once per frame
	void Update () {
        // The display choice runs before this frame's input is read. A hint finished later in the
        // same frame is switched off by the completion blocks below.
        if (showVRHelp && ActiveScreenManager.enableVR) {
            oneTouchMessageObject.SetActive(true);
            PortraitMessageObject2.SetActive(false);
        } else if (showPortraitStep1 && showThumbHelp && !ActiveScreenManager.enableVR) {
            PortraitMessageObject2.SetActive(true);
            oneTouchMessageObject.SetActive(false);
        } else if (!showPortraitStep1 && showThumbHelp && !ActiveScreenManager.enableVR) {
            PortraitMessageObject2.SetActive(true);
            oneTouchMessageObject.SetActive(false);
        } else {
            oneTouchMessageObject.SetActive(false);
        }

        if (tapTouchTimer > 0.2f && showThumbHelp && !ActiveScreenManager.enableVR && Input.touchCount > 0) {
            showPortraitStep1 = false;
            tapTouchTimer = 0;
        }

        // Cannot swipe up when touching
        if (!ActiveScreenManager.enableVR && Input.GetButton("Fire1")) {
            tapTouchTimer += Time.deltaTime;
        }
        
        // First Tap
        if (!ActiveScreenManager.enableVR && Input.GetButtonDown("Fire1")) {
            // Any press in non-VR mode makes tapCount positive. The Complete block below then ends
            // the thumb hint in that same frame, so the reset and tap-plus-swipe blocks only clear
            // counters.
            tapCount++;
        }

        if (tapCount > 0) {
            tapTimer += Time.deltaTime;
        }

        // Reset
        if (tapTimer > 0.5f && !Input.GetButton("Fire1")) {
            tapTimer = 0;
            tapCount = 0;
        }

        // Tap+SWIPE -- successfully
        if (tapCount > 1 && Input.GetButtonUp("Fire1")) {
            tapTimer = 0;
            tapCount = 0;
        }

        // Complete
        if (tapCount > 0) {
            PortraitMessageObject2.SetActive(false);
            showThumbHelp = false;
        }
        
        //Touch Timer
        if (ActiveScreenManager.enableVR && !CameraMove.openedMenu && Input.GetButton("Fire1")) {
            // touchTimer is never reset, so holds add up across separate presses. Once the total
            // passes 0.2 s with no menu open, the VR hint is complete.
            touchTimer += Time.deltaTime;
        }

        // Complete
        if (touchTimer > 0.2f) {
            oneTouchMessageObject.SetActive(false);

            showVRHelp = false;
            PlayerPrefs.SetString("VRTutorial", "complete");
            PlayerPrefs.Save();
        }

        // This save repeats every frame after the thumb hint is done, until the component is
        // destroyed.
        if (!showThumbHelp) {
            PlayerPrefs.SetString("ThumbTutorial", "complete");
            PlayerPrefs.Save();
        }

        // Scene Over
        if (!showVRHelp && !showThumbHelp) {
            // Only this component is destroyed; its GameObject and the hint objects stay.
            Destroy(GetComponent<OneTouchMessageManager>());
        }
    }

    public void closePortraitMessage() {
        PortraitMessageObject2.SetActive(false);
        showThumbHelp = false;
    }
}
