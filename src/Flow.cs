/*
 * Holds an ordered list of state names and steps through them. Once the list runs out it either
 * wraps to the start, holds on the last state, or invokes a callback and returns an empty string.
 */
using System;
using CalviNor;
using DalriTra;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class Flow 
{
	public string[] States;
	public bool Loop;
	public bool CircularLoop;	
	public int CurrentIndex;
	public UnityEvent FlowCallback;

	public string NextState() {
		CurrentIndex++;
		if(CurrentIndex >= States.Length) {
			if(Loop) {
				CurrentIndex = CircularLoop ? 0 : States.Length - 1;
			} else {
				if(FlowCallback != null) {
					FlowCallback.Invoke();
				}
				// An empty string marks the end, and CurrentIndex is left past the last element,
				// so CurrentState would throw until Reset is called.
				return string.Empty;
			}
		}
		return CurrentState;
	}

	public string CurrentState {
		get {
			return States[CurrentIndex];
		}
	}

	public string FirstState {
		get {
			return States[0];
		}
	}

	public string LastState {
		get {
			return States[States.Length - 1];
		}
	}

	public bool IsValidFlow {
		get {
			return States != null && States.Length > 0;
		}
	}

	public void Reset() {
		CurrentIndex = 0;
	}
}
