/*
 * Button handlers for VR scenes. GoHome loads the device named "None" and replaces the current
 * scene with Scenes/Main. The show methods act only while VR is enabled; each instantiates a
 * prefab from Resources and then calls MainMenuManager's showSettings. For showSettings and
 * showNotes either manager's VR flag is enough, but showTour checks only
 * DesignerActiveScreenManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.VR;
using Assets.Scripts.UI;

public class ButtonHighlight : MonoBehaviour {

    #region GoHome

    public void GoHome()
    {
		VRSettings.LoadDeviceByName("None");

        SceneManager.LoadScene("Scenes/Main", LoadSceneMode.Single);

    }

    #endregion

    public void showSettings() {
		if (ActiveScreenManager.enableVR || DesignerActiveScreenManager.enableVR) {
			Instantiate (Resources.Load ("SettingsCanvas", typeof(GameObject)));
			MainMenuManager.Instance.showSettings ();
		}
	}

    public void showNotes() {
        if (ActiveScreenManager.enableVR || DesignerActiveScreenManager.enableVR) {
            Instantiate(Resources.Load("NotesPopupManagerVR", typeof(GameObject)));
            MainMenuManager.Instance.showSettings();
        }
    }

    public void showTour() {
        if (DesignerActiveScreenManager.enableVR) {
            Instantiate(Resources.Load("TourLocationsVR"));
		    MainMenuManager.Instance.showSettings();
        }
    }
}
