// Stand-in for the Unity engine's UnityEventBase: the listener list shared by the UnityEvent classes; listeners
// run in the order added, over a copy of the list, and one that throws is logged while the others still run.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized]
		readonly List<Delegate> listeners = new List<Delegate>();

		protected void AddCall(Delegate call)
		{
			if (call != null)
				listeners.Add(call);
		}

		protected void RemoveCall(Delegate call)
		{
			listeners.RemoveAll(d => d == call);
		}

		protected void InvokeCalls<T>(Action<T> invoke) where T : Delegate
		{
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
