/*
 * Turns its own game object off a set delay after Play, running a one-shot callback just before
 * that; Set supplies the callback and the delay and should come before Play.
 */
using UnityEngine;
using System.Collections;

public class AutoDeactivater : MonoBehaviour
{
	protected DeactivateCallback callback;
	protected bool isCounting;
	protected float waitTime = 1f;

	public delegate void DeactivateCallback();

	public void Set(DeactivateCallback callback, float time)
	{
		this.callback = callback;
		this.waitTime = time;
	}

	void OnDisable()
	{
		// Turning the object off stops the count, so the next Play starts it again.
		isCounting = false;
	}

	public void Play()
	{
		if(!isCounting)
		{
			isCounting = true;
			StartCoroutine(Count());
		}
	}

	IEnumerator Count()
	{
		yield return new WaitForSeconds(waitTime);

		// The callback is cleared after it runs, so a later Play without a new Set only
		// deactivates the object.
		if(callback != null)
		{
			callback();
			callback = null;
		}

		isCounting = false;
		gameObject.SetActive(false);
	}
}
