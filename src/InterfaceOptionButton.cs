/*
 * Forwards a click to the InterfaceManager with this option's index in its list.
 */
using UnityEngine;

public class InterfaceOptionButton : MonoBehaviour {

	public int arrayIndex;

	public void selectOption () {
		FindObjectOfType <InterfaceManager>().selectOption (arrayIndex);
	}
}
