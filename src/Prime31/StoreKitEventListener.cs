/*
 * Declares an empty Unity component with no fields or behaviour.
 */
using UnityEngine;

namespace Prime31
{
	public class StoreKitEventListener : MonoBehaviour
	{
		public StoreKitEventListener()
		{
		}
	}
}
