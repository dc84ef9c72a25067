// Stand-in for the Unity engine's UnityEvent and UnityEvent<T0>: events without and with one argument that store
// and invoke their listeners.
using System;

namespace UnityEngine.Events
{
	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public UnityEvent() { }

		public void AddListener(UnityAction call) { AddCall(call); }

		public void RemoveListener(UnityAction call) { RemoveCall(call); }

		public void Invoke() { InvokeCalls<UnityAction>(new object[0], call => call()); }
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public UnityEvent() { }

		public void AddListener(UnityAction<T0> call) { AddCall(call); }

		public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }

		public void Invoke(T0 arg0) { InvokeCalls<UnityAction<T0>>(new object[] { arg0 }, call => call(arg0)); }
	}
}
