// Stand-in for the Unity engine's Camera: Camera.main is the first enabled camera in the scene; with no screen to
// project onto, ScreenToWorldPoint hands the point back unchanged.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (Camera camera in FindObjectsOfType<Camera>())
				{
					if (camera.enabled)
						return camera;
				}
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return position;
		}
	}
}
