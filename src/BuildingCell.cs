/*
 * Shows one building row. Row r stands for investment r+1. A row locks when its index is at least
 * GameSave.AvailableBuildingCount. RefreshInformations rebuilds icon, name, income text and price,
 * and UpdateInformations, run on timer ticks by the view, moves the affordability bar and
 * background.
 */
using CalviNor;
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;

public class BuildingCell : GameTableViewCell {
	[SerializeField] private Image cellBg;
	[SerializeField] private Image buildingIcon;
	[SerializeField] private Text buildingName;
	[SerializeField] private Text buildingDescription;
	[SerializeField] private Button purchaseButton;
	[SerializeField] private GameObject purchaseButtonGroup;
	[SerializeField] private  Text price;
	[SerializeField] private Image lockIcon;
	[SerializeField] private Image progress;

	private bool isLocked;
	private string[] imageNames = {"main_bg_lock", "main_bg_normal", "main_bg_on"};
	private Color32 buildingIconGrey = new Color32(100, 100, 100, 255);
	private Color32 buildingTextLight = new Color32(120, 225, 225, 255);
	private Color32 buildingTextGrey = new Color32(156, 156, 156, 255);

	public override void SetRowNumber (int rowNumber) {
		base.SetRowNumber(rowNumber);
		// For example, with 3 available buildings, rows 0–2 are unlocked and row 3 is locked.
		isLocked = (rowNumber >= GameSave.AvailableBuildingCount);
		// The lock is applied before refresh and update, because UpdateInformations skips locked
		// cells.
		SetLock(isLocked);
		RefreshInformations();
		UpdateInformations();
	}

	public void SetLock(bool isLock) {
		lockIcon.gameObject.SetActive(isLocked);
		purchaseButtonGroup.gameObject.SetActive(!isLocked);
		if (isLock) {
			buildingIcon.color = buildingIconGrey;
			buildingName.color = buildingTextGrey;
			buildingDescription.color = buildingTextGrey;
			// Unlocked cells get their background from UpdateInformations instead.
			UpdateBarStatus(BarStatus.Idle);
		} else {
			buildingIcon.color = Color.white;
			buildingName.color = Color.white;
			buildingDescription.color = Color.white;
		}
	}

	public override void UpdateInformations () {
		if (!isLocked) {
			// The price percentage drives both the fill and the background. At 0.4 the bar is 40%
			// full and shows Updating, and at 1 or more it shows Full.
			var tempInvestmentRate = DataCenter.Instance.GetInvestmentPricePercentageById(rowNumber + 1);
			if (tempInvestmentRate >= 1f)
				UpdateBarStatus(BarStatus.Full);
			else
				UpdateBarStatus(BarStatus.Updating);
			progress.fillAmount = tempInvestmentRate;
		}
	}

	public void UpdateBarStatus(BarStatus newStatus) {				 
		var newName = imageNames[(int)newStatus];
		if (!cellBg.sprite.name.Equals(newName)) {
			cellBg.sprite = BuildingsTableView.Instance.Images.GetSpriteByName(newName);	
		}
	}

	public override void RefreshInformations () {
		var InvestmentData = DataCenter.Instance.GetInvestmentById(rowNumber + 1);
		buildingIcon.sprite = BuildingsTableView.Instance.Images.GetSpriteByName(InvestmentData.IconName);
		buildingName.text =Localization.Get(InvestmentData.Name);

        string resultCPS;
        string resultUnit;
		int investmentamount = GameSave.GetInvestmentAmountByKey(InvestmentData.Id);
        // Income per unit is BaseCps times the global InvestmentBonus, formatted into a number
        // string and a unit suffix.
        resultCPS = Calculation.GetSignificantDisplay(InvestmentData.BaseCps * DataCenter.Instance.InvestmentBonus, out resultUnit, 3);
        buildingDescription.text = ("+ " + resultCPS + resultUnit + Localization.Get("txt_per_second"))
        + (investmentamount>0 ? " x " + investmentamount.ToString():string.Empty);

        string resultPrice;
        string resultPriceUnit;
        resultPrice = Calculation.GetSignificantDisplay(DataCenter.Instance.GetInvestmentPriceById(InvestmentData.Id), out resultPriceUnit, 3);
		price.text = (resultPrice+ resultPriceUnit);
	}

	public void OnButtonClicked () {
		ActionController.Instance.InvestmentPurchase(rowNumber + 1);
	}
}
