// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 a);
	public delegate void UnityAction<T0, T1>(T0 a, T1 b);

	public abstract class UnityEventBase
	{
		public void RemoveAllListeners() => Clear();
		protected abstract void Clear();
	}
	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction a) => listeners.Add(a);
		public void RemoveListener(UnityAction a) => listeners.Remove(a);
		public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
		protected override void Clear() => listeners.Clear();
	}
	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> a) => listeners.Add(a);
		public void RemoveListener(UnityAction<T0> a) => listeners.Remove(a);
		public void Invoke(T0 v) { foreach (var l in listeners.ToArray()) l(v); }
		protected override void Clear() => listeners.Clear();
	}
}
