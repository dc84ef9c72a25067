// Stand-in for the Unity engine's Application: an Android player that is not the editor, is online (on a local
// network, unless a test took it offline through Driver.Offline), keeps its files in persistentDataPath (a folder under
// the user's home, or UNITY_PERSISTENT_DATA_PATH), logs OpenURL, and asks the driver to stop on Quit.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static bool isEditor { get { return false; } }

		public static NetworkReachability internetReachability
		{
			get { return Driver.Offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-standin", "persistent");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			Driver.quitRequested = true;
		}
	}
}
