/*
 * Empty component: its only member is a parameterless constructor with no body.
 */
using UnityEngine;

public class PopupShowClose : MonoBehaviour {

	public PopupShowClose(){
	}
}
