using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the finishes report once on Start: controller materials plus instanced room materials,
/// sorted by name.
/// </summary>
public class ReportGenerator : MonoBehaviour {
	public Transform content;
	private MaterialController controller;

	// Use this for initialization
	void Start () {
		controller = FindObjectOfType<MaterialController> ();

		List<Material> finalArray = new List<Material> ();
		finalArray.AddRange (controller.materialsHolder);
		//.. now for the room materials
		Renderer[] rArray = FindObjectsOfType<MeshRenderer>();
		foreach (Renderer r in rArray) {
			foreach (Material m in r.sharedMaterials) { //go through all materials in object
				if (m != null) {
					// Only materials whose names contain the controller delimiter and "(Instance)"
					// are listed, so untouched shared materials stay out of the report.
					if (m.name.Contains (controller.delimiter)) {
						if (m.name.Contains ("(Instance)")) {
							finalArray.Add(m);
						}
					}
				}
			}
		}
		//sorting the materials alphabetically so it's easier to pinpoint rooms
		finalArray.Sort (delegate(Material x, Material y) {
			return  x.name.CompareTo(y.name);
		});					
		foreach (Material m in finalArray) {
			generateReportItem (m);
		}
	}

	private void generateReportItem(Material mat){
		GameObject reportItem = (GameObject)Instantiate (Resources.Load ("ReportItem", typeof(GameObject)), content);
		Text[] reportItemText = reportItem.GetComponentsInChildren<Text> ();
		reportItemText [0].text = mat.name;
		
		//check first if material is a paint... if null texture probably paint
		//if paint, look up the paint name from the color grid
		if (mat.mainTexture == null) {
			bool colorFound = false;
			for (int i = 0; i < controller.gridI; i++) {
				for (int j = 0; j < controller.gridJ; j++) {
					// Exact colour equality, so a slightly different colour falls through to the
					// raw value.
					if (controller.color_grid [j, i].Equals (mat.color)) {
						colorFound = true;
						reportItemText [1].text = controller.color_info [j, i];
						break;
					}
				}
				// Breaks the outer loop as well, so the first match in the grid wins.
				if (colorFound) {
					break;
				}
			}
			if (!colorFound) {
				reportItemText [1].text = mat.color.ToString ();
			}
			reportItem.GetComponentInChildren<RawImage> ().color = mat.color;
		} else { //if material, just fill in name
			reportItemText [1].text = mat.mainTexture.name;				
			reportItem.GetComponentInChildren<RawImage> ().texture = mat.mainTexture;
		}
			
	}

	public void close(){
		FindObjectOfType<DesignerUIButtonScripts> ().enterViewMode ();
		Destroy (gameObject);
	}
}
