/*
 * Attribute that ties bone-name fields to a SkeletonGraphic field through dataField. It also
 * offers helpers to find a bone at runtime or its data in a SkeletonDataAsset.
 */
using UnityEngine;
using Spine.Unity.Modules.AttachmentTools;
using Spine.Unity;

public class SpineBoneSkeletonGraphics : SpineAttributeBase {

	public SpineBoneSkeletonGraphics (string startsWith = "", string dataField = "") {
		this.startsWith = startsWith;
		this.dataField = dataField;
	}

	public static Spine.Bone GetBone (string boneName, SkeletonGraphic renderer) {
		// Returns null while the skeleton is not built instead of calling FindBone on it.
		if (renderer.Skeleton == null) return null;
		return renderer.Skeleton.FindBone(boneName);
	}

	public static Spine.BoneData GetBoneData (string boneName, SkeletonDataAsset skeletonDataAsset) {
		Spine.SkeletonData data = skeletonDataAsset.GetSkeletonData(true);
		return data.FindBone(boneName);
	}


}
