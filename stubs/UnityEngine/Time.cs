// Stand-in for the Unity engine's Time: game time, advanced by the driver's frame step (real time alike).
namespace UnityEngine
{
	public static class Time
	{
		internal static float currentTime;
		internal static float unscaledTime;
		internal static int frame;

		public static float time { get { return currentTime; } }

		public static float deltaTime { get { return Driver.FrameTime * timeScale; } }

		public static float realtimeSinceStartup { get { return unscaledTime; } }

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float timeScale { get; set; } = 1f;
	}
}
