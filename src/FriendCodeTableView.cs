/*
 * Reloads the friend-code reward table whenever the reward list changes, and scrolls it back to
 * the top.
 */
using Tacticsoft;
using UnityEngine;

public class FriendCodeTableView : TableViewBase {
	
	/// <summary>
	/// -1 means the rows have never been counted.
	/// </summary>
	protected int count = -1;
	
	protected override void OnEnable() {
		base.OnEnable();
		// Catches list changes made while disabled, when no update event was received.
		if (count != -1 && count != PlayFabHelper.PlayFabRewardList.Count) {
			tableViewScript.ReloadData();
			tableViewScript.scrollY = 0;
		}
		PlayFabManager.OnFriendListUpdated += OnFriendListUpdated;
	}

	private void OnDisable() {
		PlayFabManager.OnFriendListUpdated -= OnFriendListUpdated;
	}

	void OnFriendListUpdated (object result) {
		count = PlayFabHelper.PlayFabRewardList.Count;
		tableViewScript.ReloadData();
		tableViewScript.scrollY = 0;
	}
    
    public override int GetNumberOfRowsForTableView (TableView tableView) {
		count = PlayFabHelper.PlayFabRewardList.Count;
        return count;
    }
}
