// Stand-in for the Unity engine's crash-reporting service: there is none here, so Init does nothing.
namespace UnityEngine.CrashLog
{
	public static class CrashReporting
	{
		public static void Init(string cloudProjectId, string appVersion, string appName)
		{
		}
	}
}
