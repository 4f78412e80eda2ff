using UnityEngine;

public class TriggerPlayerLight : MonoBehaviour {

    //OnTrigger functions to dim the player's light for viewing large scenes
    void OnTriggerEnter(Collider other) {
        // Only the Player-tagged collider toggles the light on the main camera.
        if (other.tag == "Player") {
            //turn off the player's light
            Camera.main.GetComponent<Light>().enabled = false;
        }
    }

    void OnTriggerExit(Collider other) {
        if (other.tag == "Player") {
            // Exit turns the light back on, so nested or overlapping zones can re-enable it early.
            Camera.main.GetComponent<Light>().enabled = true;
        }
    }
}
