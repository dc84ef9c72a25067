/*
 * Fades an Image from one colour to another in fixed-period steps shaped by a curve, then runs a
 * callback once. The coroutine that Play starts owns isPlaying, so Play is ignored during a run.
 * SwapColor reverses the direction of the next run, and the end of that run swaps the colours
 * back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using CalviNor;

[RequireComponent (typeof (Image))]
public class ImageDissolve : MonoBehaviour {
	[SerializeField] 	Color32 from;
	[SerializeField] 	Color32 to;
	[SerializeField] 	float time = 0.2f;
	[SerializeField] 	float updatePeriod = 0.02f;

	[SerializeField] 	AnimationCurve speedCurve;
	[SerializeField]	Image imageRenderer;

	public MethodVoid callback;


	IEnumerator thread;

	bool isPlaying;
	bool isSwapColor;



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

		// The count is truncated. With time 1 and updatePeriod 0.25 there are 4 steps, and
		// progress goes 0.25, 0.5, 0.75, 1. A time below updatePeriod gives 0 steps, so the colour
		// jumps to the target after the delay.
		int step = (int)(time / updatePeriod);
		thread = Playing(step, delay);
		StartCoroutine(thread);
	}


	public void Set(Color32 from, Color32 to, float time = -1) {
		this.from = from;
		this.to = to;
		
		// Passing -1 keeps the current time.
		if(time != -1)
			this.time = time;
	}

	public void SwapColor()
    {
		isSwapColor = !isSwapColor;
		Color32 tempColor = from;
		from = to;
		to = tempColor;
    }
	

	IEnumerator Playing(int step, float delay) {
		isPlaying = true;
		float increase = 1f / step;
		float progress = 0f;

		yield return new WaitForSeconds(delay);

		for(int i = 0; i < step; ++i) {
			yield return new WaitForSeconds(updatePeriod);

			progress += increase;
			imageRenderer.color = Color32.Lerp(from, to, speedCurve.Evaluate(progress));
		}

		imageRenderer.color = to;

		isPlaying = false;

		// This flips isSwapColor back and restores from and to, so one SwapColor call lasts for a
		// single run.
		if (isSwapColor)
			SwapColor();

		if(callback != null) {
			// Cleared before the call, so each assigned callback runs only once and one that it
			// sets for the next play stays.
			MethodVoid done = callback;
			callback = null;
			done();
		}
    }

    public void SetAlpha(float a)
    {
        imageRenderer.color = new Color(imageRenderer.color.r, imageRenderer.color.g, imageRenderer.color.b, a);
    }
}
