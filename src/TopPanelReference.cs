/*
 * Holds top-panel texts and icon transforms so other code can reach them through the static
 * instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopPanelReference : MonoBehaviour
{
	public static TopPanelReference instance;
	public Text TotalCapacity;
	public Text TotalCapacityPerSecond;
	public Text TotalGem;
	public Transform MainCurrencyIcon;
	public Transform MainGemIcon;
	public Transform TapIncreaseText;
	public Transform TapBonusEffectCurrencyIcon;

	void Awake ()
	{
		// Keeps the first instance that awakens; later ones do not replace it.
		if (instance==null){
			instance = this;
		}
	}
}
