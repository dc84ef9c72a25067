// Stand-in for the Unity engine's AudioClip: a sound asset; there is no sound here. A loaded clip is a blank that lasts
// 0 seconds; Create makes a silent clip of the given samples at the given frequency.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip() { }

		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}
}
