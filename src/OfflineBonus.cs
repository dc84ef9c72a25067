/*
 * Shows the offline bonus amount stored in GameSave, formatted each time the popup is enabled.
 * Collecting plays tap and burst effects at the collect button and closes the popup. Hiding it
 * removes its back-button entry when a dismiss button was shown, completes the popup queue and
 * destroys the object.
 */
using System;
using CalviNor;
using UnityEngine;
using UnityEngine.UI;

public class OfflineBonus : SimplePopup
{
	public Text OfflineBonusValue;

	public Text OfflineBonusTitle;

	public Text OfflineBonusDescription;

	public Text OfflineBonusButtonText;

	public RectTransform Button_Collect;

	public void OpenUpgradeMenu()
	{
	}

	private void OnEnable()
	{
		try
		{
			string text;
			// The stored amount is parsed as a double; if parsing fails, the error is logged and
			// the previous text stays.
			OfflineBonusValue.text = Calculation.GetSignificantDisplay(double.Parse(GameSave.OfflineClaimAmount), out text, 3) + " " + text;
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.Log("OfflineBonus: Double Parse Fail !!!" + ex);
		}
	}

	public void CollectOfflineBonus()
	{
		UnityEngine.Debug.Log("collect bonus");
		TapEffectController.Instance.PlayEffect(string.Empty, Button_Collect.position, null, false);
		BurstEffect.Instance.Emit(Button_Collect.position);
		CloseThisPopup();
	}

	public override void PopupDidHide()
	{
		if (popupparams.showDismissButton)
		{
			BackController.Remove(backControllerIndex);
		}
		QueueCompleted();
		// The popup destroys itself after hiding.
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
