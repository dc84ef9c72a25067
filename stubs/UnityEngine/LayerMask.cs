// Stand-in for the Unity engine's LayerMask: layer names to numbers (Unity's built-in layers; -1 for an unknown name).
namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

		public static int NameToLayer(string layerName)
		{
			return layerName == null ? -1 : System.Array.IndexOf(builtIn, layerName);
		}
	}
}
