// Stand-in for spine-unity's SkeletonAnimation: a SkeletonRenderer with an AnimationState advanced each Update by
// the frame time times timeScale (a timeScale of 0 holds it). Global namespace, as src names it without importing
// Spine.Unity.
using UnityEngine;

public class SkeletonAnimation : SkeletonRenderer
{
	[System.NonSerialized]
	public Spine.AnimationState state = new Spine.AnimationState();

	public float timeScale = 1f;

	/// <summary>The animation on track 0; setting it plays that animation once (null or empty clears the track).</summary>
	public string AnimationName
	{
		get
		{
			Spine.TrackEntry entry = state.GetCurrent(0);
			return entry == null ? null : entry.Animation.Name;
		}
		set
		{
			if (string.IsNullOrEmpty(value))
				state.ClearTrack(0);
			else
				state.SetAnimation(0, value, false);
		}
	}

	public virtual void Update()
	{
		if (timeScale != 0f)
			state.Update(Time.deltaTime * timeScale);
	}
}
