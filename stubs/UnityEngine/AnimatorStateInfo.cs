// Stand-in for the Unity engine's AnimatorStateInfo: which state an Animator layer is in, as a name hash.
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal AnimatorStateInfo(int nameHash)
		{
			this.nameHash = nameHash;
		}

		public int nameHash { get; }
	}
}
