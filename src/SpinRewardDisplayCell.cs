/*
 * Fills one reward cell with an icon, a text and a rating shown as on and off images.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class SpinRewardDisplayCell : MonoBehaviour{
	#region Ref
	[SerializeField]
	protected Image iconImage;
	[SerializeField]
	protected Text rewardText;
	[SerializeField]
	protected Image[] ratingImages;
	[SerializeField]
	protected Sprite imageOn;
	[SerializeField]
	protected Sprite imageOff;

	#endregion

	public void Set(Sprite icon, string text, int rating){
		iconImage.sprite = icon;
		rewardText.text = text;
		int i = 0;
		// With 5 images and rating 3, images 0 to 2 are on and 3 to 4 are off. A rating above the
		// image count lights all of them; zero or below lights none.
		for (; i < ratingImages.Length && i < rating; i++) {
			ratingImages [i].sprite = imageOn;
		}
		for (; i < ratingImages.Length; i++) {
			ratingImages [i].sprite = imageOff;
		}
	}
}
