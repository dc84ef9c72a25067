/*
 * Collects a birthday through a date picker and hands it on. The confirm button stays deactivated
 * until a date arrives through OnDateSelected, which caches it and shows it as day-month-year.
 * EnterGame then passes the cached date to OnDateInput.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BirthdayPopup : MonoBehaviour
{
	public delegate void DateInputCallback (DateTime selectedTime);

	[SerializeField]
	protected DateSelectionView datePicker;
	[SerializeField]
	protected Text selectedDateText;
	[SerializeField]
	protected ImageSetter confirmButton;

	[SerializeField]
	protected GeneralPopupAnimation popupAnimation;

	private bool isEnteredValidBirthday;
	private string cachedBirthday;
	private DateTime cachedDate;

	public DateInputCallback OnDateInput;

	private void Start(){
		confirmButton.SetStatus (ButtonStatus.Deactive);
	}

	public void Show(){
		popupAnimation.Open ();
	}

	public void SelectDate(){
		// The picker object is activated first so Show also works when it starts hidden.
		if(!datePicker.gameObject.activeSelf){
			datePicker.gameObject.SetActive(true);
		}
		datePicker.Show ();
	}

	public void OnDateSelected(DateTime dt){
		isEnteredValidBirthday = true;
		cachedDate = dt;
		cachedBirthday = dt.ToString ();
		confirmButton.SetStatus (ButtonStatus.Normal);
		// For 5 March 2001 this shows 05-03-2001.
		selectedDateText.text = string.Format ("{0:00}-{1:00}-{2}", dt.Day, dt.Month, dt.Year);
	}

	public void EnterGame(){
		// Nothing happens before a date is chosen or when there is no subscriber.
		if (isEnteredValidBirthday && OnDateInput != null)
			OnDateInput (cachedDate);
	}

	public void ShowTerm()
	{
		PluginWrapper.Instance.ShowTermsOfService ();
	}

	public void ShowPrivacyPolicy()
	{
		PluginWrapper.Instance.ShowPrivacyPolicy ();
	}
}
