/*
 * Each frame, shows the model setup button only while the static showModelSetupOn flag is false
 * and hides it while the flag is true.
 */
using UnityEngine;

public class HasGalleryCheck : MonoBehaviour {

    [SerializeField]
    private GameObject ModelSetupButton;

    public static bool showModelSetupOn = true;

	// Update is called once per frame
	void Update () {
        if (showModelSetupOn) {
            ModelSetupButton.SetActive(false);
        }
        else
        {
            ModelSetupButton.SetActive(true);
        }
    }
}
