/*
 * Shows one friend-code reward entry. SetRowNumber binds the cell to PlayFabHelper's reward list
 * entry for that row. While the cell is enabled, a collection event re-checks the entry's
 * collected icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendCodeRewardCell : GameTableViewCell {

	[SerializeField] protected Text playFabId;
	[SerializeField] protected GameObject collectedIcon;
	[SerializeField] protected Text reward;
	[SerializeField] protected Text order;
	
	protected GameData data;
	
	public override void UpdateInformations() {
		
	}

	public override void RefreshInformations() {
		
	}

	private void OnEnable() {
		EventManager.StartListening("FriendCodeRewardCollected", OnFriendCodeRewardCollected);
	}

	private void OnDisable() {
		EventManager.StopListening("FriendCodeRewardCollected", OnFriendCodeRewardCollected);
	}
	
	protected void OnFriendCodeRewardCollected(object result) {
		// Reads data set by SetRowNumber. The icon shows once the reward is no longer available.
		collectedIcon.SetActive(!PlayFabHelper.GetFriendCodeRewardAvailability(data.PlayFabId));
	}

	public override void SetRowNumber(int rowNumber) {
		base.SetRowNumber(rowNumber);
		// Displayed order is 1-based.
		order.text = (rowNumber + 1).ToString();
        reward.text = "+" + GameSetting.FriendReward;
		data = PlayFabHelper.PlayFabRewardList[rowNumber];
		playFabId.text = data.PlayFabId;
		collectedIcon.SetActive(!PlayFabHelper.GetFriendCodeRewardAvailability(data.PlayFabId));
	}

}
