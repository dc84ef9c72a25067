/*
 * Spins the object about its z axis at a fixed rate for the duration, restarting whenever the
 * component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CalviNor.UIAnimation {
	public class UIAutoRotate : UIAnimationBasic {

		[SerializeField]
		private float rotateDegreesPerSecond;

		protected virtual void OnEnable() {
			Play();
		}
		public override void AnimationUpdate(float deltaTime) {
			base.AnimationUpdate(deltaTime);
			transform.Rotate(new Vector3(0f,0f,rotateDegreesPerSecond) * deltaTime);
		}
	}

}
