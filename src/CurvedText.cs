/*
 * Bends UI Text around a circle by rewriting every vertex when the mesh is built. A vertex's x
 * becomes an angle of x divided by the circumference, times 360 degrees, turning clockwise, and
 * its y becomes extra distance outward from radius times scaleFactor. The circle is then shifted
 * down by that radius so its top sits at the original origin. The VertexHelper pass also records
 * each bent position in uvRef for CurvedTextFollower.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[ExecuteInEditMode]
public class CurvedText : Text {
 
	/// <summary>
	/// The -1 sentinels force the first computation, and any later change to radius or scaleFactor
	/// recomputes it. With radius 0.5 and scaleFactor 100 the circumference is about 314.16, so a
	/// vertex at x 78.54 turns 90 degrees and lands at (50 plus y, -50).
	/// </summary>
	float circumference {
		get {
			if (_radius != radius || _scaleFactor != scaleFactor) {
				_circumference = 2 * Mathf.PI * radius * scaleFactor; 
				_radius = radius;
				_scaleFactor = scaleFactor;
			}
			return _circumference;
		}
	}
	[SerializeField] private float radius = 0.5f;
	public float wrapAngle = 360.0f;
	public float scaleFactor = 100.0f;
	private float _radius = -1;
	private float _scaleFactor = -1;
	private float _circumference = -1;

	protected List<Vector3> uvRef = new List<Vector3>();

	[System.Obsolete("This is an obsolete method")]
	protected override void OnPopulateMesh(Mesh mesh) {
		base.OnPopulateMesh(mesh);

		Vector3[] newVertices = new Vector3[mesh.vertices.Length];
		for (int i = 0; i < mesh.vertices.Length; i++) {
			Vector3 curPos = mesh.vertices[i];
			float outerAngle = (curPos.x / circumference);
			Vector3 rot = Quaternion.Euler(0, 0, -outerAngle * 360) * Vector3.up;
			curPos = rot * radius * scaleFactor + rot * curPos.y;
			curPos = curPos + Vector3.down * radius * scaleFactor;
			newVertices[i] = curPos;
		}
		mesh.vertices = newVertices;
	}

	public List<Vector3> UVRef { get { return uvRef;} }

	protected override void OnPopulateMesh(VertexHelper vh) {
		base.OnPopulateMesh(vh);
		// Rebuilt on every mesh pass, one entry per vertex in vertex order.
		uvRef = new List<Vector3>();

		UIVertex vert = new UIVertex();
		for (int index = 0; index < vh.currentVertCount; index++) {
			vh.PopulateUIVertex( ref vert, index);
			Vector3 curPos = vert.position;
			float outerAngle = (curPos.x / circumference);
			Vector3 rot = Quaternion.Euler(0, 0, -outerAngle * 360) * Vector3.up;
			curPos = rot * radius * scaleFactor + rot * curPos.y;
			curPos = curPos + Vector3.down * radius * scaleFactor;
			vert.position = curPos;
			uvRef.Add(curPos);
			vh.SetUIVertex(vert, index);
		}
	}
}
