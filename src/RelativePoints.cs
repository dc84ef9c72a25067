using UnityEngine;

/// <summary>
/// World positions of fixed screen points, for pinning scene objects to the screen's edges.
/// </summary>
public class RelativePoints : MonoBehaviour {
	public static RelativePoints Instance;

	/// <summary>
	/// The world position of the screen's bottom-left corner, screen point (0,0), as the main camera
	/// sees it; zero when there is no main camera.
	/// </summary>
	public Vector3 ScreenZoreToWorld {
		get {
			if (Camera.main == null) return Vector3.zero;
			return Camera.main.ScreenToWorldPoint(Vector3.zero);
		}
	}

	private void Awake () {
		Instance = this;
	}
}
