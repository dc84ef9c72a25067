// Stand-in for the Unity engine's AnimationClip: an animation asset (referenced only, never played here).
namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public AnimationClip() { }
	}
}
