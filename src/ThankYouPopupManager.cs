/*
 * Closes the thank-you popup by destroying its instantiated clone when OK is pressed.
 */
using UnityEngine;

public class ThankYouPopupManager : MonoBehaviour {

	public void okButton(){
		Destroy (GameObject.Find("PopupThankYouPrefab(Clone)"));
	}
}
