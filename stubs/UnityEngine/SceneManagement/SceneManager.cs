// Stand-in for the Unity engine's SceneManager: a scene load is carried out at the end of the current frame:
// the current scene's objects are destroyed (DontDestroyOnLoad ones stay) and the builder registered under that
// name with Driver.RegisterScene runs.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			PlayerLoop.RequestScene(sceneName, null);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			var op = new AsyncOperation();
			PlayerLoop.RequestScene(sceneName, op);
			return op;
		}
	}
}
