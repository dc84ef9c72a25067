/*
 * Keeps the upload and download buttons interactable only while the network is reachable, checking
 * on each Timer update while enabled.
 */
using UnityEngine;
using CalviNor;
using UnityEngine.UI;

public class ClouldPageRefresher : MonoBehaviour {

	[SerializeField]
	private Button uploadBtn;
	[SerializeField]
	private Button downloadBtn;

	private bool isActivated = true;
	
	private void OnEnable () {
		
		Refresh ();
		Timer.UpdateFunction += Refresh;
	}
	
	private void OnDisable () {

		Timer.UpdateFunction -= Refresh;
	}

	private void Refresh()
	{
		Activate (AppDataManager.IsNetworkReachable);
	}

	private void Activate(bool isActivate)
	{
		// Changes the buttons only when reachability changes; because isActivated starts true, a
		// reachable network on the first check leaves them as set in the scene.
		if (isActivate != isActivated) {

			uploadBtn.interactable = isActivate;
			downloadBtn.interactable = isActivate;

			isActivated = isActivate;
		}
	}
}
