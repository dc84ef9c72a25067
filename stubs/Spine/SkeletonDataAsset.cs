// Stand-in for spine-unity's SkeletonDataAsset: the asset holding a skeleton's data; gives one SkeletonData per asset.
using Spine;
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonDataAsset : ScriptableObject
	{
		SkeletonData skeletonData;

		public SkeletonData GetSkeletonData(bool quiet)
		{
			if (skeletonData == null)
				skeletonData = new SkeletonData();
			return skeletonData;
		}
	}
}
