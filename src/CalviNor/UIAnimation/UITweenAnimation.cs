/*
 * Base for tweens that move a value along animationCurve between two endpoints; subclasses set the
 * endpoints in PlayForward or PlayReverse, and PlayOnStart always runs forward.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CalviNor.UIAnimation {
	public abstract class UITweenAnimation : UIAnimationBasic {
		[SerializeField]
		protected AnimationCurve animationCurve = new AnimationCurve(new Keyframe[]{new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f)});

		protected override void Start() {
			base.Start();
		}

		public override void PlayOnStart() {
			PlayForward();
		}
		public override void Stop() {
			base.Stop();
		}
		public abstract void PlayForward();
		public abstract void PlayReverse();
	}
}
