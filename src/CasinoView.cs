/*
 * Drives the spin menu's free-spin button and countdown. When the saved countdown is still
 * running, it subscribes to timer ticks and redraws the label each tick. When the countdown
 * reaches zero, it unsubscribes and enables the free spin. Each spin button opens the jukebox
 * popup with its spin type.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using CalviNor;

public class CasinoView : MonoBehaviour {
	[SerializeField] protected Text countDownLabel;
	[SerializeField] protected Button freeSpinButton;

	private bool isCountingDown;

	private void OnEnable() {
		var isFreeSpinReady = GameSave.GameTimeCountDown <= 0;
		if (!isFreeSpinReady) {
			Timer.UpdateFunction += UpdateCountDown;
			// The flag lets OnDisable unsubscribe only when a subscription was made.
			isCountingDown = true;
			UpdateCountDown();
		}
		SetFreeSpinActive(isFreeSpinReady);

	}

	private void OnDisable() {
		if (isCountingDown) {
			Timer.UpdateFunction -= UpdateCountDown;
			isCountingDown = false;
		}
	}

	public void SetFreeSpinActive(bool isActive) {
		if (isActive) {
			countDownLabel.text = Localization.Get("txt_spin");
		}
		freeSpinButton.interactable = isActive;
	}

	public void PremiumSpin() {
		ShowCasion(SpinType.Premium);
	}

	public void StandardSpin() {
		ShowCasion(SpinType.Standard);
	}

	public void FreeSpin() {
		ShowCasion(SpinType.Free);
	}

	private void ShowCasion(SpinType spinType) {
		// The type is stored on JukeBox before the popup is queued.
		JukeBox.CurrentSpinType = spinType;
		PopupParams param = new PopupParams(PopupManager.GetPopupPrefab(PopupManager.PopupPrefab.JukeBoxPopup));
		PopupManager.Instance.AddPopupToQueueAndShow(param);
		MenuController.Instance.HideMenu();
	}

	public void UpdateCountDown() {
		int secondsLeft = GameSave.GameTimeCountDown;
		// For example, 3725 seconds gives 1 hour, 125 % 60... that is, 2 minutes and 5 seconds,
		// shown as 01:02:05.
		countDownLabel.text = String.Format("{0:00}:{1:00}:{2:00}", secondsLeft / 3600, (secondsLeft % 3600) / 60, (secondsLeft % 3600) % 60);
		if (secondsLeft <= 0) {
			// This removes the tick subscription while the view stays enabled.
			this.OnDisable();
			SetFreeSpinActive(true);
		}
	}
}
