/*
 * Animates the object's local scale between two vectors in updatePeriod steps, after an optional
 * delay, with progress mapped through speedCurve. Play is ignored while a run is active, and Start
 * sets the starting scale.
 */
using UnityEngine;
using System.Collections;


public class ScaleAnimation : MonoBehaviour {
	[SerializeField] 	Vector3 from;
	[SerializeField] 	Vector3 to;

	[SerializeField] 	float time = 0.2f;
	[SerializeField] 	float updatePeriod = 0.02f;

	[SerializeField] 	AnimationCurve speedCurve;


	IEnumerator thread;

	bool isPlaying;



	void Start() {
		transform.localScale = from;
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


	public void Set(Vector3 from, Vector3 to, float time) {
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
			// Vector3.Lerp clamps its factor to 0..1, so curve values outside that range hold the
			// scale at from or at to.
			transform.localScale = Vector3.Lerp(from, to, speedCurve.Evaluate(progress));
		}

		transform.localScale = to;

		isPlaying = false;
	}
}
