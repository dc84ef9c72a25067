/*
 * Runs the same stepped, curve-shaped colour fade as ImageDissolve, but on every Image in an
 * array. OnEnable can refill the array from the object's children and can start a run. Unlike
 * ImageDissolve, the callback is kept, so it runs after every completed run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using CalviNor;

public class ImagesDissolve : MonoBehaviour {
	[SerializeField] 	Color32 from;
	[SerializeField] 	Color32 to;
	[SerializeField] 	float time = 0.2f;
	[SerializeField] 	float updatePeriod = 0.02f;

	[SerializeField] 	AnimationCurve speedCurve;
	[SerializeField]	Image[] imageRenderer;
	[SerializeField]	bool startOnEnable;
	[SerializeField]	bool autoGetRenderer;

	public MethodVoid callback;


	IEnumerator thread;

	bool isPlaying;



	protected virtual void Start() {
		SetColor(from);
	}


	void OnEnable() {
		if(autoGetRenderer)
			imageRenderer = gameObject.GetComponentsInChildren<Image>(true);

		if(startOnEnable)
			Play();
	}


	void OnDisable() {
		// Turning the object off stops the coroutine, so the next Play starts again.
		isPlaying = false;
	}


	public void Play(float delay = 0) {
		if(isPlaying)
			return;

		int step = (int)(time / updatePeriod);
		thread = Playing(step, delay);
		StartCoroutine(thread);
	}


	public void Set(Color32 from, Color32 to, float time) {
		this.from = from;
		this.to = to;
		this.time = time;
	}
	

	IEnumerator Playing(int step, float delay) {
		isPlaying = true;
		// StartCoroutine runs this up to the first yield at once, so isPlaying is already true
		// before Play returns.
		float increase = 1f / step;
		float progress = 0f;

		yield return new WaitForSeconds(delay);

		for(int i = 0; i < step; ++i) {
			yield return new WaitForSeconds(updatePeriod);

			progress += increase;
			SetColor(Color32.Lerp(from, to, speedCurve.Evaluate(progress)));
		}

		SetColor(to);

		isPlaying = false;

		if(callback != null) {
			callback();
		}
	}


	public virtual void SetColor(Color c) {
		for(int i = 0; i < imageRenderer.Length; ++i)
			imageRenderer[i].color = c;
	}
}
