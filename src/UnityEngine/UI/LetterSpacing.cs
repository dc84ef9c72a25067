/*
 * Changes the gaps between letters of the Text on this GameObject. Both ModifyMesh overloads apply
 * the same shift: each character's four vertices move right by the scaled spacing times the
 * character's index in its line. Each line is then pulled back by a share of its added width
 * chosen by alignment, so centred and right-aligned text keeps its anchor. Setting spacing marks
 * the graphic's vertices dirty so the mesh is rebuilt.
 */
using UnityEngine;

namespace UnityEngine.UI {
	[AddComponentMenu("UI/Effects/Letter Spacing", 14)]
	public class LetterSpacing : BaseMeshEffect
	{
		[SerializeField]
		private float m_spacing = 0;

		protected LetterSpacing() { }

		public float spacing
		{
			get { return m_spacing; }
			set
			{
				// An equal value returns early, so reassigning triggers no rebuild.
				if (m_spacing == value)
					return;
				m_spacing = value;
				if (graphic != null)
					graphic.SetVerticesDirty();
			}
		}
		
		/// <summary>
		/// Works on a Mesh; the VertexHelper overload below runs the same steps through
		/// PopulateUIVertex and SetUIVertex.
		/// </summary>
		public override void ModifyMesh(Mesh mesh) {
			if (!IsActive())
				return;
			
			Text textObject = GetComponent<Text>();
			if (textObject == null) {
				Debug.LogWarning("LetterSpacing: Missing Text component");
				return;
			}
			string[] lines = textObject.text.Split('\n');
			
			Vector3 vertex;
			// Spacing is measured in hundredths of the font size: spacing 10 at size 40 gives 4
			// units per letter.
			float pixelOffset = spacing * (textObject.fontSize / 100f);

			float letterWidthMulti = 0;//0 = left alignment, 0.5 = middle, 1 = right
			int vertIndex = 0;
			switch(textObject.alignment) {
			case TextAnchor.MiddleLeft:
			case TextAnchor.LowerLeft:
			case TextAnchor.UpperLeft:
				letterWidthMulti = 0f;
				break;
				
			case TextAnchor.MiddleCenter:
			case TextAnchor.LowerCenter:
			case TextAnchor.UpperCenter:
				letterWidthMulti = 0.5f;
				break;
				
			case TextAnchor.MiddleRight:
			case TextAnchor.LowerRight:
			case TextAnchor.UpperRight:
				letterWidthMulti = 1f;
				break;
			}
			
			for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++) {
				string cLine = lines[lineIndex];
				// For a centred 5-letter line at 4 units, lineOffset is 4 × 4 × 0.5 = 8, so the
				// letters shift by -8, -4, 0, 4 and 8.
				float lineOffset = ((cLine.Length-1) * pixelOffset) * letterWidthMulti;
				for (int charIndex = 0; charIndex < cLine.Length; charIndex++) {
					// vertIndex counts quads across the whole text, so the quad's vertices start
					// at four times it.
					int index1 = vertIndex * 4;
					int index2 = vertIndex * 4 + 1;
					int index3 = vertIndex * 4 + 2;
					int index4 = vertIndex * 4 + 3;
					
					//stop the function if it tries to modify non-existent vertices
					if (index4 > mesh.vertices.Length-1)
						return;
					
					//apply offset to position
					Vector3 newPos1 = mesh.vertices[index1];
					Vector3 newPos2 = mesh.vertices[index2];
					Vector3 newPos3 = mesh.vertices[index3];
					Vector3 newPos4 = mesh.vertices[index4];
					
					vertex = Vector3.right * ((pixelOffset * charIndex) - lineOffset);
					
					newPos1 += vertex;
					newPos2 += vertex;
					newPos3 += vertex;
					newPos4 += vertex;
					
					mesh.vertices[index1] = newPos1;
					mesh.vertices[index2] = newPos2;
					mesh.vertices[index3] = newPos3;
					mesh.vertices[index4] = newPos4;
					
					vertIndex++;
				}
				vertIndex++;//skip over the line-break
			}
		}
		
		public override void ModifyMesh(VertexHelper vh) {
			if (!IsActive())
				return;
			
			Text textObject = GetComponent<Text>();
			if (textObject == null) {
				Debug.LogWarning("LetterSpacing: Missing Text component");
				return;
			}
			string[] lines = textObject.text.Split('\n');
			
			Vector3 vertex;
			float pixelOffset = spacing * (textObject.fontSize / 100f);
			
			float letterWidthMulti = 0;//0 = left alignment, 0.5 = middle, 1 = right
			int vertIndex = 0;
			switch(textObject.alignment) {
			case TextAnchor.MiddleLeft:
			case TextAnchor.LowerLeft:
			case TextAnchor.UpperLeft:
				letterWidthMulti = 0f;
				break;

			case TextAnchor.MiddleCenter:
			case TextAnchor.LowerCenter:
			case TextAnchor.UpperCenter:
				letterWidthMulti = 0.5f;
				break;

			case TextAnchor.MiddleRight:
			case TextAnchor.LowerRight:
			case TextAnchor.UpperRight:
				letterWidthMulti = 1f;
				break;
			}

			//apply offset to position
			UIVertex v1 = new UIVertex();
			UIVertex v2 = new UIVertex();
			UIVertex v3 = new UIVertex();
			UIVertex v4 = new UIVertex();
			for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++) {
				string cLine = lines[lineIndex];
				float lineOffset = ((cLine.Length-1) * pixelOffset) * letterWidthMulti;
				for (int charIndex = 0; charIndex < cLine.Length; charIndex++) {
					int index1 = vertIndex * 4;
					int index2 = vertIndex * 4 + 1;
					int index3 = vertIndex * 4 + 2;
					int index4 = vertIndex * 4 + 3;
					
					//stop the function if it tries to modify non-existent vertices
					if (index4 > vh.currentVertCount-1)
						return;
					
					// Reads the quad's four vertices, offsets them, then writes them back at the
					// same indices.
					vh.PopulateUIVertex(ref v1, index1);
					vh.PopulateUIVertex(ref v2, index2);
					vh.PopulateUIVertex(ref v3, index3);
					vh.PopulateUIVertex(ref v4, index4);


					vertex = Vector3.right * ((pixelOffset * charIndex) - lineOffset);
					
					v1.position += vertex;
					v2.position += vertex;
					v3.position += vertex;
					v4.position += vertex;
					
					vh.SetUIVertex(v1, index1);
					vh.SetUIVertex(v2, index2);
					vh.SetUIVertex(v3, index3);
					vh.SetUIVertex(v4, index4);
					
					vertIndex++;
				}
				vertIndex++;//skip over the line-break
			}
		}
	}
}
