/*
 * Each time the object is enabled, waits effectTime seconds, invokes the Callback event, then
 * either deactivates the object or destroys it, depending on OnlyDeactivate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class CFX_AutoDeactivate : MonoBehaviour {
	public float effectTime = 1.0f;
	public bool OnlyDeactivate = true;
	public UnityEvent Callback;

	void OnEnable () {
		////Deactivate routine
		StartCoroutine("End");
	}


	IEnumerator End() {
		yield return new WaitForSeconds(effectTime);

		////Invoke actions before deactivation
		if(Callback != null){
			Callback.Invoke();
		}
	
		////Deactivate prefab
		if(OnlyDeactivate)
			gameObject.SetActive(false);
		else
			Destroy(gameObject);
	}
}
