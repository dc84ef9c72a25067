// Stand-in for the Unity engine's Mesh: the vertex positions of a mesh.
namespace UnityEngine
{
	public class Mesh : Object
	{
		public Mesh() { }

		public Vector3[] vertices { get; set; } = new Vector3[0];
	}
}
