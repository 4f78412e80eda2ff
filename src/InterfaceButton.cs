/*
 * Opens a picker for interfaceGroup: each direct child transform is collected in order, then the
 * InterfaceManager prefab is spawned, given the list and group, and asked to build its option
 * buttons.
 */
using UnityEngine;
using System.Collections;

public class InterfaceButton : MonoBehaviour {

	public Transform interfaceGroup;

	//show interface options
	public void showInterface () {
		var list = new System.Collections.ArrayList();
		foreach (Transform child in interfaceGroup) {
			list.Add(child);
		}
		GameObject interfaceManager = (GameObject) Instantiate (Resources.Load ("InterfaceManager", typeof (GameObject)));
		InterfaceManager manager = interfaceManager.GetComponent<InterfaceManager> ();
		manager.options = list;
		manager.interfaceGroup = interfaceGroup;
		manager.createList ();
	}
}
