// Stand-in for spine-csharp's TrackEntry: one animation set or queued on a track of an AnimationState.
namespace Spine
{
	public class TrackEntry
	{
		readonly Animation animation;
		internal readonly bool loop;
		internal readonly float delay;
		internal float time;
		internal bool completed;

		internal TrackEntry(Animation animation, bool loop, float delay)
		{
			this.animation = animation;
			this.loop = loop;
			this.delay = delay;
		}

		public Animation Animation
		{
			get { return animation; }
		}
	}
}
