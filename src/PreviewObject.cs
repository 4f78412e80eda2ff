using UnityEngine;
using UnityEngine.UI;

//used for object swatches
public class PreviewObject : MonoBehaviour {
	//The object this swatch is associated with
	public GameObject obj;

	/// <summary>
	/// Clicking a swatch with no object assigned does nothing.
	/// </summary>
	public void preview(){
		ObjectSelection selection = FindObjectOfType<ObjectSelection> ();
		//if an object is assigned, preview it
		if (obj != null) {
			selection.previewObject (obj);
		}
	}

}
