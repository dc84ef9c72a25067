/*
 * Keeps this component's GameObject alive across scene loads, starting from Awake.
 */
using UnityEngine;

namespace CalviNor
{
	public class DontDestroyOnLoadScript : MonoBehaviour {

		private void Awake ()
		{
			DontDestroyOnLoad(this);
		}
		
	}
}
