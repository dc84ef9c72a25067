// Stand-in for the Unity engine's Light: a light source's colour.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
	}
}
