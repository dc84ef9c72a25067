// Stand-in for the Heyzap ads SDK (namespace Heyzap): HeyzapAds, HZInterstitialAd and HZIncentivizedAd.
// Each kind holds one blank ad once fetched. Showing it logs a line and completes at once: on the next frame the display
// listener hears it shown, (for a rewarded video) watched to the end, and hidden; then a new one is fetched.
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;

		public static void Start(string publisherId, int options)
		{
		}
	}

	/// <summary>What both ad kinds offer, each kind (T) with its own ad and listener.</summary>
	public class HZAd<T>
	{
		public delegate void AdDisplayListener(string adState, string adTag);

		private static AdDisplayListener listener;
		private static bool available;

		public static void SetDisplayListener(AdDisplayListener displayListener)
		{
			listener = displayListener;
		}

		/// <summary>A blank ad is there at once; the listener hears "available".</summary>
		public static void Fetch()
		{
			available = true;
			Report("available");
		}

		public static bool IsAvailable()
		{
			return available;
		}

		/// <summary>Shows the fetched ad (none fetched: nothing happens).</summary>
		public static void Show()
		{
			if (!available)
				return;
			available = false;
			Debug.Log("Heyzap: a blank " + (typeof(T) == typeof(HZIncentivizedAd) ? "rewarded video" : "interstitial") + " is shown");
			PlayerLoop.Post(() =>
			{
				Report("show");
				if (typeof(T) == typeof(HZIncentivizedAd))
					Report("incentivized_result_complete");
				Report("hide");
				Fetch();
			});
		}

		private static void Report(string adState)
		{
			if (listener != null) listener(adState, "");
		}
	}

	public class HZInterstitialAd : HZAd<HZInterstitialAd>
	{
	}

	public class HZIncentivizedAd : HZAd<HZIncentivizedAd>
	{
	}
}
