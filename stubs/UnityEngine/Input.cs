// Stand-in for the Unity engine's input: the host sets mouse, touches, keys, axes and buttons.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's Input from state the host sets: BeginFrame copies held keys and buttons
	/// into now and the old now into prev, so Down and Up each report a change for exactly one
	/// frame.
	/// </summary>
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3
	}

	public static class Input
	{
		internal static Vector3 mousePositionValue;
		internal static List<Touch> touchList = new List<Touch>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<object> held = new HashSet<object>(), prev = new HashSet<object>(), now = new HashSet<object>();

		internal static void SetMouse(int button, bool down) { if (down) held.Add("mouse" + button); else held.Remove("mouse" + button); }
		internal static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
		internal static void SetButton(string name, bool down) { if (down) held.Add("button:" + name); else held.Remove("button:" + name); }
		internal static void BeginFrame() { prev.Clear(); prev.UnionWith(now); now.Clear(); now.UnionWith(held); }
		internal static void Reset() { held.Clear(); prev.Clear(); now.Clear(); axes.Clear(); touchList = new List<Touch>(); mousePositionValue = Vector3.zero; }
		static bool Held(object k) => now.Contains(k);
		static bool Down(object k) => now.Contains(k) && !prev.Contains(k);
		static bool Up(object k) => !now.Contains(k) && prev.Contains(k);

		public static Vector3 mousePosition => mousePositionValue;
		public static bool anyKey => now.Count > 0;
		public static bool anyKeyDown => now.Any(k => !prev.Contains(k));
		public static bool GetMouseButton(int b) => Held("mouse" + b);
		public static bool GetMouseButtonDown(int b) => Down("mouse" + b);
		public static bool GetMouseButtonUp(int b) => Up("mouse" + b);
		public static bool GetKey(KeyCode k) => Held(k);
		public static bool GetKeyDown(KeyCode k) => Down(k);
		public static bool GetKeyUp(KeyCode k) => Up(k);
		public static bool GetButton(string name) => Held("button:" + name);
		public static bool GetButtonDown(string name) => Down("button:" + name);
		public static bool GetButtonUp(string name) => Up("button:" + name);
		/// <summary>
		/// An axis that was never set gives 0 here, with no smoothing, whereas Unity throws an
		/// ArgumentException for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
		public static float GetAxisRaw(string name) => GetAxis(name);
		public static int touchCount => touchList.Count;
		public static Touch GetTouch(int i) => touchList[i];
		public static Touch[] touches => touchList.ToArray();
		public static bool touchSupported => true;
		public static bool multiTouchEnabled { get; set; } = true;
	}
}
