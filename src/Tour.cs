using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene checkpoints used for touring.
/// </summary>
public class Tour : MonoBehaviour {

	public float maxTravelSpeed = 1.5f; //meters per second
	public float maxRotateSpeed = 30.0f; //degrees per second

	[HideInInspector]
	public List<Transform> checkpoints;

	//local scene references
	private Transform player;
	private Camera cam;
	private DesignerUIButtonScripts designerButtons;

	private bool atCheckpoint = false;
	private Vector3 startPosition;
	private Vector3 startRotation;

	[HideInInspector]
	public int tourIndex = 0; //starting spawn

	private bool touring = false;

	//movement
	private float travelTime;
	private float distance;

	// Awake, so the checkpoints are there when DesignerUIButtonScripts.Start calls initialize.
	void Awake () {
		//get all checkpoints defined in editor and store them
		checkpoints = new List<Transform>();
		// Checkpoint order is the child order under this object.
		foreach (Transform child in transform) {
			checkpoints.Add(child);
		}
		//set player to first checkpoint when starting out
		tourIndex = 0;
	}

	//initialize local scene reference since Unity->Unity scene transitions can't hold references from previous scene
	public void initialize() {
		player = GameObject.Find ("DesignerPlayer").transform;
		designerButtons = FindObjectOfType<DesignerUIButtonScripts>();
		cam = Camera.main;
		if (checkpoints.Count > 0) {
			warp (0);
		}
	}

	IEnumerator tour() {
		touring = true;
		tourIndex = 0;
		warp (0);
		yield return new WaitForSeconds (1);
		for (int i = 1; i < checkpoints.Count; i++) {
			atCheckpoint = false;
			travelTime = 0f;
			distance = Vector3.Distance (player.position, checkpoints[i].position);
			startPosition = player.position;
			startRotation = new Vector3 (cam.transform.localEulerAngles.x, player.localEulerAngles.y, 0);
			tourIndex++;
			updateNavButtons ();
			// Runs once per frame until travel() reports the position and both angles are within
			// 0.001.
			while (!atCheckpoint) { //when not at checkpoint, update position and rotation towards desired checkpoint
				travel(checkpoints[i]);
				yield return null;
			}

			//only wait at locations that are not skips
			if (!checkpoints [i].name.Contains ("skip") && !checkpoints [i].name.Contains ("Skip")) {
				yield return new WaitForSeconds (1);
			}
		}

		touring = false;
	}

    //warp to a scene checkpoint; used on menu open so there is no wait time
	public void warp(int index) {
		
		Transform checkpoint = checkpoints [index];
		tourIndex = index;
		// Transform's bool conversion catches destroyed children as well as null.
		if (checkpoint) {
			player.position = checkpoint.position;
			// Yaw goes on the player and pitch on the child camera, so looking up or down never
			// tilts the player.
			player.eulerAngles = new Vector3 (0, checkpoint.eulerAngles.y, 0);
			cam.transform.localEulerAngles = new Vector3 (checkpoint.localEulerAngles.x, 0, 0);
			updateNavButtons ();
		} else {
			Debug.LogError ("Tour checkpoint " + index + " is null");
		}
	}

    //Move to a checkpoint based on distance at constant move and rotate speed (up to the maximum)
	public void travel(Transform checkpoint) {
		//Get rotations that are the closest difference
		Vector3 rot = closestRotation (checkpoint);
		Quaternion a = Quaternion.Euler (startRotation);
		Quaternion b = Quaternion.Euler (rot);

		travelTime += Time.deltaTime;

		// Move and turn take the smaller fraction so both finish together at the slower pace. For
		// example, 3 m at 1.5 m/s takes 2 s, and 90° at 30°/s takes 3 s, so both take 3 s.
		float distanceCovered = travelTime * maxTravelSpeed;
		// A zero distance or zero angle divides to infinity or NaN here.
		float travelFraction = distanceCovered / distance;

		float rotationDegrees = Quaternion.Angle (a, b);
		float rotationCovered = travelTime * maxRotateSpeed;
		float rotationFraction = rotationCovered / rotationDegrees;

		if (travelFraction < rotationFraction) {
			rotationFraction = travelFraction;
		} else {
			travelFraction = rotationFraction;
		}

		player.position = Vector3.Lerp (startPosition, checkpoint.position, travelFraction);
		Quaternion c = Quaternion.Slerp (a, b, rotationFraction);
		player.localEulerAngles = new Vector3 (0, c.eulerAngles.y, 0); 
		cam.transform.localEulerAngles = new Vector3 (c.eulerAngles.x, 0, 0);

		if (player.position.AlmostEquals (checkpoint.position, 0.001f) && 
			player.localEulerAngles.y.AlmostEquals (checkpoint.localEulerAngles.y, 0.001f) &&
			cam.transform.localEulerAngles.x.AlmostEquals (checkpoint.localEulerAngles.x, 0.001f)) {
			atCheckpoint = true;
		}
	}

	//needed for Unity->Unity scene transition, the references are lost when a trigger coroutine is running
	public void stopTour() {
		// Also stops forward and backward moves, since all of them are coroutines on this
		// component.
		StopAllCoroutines ();
	}

	//from a trigger script
	public void startTour() {
		//go to beginning when walking into trigger
		preTravel ();

		designerButtons.stopTourButton.SetActive (true);
		designerButtons.listLocationsButton.SetActive (false);
		StartCoroutine (tour ());
	}

	//Events called by UI buttons
	public void forward() {
		//close other menus and return to "view" mode
		preTravel ();
		//skip past locations marked as "skip"
		if (tourIndex < checkpoints.Count - 1) {
			StartCoroutine (forwardCoroutine ());
		} else {
			tourIndex = 0;
			warp(0);
		}
	}

	IEnumerator forwardCoroutine() {
		touring = true;
		if (designerButtons.tutorial.TourButton == true) {
			if (designerButtons.tutorial.maskButton != null) {
				Destroy (designerButtons.tutorial.maskButton);
			}
			designerButtons.tutorial.hideMask ();
		}

		//first get to location
		atCheckpoint = false;
		travelTime = 0f;
		distance = Vector3.Distance (player.position, checkpoints[tourIndex].position);
		startPosition = player.position;
		startRotation = new Vector3 (cam.transform.localEulerAngles.x, player.localEulerAngles.y, 0);

		while (!atCheckpoint) { //when not at checkpoint, update position and rotation towards desired checkpoint
			travel(checkpoints[tourIndex]);
			yield return null;
		}
		//go to next LOGICAL location

		do {
			tourIndex++;
			updateNavButtons ();

			atCheckpoint = false;
			travelTime = 0f;
			distance = Vector3.Distance (player.position, checkpoints[tourIndex].position);
			startPosition = player.position;
			startRotation = new Vector3 (cam.transform.localEulerAngles.x, player.localEulerAngles.y, 0);
			while (!atCheckpoint) { //when not at checkpoint, update position and rotation towards desired checkpoint
				travel(checkpoints[tourIndex]);
				yield return null;
			}

		} while (tourIndex < checkpoints.Count - 1 && (checkpoints [tourIndex].name.Contains ("skip") || checkpoints [tourIndex].name.Contains ("Skip")));
			
		touring = false;
		if (designerButtons.tutorial.TourButton == true) {
			designerButtons.tutorial.TourButtonComplete = true;
			designerButtons.tutorial.next ();
		}
		yield return null;
	}


	IEnumerator backwardCoroutine() {
		touring = true;
		//first get to location
		atCheckpoint = false;
		travelTime = 0f;
		distance = Vector3.Distance (player.position, checkpoints[tourIndex].position);
		startPosition = player.position;
		startRotation = new Vector3 (cam.transform.localEulerAngles.x, player.localEulerAngles.y, 0);

		while (!atCheckpoint) { //when not at checkpoint, update position and rotation towards desired checkpoint
			travel(checkpoints[tourIndex]);
			yield return null;
		}

		// Same as forward; it stops at index 0 even when that is a skip checkpoint.
		do {
			tourIndex--;
			updateNavButtons ();

			atCheckpoint = false;
			travelTime = 0f;
			distance = Vector3.Distance (player.position, checkpoints[tourIndex].position);
			startPosition = player.position;
			startRotation = new Vector3 (cam.transform.localEulerAngles.x, player.localEulerAngles.y, 0);
			while (!atCheckpoint) { //when not at checkpoint, update position and rotation towards desired checkpoint
				travel(checkpoints[tourIndex]);
				yield return null;
			}
		} while (tourIndex > 0 && (checkpoints [tourIndex].name.Contains ("skip") || checkpoints [tourIndex].name.Contains ("Skip")));

		touring = false;
		yield return null;
	}

	//Events called by UI buttons
	public void backward() {
		preTravel ();
		if (tourIndex > 0) {
			StartCoroutine (backwardCoroutine ());
		} else {
			// At the first checkpoint, back wraps by warping to the last checkpoint.
			warp (checkpoints.Count - 1);
		}
	}

	//close other menus and return to "view" mode
	void preTravel () {
		if (DesignerCameraMove.openedMenu || DesignerCameraMove.openedModelSetupMenu) {
			designerButtons.enterViewMode ();
		}
		//stop any tours and warp to last location if necessary
		if (touring) {
			warp (tourIndex);
			StopAllCoroutines ();
			touring = false;
		}
	}
       
	//get the min difference between the checkpoint and current view rotation
	//necessary since the camera is a child so x-rotation is overrotated, minimize the rotation value
	Vector3 closestRotation(Transform checkpoint) {
		//Absolute rotations of camera
		float cx = checkpoint.localEulerAngles.x;
		float cy = checkpoint.localEulerAngles.y;
		// Tries target, target+360 and target-360 and keeps whichever is nearest the current
		// angle. For example, current 350 and target 10 give 370, a 20° turn.
		float px = cx + 360;
		float py = cy + 360;
		float nx = cx - 360;
		float ny = cy - 360;

		//Differences between rotations
		float difference_plus_x = px - cam.transform.localEulerAngles.x;
		float difference_plus_y = py - player.localEulerAngles.y;
		float difference_neg_x = nx - (cam.transform.localEulerAngles.x);
		float difference_neg_y = ny - player.localEulerAngles.y;
		float difference_same_x = cx - (cam.transform.localEulerAngles.x);
		float difference_same_y = cy - player.localEulerAngles.y;

		//Whichever rotation is smallest is ideal
		float smallestX = Mathf.Min(Mathf.Abs(difference_plus_x),Mathf.Abs(difference_neg_x),Mathf.Abs(difference_same_x));
		float smallestY = Mathf.Min(Mathf.Abs(difference_plus_y),Mathf.Abs(difference_neg_y),Mathf.Abs(difference_same_y));

		float finalRotationX;
		float finalRotationY;

		//Making sure it never rotates past necessary
		if (smallestX == Mathf.Abs(difference_plus_x))
		{
			finalRotationX = px;
		}
		else if (smallestX == Mathf.Abs(difference_neg_x))
		{
			finalRotationX = nx;
		}
		else
		{
			finalRotationX = cx;	
		}
		if (smallestY == Mathf.Abs(difference_plus_y))
		{
			finalRotationY = py;
		} else if (smallestY == Mathf.Abs(difference_neg_y))
		{
			finalRotationY = ny;
		} else
		{
			finalRotationY = cy;
		}
			
		return new Vector3 (finalRotationX, finalRotationY, 0);
	}

	//update the buttons displayed to show the next and previous checkpoint names
	public void updateNavButtons() {
		//Checking forwards from current point to get next checkpoint
		int i = tourIndex + 1;
		for (; i < checkpoints.Count; i++) { 
			if (!checkpoints [i].name.Contains ("skip") && !checkpoints [i].name.Contains ("Skip")) {
				designerButtons.tourForwardText.text = "Move to:\n" + checkpoints[i].name;
				break;
			}	
		}

		//go to beginning of tour list
		if (i == checkpoints.Count) {
			designerButtons.tourForwardText.text = "Move to:\n" + checkpoints [0].name;
		}

		//Checking backwards from current point to get next checkpoint
		i = tourIndex - 1;
		for (; i >= 0; i--) { 
			if (!checkpoints [i].name.Contains ("skip") && !checkpoints [i].name.Contains ("Skip")) {
				designerButtons.tourBackText.text = "Back to:\n" + checkpoints[i].name;
				break;
			}
		}

		//go to end of tour
		if (i < 0) {
			designerButtons.tourBackText.text = "Back to:\n" + checkpoints [checkpoints.Count - 1].name;
		}
	}
}
