// Stand-in for the Google Mobile Ads (AdMob) Unity plugin: RewardBasedVideoAd, InterstitialAd, AdRequest
// and Reward (namespace GoogleMobileAds.Api) and the empty namespace GoogleMobileAds. No ad is ever
// available here: a load answers OnAdFailedToLoad, a show does nothing, and no reward is ever raised.
using System;

namespace GoogleMobileAds
{
	/// <summary>Placeholder: src imports this namespace but uses nothing of it.</summary>
	internal static class GoogleMobileAdsNamespace
	{
	}
}

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public bool? TagForChildDirectedTreatment { get; private set; }

		public class Builder
		{
			private bool? childDirected;

			public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment)
			{
				childDirected = tagForChildDirectedTreatment;
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest { TagForChildDirectedTreatment = childDirected };
			}
		}
	}

	public class Reward : EventArgs
	{
		public string Type;
		public double Amount;
	}

	public class RewardBasedVideoAd
	{
		private static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();

		// Never raised: no ad loads, opens or rewards here.
#pragma warning disable CS0067
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<EventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

		private RewardBasedVideoAd()
		{
		}

		public static RewardBasedVideoAd Instance
		{
			get { return instance; }
		}

		public void LoadAd(AdRequest request, string adUnitId)
		{
			if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, EventArgs.Empty);
		}

		public void Show()
		{
		}
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdFailedToLoad;

		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
			if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, EventArgs.Empty);
		}

		public void Show()
		{
		}
	}
}
