// Stand-in for the Heyzap ads SDK (namespace Heyzap): HeyzapAds, HZInterstitialAd and HZIncentivizedAd.
// No ad is ever available here: fetches find nothing, a show does nothing, and the display listeners
// are never called, so no reward is ever granted.
namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;

		public static void Start(string publisherId, int options)
		{
		}
	}

	/// <summary>What both ad kinds offer; nothing is ever available.</summary>
	public class HZAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);

		public static void SetDisplayListener(AdDisplayListener displayListener)
		{
		}

		public static void Fetch()
		{
		}

		public static bool IsAvailable()
		{
			return false;
		}

		public static void Show()
		{
		}
	}

	public class HZInterstitialAd : HZAd
	{
	}

	public class HZIncentivizedAd : HZAd
	{
	}
}
