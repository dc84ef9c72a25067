/*
 * Holds the character shop configuration and which characters the player owns. The shop table is
 * parsed from GameSetting JSON on first read, its string keys converted to ints, and then cached.
 * Ownership lives in a static dictionary loaded on first read from GameSave.
 * SetAvaliabilityOfCharacter writes the whole dictionary back as JSON on every change. The
 * game-start event drops the cache so the next read reloads it.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using CalviNor;

public class CustomizationController : Singleton<CustomizationController> {

	private Dictionary<int, CharacterItemData> characterShopDataDic;

	private static Dictionary<int, bool> characterAvaliability;

	private void OnEnable () {
		
		EventManager.StartListening ("OnGameDidStarted", OnGameDidStarted);
	}

	private void OnDisable () {

		EventManager.StopListening ("OnGameDidStarted", OnGameDidStarted);
	}

	public void OnGameDidStarted(object result)
	{
		characterAvaliability = null;
	}

	public Dictionary<int, CharacterItemData> CharacterShopDataDic {
		get {
			if (characterShopDataDic == null) {

				characterShopDataDic = JsonConvert.DeserializeObject<Dictionary<string, CharacterItemData>> (GameSetting.CharacterShopConfiguration).ConvertKey<CharacterItemData> ();
			}

			return characterShopDataDic;
		}
	}

	public static Dictionary<int, bool> CharacterAvaliability {
		get {
			if (characterAvaliability == null) {

				if (!string.IsNullOrEmpty (GameSave.CharacterAvaliability)) {

					// Corrupt saved JSON falls back to an empty dictionary, so every character
					// reads as not owned except the free ones.
					try
					{
					characterAvaliability = JsonConvert.DeserializeObject<Dictionary<int, bool>> (GameSave.CharacterAvaliability);
					} catch
					{
						Debug.Log("CharacterAvaliability data corrupt");
						characterAvaliability = new Dictionary<int, bool> ();
					}

				} else {
					characterAvaliability = new Dictionary<int, bool> ();
				}
			}

			return characterAvaliability;
		}
	}

	public static bool GetAvaliabilityOfCharacter(int id)
	{
		// Free characters count as owned whatever the save says, so a saved false cannot lock
		// them.
		if (GameSetting.FreeSpecialCharacters.Contains (id)) {
			return true;
		}

		bool status;

		if (CharacterAvaliability.TryGetValue (id, out status)) {
			return status;
		}

		return false;
	}

	public static void SetAvaliabilityOfCharacter(int id, bool status)
	{
		CharacterAvaliability [id] = status;

		GameSave.CharacterAvaliability = CharacterAvaliability.ToJson ();
	}
	
}
