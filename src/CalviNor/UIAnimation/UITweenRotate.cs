/*
 * Turns the object by rotateByDegree from its world rotation at play time, interpolating Euler
 * angles along the curve and rebuilding the rotation each frame.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CalviNor.UIAnimation {
	public class UITweenRotate : UITweenAnimation {
		[SerializeField]
		protected Vector3 rotateByDegree;
		protected Vector3 rotateFrom;
		protected Vector3 rotateTo;
		
		public override void Stop() {
			base.Stop();
		}

		public override void PlayForward() {
			rotateFrom = transform.rotation.eulerAngles;
			rotateTo = rotateFrom + rotateByDegree;
			Play();
		}

		public override void PlayReverse() {
			rotateFrom = transform.rotation.eulerAngles;
			rotateTo = rotateFrom - rotateByDegree;
			Play();
		}

		public override void AnimationUpdate(float deltaTime) {
			base.AnimationUpdate(deltaTime);
			// Euler components are lerped directly; e.g. from 350 degrees by 20 passes through 360
			// to 370, a 20 degree turn.
			Vector3 rotate = Vector3.Lerp(rotateFrom, rotateTo, animationCurve.Evaluate(progress / duration));
			transform.rotation = Quaternion.Euler( rotate );
		}
	}
}
