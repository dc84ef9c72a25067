using UnityEngine;
using UnityEngine.Events;

namespace CalviNor.UIAnimation {
	public class UIAnimationRepeat : UIAnimationBasic {

		/// <summary>
		/// the animation which will be repeated.
		/// </summary>
		[SerializeField] 
		protected UIAnimationBasic innerAnimation;
		
		/// <summary>
		/// count of repeat, play forever if the value is -1.
		/// </summary>
		[SerializeField] 
		protected int repeat = 0;

		/// <summary>
		/// count of animations have been played.
		/// </summary>
		protected int repeatCount = 0;

		public override void Play() {
			base.Play();
			// A second play counts its cycles from the first again.
			repeatCount = 0;
			// not update the inner animation.
			innerAnimation.animationUpdating = false;
			innerAnimation.PlayOnStart();
		}

		/// <summary>
		/// Stopping also stops the inner animation, so both completion events fire.
		/// </summary>
		public override void Stop() {
			base.Stop();
			innerAnimation.Stop();
		}

		public override bool IsPlaying {
			get { 
				return innerAnimation.IsPlaying;
			}
		}

		public override float Duration {
			get { 
				// -1 repeats forever. Example: inner 0.5 with repeat 3 gives 1.5. Repeat 0 gives
				// 0, which completes on the first update.
				if(repeat == -1) return -1;
				return innerAnimation.Duration * repeat;
			}
		}

		public override void AnimationUpdate(float deltaTime) {
			base.AnimationUpdate(deltaTime);
			// Example: inner 0.5 and progress 1.2 give count 2. Once past repeatCount, the inner
			// cycle is finished and its overflow is carried into the restarted cycle.
			int animationCount = (int)(this.progress / innerAnimation.Duration);
			if(animationCount > repeatCount) {
				float exceed = innerAnimation.UpdateProgress(deltaTime);
				innerAnimation.PlayOnStart();
				innerAnimation.UpdateProgress(exceed);
				repeatCount++;
			} else {
				innerAnimation.UpdateProgress(deltaTime);
			}
		}
	}
}
