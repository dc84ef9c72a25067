/*
 * Adapts the flow controller to a UI SkeletonGraphic. Each state plays once without looping on
 * track 0, and every completion event passes the finished animation's name to FlowHandle to choose
 * what plays next.
 */
using UnityEngine;

[RequireComponent(typeof(SkeletonGraphic))]
public class SkeletonUIFlowController: SpineFlowController {

	protected SkeletonGraphic m_SkeletonAimation;
	public SkeletonGraphic SkeletonInstance {
		get {
			if(m_SkeletonAimation == null) {
				m_SkeletonAimation = GetComponent<SkeletonGraphic>();
			}
			return m_SkeletonAimation;
		}
	}

	protected override void OnEnable() {
		base.OnEnable();
		SkeletonInstance.AnimationState.Complete += AnimationStateCompleted;
	}

	protected override void OnDisable() {
		base.OnDisable();
		SkeletonInstance.AnimationState.Complete -= AnimationStateCompleted;
	}

	private void AnimationStateCompleted(Spine.AnimationState state, int trackIndex, int loopCount) {
		FlowHandle(state.GetCurrent(0).Animation.Name);
	}

	protected override void SetState(string state) {
		// Playing without looping makes Complete fire at the end of each state, which is what
		// advances the flow.
		SkeletonInstance.AnimationState.SetAnimation(0, state, false);
	}
}
