// Stand-in for the SuperAwesome kid-safe video ads SDK (namespace SuperAwesome): SAVideoAd and SAEvent.
// No ad is ever available here: a load answers adFailedToLoad, play does nothing, and adEnded (the
// reward) is never raised.
using System;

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
			if (callback != null) callback(placementId, SAEvent.adFailedToLoad);
		}

		public static bool hasAdAvailable(int placementId)
		{
			return false;
		}

		public static void play(int placementId)
		{
		}
	}
}
