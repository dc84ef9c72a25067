/*
 * Gives events two parameterless methods that switch the target on or off, doing nothing when no
 * target is assigned.
 */
using UnityEngine;

public class SetActive : MonoBehaviour {
	public GameObject target;
	public void SetObjectActive() {
		if (target) {
			target.SetActive (true);
		}
	}

	public void SetObjectInactive() {
		if (target) {
			target.SetActive (false);
		}
	}
}
