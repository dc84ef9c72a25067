// Stand-in for the Unity engine's Graphic: the base of drawn UI elements, with its colour, RectTransform and
// Canvas. Nothing is drawn here, so marking the vertices dirty rebuilds nothing; the mesh callbacks give the
// element's rectangle as a quad for subclasses to change.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField]
		Color m_Color = Color.white;

		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public RectTransform rectTransform
		{
			get { return GetComponent<RectTransform>(); }
		}

		public Canvas canvas
		{
			get { return GetComponentInParent<Canvas>(); }
		}

		public virtual void SetNativeSize() { }

		public virtual void SetVerticesDirty() { }

		protected virtual void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();
			foreach (Vector3 corner in Corners())
			{
				UIVertex vertex = new UIVertex();
				vertex.position = corner;
				vh.AddVert(vertex);
			}
		}

		[System.Obsolete("Use OnPopulateMesh(VertexHelper vh) instead.")]
		protected virtual void OnPopulateMesh(Mesh m)
		{
			m.vertices = Corners();
		}

		Vector3[] Corners()
		{
			RectTransform rt = rectTransform;
			Rect r = rt != null ? rt.rect : new Rect(0f, 0f, 0f, 0f);
			return new Vector3[]
			{
				new Vector3(r.x, r.y), new Vector3(r.x, r.y + r.height),
				new Vector3(r.x + r.width, r.y + r.height), new Vector3(r.x + r.width, r.y)
			};
		}
	}
}
