// Stand-in for the Unity engine's Input: there is no device here, so the pointer reads zero, no key is ever down
// and the gyroscope is at rest.
namespace UnityEngine
{
	public static class Input
	{
		static readonly Gyroscope gyroscope = new Gyroscope();

		public static Gyroscope gyro
		{
			get { return gyroscope; }
		}

		public static Vector3 mousePosition
		{
			get { return Vector3.zero; }
		}

		public static bool anyKeyDown
		{
			get { return false; }
		}

		public static bool multiTouchEnabled { get; set; } = true;

		public static bool GetKeyDown(KeyCode key)
		{
			return false;
		}

		public static bool GetKeyDown(string name)
		{
			return false;
		}
	}
}
