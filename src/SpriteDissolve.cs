/*
 * Fades a SpriteRenderer's colour from one value to another in updatePeriod steps shaped by
 * speedCurve, after an optional delay, with no callback. While a fade is running, Play does
 * nothing until the fade ends or the object is disabled.
 */
using UnityEngine;
using System.Collections;
using CalviNor;

public class SpriteDissolve : MonoBehaviour {
	[SerializeField] 	Color32 from;
	[SerializeField] 	Color32 to;
	[SerializeField] 	float time = 0.2f;
	[SerializeField] 	float updatePeriod = 0.02f;

	[SerializeField] 	AnimationCurve speedCurve;
	[SerializeField]	SpriteRenderer imageRenderer;


	IEnumerator thread;

	bool isPlaying;



	void Start() {
		imageRenderer.color = from;
	}


	void OnDisable() {
		// Turning the object off stops the coroutine, so the next Play starts again.
		isPlaying = false;
	}


	public void Play() {
		Play(0);
	}


	public void Play(float delay) {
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
		float increase = 1f / step;
		float progress = 0f;

		yield return new WaitForSeconds(delay);

		for(int i = 0; i < step; ++i) {
			yield return new WaitForSeconds(updatePeriod);

			progress += increase;
			// Color32.Lerp clamps the curve value to 0..1. The assignment after the loop
			// guarantees the exact target colour.
			imageRenderer.color = Color32.Lerp(from, to, speedCurve.Evaluate(progress));
		}

		imageRenderer.color = to;

		isPlaying = false;
    }
}
