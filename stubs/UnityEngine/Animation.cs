// Stand-in for the Unity engine's (legacy) Animation component: nothing animates here, Play just answers true.
namespace UnityEngine
{
	public class Animation : Behaviour
	{
		public bool Play()
		{
			return true;
		}

		public bool Play(string animation)
		{
			return true;
		}
	}
}
