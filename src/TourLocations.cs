using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script that fills in published scene tour locations that display in a scrollable list for touring purposes.
/// </summary>
public class TourLocations : MonoBehaviour {

	private Tour tour;
	public Transform content;
    private DesignerUIButtonScripts buttonScripts;

	void Start () {
		tour = FindObjectOfType<Tour>();
		if (tour) {
			for (int i = 0; i < tour.checkpoints.Count; i++) {
				// Skip checkpoints get no button, but each button keeps its real list index for
				// warp.
				if (!tour.checkpoints [i].name.Contains ("skip") && !tour.checkpoints [i].name.Contains ("Skip")) {
					GameObject tourButton = (GameObject)Instantiate (Resources.Load ("TourButton", typeof(GameObject)), content);
					tourButton.GetComponent<TourLocationButton> ().index = i;
					tourButton.name = tour.checkpoints [i].name;
					tourButton.transform.Find ("Text").GetComponent<Text> ().text = tour.checkpoints [i].name;
				}
			}
		} 
        buttonScripts = FindObjectOfType<DesignerUIButtonScripts>();
        // Opening this list completes that tutorial step when it is the active one.
        if (buttonScripts != null && buttonScripts.tutorial.TourListButton == true)
        {
            buttonScripts.tutorial.TourListButtonComplete = true;
            buttonScripts.tutorial.next();
        }
    }
	//go to the tour index
	public void visit(int index) {
		tour.warp (index);
		close ();
	}

	//start the tour from this menu
	public void startTour() {
		tour.startTour ();
		Destroy (gameObject);
	}

	//Back button
	public void close() {
        // As in Start, a scene without the designer buttons has no tutorial or view mode to enter.
        if (buttonScripts != null && buttonScripts.tutorial.TourKitchenButton == true)
        {
            buttonScripts.tutorial.TourKitchenButtonComplete = true;
            buttonScripts.tutorial.next();
        }
		if (buttonScripts != null) {
			buttonScripts.enterViewMode();
		}
		Destroy(gameObject);
	}
}
