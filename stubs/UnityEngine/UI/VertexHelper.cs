// Stand-in for the Unity engine's VertexHelper: the vertex list a Graphic fills and mesh effects edit.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class VertexHelper
	{
		readonly List<UIVertex> vertices = new List<UIVertex>();

		public int currentVertCount
		{
			get { return vertices.Count; }
		}

		public void Clear()
		{
			vertices.Clear();
		}

		public void AddVert(UIVertex v)
		{
			vertices.Add(v);
		}

		public void PopulateUIVertex(ref UIVertex vertex, int i)
		{
			vertex = vertices[i];
		}

		public void SetUIVertex(UIVertex vertex, int i)
		{
			vertices[i] = vertex;
		}
	}
}
