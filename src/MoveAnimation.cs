/*
 * Loops a local-position bounce from a start point to start plus distance and back, stepping every
 * updatePeriod seconds along the down and up curves in a coroutine. Play is ignored while already
 * playing, and Stop ends the loop. Reset also forgets the start point, so the next Play takes the
 * current position again.
 */
using UnityEngine;
using System.Collections;

public class MoveAnimation : MonoBehaviour {
	[SerializeField] float downTime = 0.2f;
	[SerializeField] float upTime = 0.2f;

	[SerializeField]
	AnimationCurve down;
	[SerializeField]
	AnimationCurve up;
	[SerializeField]
	float updatePeriod = 0.02f;

	Vector3 original;
	Vector3 target;
	bool isInit = false;
	IEnumerator thread;

	[SerializeField]
	Vector3 distance;
	[SerializeField]
	bool playOnEnable; 

	bool isPlaying;
	void OnEnable(){
		if(playOnEnable){
			Play();
		}
	}

	void OnDisable(){
		Stop();
	}

	public void Play(){
		if(isPlaying){
			return;
		}

		// The start point is taken only once, so later Plays return to it even if the object was
		// moved.
		if(!isInit){
			original = transform.localPosition;
			target = original +distance;
			isInit = true;
		}
		isPlaying = true;
		transform.localPosition = original;
		// The cast truncates, so a time shorter than updatePeriod gives 0 steps and that leg jumps
		// straight to its end.
		int downStep = (int)(downTime/updatePeriod);
		int upStep = (int)(upTime/updatePeriod);
		thread = Playing(downStep,upStep);
		StartCoroutine(thread);
	}

	IEnumerator Playing(int downStep, int upStep){
		float downIncrease = 1f/downStep;
		float upIncrease = 1f/upStep;
		while (true){
			float progress = 0.0f;
			for(int i = 0;i < downStep;i++){
				yield return new WaitForSeconds(updatePeriod);
				progress += downIncrease;
				transform.localPosition = Vector3.Lerp(original,target,down.Evaluate(progress));
			}
			// Setting the end point exactly covers summed increments that fall short of 1.
			transform.localPosition = target;
			progress = 0.0f;
			for(int i = 0;i< upStep;i++){
				yield return new WaitForSeconds(updatePeriod);
				progress += upIncrease;
				transform.localPosition = Vector3.Lerp(target,original,up.Evaluate(progress));
			}
			transform.localPosition = original;
			// With no step either way the cycle has nothing to wait for, so it waits a frame.
			if(downStep == 0 && upStep == 0)
				yield return null;
		} 
	}

	public void Stop(){
		if(isPlaying){
			StopCoroutine(thread);
		}
		isPlaying = false;
	}

	public void Reset(){
		Stop();
		isInit = false;
	}
}
