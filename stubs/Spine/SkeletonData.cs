// Stand-in for spine-csharp's SkeletonData: the setup data of a skeleton. There are no skeleton files here, so
// FindBone gives bone data made on first request and kept by name.
using System.Collections.Generic;

namespace Spine
{
	public class SkeletonData
	{
		readonly Dictionary<string, BoneData> bones = new Dictionary<string, BoneData>();

		public BoneData FindBone(string boneName)
		{
			BoneData bone;
			if (!bones.TryGetValue(boneName, out bone))
			{
				bone = new BoneData(boneName);
				bones[boneName] = bone;
			}
			return bone;
		}
	}
}
