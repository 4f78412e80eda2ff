// Stand-in for the Unity engine's player loop: object registry, lifecycle messages, coroutines,
// Invoke, Instantiate, Destroy and scene loads. Host is the stand-in's own API for the program
// that drives it (Player/ and the tests): it runs frames and sets input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float s) { seconds = s; } }
	public class WaitForSecondsRealtime : WaitForSeconds { public WaitForSecondsRealtime(float s) : base(s) { } }
	public class WaitForEndOfFrame : YieldInstruction { }
	public class WaitForFixedUpdate : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}
	public class WaitUntil : CustomYieldInstruction { readonly Func<bool> f; public WaitUntil(Func<bool> f) { this.f = f; } public override bool keepWaiting => !f(); }
	public class WaitWhile : CustomYieldInstruction { readonly Func<bool> f; public WaitWhile(Func<bool> f) { this.f = f; } public override bool keepWaiting => f(); }

	public class AsyncOperation : YieldInstruction
	{
		internal Func<bool> doneCheck;
		internal Func<float> progressCheck;
		public bool isDone => doneCheck == null || doneCheck();
		public float progress => isDone ? 1f : progressCheck?.Invoke() ?? 0f;
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal IEnumerator root;
		internal object waitingOn;
		internal float resumeAt;
		internal bool finished;
		internal int startedFrame;
	}

	public static class Host
	{
		/// <summary>Each Debug line is handed here as well as printed.</summary>
		public static Action<string> log;
		/// <summary>Each scene load is handed here.</summary>
		public static Action<string> sceneLoadedHook;
		public static bool quitRequested => Engine.quit;
		public static bool printLog = true;

		public static void RunFrame() => Engine.Frame();
		public static void RunFrames(int n) { for (int i = 0; i < n && !Engine.quit; i++) Engine.Frame(); }
		/// <summary>Runs frames until the condition holds; false when maxFrames passed first.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames = 2000)
		{
			for (int i = 0; i < maxFrames; i++) { if (condition()) return true; Engine.Frame(); }
			return condition();
		}
		/// <summary>Empties the world, the clock and the input, and points the data folder at dataPath.</summary>
		public static void Reset(string dataPath = null) => Engine.Reset(dataPath);

		public static void SetMouse(Vector3 position, bool down) { Input.mousePositionValue = position; Input.SetMouse(0, down); }
		public static void SetMouseButton(int button, bool down) => Input.SetMouse(button, down);
		public static void SetKey(KeyCode key, bool down) => Input.SetKey(key, down);
		public static void SetAxis(string axis, float value) => Input.axes[axis] = value;
		public static void SetButton(string button, bool down) => Input.SetButton(button, down);
		public static void SetTouches(params Touch[] touches) => Input.touchList = touches.ToList();
		/// <summary>The IMGUI button whose text is given reads as pressed in the next OnGUI pass.</summary>
		public static void PressGUIButton(string text) => GUI.pressed = text;
		/// <summary>Sets a field as the scene would have: by name, private [SerializeField] ones included.</summary>
		public static void Wire(object target, string field, object value)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (f != null) { f.SetValue(target, value); return; }
			}
			throw new ArgumentException(target.GetType().Name + " has no field " + field);
		}
	}

	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> pendingStart = new List<Component>();
		static readonly HashSet<Component> awoken = new HashSet<Component>();
		static readonly HashSet<Component> started = new HashSet<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		static readonly List<(MonoBehaviour mb, string method, float at, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
		internal static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> sceneLoads = new List<(string, LoadSceneMode, AsyncOperation)>();
		internal static readonly List<Action> endOfFrame = new List<Action>();
		internal static bool quit;

		internal static void Reset(string dataPath)
		{
			foreach (var go in objects.ToArray()) go.destroyed = true;
			foreach (var go in objects) foreach (var c in go.components) c.destroyed = true;
			objects.Clear(); pendingStart.Clear(); awoken.Clear(); started.Clear(); coroutines.Clear();
			destroyQueue.Clear(); invokes.Clear(); sceneLoads.Clear(); endOfFrame.Clear();
			quit = false;
			Time.Reset();
			Input.Reset();
			SceneManager.Reset();
			Resources.Reset();
			Application.Reset(dataPath);
			PlayerPrefs.Reload();
			StandInState.Reset();
		}

		internal static void Register(GameObject go) { if (!go.isAsset) objects.Add(go); }
		internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed).ToList();
		internal static IEnumerable<Object> FindObjects(Type t)
		{
			foreach (var go in SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (t == typeof(GameObject)) { yield return go; continue; }
				foreach (var c in go.components.ToArray())
					if (!c.destroyed && t.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabledFlag)) yield return c;
			}
		}

		// --- messages ---
		static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo FindMethod(Type t, string name)
		{
			if (methodCache.TryGetValue((t, name), out var m)) return m;
			for (Type x = t; x != null && m == null; x = x.BaseType)
				m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(i => i.Name == name);
			return methodCache[(t, name)] = m;
		}
		/// <summary>Calls a message method by name if the component declares it; a coroutine message is started.</summary>
		internal static bool Invoke(Component c, string name, object arg = null)
		{
			if (c == null || c.destroyed) return false;
			var m = FindMethod(c.GetType(), name);
			if (m == null) return false;
			var ps = m.GetParameters();
			object result;
			try { result = m.Invoke(c, ps.Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
			if (result is IEnumerator e2 && c is MonoBehaviour mb) StartCoroutine(mb, e2);
			return true;
		}
		/// <summary>Sends a message to every live behaviour that is active and enabled.</summary>
		internal static void Broadcast(string name, object arg = null)
		{
			foreach (var c in AllBehaviours()) if (c.isActiveAndEnabled) Invoke(c, name, arg);
		}
		static List<MonoBehaviour> AllBehaviours() => objects.Where(g => !g.destroyed).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(c => !c.destroyed).ToList();

		internal static void Added(Component c)
		{
			if (c.gameObject.isAsset || !c.gameObject.activeInHierarchy) return;
			Wake(c);
		}
		static void Wake(Component c)
		{
			if (!awoken.Contains(c)) { awoken.Add(c); Invoke(c, "Awake"); }
			if (c.destroyed) return;
			if (c is Behaviour b && !b.enabledFlag) return;
			Invoke(c, "OnEnable");
			if (!started.Contains(c) && !pendingStart.Contains(c)) pendingStart.Add(c);
		}
		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (go.isAsset) return;
			var comps = new List<Component>();
			Gather(go, comps, active);
			foreach (var c in comps)
			{
				if (c.destroyed) continue;
				if (active) Wake(c);
				else
				{
					if (!(c is Behaviour b) || b.enabledFlag) Invoke(c, "OnDisable");
					if (c is MonoBehaviour mb) StopAllCoroutines(mb);
				}
			}
		}
		static void Gather(GameObject go, List<Component> list, bool activating)
		{
			list.AddRange(go.components);
			foreach (Transform t in go.transform)
				if (t.gameObject.activeSelfFlag) Gather(t.gameObject, list, activating);
		}
		internal static void EnabledChanged(Behaviour b, bool enabled)
		{
			if (enabled) Wake(b);
			else Invoke(b, "OnDisable");
		}

		// --- frame ---
		internal static void Frame()
		{
			if (Networking.Web.pending > 0) System.Threading.Thread.Sleep(5);
			Time.Advance();
			Input.BeginFrame();
			foreach (var c in pendingStart.ToArray())
			{
				pendingStart.Remove(c);
				if (c.destroyed || started.Contains(c)) continue;
				if (c is Behaviour b && !b.isActiveAndEnabled) continue;
				started.Add(c);
				Invoke(c, "Start");
			}
			RunInvokes();
			foreach (var c in AllBehaviours()) if (c.isActiveAndEnabled && started.Contains(c)) Invoke(c, "FixedUpdate");
			Physics.Step();
			foreach (var c in AllBehaviours()) if (c.isActiveAndEnabled && started.Contains(c)) Invoke(c, "Update");
			ResumeCoroutines(false);
			foreach (var c in AllBehaviours()) if (c.isActiveAndEnabled && started.Contains(c)) Invoke(c, "LateUpdate");
			foreach (var c in AllBehaviours()) if (c.isActiveAndEnabled && started.Contains(c)) Invoke(c, "OnGUI");
			GUI.pressed = null;
			ResumeCoroutines(true);
			foreach (var a in endOfFrame.ToArray()) { endOfFrame.Remove(a); a(); }
			ProcessDestroys();
			ProcessSceneLoads();
		}

		// --- coroutines ---
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			var co = new Coroutine { owner = owner, root = routine, startedFrame = Time.frameCount };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}
		internal static void StopCoroutine(Coroutine c) { if (c != null) c.finished = true; }
		internal static void StopCoroutine(MonoBehaviour mb, IEnumerator r) { foreach (var c in coroutines) if (c.owner == (object)mb && c.root == r) c.finished = true; }
		internal static void StopCoroutine(MonoBehaviour mb, string name) { foreach (var c in coroutines) if (c.owner == (object)mb && c.root.GetType().Name.Contains("<" + name + ">")) c.finished = true; }
		internal static void StopAllCoroutines(MonoBehaviour mb) { foreach (var c in coroutines) if (c.owner == (object)mb) c.finished = true; }

		static bool Ready(Coroutine co, bool endOfFramePass)
		{
			object w = co.waitingOn;
			if (w is WaitForEndOfFrame) return endOfFramePass;
			if (endOfFramePass) return false;
			if (co.startedFrame == Time.frameCount) return false;
			switch (w)
			{
				case null: return true;
				case WaitForSeconds _: return Time.time >= co.resumeAt - 1e-5f;
				case AsyncOperation op: return op.isDone;
				case Coroutine other: return other.finished;
				case IEnumerator custom: return !custom.MoveNext();
				default: return true;
			}
		}
		static void ResumeCoroutines(bool endOfFramePass)
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.finished || co.owner == null || co.owner.destroyed) { co.finished = true; continue; }
				if (!Ready(co, endOfFramePass)) continue;
				Step(co);
			}
			coroutines.RemoveAll(c => c.finished);
		}
		static void Step(Coroutine co)
		{
			while (!co.finished && co.stack.Count > 0)
			{
				if (co.owner == null || co.owner.destroyed) { co.finished = true; return; }
				var top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.finished = true; return; }
				if (co.finished) return;
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
				co.waitingOn = y;
				if (y is WaitForSeconds ws) co.resumeAt = Time.time + ws.seconds;
				co.startedFrame = Time.frameCount;
				return;
			}
			co.finished = true;
		}

		// --- Invoke ---
		internal static void AddInvoke(MonoBehaviour mb, string m, float t, float repeat) => invokes.Add((mb, m, Time.time + t, repeat));
		internal static void CancelInvoke(MonoBehaviour mb, string m) => invokes.RemoveAll(i => i.mb == (object)mb && (m == null || i.method == m));
		internal static bool IsInvoking(MonoBehaviour mb, string m) => invokes.Any(i => i.mb == (object)mb && i.method == m);
		static void RunInvokes()
		{
			foreach (var inv in invokes.ToArray())
			{
				if (inv.mb.destroyed) { invokes.Remove(inv); continue; }
				if (Time.time + 1e-5f < inv.at) continue;
				invokes.Remove(inv);
				if (inv.repeat > 0) invokes.Add((inv.mb, inv.method, inv.at + inv.repeat, inv.repeat));
				if (inv.mb.isActiveAndEnabled || inv.repeat <= 0) Invoke(inv.mb, inv.method);
			}
		}

		// --- destroy ---
		internal static void ScheduleDestroy(Object o, float at) => destroyQueue.Add((o, at));
		static void ProcessDestroys()
		{
			foreach (var d in destroyQueue.ToArray())
			{
				if (Time.time + 1e-5f < d.at) continue;
				destroyQueue.Remove(d);
				if (!d.obj.destroyed) DestroyNow(d.obj);
			}
		}
		internal static void DestroyNow(Object o)
		{
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				bool active = go.activeInHierarchy;
				foreach (var c in go.components.ToArray()) DestroyComponent(c, active);
				go.destroyed = true;
				go.transform.parentT?.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (o is Component c)
			{
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				DestroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}
		static void DestroyComponent(Component c, bool active)
		{
			if (c.destroyed) return;
			if (active && (!(c is Behaviour b) || b.enabledFlag)) Invoke(c, "OnDisable");
			if (awoken.Contains(c)) Invoke(c, "OnDestroy");
			c.destroyed = true;
			if (c is MonoBehaviour mb) StopAllCoroutines(mb);
		}

		// --- scenes ---
		static void ProcessSceneLoads()
		{
			while (sceneLoads.Count > 0)
			{
				var load = sceneLoads[0];
				sceneLoads.RemoveAt(0);
				if (load.mode == LoadSceneMode.Single)
				{
					foreach (var go in objects.Where(g => g.transform.parentT == null && !g.keepOnLoad && !g.destroyed).ToList())
						DestroyNow(go);
				}
				SceneManager.SetActive(load.name);
				if (Host.printLog) Console.WriteLine("[scene] " + load.name);
				Host.sceneLoadedHook?.Invoke(load.name);
				SceneManager.RaiseLoaded(load.mode);
				load.op.doneCheck = null;
			}
		}

		// --- Instantiate ---
		internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return CloneAsset(original);
			var map = new Dictionary<object, object>();
			var copy = CopyTree(src, map);
			copy.name = src.name + "(Clone)";
			foreach (var pair in map) if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			if (parent != null) copy.transform.SetParent(parent, worldStays);
			if (pos.HasValue) copy.transform.position = pos.Value;
			if (rot.HasValue) copy.transform.rotation = rot.Value;
			if (copy.activeInHierarchy) ActiveChanged(copy, true);
			return original is GameObject ? copy : (Object)map[original];
		}
		static Object CloneAsset(Object original)
		{
			var copy = (Object)Activator.CreateInstance(original.GetType(), true);
			foreach (var f in AllFields(original.GetType())) f.SetValue(copy, CopyValue(f.GetValue(original), null));
			copy.name = original.name + "(Clone)";
			return copy;
		}
		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
			go.activeSelfFlag = src.activeSelfFlag;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.gameObject = go;
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in src.transform)
			{
				var cc = CopyTree(child.gameObject, map);
				cc.transform.parentT = go.transform;
				go.transform.children.Add(cc.transform);
			}
			return go;
		}
		static IEnumerable<FieldInfo> AllFields(Type t)
		{
			for (Type x = t; x != null && x != typeof(Object); x = x.BaseType)
				foreach (var f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}
		static bool Serialized(FieldInfo f)
		{
			if (f.DeclaringType == typeof(Component)) return false;
			if (f.DeclaringType == typeof(Transform)) return f.Name.Contains("local");
			if (f.DeclaringType.Assembly == typeof(Engine).Assembly) return true;
			if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
		}
		internal static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			foreach (var f in AllFields(from.GetType()))
			{
				if (!Serialized(f)) continue;
				f.SetValue(to, CopyValue(f.GetValue(from), map));
			}
			if (from is Behaviour b) ((Behaviour)to).enabledFlag = b.enabledFlag;
		}
		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (map != null && map.TryGetValue(v, out var mapped)) return mapped;
			if (v is Events.UnityEventBase e)
			{
				var ne = (Events.UnityEventBase)Activator.CreateInstance(v.GetType());
				ne.persistent = e.persistent.Select(p => ((Object)CopyValue(p.target, map), p.method)).ToList();
				return ne;
			}
			if (v is Array arr && !(v is byte[]))
			{
				var na = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map), i);
				return na;
			}
			if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(v.GetType());
				foreach (var i in list) nl.Add(CopyValue(i, map));
				return nl;
			}
			return v;
		}
	}
}
