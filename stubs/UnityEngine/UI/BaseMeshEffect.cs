// Stand-in for the Unity engine's BaseMeshEffect: the base of components that change the mesh of the Graphic on
// the same object.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class BaseMeshEffect : UIBehaviour
	{
		protected Graphic graphic
		{
			get { return GetComponent<Graphic>(); }
		}

		public virtual void ModifyMesh(Mesh mesh) { }

		public abstract void ModifyMesh(VertexHelper vh);
	}
}
