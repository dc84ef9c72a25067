/*
 * Controls audio streamed by a native Android music utility: each method makes a fresh handle to
 * the Java class and calls one of its static methods. Playback outcomes come back through the
 * protected success and failure methods, which forward the message to the static DidSuccess and
 * DidFail delegates. Playback is paused when the app is paused and resumed when it returns.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Assertions;
using UnityEngine.UI;
using UnityEngine.Networking;
using Facebook.Unity;
using Parse;
namespace CalviNor
{
	public class PGAudioStreamPlayerBridge : Singleton<PGAudioStreamPlayerBridge>
	{
		public delegate void msgCallback(string msg);
		public static msgCallback DidSuccess;
		public static msgCallback DidFail;

		/// <summary>
		/// Protected so that other classes cannot create instances with new.
		/// </summary>
		protected PGAudioStreamPlayerBridge ()
		{
		}

		void Start ()
		{
		
		}
		public void PlayAudio (string audioUrl)
		{
			AndroidJavaClass music_android = new AndroidJavaClass ("com.calvinor.util.MusicUtils");
			music_android.CallStatic ("playAudio", audioUrl);

		}

		public void PauseCurrentAudio ()
		{
			AndroidJavaClass music_android = new AndroidJavaClass ("com.calvinor.util.MusicUtils");	
			music_android.CallStatic ("pauseCurrentAudio");
		}

		public void ResumeCurrentAudio ()
		{
			AndroidJavaClass music_android = new AndroidJavaClass ("com.calvinor.util.MusicUtils");
			music_android.CallStatic ("resumeCurrentAudio");
		}

		public void StopCurrentAudio ()
		{
			AndroidJavaClass music_android = new AndroidJavaClass ("com.calvinor.util.MusicUtils");
			music_android.CallStatic ("stopCurrentAudio");
		}

		public double GetCurrentTime ()
		{
			AndroidJavaClass music_android = new AndroidJavaClass ("com.calvinor.util.MusicUtils");
			return music_android.CallStatic<double> ("getCurrentTime");
		}

		public double GetTotalTime ()
		{
			AndroidJavaClass music_android = new AndroidJavaClass ("com.calvinor.util.MusicUtils");
			return music_android.CallStatic<double> ("getTotalTime");
		}

		public bool IsPlaying ()
		{
			AndroidJavaClass music_android = new AndroidJavaClass ("com.calvinor.util.MusicUtils");
			return music_android.CallStatic<bool> ("isPlaying");
		}

		protected void PlayAudioDidSuccess (string msg)
		{
			// The null check avoids an exception when nobody has subscribed.
			if (DidSuccess != null) {
				DidSuccess (msg);
			}
		}

		protected void PlayAudioDidFail (string msg)
		{
			if (DidFail != null) {
				DidFail (msg);
			}
		}

		void OnApplicationPause (bool paused)
		{
			// Unity passes true when the app goes to the background and false when it comes back.
			if (paused) {
				PauseCurrentAudio ();
			} else {
				ResumeCurrentAudio ();
			}
		}
	}
}
