// Stand-in for the Unity engine's UnityEngine.Assertions: src imports it but uses nothing of it.
namespace UnityEngine.Assertions
{
	/// <summary>Placeholder so the namespace exists.</summary>
	internal static class AssertionsNamespace
	{
	}
}
