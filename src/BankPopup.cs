/*
 * Shows the gem store when the player lacks gems and highlights two rows: the first store item
 * that covers the shortage, and the item with the highest price discount. Init reads the shortage
 * from the popup parameters and records the total gem count needed. While enabled, the popup
 * listens for premium currency changes and closes itself once the saved gem count reaches that
 * total.
 */
using System.Collections.Generic;
using CalviNor;
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;

public class BankPopup : SimplePopup 
{
	[SerializeField]
	protected GemCell justEnoughCell;
	[SerializeField]
	protected GemCell bestValueCell;

	private int cost;

	void OnEnable()
	{
		ActionController.PremiumCurrencyChange += PremiumCurrencyChange;
	}

	protected override void OnDisable()
	{
		base.OnDisable ();
		ActionController.PremiumCurrencyChange -= PremiumCurrencyChange;
	}

	private void PremiumCurrencyChange(int n, ActionSource source)
	{
		if (GameSave.Gem >= cost)
			CloseThisPopup ();
	}

	public override void Init (PopupParams parameters)
	{
		base.Init (parameters);

		// data must be a boxed int holding the shortage. With 40 gems held and 60 short, cost
		// becomes 100.
		int gemShortage = (int)parameters.data;
		cost = GameSave.Gem + gemShortage;

		int justEnoughRow = 0;
		// Falls back to the last store row when no discounted item is matched below.
		int bestValueRow = DataCenter.Instance.OnlineStoreList.Count - 1;

		float highestDiscount = 0;
		string bestValueItem = string.Empty;

		bool hasJustEnoughItem = false;
		bool hasBestValue = false;

		Dictionary<string, float> discountList = DataCenter.Instance.CalculatePriceDiscount ();

		if (discountList.Count > 0) {
			foreach (KeyValuePair<string, float> discount in discountList) {
				// Only a discount strictly above zero can win, and a tie keeps the key the
				// dictionary yields first.
				if (discount.Value > highestDiscount) {
					highestDiscount = discount.Value;
					bestValueItem = discount.Key;
				}
			}
		}

		for (int i = 0; i < DataCenter.Instance.OnlineStoreList.Count; i++) {
			OnlineStoreItem storeItem = DataCenter.Instance.OnlineStoreList [i];
			// Rows are scanned in list order, so the first item whose quantity covers the shortage
			// wins. For a shortage of 30 and quantities 20, 50 and 120 the row is 1; with none
			// large enough it stays 0.
			if (!hasJustEnoughItem && storeItem.Quantity >= gemShortage) {
				hasJustEnoughItem = true;
				justEnoughRow = i;
			}

			// Discount keys are compared with the mapped package ID, not the raw bundle ID.
			string id = PluginWrapper.Instance.GetMappingPackageBundleId(storeItem.BundleID);

			if (!hasBestValue && id == bestValueItem) {
				hasBestValue = true;
				bestValueRow = i;
			}

			// Stops once both rows are known.
			if (hasBestValue && hasJustEnoughItem)
				break;
		}

		justEnoughCell.SetRowNumber (justEnoughRow);
		bestValueCell.SetRowNumber (bestValueRow);
	}
}
