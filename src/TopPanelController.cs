/*
 * Drives the top bar: cash, cash per second and gems, plus buttons that open popups. Start takes
 * its Text fields from TopPanelReference, builds popup parameters and writes the first values;
 * afterwards the currency events subscribed in OnEnable rewrite the texts, and localisation
 * updates refresh the per-second suffix. Instance points at the last awoken controller.
 */
using UnityEngine;
using UnityEngine.UI;
using CalviNor;

public class TopPanelController : MonoBehaviour
{
	Text TotalCapacity;
    Text TotalCapacitySymbol;
	Text TotalCapacityPerSecond;
	Text TotalGem;
	PopupParams SettingPopupParam;
	PopupParams MusicPlayerPopupParam;
	PopupParams SocialNetworkSharingPopupParam;


	public static TopPanelController Instance;

	/// <summary>
	/// Scratch out parameter shared by every display call; it only holds the suffix of the most
	/// recent call.
	/// </summary>
	string unit;
	string perSecondText = string.Empty;
	string taps = string.Empty;

	void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start()
	{
		// The event handlers write to these fields, so they rely on Start having run.
		TotalCapacity = TopPanelReference.instance.TotalCapacity;
		TotalCapacityPerSecond = TopPanelReference.instance.TotalCapacityPerSecond;
		TotalGem = TopPanelReference.instance.TotalGem;
		SettingPopupParam = new PopupParams(PopupManager.GetPopupPrefab(PopupManager.PopupPrefab.SettingPopup));
		SocialNetworkSharingPopupParam = new PopupParams(PopupManager.GetPopupPrefab(PopupManager.PopupPrefab.SocialNetworkSharingPopup));
		MusicPlayerPopupParam = new PopupParams(PopupManager.GetPopupPrefab(PopupManager.PopupPrefab.MusicPlayerPopup));

		// The first cash value is parsed from the saved string; later updates read
		// DataCenter.Instance.RealTimeCash instead.
		TotalCapacity.text = Calculation.GetDecimalDisplay (double.Parse(GameSave.Cash), out unit, 3) + unit;
		

		// perSecondText holds the localised per-second suffix; at this point it is still empty until
		// UpdateLocalization runs just below.
		TotalCapacityPerSecond.text = Calculation.GetDecimalDisplay (ActionController.Instance.MainCurrencyIncreasePerSec, out unit, 3) + unit +perSecondText;
		TotalGem.text = GameSave.Gem.ToString();

		UpdateLocalization ();
	}

	

	

	void OnEnable () 
	{
		ActionController.MainCurrencyChange += OnMainCurrencyChange;
		ActionController.PremiumCurrencyChange += PremiumCurrencyChange;
		Localization.localizeUpdate += UpdateLocalization;
	}
	
	void OnDisable ()
	{
		ActionController.MainCurrencyChange -= OnMainCurrencyChange;
		ActionController.PremiumCurrencyChange -= PremiumCurrencyChange;
		Localization.localizeUpdate -= UpdateLocalization;
	}

	#region Event

	public void OnMainCurrencyChange( double amount, ActionSource source)
	{
		// Bonus tap texts are written only while the bonus panel is showing and tap counting is
		// on.
		if(BonusStatTextsController.Instance.isShowing && BonusEffectController.IsTapEffectCounting)
		{
			BonusStatTextsController.Instance.BonusTotalTaps.text = Calculation.GetDecimalDisplay(BonusStatTextsController.Instance.taps, out unit, 3) + unit;
		}
		TotalCapacity.text = Calculation.GetDecimalDisplay (DataCenter.Instance.RealTimeCash, out unit, 3) + unit;
		TotalCapacityPerSecond.text = Calculation.GetDecimalDisplay (ActionController.Instance.MainCurrencyIncreasePerSec, out unit, 3) + unit +perSecondText;
		if(BonusStatTextsController.Instance.isShowing && BonusEffectController.IsTapEffectCounting)
		{
			// This overload takes 5 and no out parameter, and the suffix follows a space.
			BonusStatTextsController.Instance.BonusTPS.text = Calculation.GetSignificantDisplay(ActionController.Instance.MainCurrencyIncreaseByTapPerSecond,5)  + " " + perSecondText;
		}
	}

	public void PremiumCurrencyChange( int amount, ActionSource source)
	{
            // The event amount is ignored; the saved gem total is shown as is.
            TotalGem.text = GameSave.Gem.ToString();
	}
	
	void UpdateLocalization()
	{
		perSecondText = CalviNor.Localization.Get ("txt_per_second");
		taps	 = CalviNor.Localization.Get ("txt_tapSpeed");

	}

	#endregion	

	#region Tap Event
	public void ClickGem()
	{
		MenuController.Instance.RedirectToStore();
	}

	public void ClickEventForPopUp(int pop)
	{
		// Codes 1, 2 and 4 open the settings, sharing and music popups; any other code does
		// nothing.
		switch (pop) 
		{
		case 1:
			SoundManager.Instance.Play("genericClick4",false);
			PopupManager.Instance.AddPopupToQueueAndShow(SettingPopupParam);
		break;

		case 2:
			SoundManager.Instance.Play("genericClick4",false);
			PopupManager.Instance.AddPopupToQueueAndShow(SocialNetworkSharingPopupParam);
		break;
		case 4:
			SoundManager.Instance.Play("genericClick4",false);
			// Order is 0 during the tutorial and -1 otherwise, set on the shared params before
			// each show.
			MusicPlayerPopupParam.hierarchyOrder = GameSave.IsTutorial?0:-1;
			PopupManager.Instance.AddPopupToQueueAndShow(MusicPlayerPopupParam);
		break;
		default:
		break;
		}

	}

	public void ShowGameCenter()
	{		
		SoundManager.Instance.Play("genericClick4",false);
                // Unlike the popups above, game center and leaderboard parameters are built fresh
                // on every click; the leaderboard passes the enum straight to PopupParams, without
                // GetPopupPrefab.
                PopupParams param = new PopupParams(PopupManager.GetPopupPrefab(PopupManager.PopupPrefab.GameCenterPopup));
                PopupManager.Instance.AddPopupToQueueAndShow(param);
	}

	public void ShowLeaderboard()
	{		
		PopupParams param = new PopupParams(PopupManager.PopupPrefab.SocialRankingPopup);
                PopupManager.Instance.AddPopupToQueueAndShow(param);
        
	}




	#endregion
    
}
