/*
 * Runs a spin machine popup with Free, Standard and Premium spins. SetupCasinp shows the matching
 * background and configures the animator. OnClickSpin pays for or buys the spin, stores a random
 * reward id in GameSave.TemSpinReward and starts the animation. The animator's end event,
 * subscribed in OnEnable, leads to SpinMachineDrawResult, which shows the reward in a result
 * popup. Rewards whose effect type is not 2 are held in bonusList and only executed when the popup
 * closes, and closing is refused while a spin runs.
 */
using UnityEngine;
using System.Collections.Generic;
using CalviNor;
using System.Collections;
using UnityEngine.UI;
using System;

public class JukeBox : SimplePopup
{
	[SerializeField]
	protected CasinoSpinController casinoAnimator;
	[SerializeField]
	protected Text PremiumSpinPriceTag;
	[SerializeField]
	protected Text GemText;
	[SerializeField]
	protected GameObject[] spinButton;
	[SerializeField]
	private GameObject[] bgStyle;
	[SerializeField]
	protected GameObject backButton;
	[SerializeField]
	protected GameObject rewardButton;

	/// <summary>
	/// Loaded from Resources on the first Sprites access and shared by every instance; its sprite
	/// dictionary is built once at that load.
	/// </summary>
	protected static SpriteReference sprites;
	public static SpriteReference Sprites
	{
		get
		{
			if(sprites == null)
			{
				sprites = Resources.Load<SpriteReference>("TableViewImages/SpinRewardImages");
				sprites.GenerateSpriteDictionary();
			}
			return sprites;
		}
	}

	/// <summary>
	/// Static, so the chosen type carries over between openings; Init reuses it, and
	/// SetJukeBoxAsActivePopup switches to Standard while it is False.
	/// </summary>
	public static SpinType CurrentSpinType = SpinType.False;

	protected bool isSpinning;
	private IEnumerator premiumSpinThread;
	protected List<int> bonusList = new List<int>();

	/// <summary>
	/// Polling step in seconds for StartWaitingPremiumSpinResult.
	/// </summary>
	protected float updateTime = 0.2f;

	void OnEnable()
	{
		GemText.text = GameSave.Gem.ToString();
		// Removed in OnDisable, so re-enabling never adds the handler twice.
		casinoAnimator.OnSpinAnimationEnd += OnSpinAnimationEnd;
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		casinoAnimator.OnSpinAnimationEnd -= OnSpinAnimationEnd;
	}

	public void UpdatePremiumCurrency()
	{
		GemText.text = GameSave.Gem.ToString();
	}

	private void RedirectToStore()
	{
		Debug.Log("redirect to store");
		MenuController.Instance.RedirectToStore();
		CloseThisPopup();
	}

	/// <summary>
	/// Dismiss action of the result popup: it refreshes the gem count, reclaims the active popup
	/// slot and resets the animator for the next spin.
	/// </summary>
	void SetJukeBoxAsActivePopup()
	{
		UpdatePremiumCurrency();
		PopupManager.Instance.activePopup = this;
		casinoAnimator.Reset();
		if(CurrentSpinType == SpinType.False)
		{
			SetupCasinp(SpinType.Standard);
		}
	}

	public override void Init (PopupParams parameters)
	{
		base.Init (parameters);
		SetupCasinp(CurrentSpinType);
		Tools.SetActive(spinButton, true);
		isSpinning = false;
	}

	public void SetupCasinp(SpinType spinType)
	{
		CurrentSpinType = spinType;
		// The enum value picks the background, so bgStyle must follow the SpinType order; only the
		// matching entry stays active.
		int activeIndex = (int)spinType;
		for(int i = 0; i < bgStyle.Length; i ++)
		{
			bgStyle[i].SetActive(i == activeIndex);
		}
		casinoAnimator.SetupCasinoType(CurrentSpinType);
		switch(spinType)
		{
			case SpinType.Free:
				break;
			case SpinType.Standard:
				break;

			case SpinType.Premium:
				string priceWithCurrency = string.Empty;
				// Uses the store's localised price when one is known, otherwise the fixed "$ 8"
				// label.
				if(DataCenter.ProductLocalPriceList.TryGetValue("premiumspin", out priceWithCurrency))
				{		
					PremiumSpinPriceTag.text = Localization.Get("txt_spin") + "\n" + priceWithCurrency;
				}
				else
				{
					PremiumSpinPriceTag.text = Localization.Get("txt_spin") + "\n$ 8";
				}
				
				break;
		}
	}

	public void OpenRewardList()
	{
		PopupParams rewardSummaryPopupParams = new PopupParams(PopupManager.GetPopupPrefab(PopupManager.PopupPrefab.RewardListPopup));
		rewardSummaryPopupParams.title = Localization.Get("txt_reward");
		PopupManager.Instance.showPopup(rewardSummaryPopupParams);		
	}

	public void OnClickSpin()
	{
		switch(CurrentSpinType)
		{
			case SpinType.Free:
				PluginWrapper.Instance.LogFlurryEvent("spin_free");
				// A free spin costs nothing and sets GameSave.GameTimeCountDown to 3600.
				GameSave.TemSpinReward = DataCenter.Instance.GetRandomEffectID(ActionSource.Spin);
				SpinAnimationStart();
				Tools.SetActive(spinButton, false);
				GameSave.GameTimeCountDown = 3600;
				break;

			case SpinType.Standard:
				// A standard spin costs 10 gems. With fewer gems the not-enough-gems popup offers
				// the store, and the spin buttons stay enabled.
				if(GameSave.Gem >= 10)
				{
					ActionController.Instance.GainPremiumCurrency(-10, ActionSource.Spin);
					UpdatePremiumCurrency();
					SoundManager.Instance.Play("genericClickNegative");
					GameSave.TemSpinReward = DataCenter.Instance.GetRandomEffectID(ActionSource.Spin);
					SpinAnimationStart();
					Tools.SetActive(spinButton, false);
					Dictionary<string, string> paramsDic = new Dictionary<string, string>();
					// Logs cash as a rounded log10, so 25,000 cash gives about 4.40, which rounds
					// to 4.
					paramsDic.Add("Current cash digit", Mathf.RoundToInt((float)Math.Log10(DataCenter.Instance.RealTimeCash)).ToString());
					paramsDic.Add("Current gems", GameSave.Gem.ToString());
					PluginWrapper.Instance.LogFlurryEvent("spin_standard",paramsDic);

				}
				else
				{
					PopupManager.Instance.ShowNotEnoughGemsPopup(RedirectToStore);
					return;
				}
				break;

			case SpinType.Premium:
				Tools.SetActive(spinButton, false);
				// A premium spin that is already cached is used at once; otherwise a purchase
				// starts, and PremiumSpinCallback receives the result.
				if(GameSave.CachedPremiumSpin)
				{
					PremiumSpinCallback(true);
				}
				else
				{

					TriggerPremiumSpin(PremiumSpinCallback);
				}
				break;

		}

	}

	protected void SpinAnimationStart()
	{
		casinoAnimator.StartSpin();
		isSpinning = true;
		backButton.SetActive(false);
		rewardButton.SetActive(false);
	}

	protected void OnSpinAnimationEnd()
	{
		SpinMachineDrawResult();
		isSpinning = false;
		backButton.SetActive(true);
		rewardButton.SetActive(true);
	}
	
	public void TriggerPremiumSpin(MethodBool callback)
	{
		if(AppDataManager.IsNetworkReachable)
		{
			PluginWrapper.Instance.PurchaseProduct("premiumspin");
			PopupManager.Instance.ShowLoadingPopup(false, null, true, 10);
			StartCoroutine(StartWaitingPremiumSpinResult(30, callback));
		}
		else
		{
			PopupManager.Instance.showNoInternetWarning();
		}
	}

	/// <summary>
	/// Polls GameSave.CachedPremiumSpin every updateTime seconds. A purchase failure, or a counter
	/// above timeOut, reports false; with 30 and 0.2 that is roughly 150 polls. The loading popup
	/// closes only after the callback has run.
	/// </summary>
	public IEnumerator StartWaitingPremiumSpinResult(float timeOut, MethodBool callback)
	{
		float timeCounter = 0;
		bool success = true;
		while(!GameSave.CachedPremiumSpin)
		{
			yield return new WaitForSeconds(updateTime);
			timeCounter += updateTime;
			if(timeCounter > timeOut || PluginWrapper.CurrentPurchaseStatus == PurchaseStatus.Fail)
			{
				success = false;
				break;
			}
		}
		callback(success);
		PopupManager.CloseLoadingPopup();
	}
	
	public void PremiumSpinCallback(bool success)
	{
		if(success)
		{
			// Clears the cached purchase, so the next premium spin needs a new one.
			GameSave.CachedPremiumSpin = false;
			GameSave.TemSpinReward = DataCenter.Instance.GetRandomEffectID(ActionSource.PremiumSpin);
			SpinAnimationStart();
			Dictionary<string, string> paramsDic = new Dictionary<string, string>();
			paramsDic.Add("Current cash digit", Mathf.RoundToInt((float)Math.Log10(DataCenter.Instance.RealTimeCash)).ToString());
			paramsDic.Add("Current gems", GameSave.Gem.ToString());
			PluginWrapper.Instance.LogFlurryEvent("spin_premium",paramsDic);
			
		}
		else
		{
			Tools.SetActive(spinButton, true);
			Debug.Log("failed to start premium spin");
			SoundManager.Instance.Play("genericClickNegative");
		}
	}

	public void SpinMachineDrawResult()
	{
		Tools.SetActive(spinButton, true);
		
		int rewardEffectID = GameSave.TemSpinReward;
		// Set to -1 once the pending reward has been taken.
		GameSave.TemSpinReward = -1;

		//Execute Bonus Effects save it to be shown later
		BasicEffect cEffect = DataCenter.Instance.EffectDictionary[rewardEffectID];
		// Type 2 effects run immediately; all others wait in bonusList until CloseThisPopup.
		if (cEffect.EffectType != 2) 
		{ 
			bonusList.Add(rewardEffectID);
		}else{
			BonusEffectController.ExecuteBonusEffect(rewardEffectID);
		}

		PopupParams popupParams = new PopupParams(PopupManager.GetPopupPrefab(PopupManager.PopupPrefab.DrawResultPopup));
		popupParams.title = "txt_spin";
		popupParams.simpleDismissAction = this.SetJukeBoxAsActivePopup;
		popupParams.dismissText = Localization.Get("txt_ok");
		popupParams.icon = Sprites.GetSpriteByName(cEffect.IconName);
		popupParams.description = Localization.Get(cEffect.Description);
		SoundManager.Instance.Play("luckydraw");
		PopupManager.Instance.showPopup(popupParams);
	}

	public override void CloseThisPopup ()
	{
		// Ignored during a spin. Pending bonuses run together with one burst, and the list is
		// replaced so they never run twice.
		if(!isSpinning)
		{
			if(bonusList.Count > 0){
				BonusEffectController.ExecuteBonusEffect(bonusList);
				bonusList = new List<int>();
				BurstEffect.Instance.Emit();
			}
			base.CloseThisPopup ();
		}
	}

}
