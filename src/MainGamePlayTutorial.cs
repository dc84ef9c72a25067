/*
 * Drives one tutorial step. While guidance is needed it spawns a tap hint every half second and
 * pauses that hint loop along with the app. It reacts to main-currency changes by stopping
 * guidance, or by hiding the step once the cash and combo conditions hold.
 */
using CalviNor;
using DalriTra;
using UnityEngine;

public class MainGamePlayTutorial : SimpleTutorialEntry {

	public GameObject messageBox;
	public GameObject guidingPlayerToTap;

	private bool needGuiding = true;

	void Start() {
		if(needGuiding) {
			InvokeRepeating("GuidingPlayerToTap", 0f, 0.5f);
		}
	}

	void OnEnable() {
		ActionController.MainCurrencyChange += OnMainCurrencyChange;
	}

	void OnDisable() {
		ActionController.MainCurrencyChange -= OnMainCurrencyChange;
		// Disabling this step also shows the dance popup, so the popup follows each hide or
		// deactivation.
		PopupManager.Instance.ShowHappyDancePopup();
	}

	public override void ChangeGeneralText() {
		base.ChangeGeneralText ();
		var intruction = (string)tutorialData[KEY_DIALOG_TXT];
		messageBox.SetActive(!string.IsNullOrEmpty(intruction));
	}

	private void OnMainCurrencyChange(double d, ActionSource source) {
		// Once cash reaches 30, guidance stops for good, because needGuiding also blocks the hint
		// loop from resuming after an app pause.
		if(DataCenter.Instance.RealTimeCash >= 30) {
			needGuiding = false;
			CancelInvoke("GuidingPlayerToTap");
		}
		if(TutorialManager.Instance.CurrentTutorialIndex == 9 && DataCenter.Instance.RealTimeCash >= 60 && TapWithBeat.instance.Combo == 0) {
			GameStartController.Instance.ShowMenu();
			Hide();
			CancelInvoke("GuidingPlayerToTap");
		} else if(TutorialManager.Instance.CurrentTutorialIndex == 14 && DataCenter.Instance.RealTimeCash >= 200 && TapWithBeat.instance.Combo == 0) {
			Hide();
		}
	}

	private void OnApplicationPause(bool pauseStatus) {
		if(!needGuiding) {
			return;
		}
		if(pauseStatus) {
			CancelInvoke("GuidingPlayerToTap");
		} else {
			InvokeRepeating("GuidingPlayerToTap", 0f, 0.5f);
		}
	}

	private void GuidingPlayerToTap() {
		ReuseableObjectManager.Instantiate(guidingPlayerToTap, Vector3.zero, Quaternion.identity);
	}
}
