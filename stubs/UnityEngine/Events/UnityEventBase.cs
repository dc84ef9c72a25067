// Stand-in for the Unity engine's UnityEventBase: the listener list shared by the UnityEvent classes. The persistent
// calls (a method of an object, set in a view, and copied with it) run first, then the listeners in the order added,
// over a copy of the list; one that throws is logged while the others still run.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	[Serializable]
	public abstract class UnityEventBase
	{
		[Serializable]
		class PersistentCall
		{
			public Object target;
			public string method;
		}

		[SerializeField]
		List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		[NonSerialized]
		readonly List<Delegate> listeners = new List<Delegate>();

		/// <summary>A call of the target's public method by name, as a view wires it.</summary>
		internal void AddPersistentListener(Object target, string method)
		{
			m_PersistentCalls.Add(new PersistentCall { target = target, method = method });
		}

		protected void AddCall(Delegate call)
		{
			if (call != null)
				listeners.Add(call);
		}

		protected void RemoveCall(Delegate call)
		{
			listeners.RemoveAll(d => d == call);
		}

		protected void InvokeCalls<T>(object[] args, Action<T> invoke) where T : Delegate
		{
			foreach (PersistentCall call in m_PersistentCalls.ToArray())
			{
				try
				{
					if (call.target)
						call.target.GetType().GetMethod(call.method, BindingFlags.Instance | BindingFlags.Public).Invoke(call.target, args);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException);
				}
			}
			foreach (Delegate call in listeners.ToArray())
			{
				try
				{
					invoke((T)call);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		public void RemoveAllListeners()
		{
			listeners.Clear();
		}
	}
}
