/*
 * Shows one achievement row. SetRowNumber binds the cell to DataCenter's achievement at that
 * index, and RefreshInformations rebuilds the cell's text, icon, colours and collect button from
 * that data and from AchievementController state. Sprites come from
 * AchievementsTableView.Instance.Images, so that view's Awake must run first. CollectReward acts
 * only while the reward is still available.
 */
using CalviNor;
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;

public class AchievementCell : GameTableViewCell {

	[SerializeField] private Image icon;
	[SerializeField] private Text name;
	[SerializeField] private Text description;
	[SerializeField] private Image cellBg;
	[SerializeField] private Text point;
	[SerializeField] private Button collectButton;
	[SerializeField] private Transform gemIcon;
    
	protected Achievement data;

	private string lockedIcon = "icon_achi_0";
	/// <summary>
	/// Indexed by the integer value of a BarStatus in UpdateBarStatus.
	/// </summary>
	private string[] imageNames = {"main_bg_lock", "main_bg_lock", "main_bg_normal"};
	private Color32 buildingTextLight = new Color32(255, 255, 255, 255);
	private Color32 buildingTextLight2 = new Color32(255, 255, 255, 255);
	private Color32 buildingTextGrey = new Color32(156, 156, 156, 255);

	public override void SetRowNumber(int rowNumber) {
		base.SetRowNumber(rowNumber);
		RefreshInformations();
	}

	public override void RefreshInformations() {

		var achievementData =  DataCenter.Instance.AchievementList[rowNumber];
		data =achievementData;
		name.text = Localization.Get(achievementData.Name);
		// The first MaxBuildingCount achievements name a building. Row r uses investment r+1, the
		// same offset BuildingCell uses, so row 0 names investment 1.
		if(rowNumber<GameSetting.MaxBuildingCount){
		description.text = string.Format(Localization.Get(achievementData.Description), achievementData.ConditionAmount,Localization.Get(DataCenter.Instance.InvestmentList[rowNumber+1].Name));
		}else if(achievementData.Variables==1){
			// This achievement fills its one placeholder with the localized base-station name
			// instead of the condition amount.
			if(achievementData.Id==26){
			description.text = string.Format(Localization.Get(achievementData.Description), Localization.Get("txt_baseStation_name"));
			}else{
			description.text = string.Format(Localization.Get(achievementData.Description), achievementData.ConditionAmount);
			}
		}else{
			description.text = Localization.Get(achievementData.Description);
		}
		point.text = achievementData.Reward.ToString();

		// Ids in the controller's CheckList get the locked icon and grey text. The button object
		// stays active, but its image is hidden.
		if (AchievementController.Instance.CheckList.Contains(achievementData.Id)) { 
			icon.sprite = AchievementsTableView.Instance.Images.GetSpriteByName(lockedIcon);
			name.color = buildingTextGrey;
			description.color = buildingTextGrey;
			UpdateBarStatus(BarStatus.Updating);
			collectButton.gameObject.SetActive(true);
			collectButton.image.enabled = false;
		} else {
			icon.sprite = AchievementsTableView.Instance.Images.GetSpriteByName(achievementData.IconName); 
			name.color = buildingTextLight;
			description.color = buildingTextLight2;
			UpdateBarStatus(BarStatus.Full);

			// The button is shown only while the reward can still be collected.
			if (AchievementController.Instance.GetRewardAvailabilities(achievementData.Id)) {
				collectButton.gameObject.SetActive(true);
				collectButton.image.enabled = true;
			} else {
				collectButton.gameObject.SetActive(false);
			}
		}
	}
	public void UpdateBarStatus(BarStatus newStatus) {				 
		var newName = imageNames[(int)newStatus];
		// The sprite is reassigned only when its name differs, which needs cellBg to already hold
		// a sprite.
		if (!cellBg.sprite.name.Equals(newName)) {
			cellBg.sprite = AchievementsTableView.Instance.Images.GetSpriteByName(newName);	
		}
	}

	public override void UpdateInformations() {

	}

	public void CollectReward() {
		if (AchievementController.Instance.GetRewardAvailabilities(data.Id)) {
			// The currency grant is passed as the effect's callback, so it runs when
			// TapEffectController invokes it.
			TapEffectController.Instance.PlayEffect(data.Reward.ToString(), gemIcon.position, () => ActionController.Instance.GainPremiumCurrency(data.Reward,ActionSource.Achievement), true);

			// Clearing and saving the flag before the refresh makes RefreshInformations hide the
			// button and blocks a second collection.
			AchievementController.Instance.SetRewardAvailabilities(data.Id, false);
			AchievementController.Instance.Save();
			RefreshInformations();

			EventManager.TriggerEvent("OnAchievementRewardCollected", data.Id);
		}
	}
}
