/*
 * Shows the last cloud save time on the attached Text, after a localized label.
 */
using UnityEngine;
using UnityEngine.UI;
using CalviNor;

[RequireComponent(typeof(Text))]
public class CloudSaveTimeUpdater : MonoBehaviour {

	private void OnEnable () {
		
		// Fills the label at once from the stored time, then updates on each successful save; the
		// event payload must be the time string.
		OnSaveGameDataDidSuccess (GameSave.LastCloudUpdate);
		EventManager.StartListening ("OnSaveGameDataDidSuccess", OnSaveGameDataDidSuccess);
	}

	private void OnDisable () {

		EventManager.StopListening ("OnSaveGameDataDidSuccess", OnSaveGameDataDidSuccess);
	}

	public void OnSaveGameDataDidSuccess(object result)
	{
		string time = (string)result;
		GetComponent<Text> ().text = CalviNor.Localization.Get ("txt_last_update") + ": " + time;
	}
}
