using UnityEngine;

public class LookDownTracker : MonoBehaviour {

    public UnityEngine.UI.Slider lookTracker;
    Camera cam;

	// Use this for initialization
	void Start () {
        cam = Camera.main;
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 rot = cam.transform.rotation.eulerAngles;
        // Looking down reads 0 to 90. Looking up wraps toward 360, so it shows 0.
        if(rot.x < 90) {
            lookTracker.value = rot.x;
        } else {
            lookTracker.value = 0;
        }
	}
}
