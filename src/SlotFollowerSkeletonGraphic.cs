/*
 * Copies the alpha of a named Spine slot onto this object's CanvasGroup every LateUpdate. Reset
 * checks the SkeletonGraphic, clears the cached slot and subscribes to OnRebuild, so a rebuild
 * forces a fresh slot lookup. DoUpdate retries Reset each frame while invalid, and finds the slot
 * lazily by name.
 */
using System;
using Spine;
using UnityEngine;

/// <summary>Sets a CanvasGroup's alpha to match a slot on a SkeletonGraphic.</summary>
[ExecuteInEditMode, RequireComponent(typeof(CanvasGroup)), AddComponentMenu("Spine/SlotFollowSkeletonGraphic")]
public class SlotFollowerSkeletonGraphic : MonoBehaviour {
	public SkeletonGraphic skeletonGraphic;

	[SpineSlotSkeletonGraphics(dataField: "skeletonGraphic")]
	public string slotName = string.Empty;
	public bool resetOnAwake = true;
	[NonSerialized] public bool valid;
	[NonSerialized] public Slot slot;
	Transform skeletonTransform;

	public SkeletonGraphic SkeletonGraphic {
		get { return skeletonGraphic; }
		set {
			skeletonGraphic = value;
			// Assigning a new graphic resets at once, so the old slot is not reused.
			Reset();
		}
	}

	public void HandleResetRenderer (SkeletonGraphic skeletonGraphic) {
		Reset();
	}

	public void Reset () {
		slot = null;
		valid = skeletonGraphic != null && skeletonGraphic.IsValid;
		if (!valid) return;
		skeletonTransform = skeletonGraphic.transform;
		// Removing before adding keeps repeated resets from stacking handlers.
		skeletonGraphic.OnRebuild -= HandleResetRenderer;
		skeletonGraphic.OnRebuild += HandleResetRenderer;
	}

	void OnDestroy () {
		if (skeletonGraphic != null)
			skeletonGraphic.OnRebuild -= HandleResetRenderer;
	}

	public void Awake () {
		if (resetOnAwake)
			Reset();
	}

	void LateUpdate () {
		DoUpdate();
	}

	public void DoUpdate () {
		if (!valid) {
			Reset();
			return;
		}

		if (slot == null) {
			// An empty name turns the component into a no-op.
			if (string.IsNullOrEmpty(slotName)) return;
			slot = skeletonGraphic.Skeleton.FindSlot(slotName);
			if (slot == null) {
				// Slot stays null, so this logs again on every frame.
				Debug.LogError("Slot not found: " + slotName, this);
				return;
			}
		}

		var skeletonSpace = skeletonGraphic.Skeleton;
      GetComponent<CanvasGroup>().alpha = slot.A;
    }
}
