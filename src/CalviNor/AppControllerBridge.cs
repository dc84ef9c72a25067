/*
 * Connects the Unity app to native Android code and to crash reporting. Awake sets up crash
 * reporting outside the editor and tags reports with the bundle version, build number and
 * platform. A memory warning sets a shared flag on AppDataManager and then notifies static
 * subscribers. Each permission helper looks up the current Unity activity and asks Android
 * directly, so these helpers only work in an Android player.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Assertions;
using UnityEngine.UI;
using UnityEngine.Networking;
using Facebook.Unity;
using Parse;
namespace CalviNor{
public class AppControllerBridge : Singleton<AppControllerBridge>
	{
		public delegate void msgCallback(string msg);
		public static msgCallback DidReceiveMemoryWarningEvent;
		protected override void Awake ()
		{
			base.Awake ();
			// Skipped in the editor so that editor sessions send no crash reports.
			if (!Application.isEditor) {
			UnityEngine.CrashLog.CrashReporting.Init("YOUR_CRASH_REPORTING_APP_ID",CurrentBundleVersion.version + " (" + CurrentBundleVersion.buildNumber + ") (" + Application.platform.ToString () + ")", "CalviNor");
			}
			Debug.Log("GameSetting.Version: " + GameSetting.Version);	
		}
	
		/// <summary>
		/// Errors, asserts and exceptions are passed to a Java method that throws, so they surface
		/// as native crashes; warnings and plain logs are ignored.
		/// </summary>
		protected void HandleException(string condition, string stackTrace, LogType type){
			switch (type) {
			case LogType.Error:
			case LogType.Assert:
			case LogType.Exception:
				AndroidJavaClass throw_exception = new AndroidJavaClass("com.calvinor.util.ThrowException");
				throw_exception.CallStatic ("throwException");
				break;
			case LogType.Warning:
			case LogType.Log:
				break;
			default:
				break;
			}  
		}
		public void applicationDidReceiveMemoryWarning(string msg){
			// The flag is set before the event fires, so handlers already see it as true.
			AppDataManager.DidReceieveMemoryWaring = true;
			if (DidReceiveMemoryWarningEvent != null) { 
				DidReceiveMemoryWarningEvent (msg);
			}
		}
		#region Permission for Android
		public void RedirectToNativeSettingApp(){
			AndroidJavaClass unity_class = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject unity_activity = unity_class.GetStatic<AndroidJavaObject>("currentActivity");
			unity_activity.Call ("RedirectToNativeSettingApp");

		}
		public int CheckPermissionGranted(string permission){
			AndroidJavaClass unity_class = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject unity_activity = unity_class.GetStatic<AndroidJavaObject>("currentActivity");
			// Returns Android's permission result code: 0 means granted and -1 means denied.
			return unity_activity.Call<int> ("checkSelfPermission", permission);

		}
		public bool CheckShouldShowRequestPermissionRationale(string permission){
			AndroidJavaClass unity_class = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaClass permission_class = new AndroidJavaClass ("android.support.v4.app.ActivityCompat");
			AndroidJavaObject unity_activity = unity_class.GetStatic<AndroidJavaObject>("currentActivity");
			return permission_class.CallStatic<bool> ("shouldShowRequestPermissionRationale", unity_activity,permission);

		}
		#endregion
	}
}
