// Stand-in for the Unity engine's AudioSource: there is no sound here; it keeps its clip, position and playing
// state (Play sets it when there is a clip, Stop and Pause clear it).
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }

		public bool isPlaying { get; private set; }

		public float time { get; set; }

		public void Play()
		{
			isPlaying = clip != null;
		}

		public void Pause()
		{
			isPlaying = false;
		}

		public void Stop()
		{
			isPlaying = false;
			time = 0f;
		}

		public void PlayOneShot(AudioClip clip) { }
	}
}
