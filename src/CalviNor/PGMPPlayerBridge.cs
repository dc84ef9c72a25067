using UnityEngine;
using System;

namespace CalviNor {
	/**
	 * Singleton class that functions as an interface to the actual plug-in. It
	 * provides a descriptive API and encapsulates all of the interaction with
	 * the native plug-in code.
	 */
	public class PGMPPlayerBridge : Singleton<PGMPPlayerBridge> {
		/// <summary>
		/// The native side calls the handler methods below by name on this object. These static
		/// delegates forward those calls to subscribers and stay null until someone subscribes.
		/// </summary>
		public delegate void msgCallback (string msg);
		public static msgCallback PlayAudioDidSuccessEvent = null;
		public static msgCallback PlayAudioDidFailEvent = null;
		public static msgCallback GetAllSongDataDidFailEvent = null;
		public static msgCallback AudioListDidChangeEvent = null;

		protected PGMPPlayerBridge () {}

		/// <summary>
		/// Gives the plug-in this object's name so it can reach the handlers. Renaming the object
		/// later leaves the plug-in with the old name.
		/// </summary>
		void Start () {
			//Setting GameObject name for Android native invoking Unity methods.
			string gameObjectName = gameObject.name;
			AndroidJavaClass musicUtilsClass = new AndroidJavaClass ("com.calvinor.util.MusicUtils");
			musicUtilsClass.CallStatic ("init", gameObjectName);
		}

		#region Actions

		/// <summary>
		/// The song list comes back from the plug-in as a single string, in a format the plug-in
		/// decides.
		/// </summary>
		public string GetAllSongsData () {
			AndroidJavaClass UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

			AndroidJavaClass musicUtilsClass = new AndroidJavaClass ("com.calvinor.util.MusicUtils");
			return musicUtilsClass.CallStatic<string> ("getAllSongsData", currentActivity);
		}

		public void PlayAudio (UInt64 persistentID) {
			AndroidJavaClass UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

			AndroidJavaClass musicUtilsClass = new AndroidJavaClass ("com.calvinor.util.MusicUtils");
			// Java has no unsigned long, so the ID is reinterpreted as signed. IDs above
			// long.MaxValue arrive negative; for example, 18446744073709551615 becomes -1.
			musicUtilsClass.CallStatic ("playAudioWithID", currentActivity, (long)persistentID);
		}

		public void PauseCurrentAudio () {
			AndroidJavaClass musicUtilsClass = new AndroidJavaClass ("com.calvinor.util.MusicUtils");
			musicUtilsClass.CallStatic ("pauseCurrentAudio");
		}

		public void ResumeCurrentAudio () {
			AndroidJavaClass musicUtilsClass = new AndroidJavaClass ("com.calvinor.util.MusicUtils");
			musicUtilsClass.CallStatic ("resumeCurrentAudio");
		}

		public void StopCurrentAudio () {
			AndroidJavaClass musicUtilsClass = new AndroidJavaClass ("com.calvinor.util.MusicUtils");
			musicUtilsClass.CallStatic ("stopCurrentAudio");
		}

		public double GetCurrentTime () {
			AndroidJavaClass musicUtilsClass = new AndroidJavaClass ("com.calvinor.util.MusicUtils");
			return musicUtilsClass.CallStatic<double> ("getCurrentTime");
		}

		public double GetTotalTime () {
			AndroidJavaClass musicUtilsClass = new AndroidJavaClass ("com.calvinor.util.MusicUtils");
			return musicUtilsClass.CallStatic<double> ("getTotalTime");
		}

		public bool IsPlaying () {
			AndroidJavaClass musicUtilsClass = new AndroidJavaClass ("com.calvinor.util.MusicUtils");
			return musicUtilsClass.CallStatic<bool> ("isPlaying");
		}
		#endregion

		#region Message callbacks

		/**
		 * Invoked when a player event message is received.
		 * 
		 * @param message the message sent by the player.
		 */
		protected void PlayAudioDidSuccess (string msg) {
			// The null check is needed because the delegate is null while nothing is subscribed.
			if (PlayAudioDidSuccessEvent != null) {
				PlayAudioDidSuccessEvent (msg);
			}
		}

		/**
		 * Invoked when an error occurs with the music player.
		 * 
		 * @param message the message returned by the native layer.
		 */
		protected void PlayAudioDidFail (string msg) {
			if (PlayAudioDidFailEvent != null) {
				PlayAudioDidFailEvent (msg);
			}
		}

		/**
		 * Invoked when system music is not enable
		 * 
		 * @param message the message returned by the native layer.
		 */
		protected void GetAllSongDataDidFail (string msg) {
			if (GetAllSongDataDidFailEvent != null) {
				GetAllSongDataDidFailEvent (msg);
			}
		}

		/// <summary>
		/// Pausing the app pauses playback and returning resumes it, whether or not audio was
		/// playing before the pause.
		/// </summary>
		void OnApplicationPause(bool paused) {
			if (paused)
			{
				PauseCurrentAudio();
			}
			else
			{
				ResumeCurrentAudio();
			}
		}

		/// <summary>
		/// The album art result goes to the object named by gameObjectName, not to this bridge. The
		/// ID is cast to long as in PlayAudio.
		/// </summary>
		public void GetAlbumArtByID (UInt64 persistentID, string gameObjectName) {
			AndroidJavaClass UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

			AndroidJavaClass musicUtilsClass = new AndroidJavaClass ("com.calvinor.util.MusicUtils");
			musicUtilsClass.CallStatic ("getAlbumArtByID", currentActivity, (long)persistentID, gameObjectName);
		}

		public void AudioListDidChange (string msg) {
			if (AudioListDidChangeEvent != null) {
				AudioListDidChangeEvent (msg);
			}
		}

		#endregion
	}
}
