/*
 * Tweens localPosition between two fixed serialized points, from "from" to "to" when forward and
 * the other way when reversed; the endpoints do not depend on where the object is.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CalviNor.UIAnimation {
	public class UITweenPosition : UITweenAnimation {
		[SerializeField]
		private Vector3 from = Vector3.zero;
		[SerializeField]
		private Vector3 to = Vector3.zero;
		protected Vector3 fromPosition;
		protected Vector3 toPosition;

		#region Public APIs
		public override void PlayForward() {
			fromPosition = from;
			toPosition = to;
			Play();
		}

		public override void PlayReverse() {
			fromPosition = to;
			toPosition = from;
			Play();
		}

		public override void AnimationUpdate(float deltaTime) {
			base.AnimationUpdate(deltaTime);
			transform.localPosition = Vector3.Lerp(fromPosition, toPosition, animationCurve.Evaluate(progress / duration));
		}
		#endregion
	}
}
