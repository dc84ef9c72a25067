// Stand-in for the Unity editor API (namespace UnityEditor): only the editor script EditorTools imports it, and uses nothing of it.
namespace UnityEditor
{
	/// <summary>Placeholder so the namespace exists.</summary>
	internal static class UnityEditorNamespace
	{
	}
}
