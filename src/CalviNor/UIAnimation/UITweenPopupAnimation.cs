/*
 * Slides the object between fadeInFrom and targetPosition, with separate curves and durations for
 * fading in and out, and raises a matching event when it stops. FadeIn and FadeOut both start from
 * the position read through CorrectPosition, then SetAnimation stores the start, offset, curve and
 * duration and calls Play. AnimationUpdate places the object at targetFrom plus the curve value
 * times dif, through SetCorrectPosition.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CalviNor.UIAnimation {
	public class UITweenPopupAnimation : UIAnimationBasic {
		[SerializeField]
		protected AnimationCurve fadeInCurve = new AnimationCurve(new Keyframe[]{new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f)});
		[SerializeField]
		protected float fadeInDuration = 0.5f;
		[SerializeField]
		protected AnimationCurve fadeOutCurve = new AnimationCurve(new Keyframe[]{new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f)});
		[SerializeField]
		protected float fadeOutDuration = 0.5f;
		[SerializeField]
		protected Vector3 fadeInFrom;
		[SerializeField]
		protected Vector3 targetPosition;
		[SerializeField]
		protected bool setFromPositionWhenStart;
		[SerializeField]
		protected bool fixedX;
		[SerializeField]
		protected bool fixedY;
		[SerializeField]
		protected UnityEvent onFadeInCompleted;
		[SerializeField]
		protected UnityEvent onFadeOutCompleted;

		// Acting vars
		private AnimationCurve actingCurve;
		private Vector3 dif;
		private float startTime;
		private bool isIn;
		private Vector3 targetTo;
		private Vector3 targetFrom;

		public UnityEvent OnFadeInCompleted {
			get {return onFadeInCompleted;}
		}

		public UnityEvent OnFadeOutCompleted {
			get {return onFadeOutCompleted;}
		}

		protected override void Start() {
			base.Start();
			// When setFromPositionWhenStart is set, the object is placed at fadeInFrom after base
			// Start has run.
			if(setFromPositionWhenStart) {
				transform.SetCorrectPosition(fadeInFrom);
			}
		}
		#region Public APIs
		public void FadeIn() {
			SetAnimation(fadeInCurve, fadeInDuration, transform.CorrectPosition(), targetPosition, true);
		}

		public void FadeOut() {
			SetAnimation(fadeOutCurve, fadeOutDuration, transform.CorrectPosition(), fadeInFrom, false); 
		}

		protected virtual void SetAnimation(AnimationCurve curve, float duration, Vector3 from, Vector3 to, bool isIn) {
			// Defaults
			progress = 0;

			// Set animation variables
			dif = to - from;
			targetFrom = from;
			targetTo = to;
			actingCurve = curve;
			this.duration = duration;
			this.isIn = isIn;

			// A fixed axis keeps dif at 0 there, so that coordinate stays at its start value; e.g.
			// from (0,-300,0) to (100,0,0) with fixedX gives dif (0,300,0), moving only along y.
			if(fixedX) dif.x = 0;
			if(fixedY) dif.y = 0;
			
			// Start
			Play();
		}

		public override void AnimationUpdate(float deltaTime) {
			base.AnimationUpdate(deltaTime);
			transform.SetCorrectPosition(targetFrom + actingCurve.Evaluate(progress / duration) * dif);
		}

		public override void Stop() {
			base.Stop();
			// isIn picks which of the two events follows the general completion event raised by
			// base Stop.
			if(isIn) {
				if(onFadeInCompleted != null) {
					onFadeInCompleted.Invoke();
				}
			} else {
				if(onFadeOutCompleted != null) {
					onFadeOutCompleted.Invoke();
				}
			}
		}
		#endregion
	}
}
