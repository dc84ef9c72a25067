/*
 * One special-event bundle button. Its countdown hides the button when time runs out, and a click
 * queues the limited-time offers popup with the bundle item and the seconds left.
 * RightHandSideButtonGroup assigns item and starts the timer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CalviNor;

public class SpecialEventButton : MonoBehaviour {

    [SerializeField]
    TimerText timerText;
    public SpecialEventBundleItem item { get; set; }

    // Use this for initialization
    void Start () {
	
	}

    void timesupAction()
    {
        // The button is only deactivated; RightHandSideButtonGroup reactivates it the next time
        // the buttons are shown.
        gameObject.SetActive(false);
    }

    public void StartTimer(int remainingTime)
    {
        timerText.StartTimer(remainingTime, timesupAction);
    }

    public void SpecialEventButtonOnClick()
    {
        PopupParams popupParams = new PopupParams(PopupManager.GetPopupPrefab(PopupManager.PopupPrefab.LimitedTimeOffersPopup));

        // Recomputed at click time with the same formula used when the timer started, so the popup
        // receives the current remainder.
        int remainingTime = (int)(Convert.ToDateTime(item.endDate) - DateTime.UtcNow).TotalSeconds;

        popupParams.data = new Dictionary<object, object>(){ { "remainingTime", remainingTime }, { "item", item } };
        PopupManager.Instance.AddPopupToQueueAndShow(popupParams);
    }
}
