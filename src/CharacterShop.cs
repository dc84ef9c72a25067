/*
 * Builds the shop list once in Start: it copies the configured characters, sorts them by Id
 * ascending and creates one CharacterItem tile under content for each purchasable entry.
 */
using UnityEngine;
using System.Collections.Generic;
using CalviNor;

public class CharacterShop : MonoBehaviour {

	[SerializeField]
	protected Transform content;

	private void Start () {

		List<CharacterItemData> dataList = new List<CharacterItemData> (CustomizationController.Instance.CharacterShopDataDic.Values);

		dataList.Sort ((CharacterItemData x, CharacterItemData y) => { return x.Id.CompareTo (y.Id); } );

		for (int i = 0; i < dataList.Count; i++) {

			if (dataList [i].Purchasable) {

				GameObject obj = ReuseableObjectManager.Instantiate ("Prefab/CharacterItem", Vector3.zero, Quaternion.identity);
				obj.transform.SetParent (content);
				obj.transform.localScale = Vector3.one;
				CharacterItem item = obj.GetComponent<CharacterItem> ();
				item.SetItem (dataList [i]);
			}
		}
	}

	private void OnEnable () {

		// Clears the shared click cooldown each time the shop is enabled, so tiles accept a click
		// right away.
		CharacterItem.IsCoolingDown = false;
	}
}
