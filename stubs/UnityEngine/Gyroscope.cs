// Stand-in for the Unity engine's Gyroscope: there is no device here, so it reads at rest.
namespace UnityEngine
{
	public class Gyroscope
	{
		public bool enabled { get; set; }

		public Quaternion attitude
		{
			get { return Quaternion.identity; }
		}

		public Vector3 userAcceleration
		{
			get { return Vector3.zero; }
		}
	}
}
