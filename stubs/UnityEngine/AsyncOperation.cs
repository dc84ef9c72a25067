// Stand-in for the Unity engine's AsyncOperation: a background operation (scene load, unload) a coroutine can yield.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool done;

		public bool isDone { get { return done; } }
	}
}
