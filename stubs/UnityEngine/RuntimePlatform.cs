// Stand-in for the Unity engine's RuntimePlatform: the platform the player runs on.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11
	}
}
