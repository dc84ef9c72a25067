// Stand-in for the Unity engine's AudioSource: there is no sound here; it keeps its clip, position and playing
// state. Play plays its clip from its time; while it plays, the time moves on with game time (the player loop advances
// it each frame), and at the clip's end it stops and rewinds. Pause keeps the time, Stop rewinds it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		internal static readonly List<AudioSource> playing = new List<AudioSource>();

		public AudioClip clip { get; set; }

		public bool isPlaying { get; private set; }

		public float time { get; set; }

		public void Play()
		{
			isPlaying = clip != null;
			playing.Remove(this);
			if (isPlaying)
				playing.Add(this);
		}

		public void Pause()
		{
			isPlaying = false;
			playing.Remove(this);
		}

		public void Stop()
		{
			Pause();
			time = 0f;
		}

		public void PlayOneShot(AudioClip clip) { }

		/// <summary>Moves every playing source on by a frame's game time.</summary>
		internal static void Advance(float deltaTime)
		{
			foreach (AudioSource source in playing.ToArray())
			{
				if (source.destroyed)
				{
					playing.Remove(source);
					continue;
				}
				source.time += deltaTime;
				if (source.clip == null || source.time >= source.clip.length)
					source.Stop();
			}
		}
	}
}
