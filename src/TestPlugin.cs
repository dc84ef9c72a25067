/*
 * Each public method calls one EventNativePlugin wrapper with fixed test values, and the check
 * method logs whether a notification with content Test is reported.
 */
using UnityEngine;

public class TestPlugin : MonoBehaviour {

	public void Share () {
		EventNativePlugin.Share ("Test", "Test");
	}

	public void AddNotice () {
		// Passes 10 as the time and 0 as the notice type, with vibration, sound and lights all
		// off.
		EventNativePlugin.AddNoticfication ("Test", "Test", 10, 0, false, false, false);
	}

	public void CheckNotice () {
		if (EventNativePlugin.CheckNoticfication ("Test")) {
			Debug.Log ("~~~~Check Success!!!!!!!!!!~~~~");
		} else {
			Debug.Log ("~~~~Check Failed!!!!!!!!!!~~~~");
		}
	}

	public void ClearAllNotice () {
		EventNativePlugin.CancelAllNoticefication ();
	}

	public void ClearNoticeByContent () {
		EventNativePlugin.CancelSpecificNoticficationByContent ("Test");
	}

	public void EnableIOS () {
		EventNativePlugin.EnableNoticfication ();
	}

	public void PendingNoticfication () {
		EventNativePlugin.PendingNoticfication ();
	}
}
