/*
 * Shows one exchange offer and, on click, asks ActionController to exchange that row.
 */
using Tacticsoft;
using UnityEngine.UI;

public class ExchangeCell : GameTableViewCell {
	[UnityEngine.SerializeField] private Text exchangeAmount;
	[UnityEngine.SerializeField] private Text price;
    
	public override void SetRowNumber (int rowNumber) {
		base.SetRowNumber(rowNumber);
		RefreshInformations();
	}
    
	public override void RefreshInformations () {
		var storeItem = DataCenter.Instance.ExchangeList[rowNumber];
		// The amount scales with the current basic income, floored at 1. At an increase of 0 and a
		// quantity of 500, the row shows 500.
		var resourceAmount = System.Math.Max(1, DataCenter.Instance.BasicInvestmentIncrease) * storeItem.Quantity;
        string result;
        string resultUnit;
        result = Calculation.GetSignificantDisplay(resourceAmount, out resultUnit, 3);
        exchangeAmount.text = result + resultUnit;
		price.text = storeItem.PremiumPrice.ToString();
	}

	public override void UpdateInformations () {

	}

	public void OnButtonClicked () {
		SoundManager.Instance.Play("genericClick4", false);
		ActionController.Instance.Exchange(rowNumber);
	}
}
