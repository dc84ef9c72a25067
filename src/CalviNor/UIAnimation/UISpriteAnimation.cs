using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CalviNor.UIAnimation {
	[AddComponentMenu("Animation/UISpriteAnimation")]
	[RequireComponent(typeof(Image))]
	public class UISpriteAnimation : UIAnimationBasic {

		/// <summary>
		/// the sprites of this animation. Sorting by the order of time.
		/// </summary>
		[SerializeField]
		private Sprite[] sprites;

		/// <summary>
		/// the peroid of each update. Set it to 0 if you don't wan't any delay.
		/// </summary>
		[SerializeField]
		protected float updatePeroid = 0.2f;

		/// <summary>
		/// -1 never matches a computed index, so the first update always sets a sprite.
		/// </summary>
		private int spriteIndex = -1;
		protected Image animatingImage;


		#region Unity Callbacks
		protected override void Start() {
			// One period per sprite, so 4 sprites at 0.2 give 0.8 s. This replaces the inspector
			// duration. An empty array throws at sprites[0].
			duration = updatePeroid * sprites.Length;
			animatingImage = GetComponent<Image>();
			if(!animatingImage) {
				// RequireComponent normally supplies the Image, and this adds one if it is still
				// absent.
				animatingImage = gameObject.AddComponent<Image>();
			}
			animatingImage.sprite = sprites[0];
			base.Start();
		}
		#endregion

		#region Public APIs
		public override void Stop() {
			base.Stop();
			
			if(onAnimationCompleted != null) {
				onAnimationCompleted.Invoke();
			}
		}

		public override void AnimationUpdate(float deltaTime) {
			base.AnimationUpdate(deltaTime);
			// Frame from elapsed time. Example: 0.45 / 0.2 gives frame 2. A period of 0 (no delay,
			// so no duration) stays on the first.
			int spriteIndex = updatePeroid > 0 ? (int)(this.progress / updatePeroid) : 0;
			if(spriteIndex != this.spriteIndex) {
				// Wrapping keeps the index inside the array when progress reaches the full
				// duration.
				this.spriteIndex = spriteIndex % sprites.Length;
				animatingImage.sprite = sprites[this.spriteIndex];
			}
		}
		#endregion
	}
}
