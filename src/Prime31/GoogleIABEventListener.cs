/*
 * An empty component that defines no members or behavior.
 */
using UnityEngine;

namespace Prime31
{
	public class GoogleIABEventListener : MonoBehaviour
	{
	}
}
