// Stand-in for the Unity engine's AudioClip: a sound asset; there is no sound here, so a clip lasts 0 seconds.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip() { }

		public float length { get; private set; }
	}
}
