/*
 * Each time this component becomes enabled, it sets every listed target active or inactive to
 * match switchStatus.
 */
using UnityEngine;

public class ObjectSwitcher : MonoBehaviour {
	[SerializeField]
	protected GameObject[] targetObject;

	[SerializeField]
	protected bool switchStatus = true;
	
	protected virtual void OnEnable () {
		// enable with switchStatus as defined in inspector
		if (targetObject != null && targetObject.Length>0){
			for (int i=0;i< targetObject.Length;i++){
				targetObject[i].SetActive(switchStatus);
			}
		}
	}
}
