// Stand-in for the Google VR SDK's gaze input: the reticle pointer's forward ray picks the object
// looked at, and the Cardboard trigger (a screen tap, the engine's mouse button 0) clicks it.
using UnityEngine;
using UnityEngine.EventSystems;

public class GvrReticlePointer : MonoBehaviour
{
	internal Ray Ray => new Ray(transform.position, transform.forward);
}

/// <summary>Sends pointer enter and exit as the gaze moves between colliders, and click on the trigger.</summary>
public class GvrPointerInputModule : BaseInputModule
{
	public static GvrReticlePointer Pointer { get; set; }
	GameObject entered;

	public override void Process()
	{
		var pointer = Pointer != null ? Pointer : FindObjectOfType<GvrReticlePointer>();
		if (pointer == null) return;
		GameObject target = Physics.Raycast(pointer.Ray, out var hit) ? hit.collider.gameObject : null;
		var data = new PointerEventData(eventSystem) { button = PointerEventData.InputButton.Left };
		if (target != entered)
		{
			Execute(entered, data, ExecuteEvents.pointerExitHandler);
			entered = target;
			Execute(entered, data, ExecuteEvents.pointerEnterHandler);
		}
		if (entered != null && Input.GetMouseButtonDown(0)) Execute(entered, data, ExecuteEvents.pointerClickHandler);
	}
	public override void DeactivateModule()
	{
		Execute(entered, new PointerEventData(eventSystem), ExecuteEvents.pointerExitHandler);
		entered = null;
	}
	/// <summary>To the object or the nearest parent that handles the event, as Unity's event system does.</summary>
	static void Execute<T>(GameObject target, BaseEventData data, ExecuteEvents.EventFunction<T> f) where T : IEventSystemHandler
	{
		for (var t = target != null ? target.transform : null; t != null; t = t.parent)
			if (ExecuteEvents.Execute(t.gameObject, data, f)) return;
	}
}

/// <summary>The gaze raycaster for world-space canvases; picking is done by GvrPointerInputModule.</summary>
public class GvrPointerGraphicRaycaster : BaseRaycaster { }
