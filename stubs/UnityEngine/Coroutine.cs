// Stand-in for the Unity engine's Coroutine: a running coroutine (a stack of enumerators and what it waits for),
// stepped by the stand-in's player loop; another coroutine can yield it to wait for its end.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal int lastStepFrame;
		internal float resumeTime;
		internal int endOfFrameAt = -1;
		internal object waitFor;

		internal Coroutine()
		{
		}
	}
}
