/*
 * Adapts the flow controller to a world-space SkeletonAnimation. Each state name is played once on
 * track 0, and whenever an animation completes, its name is handed to FlowHandle to pick the next
 * state.
 */
using UnityEngine;

[RequireComponent(typeof(SkeletonAnimation))]
public class SkeletonFlowController : SpineFlowController {

	protected SkeletonAnimation m_SkeletonAimation;
	public SkeletonAnimation SkeletonInstance {
		get {
			if(m_SkeletonAimation == null) {
				m_SkeletonAimation = GetComponent<SkeletonAnimation>();
			}
			return m_SkeletonAimation;
		}
	}

	protected override void OnEnable() {
		var skeleton = SkeletonInstance.Skeleton;
		base.OnEnable();
		SkeletonInstance.state.Complete += AnimationStateCompleted;
	}

	protected override void OnDisable() {
		base.OnDisable();
		SkeletonInstance.state.Complete -= AnimationStateCompleted;
	}

	private void AnimationStateCompleted(Spine.AnimationState state, int trackIndex, int loopCount) {
		// Reads the name of track 0's current animation, which is the same track that SetState
		// plays on.
		FlowHandle(state.GetCurrent(0).Animation.Name);
	}

	protected override void SetState(string state) {
		SkeletonInstance.state.SetAnimation(0, state, false);
	}
}
