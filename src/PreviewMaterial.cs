using UnityEngine;
using UnityEngine.UI;

//used on material swatches
public class PreviewMaterial : MonoBehaviour {
	//When a swatch is clicked
	public Material mat;
	/// <summary>
	/// Moves the single shared selection border onto this swatch and stretches it to fill it, so
	/// the border always marks the last clicked swatch.
	/// </summary>
	public void preview(){
		MaterialSelection selection = FindObjectOfType<MaterialSelection> ();
		selection.selectBorder.transform.SetParent (transform.gameObject.transform, false);
		selection.selectBorder.transform.localPosition = new Vector3 (0, 0, 0);
		selection.selectBorder.transform.localScale = new Vector3 (1, 1, 1);
		selection.selectBorder.GetComponent<RectTransform> ().anchorMin = new Vector2 (0, 0);
		selection.selectBorder.GetComponent<RectTransform> ().anchorMax = new Vector2 (1, 1);
		selection.selectBorder.GetComponent<RectTransform> ().offsetMin = new Vector2 (0, 0);
		selection.selectBorder.GetComponent<RectTransform> ().offsetMax = new Vector2 (0, 0);
		selection.selectBorder.gameObject.SetActive (true);

		//if it's a material, preview the normal texture
		if (mat != null) {
			selection.previewMaterial (mat);
		} else { //if it's a color, preview the solid color
			// Colour swatches need a RawImage for the colour and a child Text for the paint name.
			selection.previewPaint (gameObject.GetComponent<RawImage>().color, transform.GetComponentInChildren<Text>().text);
		}
			
		//apply according to the selected apply type
		if (selection.applyTypeDropdown.value == 0) {
			selection.applyRoom ();
		} else if (selection.applyTypeDropdown.value ==2) {
			selection.applyAll ();
		} else {
			selection.apply ();
		}
	}
}
