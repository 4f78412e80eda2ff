// Stand-in for UnityEngine.UI (and the Canvas it lives on): components hold their values and raise
// their events the way the engine's UI does.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	/// <summary>
	/// Adds nothing to Behaviour; Unity's Canvas also carries render mode, sorting and scale
	/// settings, none of which exist in this stub.
	/// </summary>
	public sealed class Canvas : Behaviour { }

	public static class RectTransformUtility
	{
		/// <summary>Whether the screen point lies in the rectangle, taking world space as screen pixels (an overlay canvas).</summary>
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
		{
			if (rect == null) return false;
			Vector3 local = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
			Rect r = rect.rect;
			return local.x >= r.x && local.x <= r.x + r.width && local.y >= r.y && local.y <= r.y + r.height;
		}
	}
}

namespace UnityEngine.UI
{
	public struct ColorBlock
	{
		public Color normalColor { get; set; }
		public Color highlightedColor { get; set; }
		public Color pressedColor { get; set; }
		public Color disabledColor { get; set; }
		public float colorMultiplier { get; set; }
		public float fadeDuration { get; set; }
		public static ColorBlock defaultColorBlock => new ColorBlock {
			normalColor = new Color(1, 1, 1, 1),
			highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1),
			pressedColor = new Color(0.78f, 0.78f, 0.78f, 1),
			disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f),
			colorMultiplier = 1,
			fadeDuration = 0.1f
		};
	}

	// --- graphics ---
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public RectTransform rectTransform => (RectTransform)transform;
		public virtual void SetNativeSize() { }
	}
	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		string value = "";
		public virtual string text { get => value; set => this.value = value ?? ""; }
	}

	public class Image : MaskableGraphic
	{
		float fill = 1;
		Sprite overrideValue;
		public Sprite sprite { get; set; }
		/// <summary>Shown instead of sprite while set; reads back as sprite when unset.</summary>
		public Sprite overrideSprite { get => overrideValue != null ? overrideValue : sprite; set => overrideValue = value; }
		public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
		/// <summary>Sizes the rectangle to the texture's pixels.</summary>
		public override void SetNativeSize() { if (texture != null) rectTransform.sizeDelta = new Vector2(texture.width, texture.height); }
	}

	// --- selectables ---
	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
		public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;

		/// <summary>
		/// Returns the flag alone; Unity's Selectable also returns false when an enclosing
		/// CanvasGroup blocks interaction, which this stub never checks.
		/// </summary>
		public virtual bool IsInteractable() => interactable;
		public virtual void Select()
		{
			var es = EventSystem.current;
			if (es == null || es.alreadySelecting) return;
			es.SetSelectedGameObject(gameObject);
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable()) return;
			onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
		bool on;
		ToggleGroup toggleGroup;

		public ToggleGroup group
		{
			get => toggleGroup;
			set
			{
				if (toggleGroup != null) toggleGroup.Unregister(this);
				toggleGroup = value;
				if (value != null && IsActive()) value.Register(this);
				if (on && value != null && IsActive()) value.NotifyToggleOn(this);
			}
		}

		/// <summary>Setting it raises onValueChanged; in a group that may not be switched off, the last toggle stays on.</summary>
		public bool isOn
		{
			get => on;
			set
			{
				if (on == value) return;
				on = value;
				if (toggleGroup != null && IsActive() && (on || (!toggleGroup.AnyTogglesOn() && !toggleGroup.allowSwitchOff)))
				{
					on = true;
					toggleGroup.NotifyToggleOn(this);
				}
				onValueChanged.Invoke(on);
			}
		}

		void OnEnable() { if (toggleGroup != null) { toggleGroup.Register(this); if (on) toggleGroup.NotifyToggleOn(this); } }
		void OnDisable() { if (toggleGroup != null) toggleGroup.Unregister(this); }

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable()) return;
			isOn = !isOn;
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		readonly List<Toggle> toggles = new List<Toggle>();
		public bool allowSwitchOff { get; set; }

		internal void Register(Toggle t) { if (!toggles.Contains(t)) toggles.Add(t); }
		internal void Unregister(Toggle t) => toggles.Remove(t);
		internal void NotifyToggleOn(Toggle t)
		{
			foreach (var other in toggles.ToArray()) if (other != t && other != null) other.isOn = false;
		}
		public bool AnyTogglesOn() => toggles.Any(t => t != null && t.isOn);
		public IEnumerable<Toggle> ActiveToggles() => toggles.Where(t => t != null && t.isOn).ToList();
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		float current, min, max = 1;
		bool whole;

		public float minValue { get => min; set { min = value; Set(current); } }
		public float maxValue { get => max; set { max = value; Set(current); } }
		public bool wholeNumbers { get => whole; set { whole = value; Set(current); } }
		/// <summary>Clamped to [minValue, maxValue] (rounded with wholeNumbers); a change raises onValueChanged.</summary>
		public float value { get => current; set => Set(value); }

		void Set(float v)
		{
			v = Mathf.Clamp(v, min, max);
			if (whole) v = Mathf.Round(v);
			if (v == current) return;
			current = v;
			onValueChanged.Invoke(v);
		}
	}

	public class Scrollbar : Selectable
	{
		public class ScrollEvent : UnityEvent<float> { }
		public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
		float current, barSize = 0.2f;

		public float size { get => barSize; set => barSize = Mathf.Clamp01(value); }
		public float value
		{
			get => current;
			set
			{
				float v = Mathf.Clamp01(value);
				if (v == current) return;
				current = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class Dropdown : Selectable
	{
		public class OptionData
		{
			public OptionData() { }
			public OptionData(string text) { this.text = text; }
			public OptionData(Sprite image) { this.image = image; }
			public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
			public string text { get; set; }
			public Sprite image { get; set; }
		}
		public class DropdownEvent : UnityEvent<int> { }
		public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
		List<OptionData> optionList = new List<OptionData>();
		int current;

		public Text captionText { get; set; }
		public Image captionImage { get; set; }
		public List<OptionData> options { get => optionList; set { optionList = value ?? new List<OptionData>(); RefreshShownValue(); } }

		/// <summary>Clamped to the options; a change shows the option in the caption and raises onValueChanged.</summary>
		public int value
		{
			get => current;
			set
			{
				if (optionList.Count == 0) return;
				int v = Mathf.Clamp(value, 0, optionList.Count - 1);
				// The no-change check runs on the clamped value here, while Unity compares the raw
				// value before clamping: with three options and 2 shown, setting 5 raises
				// onValueChanged(2) in Unity but nothing in this stub.
				if (v == current) return;
				current = v;
				RefreshShownValue();
				onValueChanged.Invoke(current);
			}
		}

		public void RefreshShownValue()
		{
			var data = current >= 0 && current < optionList.Count ? optionList[current] : null;
			if (captionText != null) captionText.text = data?.text ?? "";
			if (captionImage != null) { captionImage.sprite = data?.image; captionImage.enabled = captionImage.sprite != null; }
		}
		public void AddOptions(List<OptionData> list) { optionList.AddRange(list); RefreshShownValue(); }
		public void AddOptions(List<string> list) { optionList.AddRange(list.Select(s => new OptionData(s))); RefreshShownValue(); }
		public void ClearOptions() { optionList.Clear(); current = 0; RefreshShownValue(); }
	}

	public class InputField : Selectable, ISelectHandler, IDeselectHandler
	{
		public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
		public class OnChangeEvent : UnityEvent<string> { }
		public class SubmitEvent : UnityEvent<string> { }
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		string value = "";

		/// <summary>
		/// Only stored; Unity's setter also changes the field's validation, line type and keyboard
		/// settings to match.
		/// </summary>
		public ContentType contentType { get; set; }
		public bool isFocused { get; private set; }
		/// <summary>A change raises onValueChanged, as typing does.</summary>
		public string text
		{
			get => value;
			set
			{
				// Stored as given apart from null; Unity's InputField also applies the content
				// type, line type and character limit to new text, which this stub skips.
				string v = value ?? "";
				if (v == this.value) return;
				this.value = v;
				onValueChanged.Invoke(v);
			}
		}

		/// <summary>
		/// Focus is set at once; Unity's ActivateInputField only schedules it for the next update.
		/// </summary>
		public void ActivateInputField() { if (IsActive() && IsInteractable()) isFocused = true; }
		/// <summary>Ends editing: a focused field loses focus and raises onEndEdit with its text.</summary>
		public void DeactivateInputField()
		{
			if (!isFocused) return;
			isFocused = false;
			onEndEdit.Invoke(value);
		}
		public virtual void OnSelect(BaseEventData eventData) => ActivateInputField();
		public virtual void OnDeselect(BaseEventData eventData) => DeactivateInputField();
		void OnDisable() => DeactivateInputField();
	}

	// --- containers and layout ---
	public class ScrollRect : UIBehaviour
	{
		public RectTransform content { get; set; }
		public RectTransform viewport { get; set; }
		RectTransform view => viewport != null ? viewport : (RectTransform)transform;

		/// <summary>0 with the content's left edge at the view's left edge, 1 with its right edge at the view's right edge.</summary>
		public float horizontalNormalizedPosition
		{
			get
			{
				if (content == null) return 0;
				var (cMin, cMax) = ContentSpan();
				Rect v = view.rect;
				if (cMax - cMin <= v.width) return v.x > cMin ? 1 : 0;
				return (v.x - cMin) / (cMax - cMin - v.width);
			}
			set
			{
				if (content == null) return;
				var (cMin, cMax) = ContentSpan();
				Rect v = view.rect;
				float shift = v.x - value * (cMax - cMin - v.width) - cMin;
				content.position += view.TransformPoint(new Vector3(shift, 0, 0)) - view.TransformPoint(Vector3.zero);
			}
		}
		(float, float) ContentSpan()
		{
			Rect r = content.rect;
			float a = view.InverseTransformPoint(content.TransformPoint(new Vector3(r.x, r.y, 0))).x;
			float b = view.InverseTransformPoint(content.TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0))).x;
			return (Mathf.Min(a, b), Mathf.Max(a, b));
		}
	}

	/// <summary>
	/// Settings only: nothing here rescales the canvas, whereas Unity's CanvasScaler sets the
	/// canvas scale factor from them every update.
	/// </summary>
	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
		public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }
		public ScaleMode uiScaleMode { get; set; }
		public ScreenMatchMode screenMatchMode { get; set; }
		public float matchWidthOrHeight { get; set; }
		public float referencePixelsPerUnit { get; set; } = 100;
		public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
	}

	/// <summary>
	/// No layout pass runs, so children keep whatever positions they are given, unlike Unity's
	/// layout groups, which arrange them.
	/// </summary>
	public class LayoutGroup : UIBehaviour { }
	public class HorizontalLayoutGroup : LayoutGroup { }
	public class VerticalLayoutGroup : LayoutGroup { }
	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize { get; set; } = new Vector2(100, 100);
		public int constraintCount { get; set; } = 2;
	}

	/// <summary>
	/// Empty, so it finds no graphics under a pointer, while Unity's GraphicRaycaster raycasts the
	/// canvas's graphics.
	/// </summary>
	public class GraphicRaycaster : BaseRaycaster { }
}
