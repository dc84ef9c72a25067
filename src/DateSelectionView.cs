/*
 * Builds three scroll columns for day, month and year and turns their scroll positions into a
 * date. Start fills the columns with text cells from a prefab; the year column counts down from
 * the current year to 1900 and starts on 2000. SetDate reads each column's offset in whole cells.
 * It reports a valid past date through OnDateSelected and hides the view, or else plays the error
 * animation. Show and Hide also enable and disable scrolling.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[System.Serializable]
public class SelectedDateEvent : UnityEvent<DateTime>
{

}

public class DateSelectionView : MonoBehaviour
{
	[SerializeField]
	protected ScrollRect[] date;

	[SerializeField]
	protected SelectedDateEvent OnDateSelected;

	[SerializeField]
	protected GeneralPopupAnimation popupAnimation;

	[SerializeField]
	protected GameObject blocker;

	[SerializeField]
	protected CalviNor.UIAnimation.UITweenColor errorAnimation;

	/// <summary>
	/// Row height, used both to place the year column and to turn offsets into indices.
	/// </summary>
	protected float cellHeight = 100f;

	[SerializeField]
	protected float offset = 170f;

	protected int currentYear = 2015;
	protected int defaultYear = 2000;

	private void Start(){
		GameObject prefab = Resources.Load ("Prefab/Date") as GameObject;
		InitScrollView (1, 31, 1, "00", prefab, date [0].content, false, Vector2.zero);
		InitScrollView (1, 12, 1, "00", prefab, date [1].content, false, Vector2.zero);

		currentYear = DateTime.Today.Year;
		// Starting offset in rows so that 2000 is shown: in 2024 that is 24 rows, or 2400 units.
		float rowOffset = currentYear - defaultYear;
		InitScrollView (currentYear, 1900, -1, "0000", prefab, date [2].content, true, new Vector2 (0, cellHeight * rowOffset));
	}

	public void InitScrollView(int from, int to, int increase, string format, GameObject prefab, RectTransform content, bool isInitPosition, Vector2 position){
		// The loop is inclusive, so 1 to 31 makes 31 cells and the year column makes currentYear -
		// 1900 + 1.
		int count = Mathf.Abs (to - from);
		int value;
		for (int i = 0; i <= count; i++) {
			value = from + i * increase;
			GameObject ins = prefab.ToInstantiate (content);
			ins.transform.localPosition = Vector3.zero;
			ins.GetComponent<Text>().text = value.ToString (format);
		}

		if (isInitPosition) {
			content.anchoredPosition = position;
		}
	}

	public void SetDate(){
		try {
			// Each offset is rounded to the nearest cell. A year offset of 2430 in 2024 gives 2024
			// - 24 = 2000, and a day offset of 400 gives day 5.
			DateTime result = new DateTime (currentYear - Mathf.RoundToInt (date [2].content.anchoredPosition.y / cellHeight),
				                  1 + Mathf.RoundToInt(date [1].content.anchoredPosition.y / cellHeight),
				                  1 + Mathf.RoundToInt(date [0].content.anchoredPosition.y / cellHeight));

			// Today and future dates go to the same error path as impossible dates such as 31
			// February, which the DateTime constructor rejects.
			if (result >= DateTime.Today) {
				throw new Exception ();
			}

			if (OnDateSelected != null) {
				OnDateSelected.Invoke (result);
			}
			Hide ();

		} catch {
			Debug.Log ("Wrong Input Date");
			if (!errorAnimation.gameObject.activeSelf) {
				errorAnimation.gameObject.SetActive (true);
			}
			errorAnimation.PlayForward ();
			
		}
	}

	public void Show(){
		blocker.SetActive (true);
		// Scrolling is enabled only after the open animation finishes.
		popupAnimation.Open (() => {
			EnableScrollView (true);
		});
	}

	public void Hide(){
		blocker.SetActive (false);
		EnableScrollView (false);
		popupAnimation.Close ();
	}

	public void EnableScrollView(bool isEnable){
		for (int i = 0; i < date.Length; i++) {
			date [i].enabled = isEnable;
		}
	}
}
