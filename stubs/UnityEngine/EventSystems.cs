// Stand-in for UnityEngine.EventSystems: the event system, its event data, handler interfaces,
// ExecuteEvents, and the input-module and raycaster bases.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Imitates the event system: ExecuteEvents calls interface handlers on a GameObject's active
	/// components, EventSystem tracks the current system and the selection, and its Update lets the
	/// first willing input module on its object process each frame.
	/// </summary>
	public class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() => isActiveAndEnabled;
	}

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left, Right, Middle }
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public InputButton button { get; set; }
		public Vector2 position { get; set; }
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
		public static T ValidateEventData<T>(BaseEventData data) where T : class
		{
			if (data is T t) return t;
			throw new System.ArgumentException("Invalid type: " + data?.GetType() + " passed to event expecting " + typeof(T));
		}
		public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, d) => h.OnPointerEnter(ValidateEventData<PointerEventData>(d));
		public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, d) => h.OnPointerExit(ValidateEventData<PointerEventData>(d));
		public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick(ValidateEventData<PointerEventData>(d));
		public static EventFunction<ISelectHandler> selectHandler { get; } = (h, d) => h.OnSelect(d);
		public static EventFunction<IDeselectHandler> deselectHandler { get; } = (h, d) => h.OnDeselect(d);

		/// <summary>Calls the handler on every active, enabled component of target that implements T.</summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null || !target.activeInHierarchy) return false;
			var handlers = new List<T>();
			foreach (var c in target.GetComponents<T>())
				if (!(c is Behaviour b) || b.isActiveAndEnabled) handlers.Add(c);
			foreach (var h in handlers)
			{
				try { functor(h, eventData); }
				catch (System.Exception e) { Debug.LogException(e); }
			}
			return handlers.Count > 0;
		}
	}

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem>();
		public static EventSystem current { get { systems.RemoveAll(s => s == null); return systems.Count > 0 ? systems[0] : null; } }
		GameObject selected;
		bool selecting;
		public GameObject currentSelectedGameObject => selected;
		public bool alreadySelecting => selecting;
		public BaseInputModule currentInputModule { get; private set; }

		/// <summary>Moves the selection, sending OnDeselect to the old object and OnSelect to the new one.</summary>
		public void SetSelectedGameObject(GameObject go)
		{
			// A nested call made while a selection change is running returns silently here,
			// whereas Unity logs an error before returning.
			if (selecting) return;
			if (go == selected) return;
			selecting = true;
			var data = new BaseEventData(this);
			ExecuteEvents.Execute(selected, data, ExecuteEvents.deselectHandler);
			selected = go;
			ExecuteEvents.Execute(selected, data, ExecuteEvents.selectHandler);
			selecting = false;
		}

		void OnEnable() { if (!systems.Contains(this)) systems.Add(this); }
		void OnDisable()
		{
			systems.Remove(this);
			if (currentInputModule != null) { currentInputModule.DeactivateModule(); currentInputModule = null; }
		}

		/// <summary>Ticks the input modules on this object and lets the first one that wants to run process the frame.</summary>
		void Update()
		{
			if (current != this) return;
			var modules = new List<BaseInputModule>();
			foreach (var m in GetComponents<BaseInputModule>()) if (m.isActiveAndEnabled) modules.Add(m);
			BaseInputModule next = null;
			foreach (var m in modules) if (m.ShouldActivateModule()) { next = m; break; }
			if (next != currentInputModule)
			{
				if (currentInputModule != null) currentInputModule.DeactivateModule();
				currentInputModule = next;
				if (next != null) next.ActivateModule();
			}
			if (currentInputModule != null) currentInputModule.Process();
		}
	}

	public class BaseInputModule : UIBehaviour
	{
		protected EventSystem eventSystem => GetComponent<EventSystem>();
		/// <summary>
		/// Process has an empty body here, whereas Unity declares it abstract so every input module
		/// must supply it.
		/// </summary>
		public virtual void Process() { }
		public virtual bool ShouldActivateModule() => isActiveAndEnabled;
		public virtual void ActivateModule() { }
		public virtual void DeactivateModule() { }
	}

	/// <summary>
	/// An empty class here; Unity's BaseRaycaster is abstract and declares Raycast and eventCamera.
	/// </summary>
	public class BaseRaycaster : UIBehaviour { }
}
