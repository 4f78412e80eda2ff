/*
 * Logs its object's name, then destroys that object when closeThisPopup is called.
 */
using UnityEngine;

public class closePopup : MonoBehaviour {

	public closePopup(){

	}
		
	public void closeThisPopup(){
		
		Debug.Log(name);
		Destroy(gameObject);

	}
}
