/*
 * Shows a timed bundle offer. Init reads "item" and "remainingTime" from the params' dictionary,
 * starts a countdown that closes the popup when it ends, and prices the mapped bundle id. Buying
 * starts an in-app purchase for that id and closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using CalviNor;
using System.Collections.Generic;

public class LimitedTimeOffersPopup : SimplePopup 
{
	[SerializeField]
	private TimerText timerText;
	[SerializeField]
	private Text buyButtonText;

	private string targetBundleID;

	public SpecialEventBundleItem item
	{
		get;
		set;
	}

	public override void Init (PopupParams parameters)
	{
		base.Init (parameters);

		Dictionary<object, object> data = parameters.data as Dictionary<object, object>;
		try
		{
			item =data["item"] as SpecialEventBundleItem;
			int remainingTime = (int)data["remainingTime"];
			timerText.StartTimer(remainingTime, timesupAction, Localization.Get("txt_offer_ends"));

			targetBundleID = PluginWrapper.Instance.GetMappingPackageBundleId(item.bundleID);
			string priceWithCurrency;
			// With no local store price, the label falls back to "$ " plus the item's own price.
			if(!DataCenter.ProductLocalPriceList.TryGetValue(targetBundleID,out priceWithCurrency))
			{
				priceWithCurrency = "$ " + item.price.ToString();
			}
			
			buyButtonText.text = priceWithCurrency;

		}
		catch(System.Exception e)
		{
			// A missing key or wrong type lands here, and targetBundleID may stay unset, in which
			// case BuyNowButtonOnClick does nothing.
			Debug.LogError("remainingTime cannot be converted " + e.StackTrace + " " +e.Message);
		}

	}

	private void timesupAction()
	{
		CloseThisPopup();
	}

	public void BuyNowButtonOnClick()
	{
		if(string.IsNullOrEmpty(targetBundleID))
			return;
		
		ActionController.Instance.InAppPurchase(-1, targetBundleID);
		CloseThisPopup();
	}

}
