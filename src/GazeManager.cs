/*
 * Links gaze input to the camera menu flags. Gazing sets openedMenu on CameraMove and
 * DesignerCameraMove, and looking away clears both flags only while MainMenuManager reports no
 * menu showing. clicked sends a pointer click to this object's parent.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Assets.Scripts.UI;

public class GazeManager : MonoBehaviour
{

	private GameObject gazeTimerObject;

    public void GazeToggleForButtons(bool gazedAt)
    {
		Debug.Log(gazedAt);
		if (gazedAt == true)
        {
            CameraMove.openedMenu = true;
            DesignerCameraMove.openedMenu = true;
        }
		else if (MainMenuManager.isMenuShowing == false)
		{
			CameraMove.openedMenu = false;
			DesignerCameraMove.openedMenu = false;
		}
	}

	public void clicked()
	{
		ExecuteEvents.Execute(this.transform.parent.gameObject, 
			new PointerEventData(EventSystem.current), 
			ExecuteEvents.pointerClickHandler);
		Object.DestroyImmediate(gazeTimerObject);
	}
}
