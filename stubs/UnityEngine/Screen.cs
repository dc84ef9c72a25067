// Stand-in for the Unity engine's Screen: a phone's portrait screen, 720 x 1280 pixels; orientation and sleep
// timeout keep what is set.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width
		{
			get { return 720; }
		}

		public static int height
		{
			get { return 1280; }
		}

		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;

		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}
}
