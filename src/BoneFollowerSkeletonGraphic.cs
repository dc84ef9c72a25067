/*
 * Keeps this object's transform on a named bone of a Spine SkeletonGraphic every LateUpdate, in
 * edit mode as well as play mode. Reset caches the skeleton's transform and subscribes to its
 * OnRebuild event, so a rebuild clears the cached bone. DoUpdate then looks the bone up by name
 * once and places this object in one of two ways. If it is a direct child of the skeleton it uses
 * local space; otherwise it goes through TransformPoint into world space. Bone coordinates are
 * multiplied by the canvas's reference pixels per unit.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using DG.Tweening;

[ExecuteInEditMode]
[AddComponentMenu("Spine/BoneFollowerSkeletonGraphics")]
public class BoneFollowerSkeletonGraphic : MonoBehaviour {
  

	public SkeletonGraphic skeletonGraphic;
	[SpineBoneSkeletonGraphics(dataField: "skeletonGraphic")] public string boneName = string.Empty;
	public bool followZPosition = true;
	public bool followBoneRotation = true;
	public bool resetOnAwake = true;

	/// <summary>
	/// Recomputed by Reset. While it is false, DoUpdate does nothing but retry Reset.
	/// </summary>
	[System.NonSerialized] public bool valid;
	[System.NonSerialized] public Bone bone;
	Transform skeletonTransform;

	public SkeletonGraphic SkeletonGraphic {
		get {
			return skeletonGraphic;
		}
		set {
			// Unsubscribes from the old graphic before the swap, so a rebuild of the old graphic
			// no longer resets this follower.
			if (skeletonGraphic != null) skeletonGraphic.OnRebuild -= HandleResetRenderer;
			skeletonGraphic = value;
			Reset();
		}
	}

	public void HandleResetRenderer (SkeletonGraphic skeletonGraphic) {
		Reset();
	}

	public void Reset () {
		bone = null;
		valid = skeletonGraphic != null && skeletonGraphic.IsValid;
		if (!valid)
			return;
		skeletonTransform = skeletonGraphic.transform;
        // Removing before adding keeps exactly one subscription, however often Reset runs.
        skeletonGraphic.OnRebuild -= HandleResetRenderer;
        skeletonGraphic.OnRebuild += HandleResetRenderer;

    }

    void OnDestroy () {
		if (skeletonGraphic != null) skeletonGraphic.OnRebuild -= HandleResetRenderer;
	}

	public void Awake () {
		if (resetOnAwake) Reset();
	}

	void LateUpdate () {
		DoUpdate();
	}

    public void DoUpdate () {
		if (!valid) {
			// The bone is not resolved in this frame; if Reset succeeds, the lookup happens on the
			// next call.
			Reset();
			return;
		}
		if (bone == null) {

			// An empty bone name leaves the follower idle without logging anything.
			if (boneName == null || boneName.Length == 0) return;
            bone = skeletonGraphic.Skeleton.FindBone(boneName);

            if (bone == null) {
				Debug.LogError("Bone not found: " + boneName, this);
				return;
			}
		}

		var skeleton = skeletonGraphic.Skeleton;
		// Flipping on exactly one axis mirrors the skeleton, so the bone's rotation sign is
		// inverted; flipping on both axes cancels out.
		float flipRotation = (skeleton.flipX ^ skeleton.flipY) ? -1f : 1f;

		var thisTransform = transform;

        // Bone coordinates are in skeleton units. For example, worldX 1.5 with 100 pixels per unit
        // gives a local x of 150.
        float ppu = skeletonGraphic.canvas.referencePixelsPerUnit;

        if (thisTransform.parent == skeletonTransform) {
            // With followZPosition set, z is pinned to 0 on the skeleton's plane; otherwise the
            // current local z is kept.
            thisTransform.localPosition = new Vector3(bone.worldX * ppu, bone.worldY * ppu, followZPosition ? 0f : thisTransform.localPosition.z);
            if (followBoneRotation) {
                Vector3 euler = thisTransform.localRotation.eulerAngles;
                thisTransform.localRotation = Quaternion.Euler(euler.x, euler.y, bone.WorldRotationX * flipRotation);
            }
        } else {
            Vector3 targetWorldPosition = skeletonTransform.TransformPoint(new Vector3(bone.worldX, bone.worldY, 0f) * ppu);
            if (!followZPosition) targetWorldPosition.z = thisTransform.position.z;
            thisTransform.position = targetWorldPosition;
            if (followBoneRotation) {
                Vector3 euler = skeletonTransform.rotation.eulerAngles;
                // The z angle is the skeleton's world z rotation plus the bone's rotation; x and y
                // are taken from the skeleton's rotation.
                thisTransform.rotation = Quaternion.Euler(euler.x, euler.y, skeletonTransform.rotation.eulerAngles.z + bone.WorldRotationX * flipRotation);
            }
        }
    }


}
