// Stand-in for the Unity engine's UnityEngine.Networking: src imports it but uses nothing of it.
namespace UnityEngine.Networking
{
	/// <summary>Placeholder so the namespace exists.</summary>
	internal static class NetworkingNamespace
	{
	}
}
