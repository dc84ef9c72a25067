/*
 * Runs an action after a delay: each call adds its own component, which invokes the action and
 * then removes itself.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CalviNor
{
	public class InvokeDelay : MonoBehaviour
	{
		UnityAction action;

		public static void Invoke(GameObject go, UnityAction action, float delay)
		{
			InvokeDelay invokeDelay = go.AddComponent<InvokeDelay>();
			invokeDelay.action = action;
			invokeDelay.Invoke("TargetAction", delay);
		}

		public void TargetAction()
		{
			action();
			Destroy(this);
		}
	}
}
