/*
 * Offers a character for gems, showing the localized name, description and price from the
 * CharacterItemData passed to Init. Purchase tries the buy through ActionController. On success it
 * shows the new character and closes; otherwise it opens the bank popup with the purchase
 * response. Closing always restores the normal character view and raises the selection-changed
 * event.
 */
using CalviNor;
using UnityEngine;
using UnityEngine.UI;

public class CharacterPurchasePopup : SimplePopup 
{
	[SerializeField]
	protected Text titleText;
	[SerializeField]
	protected Text descriptionText;
	[SerializeField]
	protected Text priceText;

	protected CharacterItemData data;

	/// <summary>
	/// Set only while the popup is enabled.
	/// </summary>
	public static CharacterPurchasePopup Instance;

	private void OnEnable()
	{
		Instance = this;
	}

	protected override void OnDisable()
	{
		base.OnDisable ();

		Instance = null;
	}

	public override void Init (PopupParams parameters)
	{
		base.Init (parameters);

		data = (CharacterItemData)parameters.data;

		titleText.text = string.Format( Localization.Get ("txt_invite_character"), data.Name);
		descriptionText.text = string.Format( Localization.Get ("txt_invite_character_desc"), data.Name);

		priceText.text = data.Price.ToString ();
	}

	public void Purchase()
	{
		// Skipped when no data is set or the character is already available.
		if(data != null && !CustomizationController.GetAvaliabilityOfCharacter(data.Id))
		{
			int response;
			bool result = ActionController.Instance.TryPurchareCharacter(data, out response);
			if(result)
			{ 
				//After purchased the character, show new character
				SpineAnimationController.Instance.PurchaseNPC (data);
				Debug.Log ("Purchased " + data.Name);
				CloseThisPopup ();
			}
			else
			{	
				//If not enough gem constrain, show gem constain popup
				PopupParams popupParams = new PopupParams(PopupManager.GetPopupPrefab(PopupManager.PopupPrefab.BankPopup));
				// BankPopup casts this to int and treats it as the gem shortage.
				popupParams.data = response;

				PopupManager.Instance.showPopup (popupParams);
			}
		}
	}

	public override void CloseThisPopup ()
	{
		// Also runs after a successful purchase, so the preview is cancelled and the selection
		// event fires either way.
		base.CloseThisPopup ();

		SpineAnimationController.Instance.SetLeaveScreen (false);

		//After closing character purchased popup, return a normal character
		SpineAnimationController.Instance.CancelPreview ();
		EventManager.TriggerEvent (EventList.OnCharacterSelectionChanged, null);
	}
}
