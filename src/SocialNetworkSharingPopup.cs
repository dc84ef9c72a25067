/*
 * Popup that shows the sharing description and passes the chosen platform to SocialNetworkWrapper.
 * Closing it hides the social sharing button and clears ReadyToShare before the base close runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialNetworkSharingPopup : CalviNor.SimplePopup {

	#region Ref
	[SerializeField]
	private Text description;
	#endregion
	public override void CloseThisPopup(){
        GameStartController.Instance.ToggleSocialSharingButton(false);
        SocialNetworkWrapper.Instance.ReadyToShare = false;
		base.CloseThisPopup();
	}

	public void SelectPlatformForSharing(int platformType){
		// Without a network a warning is shown and nothing is shared.
		if (!CalviNor.AppDataManager.IsNetworkReachable) { 
			CalviNor.PopupManager.Instance.showNoInternetWarning();
			return; 
		}
		// The int is compared against SocialNetworkPlatform values; anything other than Facebook
		// or Twitter does nothing.
		if (platformType == (int)SocialNetworkPlatform.Facebook) {
			SocialNetworkWrapper.Instance.OnClickFacebookShare ();
		} else if (platformType == (int)SocialNetworkPlatform.Twitter) {
			SocialNetworkWrapper.Instance.OnClickTwitterShare ();
		}

	}

	public override void Init (CalviNor.PopupParams parameters)
	{
		description.text = SocialNetworkWrapper.Instance.PopupDiscription;
		base.Init (parameters);
	}
}
