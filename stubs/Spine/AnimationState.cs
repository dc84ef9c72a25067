// Stand-in for spine-csharp's AnimationState: the animation playing on each track. A track keeps its current
// entry (animation name, loop); there is no animation data here, so a non-looping entry completes on the next
// update and raises Complete, after which a queued (AddAnimation) entry becomes current. An entry queued behind
// a looping one takes over once the looping one has played for the queued entry's delay.
using System.Collections.Generic;

namespace Spine
{
	public class AnimationState
	{
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

		public event CompleteDelegate Complete;

		class Track
		{
			public TrackEntry current;
			public readonly Queue<TrackEntry> queue = new Queue<TrackEntry>();
		}

		readonly List<Track> tracks = new List<Track>();

		/// <summary>Plays the animation on the track at once, dropping what was queued there.</summary>
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			Track track = GetTrack(trackIndex);
			track.queue.Clear();
			track.current = new TrackEntry(new Animation(animationName), loop, 0f);
			return track.current;
		}

		/// <summary>Queues the animation after the track's current one (plays at once on an empty track).</summary>
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			Track track = GetTrack(trackIndex);
			TrackEntry entry = new TrackEntry(new Animation(animationName), loop, delay);
			if (track.current == null)
				track.current = entry;
			else
				track.queue.Enqueue(entry);
			return entry;
		}

		/// <summary>The entry playing on the track, or null.</summary>
		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex].current : null;
		}

		internal void ClearTrack(int trackIndex)
		{
			if (trackIndex < tracks.Count)
			{
				tracks[trackIndex].current = null;
				tracks[trackIndex].queue.Clear();
			}
		}

		/// <summary>Advances every track by the given seconds; the owning component calls it each frame.</summary>
		public void Update(float delta)
		{
			for (int i = 0; i < tracks.Count; i++)
			{
				Track track = tracks[i];
				TrackEntry entry = track.current;
				if (entry == null)
					continue;
				entry.time += delta;
				if (!entry.loop)
				{
					if (!entry.completed)
					{
						entry.completed = true;
						if (Complete != null)
							Complete(this, i, 1);
					}
					// A handler may have set another animation; the queue only follows the entry that finished.
					if (track.current == entry && track.queue.Count > 0)
						track.current = track.queue.Dequeue();
				}
				else if (track.queue.Count > 0 && entry.time >= track.queue.Peek().delay)
				{
					track.current = track.queue.Dequeue();
				}
			}
		}

		Track GetTrack(int trackIndex)
		{
			while (tracks.Count <= trackIndex)
				tracks.Add(new Track());
			return tracks[trackIndex];
		}
	}
}
