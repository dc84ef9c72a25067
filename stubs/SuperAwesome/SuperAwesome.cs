// Stand-in for the SuperAwesome kid-safe video ads SDK (namespace SuperAwesome): SAVideoAd and SAEvent.
// A load gives the placement a blank video at once (adLoaded). Playing it logs a line and completes at once: on the next
// frame the callback hears adShown, adEnded (played all the way through) and adClosed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SuperAwesome
{
	public enum SAEvent
	{
		adLoaded,
		adEmpty,
		adFailedToLoad,
		adAlreadyLoaded,
		adShown,
		adFailedToShow,
		adClicked,
		adEnded,
		adClosed
	}

	public static class SAVideoAd
	{
		private static Action<int, SAEvent> callback;
		private static readonly HashSet<int> loaded = new HashSet<int>();

		public static void setCallback(Action<int, SAEvent> value)
		{
			callback = value;
		}

		public static void setOrientationAny()
		{
		}

		public static void enableBackButton()
		{
		}

		public static void enableCloseButton()
		{
		}

		public static void disableCloseAtEnd()
		{
		}

		public static void load(int placementId)
		{
			Report(placementId, loaded.Add(placementId) ? SAEvent.adLoaded : SAEvent.adAlreadyLoaded);
		}

		public static bool hasAdAvailable(int placementId)
		{
			return loaded.Contains(placementId);
		}

		/// <summary>Plays the placement's loaded video (none loaded: nothing happens).</summary>
		public static void play(int placementId)
		{
			if (!loaded.Remove(placementId))
				return;
			Debug.Log("SuperAwesome: a blank video is shown");
			PlayerLoop.Post(() =>
			{
				Report(placementId, SAEvent.adShown);
				Report(placementId, SAEvent.adEnded);
				Report(placementId, SAEvent.adClosed);
			});
		}

		private static void Report(int placementId, SAEvent evt)
		{
			if (callback != null) callback(placementId, evt);
		}
	}
}
