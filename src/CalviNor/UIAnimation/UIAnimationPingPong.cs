/*
 * Plays a tween back and forth under the repeat driver, flipping direction each time the parent's
 * progress enters a new inner cycle; the inner animation must be a UITweenAnimation.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CalviNor.UIAnimation {
	public class UIAnimationPingPong : UIAnimationRepeat {
		public override void AnimationUpdate(float deltaTime) {
			int animationCount = (int)(this.progress / innerAnimation.Duration);
			if(animationCount > repeatCount) {
				float exceed = innerAnimation.UpdateProgress(deltaTime);
				// Even cycle counts turn back, odd counts go forward, so the runs alternate after
				// the first forward run.
				if(repeatCount % 2 == 0) {
					((UITweenAnimation)innerAnimation).PlayReverse();
				} else {
					((UITweenAnimation)innerAnimation).PlayForward();
				}
				innerAnimation.UpdateProgress(exceed);
				repeatCount++;
			} else {
				innerAnimation.UpdateProgress(deltaTime);
			}
		}		
	}
}
