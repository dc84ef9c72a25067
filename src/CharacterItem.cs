/*
 * Drives one character tile in the shop: it shows the character's icon and a button sprite for one
 * of three states, and reacts to clicks. SetItem must be called first, because the event handlers
 * and OnClick read the stored data. Tiles stay in step through two named EventManager events,
 * subscribed only while enabled. A selection event marks the matching tile Selected and resets
 * every other tile to Purchased or Normal from its saved availability. A purchase event marks the
 * matching tile Purchased.
 */
using UnityEngine;
using UnityEngine.UI;
using CalviNor;
using System.Collections;

public class CharacterItem : MonoBehaviour {

	/// <summary>
	/// Indexed by the ItemStatus value cast to int, so it needs at least three sprites in the order
	/// Normal, Purchased, Selected.
	/// </summary>
	[SerializeField]
	protected Sprite[] buttonImage;
	[SerializeField]
	protected Image icon;

	protected ItemStatus currentStatus;
	protected Button m_itemButton;
	protected CharacterItemData data;

	/// <summary>
	/// Looked up with GetComponent on first use and then cached.
	/// </summary>
	protected Button itemButton {
		get {
			if (m_itemButton == null) {
				m_itemButton = GetComponent<Button> ();
			}
			return m_itemButton;
		}
	}

	private void OnEnable () {
		
		EventManager.StartListening ("OnCharacterSelectionChanged", OnCharacterSelectionChanged);
		EventManager.StartListening ("OnCharacterPurchased", OnCharacterPurchased);
	}

	private void OnDisable () {

		EventManager.StopListening ("OnCharacterSelectionChanged", OnCharacterSelectionChanged);
		EventManager.StopListening ("OnCharacterPurchased", OnCharacterPurchased);
	}

	public void OnCharacterSelectionChanged(object result)
	{
		CharacterItemData data = (CharacterItemData)result;

		// A null payload clears the selection, so every tile falls back to its saved availability.
		if (data == null || data.Id != this.data.Id) {
			SetStatus (CustomizationController.GetAvaliabilityOfCharacter (this.data.Id) ? ItemStatus.Purchased : ItemStatus.Normal);


		} else {
			SetStatus (ItemStatus.Selected);
		}
	}

	public void OnCharacterPurchased(object result)
	{
		CharacterItemData data = (CharacterItemData)result;

		if (this.data.Id == data.Id) {
			SetStatus (ItemStatus.Purchased);
		}
	}

	public void SetItem(CharacterItemData data)
	{
		this.data = data;
		bool checkPurchased = CustomizationController.GetAvaliabilityOfCharacter(data.Id);
		icon.sprite = SpriteDicCenter.Instance.CharacterShopSprites.GetSpriteByName (data.Icon);

		SetStatus (checkPurchased ? ItemStatus.Purchased : ItemStatus.Normal);
	}

	/// <summary>
	/// Virtual so subclasses can extend it; this version swaps the button sprite and records the
	/// status that OnClick branches on.
	/// </summary>
	protected virtual void SetStatus(ItemStatus status)
	{	
		itemButton.image.sprite = buttonImage [(int)status];
		currentStatus = status;
	}

	public enum ItemStatus {
		Normal,
		Purchased,
		Selected,
	}


	/// <summary>
	/// Static, so an accepted click on any tile locks out every tile for the cooldown;
	/// CharacterShop resets it to false whenever it is enabled.
	/// </summary>
	protected static bool isCoolingDown = false;

	public static bool IsCoolingDown {
		get {
			return isCoolingDown;
		}
		set {
			isCoolingDown = value;
		}
	}

	private IEnumerator OnClickCoolDown(float cooldownTime)
	{		
		isCoolingDown = true;

		yield return new WaitForSeconds (cooldownTime);

		isCoolingDown = false;
	}

	public void OnClick()
	{
		if (!isCoolingDown) {

			// Any open purchase popup is closed first, whatever this tile's state.
			if (CharacterPurchasePopup.Instance != null) {

				CharacterPurchasePopup.Instance.CloseThisPopup ();
			}

			// An owned character is shown directly: the preview is cancelled and, if the animation
			// controller has a special character for this id, it idles, is held for customization
			// and the planet turns to its angle.
			if (currentStatus == ItemStatus.Purchased) {
				SpineAnimationController.Instance.CancelPreview ();
				PeopleAnimation pa;
				if (SpineAnimationController.Instance.TryGetSpecialCharacter (data.Id, out pa)) {

					pa.Idle ();
					SpineAnimationController.Instance.HoldForCustomization (this.data.Id);
					PlanetController.Instance.RotateToWorldAngle (pa.RotateTransform.eulerAngles.z, null);
				}

			} else if (currentStatus == ItemStatus.Normal) {

				// An unowned tile broadcasts itself as the selection, previews the character and
				// queues a purchase popup carrying this data; a Selected tile skips both branches
				// but still starts the cooldown.
				EventManager.TriggerEvent ("OnCharacterSelectionChanged", this.data);
				SpineAnimationController.Instance.PreviewCharacter (data);

				PopupParams pp = new PopupParams(PopupManager.GetPopupPrefab(PopupManager.PopupPrefab.CharacterPurchasePopup));
				pp.data = this.data;
				PopupManager.Instance.AddPopupToQueueAndShow (pp);
			}

			StartCoroutine (OnClickCoolDown(0.5f));
		}
	}
}
