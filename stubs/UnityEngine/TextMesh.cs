// Stand-in for the Unity engine's TextMesh: 3D text, its string and colour.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text { get; set; } = "";

		public Color color { get; set; } = Color.white;
	}
}
