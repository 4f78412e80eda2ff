using UnityEngine;

//triggered by checkpoint (null object) but waits for player confirmation
//Scrapped button to inform player of tour at checkpoint location
public class TourSelection : MonoBehaviour {

	private Tour tour;
	// Use this for initialization
	void Start () {
		tour = FindObjectOfType<Tour> ();
	}

	public void beginTour() {
		// startTour needs Tour.initialize to have run so designerButtons is set.
		tour.startTour ();
		Destroy (gameObject);
	}

	public void cancel() {
		Destroy (gameObject);
	}
}
