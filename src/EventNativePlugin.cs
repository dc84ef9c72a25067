/*
 * Static wrappers pass sharing and notification requests from Unity to Java classes through
 * AndroidJavaClass, so each call works only where those classes exist at runtime. Share first
 * reads the current activity and hands it to the Java side, while the notification calls go
 * straight to static Java methods.
 */
using UnityEngine;

public class EventNativePlugin : MonoBehaviour {

	public static void Share (string subject, string content) {
		AndroidJavaClass up = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"); 
		AndroidJavaObject currentActivity = up.GetStatic <AndroidJavaObject>
			("currentActivity"); 

		AndroidJavaClass jc = new AndroidJavaClass("com.example.sharetesing.Share"); 
		// Arguments are matched by position, so their order must fit the Java method's parameters,
		// here the activity first, then subject and content.
		jc.CallStatic ("launchActivity", currentActivity, subject, content); 
	}

	public static void AddNoticfication (string title, string content, int time, int noticeType, bool useVibrate, bool useSound, bool useLights) {
		AndroidJavaClass up = new AndroidJavaClass ("com.example.sharetesing.AndroidLNoticfication");
		up.CallStatic ("notifyUser", title, content, time, useVibrate, useSound, useLights);
	}

	public static void CancelAllNoticefication () {
		AndroidJavaClass up = new AndroidJavaClass ("com.example.sharetesing.AndroidLNoticfication"); 
		up.CallStatic ("cancelAllNotification"); 
	}

	public static void CancelSpecificNoticficationByContent (string content) {
	}

	public static void CancelCurrentNotification () {
		AndroidJavaClass up = new AndroidJavaClass ("com.example.sharetesing.AndroidLNoticfication"); 
		up.CallStatic ("cancelCurrentNotification"); 
	}

	public static bool CheckNoticfication (string content) {
		return false;
	}

	public static void EnableNoticfication () {
	}

	public static void PendingNoticfication () {
	}

	public static int CheckNoticficationNum () {
		return 0;
	}

}
