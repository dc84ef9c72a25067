using UnityEngine;
using UnityEngine.Events;


namespace CalviNor.UIAnimation {
	#region Basic UI Animation
	/// <summary>
	/// Subclasses draw their effect in AnimationUpdate. Progress runs in seconds from 0 to
	/// Duration, and a Duration of -1 never completes.
	/// </summary>
	public abstract class UIAnimationBasic : MonoBehaviour {
		/// <summary>
		/// the time-scale will be ignored if set to true.
		/// </summary>
		[SerializeField]
		protected bool ignoreTimescale = false;

		/// <summary>
		/// play the animation on start.
		/// </summary>
		[SerializeField]
		protected bool playOnStart = false;

		/// <summary>
		/// the progress of animation.
		/// </summary>
		[HideInInspector]
		public float progress;

		/// <summary>
		/// duration of this animation. set to -1 if you want to play this animation infinitely.
		/// </summary>
		[SerializeField]
		protected float duration = 0.5f;

		/// <summary>
		/// invoked when the animation is completed / stopped.
		/// </summary>
		[SerializeField]
		protected UnityEvent onAnimationCompleted;

		/// <summary>
		/// stop updating if set to false.
		/// </summary>
		[HideInInspector]
		public bool animationUpdating = true;

		/// <summary>
		/// the last this animation got played.
		/// </summary>
		private float lastRealTime;

		/// <summary>
		/// is this animation is playing ?
		/// </summary>
		private bool isPlaying;

		/// <summary>
		/// the onAnimationCompleted event property.
		/// </summary>
		public UnityEvent OnAnimationCompleted {get {return onAnimationCompleted;}}

		#region Unity callbacks
		/// <summary>
		/// use Start for caching static array.
		/// Override this function to assign more components / listeners; remember to call it your overrided version.
		/// </summary>
		protected virtual void Start() {
			if(playOnStart) {
				PlayOnStart();
			}
		}
		#endregion

		#region Public APIs
		/// <summary>
		/// Play the Animation;
		/// </summary>
		public virtual void PlayOnStart() {
			Play();
		}

		/// <summary>
		/// The duration of this animation.
		/// </summary>
		public virtual float Duration {
			get {return duration;}
			set {duration = value;}
		}

		/// <summary>
		/// Is this animation playing.
		/// </summary>
		public virtual bool IsPlaying {
			get {return isPlaying;}
		}

		/// <summary>
		/// play the animation of this animation.
		/// </summary>
		public virtual void Play() {
			// Resetting the real-time mark here keeps the idle time before Play out of the first
			// unscaled delta.
			lastRealTime = Time.realtimeSinceStartup;
			// Reset all.
			progress = 0;
			isPlaying = true;
		}

		/// <summary>
		/// stop the animation.
		/// </summary>
		public virtual void Stop() {
			isPlaying = false;
			if(onAnimationCompleted != null) {
				onAnimationCompleted.Invoke();
			}
		}

		/// <summary>
		/// Update the animation.
		/// </summary>
		private void Update () {
			// A parent that drives UpdateProgress itself clears animationUpdating, so the
			// animation isn't advanced twice per frame.
			if(!isPlaying || !animationUpdating) return;

			float delta = Time.deltaTime;
			
			if(ignoreTimescale) {
				// Real elapsed time since the last frame, so a time scale of 0 does not freeze the
				// animation.
				delta = Time.realtimeSinceStartup - lastRealTime;
				lastRealTime = Time.realtimeSinceStartup;
			}

			UpdateProgress(delta);
		}

		/// <summary>
		/// update the animation. can be useful for other animations to control it progress.
		/// </summary>
		/// <returns>The progress.</returns>
		/// <param name="deltaTime">Delta time.</param>
		public virtual float UpdateProgress(float deltaTime) {
			// The last step is clamped to the end. Example: Duration 0.5, progress 0.45, delta 0.1
			// gives remain 0.05, progress 0.5, and 0.05 returned to the caller.
			if(progress + deltaTime > Duration && Duration != -1) {
				float remain = Duration - progress;
				// progress > duration? play this animation at the end of the duration.
				progress = Duration;
				// The effect gets only the part inside the duration, so it ends exactly on its
				// final value.
				AnimationUpdate(remain);
				// stop this animation.
				Stop();
				// return the exceed value to parent.
				return deltaTime - remain;
			}

			progress += deltaTime;
			AnimationUpdate(deltaTime);
			return 0;
		}

		/// <summary>
		/// Update this animation's effect..
		/// Don't call this function for updating; override this function for updating effect.
		/// </summary>
		/// <param name="deltaTime">Delta time.</param>
		public virtual void AnimationUpdate(float deltaTime) {}

		/// <summary>
		/// Sets if this animation ignore the change of time-scale.
		/// </summary>
		/// <param name="isIgnore">If set to <c>true</c> is ignore.</param>
		public void SetIgnoreTimeScale(bool isIgnore) {
			if(isIgnore) {
				// Resetting the mark when switching on keeps the time spent on scaled time from
				// arriving as one large step.
				lastRealTime = Time.realtimeSinceStartup;
			}
			ignoreTimescale = isIgnore;
		}
		#endregion
	}
	#endregion
}
