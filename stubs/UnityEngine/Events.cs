// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners and
// the persistent calls that a prefab sets up.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 a);
	public delegate void UnityAction<T0, T1>(T0 a, T1 b);

	public abstract class UnityEventBase
	{
		/// <summary>Calls set up in a prefab (a component's method), run first on Invoke; Instantiate points them at the copies.</summary>
		internal List<(Object target, string method)> persistent = new List<(Object, string)>();
		protected void InvokePersistent() { foreach (var (t, m) in persistent) if (t) t.GetType().GetMethod(m).Invoke(t, null); }
		public void RemoveAllListeners() => Clear();
		protected abstract void Clear();
	}
	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction a) => listeners.Add(a);
		public void RemoveListener(UnityAction a) => listeners.Remove(a);
		public void Invoke() { InvokePersistent(); foreach (var l in listeners.ToArray()) l(); }
		protected override void Clear() => listeners.Clear();
	}
	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> a) => listeners.Add(a);
		public void RemoveListener(UnityAction<T0> a) => listeners.Remove(a);
		public void Invoke(T0 v) { InvokePersistent(); foreach (var l in listeners.ToArray()) l(v); }
		protected override void Clear() => listeners.Clear();
	}
}
