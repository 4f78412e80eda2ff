/*
 * Lets the user choose the sort order for model lists through a modal of toggles. The static
 * sortType and sortToggleSetting keep the choice across instances. Start maps sortType to an index
 * from 0 to 3, turns that toggle on when the modal exists, and shows the matching label.
 * setSortSetting reads the active toggle's name and stores the order. It then asks the first model
 * manager found to re-sort and destroys the modal.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DarModal;

public class SortTypeManager : MonoBehaviour {

	public static int sortType;
	public static string sortToggleSetting = "0";

	[SerializeField] Text SortText;
	[SerializeField] Button SortSelect;
	[SerializeField] ToggleGroup SortToggleGroup;
	[SerializeField] Toggle[] _sortToggles;

	string sortSelectText = string.Empty;
	int[] sortValues = new int[]{0,1,2,3};
	string[] sortTextEntry = new string[] {"Newest","Oldest","A - Z","Z - A"};


	public void setSortSetting(){	

		Debug.Log(SortToggleGroup.ActiveToggles().FirstOrDefault().name.ToString());
		// Toggle GameObject names must be "0" to "3"; any other name falls through to the last
		// entry, Z - A.
		sortToggleSetting = SortToggleGroup.ActiveToggles().FirstOrDefault().name.ToString();

		if (sortToggleSetting == "0") {
			sortSelectText = sortTextEntry [0];
			sortType = sortValues [0];
		} else if (sortToggleSetting == "1") {
			sortSelectText = sortTextEntry [1];
			sortType = sortValues [1];
		} else if (sortToggleSetting == "2") {
			sortSelectText = sortTextEntry [2];
			sortType = sortValues [2];
		} else {
			sortSelectText = sortTextEntry [3];
			sortType = sortValues [3];
		}

		// Only the first manager found is notified, checked in this order: favorites, shares,
		// projects.
		if (FindObjectOfType<FavoritesModelManager>()) {
			FindObjectOfType<FavoritesModelManager>().sortTypeToggle ();
		} else if (FindObjectOfType<SharesModelManager>()) {
			FindObjectOfType<SharesModelManager>().sortTypeToggle ();
		} else if (FindObjectOfType<ProjectsModelManager>()) {
			FindObjectOfType<ProjectsModelManager>().sortTypeToggle ();
		}

		GameObject.Find ("SortButtonText").GetComponent<Text> ().text = sortSelectText;
		DestroyImmediate (this.gameObject);
	}

	void Start () {

		int index;
		// The comparisons use <=, so negative values pick index 0 and anything above 2 picks 3;
		// for example, sortType 2 gives "A - Z".
		if (sortType <= sortValues[0]) {
			sortToggleSetting = "0";
			index = 0;
		} else if (sortType <= sortValues[1]) {
			sortToggleSetting = "1";
			index = 1;
		} else if (sortType <= sortValues[2]) {
			sortToggleSetting = "2";
			index = 2;
		} else {
			sortToggleSetting = "3";
			index = 3;
		}

		sortSelectText = sortTextEntry [index];

		if (GameObject.Find ("SortingModal(Clone)")) {
			_sortToggles [index].isOn = true;
		}

		GameObject.Find ("SortButtonText").GetComponent<Text> ().text = sortSelectText;
	}

	public void showSortTypeModal(){
		Instantiate(Resources.Load("Menus/SortingModal",typeof(GameObject)));
		FindObjectOfType <SetUXPrefabSize>().modalType = 0;
		GameObject sortTypePrefab = GameObject.Find ("SortingModal(Clone)");
		sortTypePrefab.transform.SetParent (GameObject.Find ("Home").transform);
		sortTypePrefab.transform.localScale = new Vector3(1,1,1);
	}

}
