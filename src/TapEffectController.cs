/*
 * Keeps a growing pool of TapAnimation instances under this object and launches tap rewards from
 * one of three reference points toward a top-panel icon. Coin effects wrap the caller's callback
 * so that the panel's tap text and currency icon pulse through a shake coroutine when each coin
 * arrives. Gem effects pass the callback straight through. A static Instance is set in Awake for
 * global access.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CalviNor;

public class TapEffectController : MonoBehaviour {
	const int maxInstance = 5;
	const int initInstance = 1;
	const float updatePeroid = 0.04f;

	/*Input*/
	[SerializeField]
	private Transform tapEffect;
	[SerializeField]
	private Transform[] refPoints;
	[SerializeField]
	private float targetSize = 1.2f;
	[SerializeField]
	private float shakingTime = 0.2f;
	[SerializeField]
	private AnimationCurve shakeCurve;

	/*Default*/
	public static TapEffectController Instance;
	private List<TapAnimation> tapEffects = new List<TapAnimation>();
	private IEnumerator thread;
	private IEnumerator shakeThread;
	private float currentSize = 1f;
	private bool isShaking;

	void Awake() {
		Instance = this;
	}

	void Start() {
		Init();
	}

	private void Init() {
		for(int i = 0; i < initInstance; i++) {
			var newInstance = Transform.Instantiate(tapEffect);
			newInstance.parent = transform;
			newInstance.name = "Effect" + i;
			newInstance.localPosition = Vector3.zero;
			newInstance.localScale = Vector3.one;
			var script = newInstance.GetComponent<TapAnimation>();
			tapEffects.Add(script);
		}
	}

	public void PlayEffect(MethodVoid callback, int tapPosition) {
		// Clamps the tap slot to 0..2, so refPoints needs at least three entries; for example, 5
		// becomes 2 and -1 becomes 0.
		tapPosition = Mathf.Max(0, Mathf.Min(2, tapPosition));
		Vector3 movingPos = refPoints[tapPosition].position;
		PlayEffect(" +" + Calculation.GetSignificantDisplay(DataCenter.Instance.GetIncreaseByTap(), 3), movingPos, callback);
	}

	public void PlayEffect(string text, Vector3 position, MethodVoid callback, bool isGem = false) {
		Vector3 destinationPos;
		if(isGem) {
			destinationPos = TopPanelReference.instance.MainGemIcon.position;
		} else {
			// Coins fly to the tap bonus icon while a tap bonus is counting, and to the main
			// currency icon otherwise.
			destinationPos = BonusEffectController.IsTapEffectCounting ? TopPanelReference.instance.TapBonusEffectCurrencyIcon.position : TopPanelReference.instance.MainCurrencyIcon.position;
		}
		var xDistance = destinationPos.x - position.x;
		var yDistance = destinationPos.y - position.y;
		StartEffect(text, position, xDistance, yDistance, callback, isGem);
	}

	private void StartEffect(string text, Vector3 position, float xDistance, float yDistance, MethodVoid callback, bool isGem = false) {
		// Reuses the first idle instance. When every instance is busy, a new one is created, set
		// up like those from Init, and added to the pool.
		for(int i = 0; i < tapEffects.Count; i++) {
			if(!tapEffects[i].IsPlaying) {
				if(isGem) {
					tapEffects[i].PlayEffect(callback, position, xDistance, yDistance);
				} else {
					tapEffects[i].PlayEffect(() => {
						OnCoinAnimationEnd();
						if(callback != null)
							callback();
					}, position, xDistance, yDistance, text);
				}
				return;
			}
		}
		//Create new one
		Debug.Log("Create new one");
		var newInstance = Transform.Instantiate(tapEffect);
		newInstance.parent = transform;
		newInstance.name = "Effect" + tapEffects.Count;
		newInstance.localPosition = Vector3.zero;
		newInstance.localScale = Vector3.one;
		var script = newInstance.GetComponent<TapAnimation>();
		tapEffects.Add(script);
		if(isGem) {
			script.PlayEffect(callback, position, xDistance, yDistance);
		} else {
			script.PlayEffect(() => {
				OnCoinAnimationEnd();
				if(callback != null)
					callback();
			}, position, xDistance, yDistance, text);
		}
	}

	private void TapIncreaseTextShake() {
		// Each new coin arrival restarts the shake from the beginning, stopping any shake that is
		// still running.
		if(isShaking) {
			StopCoroutine(shakeThread);
		} 
		isShaking = true;
		shakeThread = ShakeText();
		StartCoroutine(shakeThread);
	}

	private IEnumerator ShakeText() {
		var countTime = 0f;
		// Progress rises by updatePeroid divided by shakingTime on each tick; with 0.04 and 0.2
		// that is 0.2 per tick, so a shake takes about five ticks.
		var increase = updatePeroid / shakingTime;
		while(countTime < 1f) {
			yield return new WaitForSeconds(updatePeroid);
			countTime += increase;
			// Scale only grows during the first 55% of progress, and Max keeps the largest value
			// reached, so overlapping restarts never shrink it. After the loop everything snaps
			// back to 1.
			if(countTime <= .55) {
				currentSize = Mathf.Max(currentSize, 1f + shakeCurve.Evaluate(countTime) * (targetSize - 1f));
			}
			TopPanelReference.instance.TapIncreaseText.localScale = Vector3.one * currentSize;
			TopPanelReference.instance.MainCurrencyIcon.localScale = Vector3.one * currentSize;
		}
		currentSize = 1f;
		TopPanelReference.instance.TapIncreaseText.localScale = Vector3.one;
		TopPanelReference.instance.MainCurrencyIcon.localScale = Vector3.one;
		EndShake();
	}

	private void EndShake() {
		isShaking = false;
		StopCoroutine(shakeThread);
	}

	private void OnGemAnimationEnd() {
		Debug.Log("Gem Animation");
	}

	private void OnCoinAnimationEnd() {
		TapIncreaseTextShake();
	}
}
