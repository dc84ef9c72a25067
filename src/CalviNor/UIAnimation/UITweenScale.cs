/*
 * Scales the object uniformly between from and to along the curve.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CalviNor.UIAnimation {
	public class UITweenScale : UITweenAnimation {
		[SerializeField]
		private float from = 1;
		[SerializeField]
		private float to = 0;
		[SerializeField]
		private bool isPingPong = true;
		protected float fromScale;
		protected float toScale;
		
		public override void PlayForward() {
			fromScale = from;
			toScale = to;
			Play();
		}
		
		public override void PlayReverse() {
			fromScale = to;
			toScale = from;
			Play();
		}

		public override void AnimationUpdate(float deltaTime) {
			base.AnimationUpdate(deltaTime);
			// Every axis gets the same factor; a curve value of 0.5 between 1 and 0 gives scale
			// (0.5,0.5,0.5).
			transform.localScale = Vector3.one * Mathf.Lerp(fromScale, toScale, animationCurve.Evaluate(progress / duration));
		}

		/// <summary>
		/// With isPingPong, each stop swaps the endpoints and restarts, so the scale keeps
		/// bouncing, and the completion event still fires at every turn.
		/// </summary>
		public override void Stop() {
			base.Stop();
			if(isPingPong) {
				Swap(ref fromScale, ref toScale);
				Play();
			}
		}

		private void Swap<T>(ref T a, ref T b) {
			T temp = a;
			a = b;
			b = temp;
		}
	}
}
