/*
 * Chains animation states. A subclass plays a named state and reports each finished one to
 * FlowHandle, which either advances the active Flow or, when none is active, starts the Flow whose
 * first state just finished. Flows are indexed by their first state on the first lookup. Enabling
 * plays InitialState, and disabling resets to it.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using DalriTra;
using CalviNor;

public abstract class SpineFlowController : MonoBehaviour {
	public string InitialState;
	public Flow[] Flows;

	protected Flow currentFlow;
	protected Dictionary<string, Flow> FlowsDic;

	protected abstract void SetState(string state);

	protected virtual void OnEnable() {
		if(!string.IsNullOrEmpty(InitialState)) {
			ChangeState(InitialState);
		}
	}

	protected virtual void OnDisable() {
		if(!string.IsNullOrEmpty(InitialState)) {
			currentFlow = null;
			SetState(InitialState);
		}
	}

	public virtual void FlowHandle(string state) {
		if(currentFlow != null) {
			var nextState = currentFlow.NextState();
			if(!string.IsNullOrEmpty(nextState)) {
				SetState(nextState);
			} else {
				// The flow has ended, so the next finished state may start another.
				currentFlow = null;
			}
		} else {
			var flow = SearchFlow(state);
			if(flow != null) {
				flow.Reset();
				currentFlow = flow;
				// The recursive call takes the active-flow branch, so the flow steps from its
				// first state to its second straight away.
				FlowHandle(state);
			}
		}
	}

	public virtual void ChangeState(string state) {
		currentFlow = null;
		SetState(state);
	}

	public virtual Flow SearchFlow(string state) {
		if(FlowsDic == null) {
			FlowsDic = new Dictionary<string, Flow>();
			for(int i = 0; i < Flows.Length; i++) {
				if(Flows[i].IsValidFlow) {
					FlowsDic[Flows[i].FirstState] = Flows[i];
				}
			}
		}
		Flow result = null;
		if(FlowsDic.TryGetValue(state, out result)) {
			return result;
		} else {
			return null;
		}
	}

}
