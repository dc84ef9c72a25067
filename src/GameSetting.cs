/*
 * Holds the game's fixed tuning numbers and lookup lists as constants and static fields. It also
 * has getters that read text configuration assets from the Resources folder under GameSetting/.
 * Other classes read the constants directly as compile-time values, while Version and the lists
 * are set once when the class is first used. Each configuration getter loads its asset again on
 * every access and returns the raw text, so callers that read one repeatedly should keep the
 * string.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameSetting
{
	public const int MinimumOfflineClaimDuration = 60;

	public const int SleepTime = 40; // for getjamn API

	/// <summary>
	/// Read from CurrentBundleVersion when the class is first touched; it is not const or readonly,
	/// so any code can reassign it at run time.
	/// </summary>
	public static string Version = CurrentBundleVersion.version;

	public const int MaxFacebookReward = 25; // diamonds (coin equivalent)

	#region Combo

	public const int ComboLevel1 = 2; // Combo : in second

	public const int ComboLevel2 = 10;

	public const int ComboLevel3 = 20;

	public const int ComboBonusLevel1 = 10;

	public const int ComboBonusLevel2 = 50;

	public const int ComboBonusLevel3 = 100;

	public const int ComboBonusLevel4 = 200;

	public const int ComboBonusLevel5 = 500;

	#endregion

	public const int MaxEasterEggNumber = 10; // number of easter egg items

	public const int StandardSpinCost = 10; // standard for how many tap required to complete a spin

	public const int MaxBuildingCount = 12;

	public const int MaxBaseBuildingLevel = 55; // max level of base building that is included in the game data

	public const int MaxOfflineContainerLevel = 20; // max level of offline container (includes EasterEggIncubator)

	public const int NumberOfGameInfo = 14; // temp way to counting game info

	public const int PlayFabFriendLimitation = 100;

	public const int FriendReward = 10;

	public const int FirstInvestmentPrice = 60;

	public const int FirstMinerPrice = 200;

	// preset group which includes the number of people required to be added (i.e. 1 person, 10 people...)
	public static readonly List<int> AddPeopleRequirement = new List<int>() {1, 10, 50, 200, 500, 1000};

	public static readonly List<int> FreeSpecialCharacters = new List<int>() {5, 6};

	/// <summary>
	/// Not readonly, so any caller can replace the array or change its elements.
	/// </summary>
	public static int[] DisplayPeopleInPlanetLevel = new int[] { 15, 20, 25, 30 };

	/// <summary>
	/// Adds the number of earlier resets to a base of 10 and caps the sum at MaxBuildingCount: 0
	/// resets gives 10, 2 resets gives 12, and 5 resets gives min(15, 12) = 12.
	/// </summary>
	public static int EffectiveResetGameLevel
	{
		get
		{
			return Mathf.Min(10 + GameSave.GameResetNumber, MaxBuildingCount);
		}
	}

	public static string CharacterShopConfiguration
	{
		get
		{
			// Resources.Load returns null when no asset exists at this path, and the as-cast gives
			// null for a non-text asset; either way, reading config.text then throws
			// NullReferenceException. The same holds for every getter below.
			TextAsset config = Resources.Load("GameSetting/CharacterShopConfiguration") as TextAsset;

			return config.text;
		}
	}

	public static string DefaultSongsConfiguration
	{
		get
		{
			TextAsset config = Resources.Load("GameSetting/DefaultSongs") as TextAsset;

			return config.text;
		}
	}

	public static string InformationBarConfiguration
	{
		get
		{
			TextAsset config = Resources.Load("GameSetting/InformationBarConfiguration") as TextAsset;

			return config.text;
		}
	}

	public static string GameConfiguration
	{
		get
		{
			TextAsset config = Resources.Load("GameSetting/GameConfiguration") as TextAsset;

			return config.text;
		}
	}

	public static string QuestConfiguration
	{
		get
		{
			TextAsset config = Resources.Load("GameSetting/QuestConfiguration") as TextAsset;

			return config.text;
		}
	}

	public static string StoreConfiguration
	{
		get
		{
			TextAsset config = Resources.Load("GameSetting/StoreConfiguration") as TextAsset;

			return config.text;
		}
	}

	public static string EffectConfiguration
	{
		get
		{
			TextAsset config = Resources.Load("GameSetting/EffectConfiguration") as TextAsset;

			return config.text;
		}
	}

	public static string StyleUpgradeConfiguration
	{
		get
		{
			TextAsset config = Resources.Load("GameSetting/StyleUpgradeConfiguration") as TextAsset;

			return config.text;
		}
	}

	public static string PresetData
	{
		get
		{
			TextAsset config = Resources.Load("GameSetting/PresetData") as TextAsset;
			
			return config.text;
		}
	}

	public static string KeyMessage
	{
		get
		{
			TextAsset config = Resources.Load("GameSetting/KeyMessage") as TextAsset;
			
			return config.text;
		}
	}
}
