using UnityEngine;

/// <summary>
/// Script for the location buttons that call the Tour Locations script.
/// </summary>
public class TourLocationButton : MonoBehaviour {
	[HideInInspector]
	public int index;
	private TourLocations tourLocations;	

	void Start () {
		// Assumes one TourLocations exists by the time the button is clicked.
		tourLocations = FindObjectOfType<TourLocations> ();
	}

	public void visit() {
		// The index is the raw checkpoint index that TourLocations set, skip entries included.
		tourLocations.visit (index);
	}
		
}
