/*
 * Keeps one special-event bundle button per available bundle under a layout group. It reacts to
 * plugin cargo arrival, bundle purchases, changes in UI visibility and the end of the tutorial.
 * Buttons are cached in a dictionary by bundle key. Hiding the UI deactivates them, and showing it
 * again reuses or instantiates them and restarts their countdowns. A purchase destroys every
 * cached button and rebuilds the set from scratch. Subscriptions exist only between OnEnable and
 * OnDisable, so a disabled group ignores all of these events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class RightHandSideButtonGroup : MonoBehaviour {
    #region UI Variables
    [SerializeField] private UnityEngine.UI.HorizontalOrVerticalLayoutGroup layoutGroup;
    #endregion
    #region Variables
    /// <summary>
    /// Keyed by the bundle dictionary key, which also names the prefab each button is loaded from.
    /// </summary>
    Dictionary<string, GameObject> specialEventButtons = new Dictionary<string, GameObject>();
    #endregion
    void OnEnable() {
        PluginWrapper.OnReceivedCargo += OnReceivedCargo;
        ActionController.EventBundlePurchasedEvent += OnEventBundlePurchased;
        EventManager.StartListening("OnGameUIDisplayStatusChanged",OnGameUIDisplayStatusChanged);
		EventManager.StartListening("OnTutorialEnd",OnTutorialEnd);
    }
    void OnDisable() {
        PluginWrapper.OnReceivedCargo -= OnReceivedCargo;
        ActionController.EventBundlePurchasedEvent -= OnEventBundlePurchased;
        EventManager.StopListening("OnGameUIDisplayStatusChanged",OnGameUIDisplayStatusChanged);
		EventManager.StopListening("OnTutorialEnd",OnTutorialEnd);
    }
    void OnReceivedCargo() {
        CheckShouldShowButtons();
    }
    void OnEventBundlePurchased(string name) {
        RefreshButtons();
    }
    void RefreshButtons() {
        // Destory button that is no longer valid.
        foreach (KeyValuePair<string, GameObject> item in specialEventButtons) {
            Destroy(item.Value);
        }
        // A fresh dictionary replaces the old one, so no entries for destroyed objects remain.
        specialEventButtons = new Dictionary<string, GameObject>();
        CheckShouldShowButtons();
    }
    void CheckShouldShowButtons() {
        // Buttons are shown only when the special-event feature is enabled and the tutorial is
        // over.
        if (PluginWrapper.Instance.enableSpecialEventBundle && !GameSave.IsTutorial) {
            ShowSpecialEventButton();
        }
    }
    void OnGameUIDisplayStatusChanged(object result) {
        // The payload must be a boxed bool; any other type makes this cast throw.
        bool enable = (bool)result;
        if (enable) {
            // When the UI is shown before cargo has arrived, nothing is built here;
            // OnReceivedCargo builds the buttons once the cargo arrives.
            if (PluginWrapper.Instance.cargoDidReceived) {
                CheckShouldShowButtons();
            }
        } else {
            foreach (KeyValuePair<string, GameObject> item in specialEventButtons) {
                item.Value.SetActive(false);
            }
        }
    }
    void OnTutorialEnd(object result) {
		string choice = (string)result;
		Debug.Log("Tutorial End: " + choice);
		// Tutorial end is handled as if the game UI had just been shown.
		OnGameUIDisplayStatusChanged(true);
    }

    public void ShowSpecialEventButton() {
        foreach (KeyValuePair<string, SpecialEventBundleItem> item in PluginWrapper.Instance.AvailableSpecialEventBundleDict) {
            int purchaseCount = GameSave.GetEventBundlePurchasedCount(item.Value.bundleID);
            if (purchaseCount > 1) {
                return;
            }
            GameObject specialEventButton;
            if (!specialEventButtons.TryGetValue(item.Key, out specialEventButton)) {
                string rewardButtonResourcePath = "Prefab/RewardButtons/SpecialEventButton_" + item.Key;
                specialEventButton = (Resources.Load(rewardButtonResourcePath) as GameObject).ToInstantiate(layoutGroup.transform);
                // Passing false for worldPositionStays keeps the prefab's local layout values
                // under the layout group.
                specialEventButton.transform.SetParent(layoutGroup.transform,false);
                specialEventButtons[item.Key] = specialEventButton;
            } else {
                specialEventButton.SetActive(true);
            }
            // Seconds left are endDate parsed by Convert.ToDateTime minus the current UTC time,
            // truncated to an int. An end 90.7 s away gives 90; an end already past gives a
            // negative number.
            specialEventButton.GetComponent<SpecialEventButton>().StartTimer((int)(Convert.ToDateTime(item.Value.endDate) - DateTime.UtcNow).TotalSeconds);
            specialEventButton.GetComponent<SpecialEventButton>().item = item.Value;
        }
    }
}
