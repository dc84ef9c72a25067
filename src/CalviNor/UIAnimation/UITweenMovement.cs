/*
 * Moves the object by a fixed offset from wherever it is when played; forward adds distance and
 * reverse subtracts it.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CalviNor.UIAnimation {
	public class UITweenMovement : UITweenAnimation {
		private Vector3 fromPosition;
		private Vector3 toPosition;
		[SerializeField]
		private Vector3 distance = Vector3.zero;
		
		public Vector3 Distance {
			get {return distance;}
			set {distance = value;}
		}

		public override void PlayForward() {
			// Calls made while already playing are ignored, so the start point is not captured
			// again halfway through a move.
			if( !IsPlaying ) {
				fromPosition = transform.localPosition;
				toPosition = fromPosition + distance;
				Play();
			}
		}

		public override void PlayReverse() {
			if( !IsPlaying ) {
				fromPosition = transform.localPosition;
				toPosition = fromPosition - distance;
				Play();
			}
		}

		public override void AnimationUpdate(float deltaTime) {
			base.AnimationUpdate(deltaTime);
			transform.localPosition = Vector3.Lerp(fromPosition, toPosition, animationCurve.Evaluate(progress / duration));
		}
	}
}
