// Stand-in for the Unity engine's KeyCode: the keys src asks Input about (Escape is Android's back button).
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}
}
