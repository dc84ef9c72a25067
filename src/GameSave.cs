/*
 * Keeps the game's save data in Unity's PlayerPrefs. Most static properties read or write one
 * fixed key with a default value, and bools are stored as the ints 1 and 0. Per-level counts for
 * investments, people, permanent people and achievements use a key prefix plus a number, and the
 * matching Highest...Level properties set the bounds of the loops that clear, scan or move those
 * keys. ResetSave combines these: above a threshold it turns regular people into permanent ones,
 * then wipes people and investments. Event bundle purchase counts are kept as a single JSON
 * dictionary under one string key, which is read and rewritten whole on each change.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

using UnityEngine;

public static class GameSave
{
	/// <summary>
	/// Each prefix is joined with a level number, so level 3 becomes "INVESTMENT_3"; IntKey lists
	/// these built keys for levels 1 to 18 only.
	/// </summary>
	public const string InvestmentKey = "INVESTMENT_";
	public const string PeopleKey = "PEOPLE_";
	public const string PermanentPeopleKey = "PERMANENT_PEOPLE_";

	/// <summary>
	/// Joined with an id the same way: "ACHIEVEMENT_" + id holds the completion flag and the posted
	/// prefix holds a separate flag per id.
	/// </summary>
	private const string achievementKey = "ACHIEVEMENT_";
	private const string PostedAchievementKey = "POSTED_ACHIEVEMENT_";

	/// <summary>
	/// Names of keys stored with SetString, including EVENT_BUNDLE_PURCHASED, whose value is a JSON
	/// dictionary rather than plain text.
	/// </summary>
	public static string[] StringKey = new string[]
		{
			"GAME_CASH",
			"OFFLINE_CLAIM_AMOUNT",
			"TASK_TARGET",
			"TASK_PROGRESS",
			"SAVE_TIME",
			"VersionCode",
			"FACEBOOK_ID",
			"PLAY_FAB_UNIQUE_CODE",
			"COLLECTED_FRIEND_CODE_REWARD_LIST",
			"CHARACTER_AVALIABILITY",
			"CACHED_REMOTE_CREDITS",
			"EVENT_BUNDLE_PURCHASED"
		};

	/// <summary>
	/// Names of keys stored with SetInt; bool properties appear here too because they are saved as
	/// 1 or 0. Achievement entries cover ids 1 to 18 and 26 to 36, and posted entries cover ids 26
	/// to 28 and 32 to 34.
	/// </summary>
	public static string[] IntKey = new string[]
		{
			"GAME_GEM",
			"FOCUSING_BUILDING",
			"MINER_LEVEL",
			"HIGHEST_INVESTMENT_LEVEL",
			"HIGHEST_PEOPLE_LEVEL",
			"HIGHEST_PERMANENT_PEOPLE_LEVEL",
			"OFFLINE_CONTAINER_LEVEL",
			"PEOPLE_COUNT",
			"PERMANENT_PEOPLE_COUNT",
			"SPECIAL_PEOPLE_COUNT",
			"GAME_RESET_NUMBER",
			"MAX_DAILY_GEM_REWARD",
			"IS_DOUBLE_CURRENCY",
			"PRESET_TASK_PROGRESS",
			"BASE_BUILDING_LEVEL",
			"UIBg",
			"UISound",
			"UIDisk",
			"FACEBOOK_REWARD",
			"ufoDestroyed",
			"tapAllTime",
			"taskCompleted",
			"MAX_COMBO",
			"CURRENT_TASK",
			"TASK_TARGET_ID",
			"TASK_REWARD",
			"TASK_INDEX",
			"ACHIEVEMENT_COMPLETED",
			"UFO_SINK_DOWN_COUNT",
			"Sfx",
			"Music",
			"Noticfication",
			"GAME_TUTORIAL",
			"GAME_TUTORIAL_STARTED",
			"GAME_RESET",
			"IS_XMAS_GIFT_1",
			"GameVersionBuildingOffset",
			"TOTAL_GAME_SECOND_TIME",
			"TOTAL_GAME_DAY_TIME",
			"TAP_EFFECT_PERIOD",
			"TAP_EFFECT_MODIFIER",
			"INVESTMENT_EFFECT_PERIOD",
			"INVESTMENT_EFFECT_MODIFIER",
			"INVESTMENT_1",
			"INVESTMENT_2",
			"INVESTMENT_3",
			"INVESTMENT_4",
			"INVESTMENT_5",
			"INVESTMENT_6",
			"INVESTMENT_7",
			"INVESTMENT_8",
			"INVESTMENT_9",
			"INVESTMENT_10",
			"INVESTMENT_11",
			"INVESTMENT_12",
			"INVESTMENT_13",
			"INVESTMENT_14",
			"INVESTMENT_15",
			"INVESTMENT_16",
			"INVESTMENT_17",
			"INVESTMENT_18",
			"PEOPLE_1",
			"PEOPLE_2",
			"PEOPLE_3",
			"PEOPLE_4",
			"PEOPLE_5",
			"PEOPLE_6",
			"PEOPLE_7",
			"PEOPLE_8",
			"PEOPLE_9",
			"PEOPLE_10",
			"PEOPLE_11",
			"PEOPLE_12",
			"PEOPLE_13",
			"PEOPLE_14",
			"PEOPLE_15",
			"PEOPLE_16",
			"PEOPLE_17",
			"PEOPLE_18",
			"PERMANENT_PEOPLE_1",
			"PERMANENT_PEOPLE_2",
			"PERMANENT_PEOPLE_3",
			"PERMANENT_PEOPLE_4",
			"PERMANENT_PEOPLE_5",
			"PERMANENT_PEOPLE_6",
			"PERMANENT_PEOPLE_7",
			"PERMANENT_PEOPLE_8",
			"PERMANENT_PEOPLE_9",
			"PERMANENT_PEOPLE_10",
			"PERMANENT_PEOPLE_11",
			"PERMANENT_PEOPLE_12",
			"PERMANENT_PEOPLE_13",
			"PERMANENT_PEOPLE_14",
			"PERMANENT_PEOPLE_15",
			"PERMANENT_PEOPLE_16",
			"PERMANENT_PEOPLE_17",
			"PERMANENT_PEOPLE_18",
			"ACHIEVEMENT_1",
			"ACHIEVEMENT_2",
			"ACHIEVEMENT_3",
			"ACHIEVEMENT_4",
			"ACHIEVEMENT_5",
			"ACHIEVEMENT_6",
			"ACHIEVEMENT_7",
			"ACHIEVEMENT_8",
			"ACHIEVEMENT_9",
			"ACHIEVEMENT_10",
			"ACHIEVEMENT_11",
			"ACHIEVEMENT_12",
			"ACHIEVEMENT_13",
			"ACHIEVEMENT_14",
			"ACHIEVEMENT_15",
			"ACHIEVEMENT_16",
			"ACHIEVEMENT_17",
			"ACHIEVEMENT_18",
			"ACHIEVEMENT_26",
			"ACHIEVEMENT_27",
			"ACHIEVEMENT_28",
			"ACHIEVEMENT_29",
			"ACHIEVEMENT_30",
			"ACHIEVEMENT_31",
			"ACHIEVEMENT_32",
			"ACHIEVEMENT_33",
			"ACHIEVEMENT_34",
			"ACHIEVEMENT_35",
			"ACHIEVEMENT_36",

			"POSTED_ACHIEVEMENT_26",
			"POSTED_ACHIEVEMENT_27",
			"POSTED_ACHIEVEMENT_28",
			"POSTED_ACHIEVEMENT_32",
			"POSTED_ACHIEVEMENT_33",
			"POSTED_ACHIEVEMENT_34",
			"FACEBOOK_PAGE_WENT",
			"FACEBOOK_PAGE_LIKED",
			"IS_SHOWN_CROSS_PROMOTION",
			"ACHIEVEMENT_REWARD_AVAILABILITIES_0",
			"ACHIEVEMENT_REWARD_AVAILABILITIES_1",
			"TAP_EFFECT_TOTAL_PERIOD",
			"INVESTMENT_EFFECT_TOTAL_PERIOD",
			"CACHED_PREMIUM_SPIN",
			"COLLECTED_FRIEND_CODE_REWARD",
		};

	public static string Cash
	{
		// Cash is kept as text with the default "0"; nothing here checks that the text is a
		// number, so any string written is stored unchanged.
		get { return PlayerPrefs.GetString("GAME_CASH", "0"); }
		set { PlayerPrefs.SetString("GAME_CASH", value); }
	}

	public static int Gem
	{
		get { return PlayerPrefs.GetInt("GAME_GEM", 0); }
		// Negative values are clamped, so setting -5 stores 0.
		set { PlayerPrefs.SetInt("GAME_GEM", Mathf.Max(0, value)); }
	}

	public static string PlanetName
	{
		// Stored URL-escaped and unescaped on read, so the caller always sees the plain name; it
		// is empty when the key is unset.
		get { return WWW.UnEscapeURL(PlayerPrefs.GetString("PLANET_NAME", string.Empty)); }
		set { PlayerPrefs.SetString("PLANET_NAME", WWW.EscapeURL(value)); }
	}

	public static int FocusingBuilding
	{
		get { return PlayerPrefs.GetInt("FOCUSING_BUILDING", 0); }
		set { PlayerPrefs.SetInt("FOCUSING_BUILDING", value); }
	}

	public static int MinerLevel
	{
		// Defaults to 1 rather than 0, and ResetSave writes 1 back.
		get { return PlayerPrefs.GetInt("MINER_LEVEL", 1); }
		set { PlayerPrefs.SetInt("MINER_LEVEL", value); }
	}

	public static int HighestInvestmentLevel
	{
		// Upper bound for the loops in DeleteAllInvestments and ChaseLastInvestment;
		// AddInvestmentByKey raises it and ReduceLastInvestment can lower it.
		get { return PlayerPrefs.GetInt("HIGHEST_INVESTMENT_LEVEL", 0); }
		set { PlayerPrefs.SetInt("HIGHEST_INVESTMENT_LEVEL", value); }
	}

	public static int HighestPeopleLevel
	{
		// Upper bound for DeleteAllPeople and one of the two bounds for the conversion loop in
		// ResetSave.
		get { return PlayerPrefs.GetInt("HIGHEST_PEOPLE_LEVEL", 0); }
		set { PlayerPrefs.SetInt("HIGHEST_PEOPLE_LEVEL", value); }
	}

	public static int HighestPermanentPeopleLevel
	{
		get { return PlayerPrefs.GetInt("HIGHEST_PERMANENT_PEOPLE_LEVEL", 0); }
		set { PlayerPrefs.SetInt("HIGHEST_PERMANENT_PEOPLE_LEVEL", value); }
	}

	public static int OfflineContainerLevel
	{
		get { return PlayerPrefs.GetInt("OFFLINE_CONTAINER_LEVEL", 1); }
		set { PlayerPrefs.SetInt("OFFLINE_CONTAINER_LEVEL", value); }
	}

	public static int PeopleCount
	{
		get { return PlayerPrefs.GetInt("PEOPLE_COUNT", 0); }
		set { PlayerPrefs.SetInt("PEOPLE_COUNT", value); }
	}

	public static int SpecialPeopleCount
	{
		// Defaults to 2, so TotalPeopleCount on a fresh save is 0 + 0 + 2 + 1 = 3.
		get { return PlayerPrefs.GetInt("SPECIAL_PEOPLE_COUNT", 2); }
		set { PlayerPrefs.SetInt("SPECIAL_PEOPLE_COUNT", value); }
	}

	public static int PermanentPeopleCount
	{
		get { return PlayerPrefs.GetInt("PERMANENT_PEOPLE_COUNT", 0); }
		set { PlayerPrefs.SetInt("PERMANENT_PEOPLE_COUNT", value); }
	}

	public static int GameResetNumber
	{
		get { return PlayerPrefs.GetInt("GAME_RESET_NUMBER", 0); }
		set { PlayerPrefs.SetInt("GAME_RESET_NUMBER", value); }
	}

	public static int MaxDailyGemReward
	{
		get { return PlayerPrefs.GetInt("MAX_DAILY_GEM_REWARD", 25); }
		set { PlayerPrefs.SetInt("MAX_DAILY_GEM_REWARD", value); }
	}

	public static bool IsDoubleCurrency
	{
		// All bool properties follow this pattern: only a stored 1 reads as true, and any other
		// int reads as false.
		get { return PlayerPrefs.GetInt("IS_DOUBLE_CURRENCY", 0) == 1; }
		set { PlayerPrefs.SetInt("IS_DOUBLE_CURRENCY", value ? 1 : 0); }
	}

	public static int PresetTaskProgress
	{
		get { return PlayerPrefs.GetInt("PRESET_TASK_PROGRESS", 0); }
		set { PlayerPrefs.SetInt("PRESET_TASK_PROGRESS", value); }
	}

	public static string LastCloudUpdate
	{
		get { return PlayerPrefs.GetString("LAST_CLOUD_UPDATE", "-"); }
		set { PlayerPrefs.SetString("LAST_CLOUD_UPDATE", value); }
	}

	public static string SaveTime
	{
		// No default is given, so a missing key reads as an empty string, which is PlayerPrefs'
		// own default.
		get { return PlayerPrefs.GetString("SAVE_TIME"); }
		set { PlayerPrefs.SetString("SAVE_TIME", value); }
	}

	public static bool IsShownCrossPromotion
	{
		get { return PlayerPrefs.GetInt("IS_SHOWN_CROSS_PROMOTION", 0) == 1; }
		set { PlayerPrefs.SetInt("IS_SHOWN_CROSS_PROMOTION", value ? 1 : 0); }
	}

	public static string CharacterAvaliability
	{
		get { return PlayerPrefs.GetString("CHARACTER_AVALIABILITY", string.Empty); }
		set { PlayerPrefs.SetString("CHARACTER_AVALIABILITY", value); }
	}

	public static int BaseBuildingLevel
	{
		get { return PlayerPrefs.GetInt("BASE_BUILDING_LEVEL", 0); }
		set { PlayerPrefs.SetInt("BASE_BUILDING_LEVEL", value); }
	}

	public static int UIBg
	{
		get { return PlayerPrefs.GetInt("UIBg", 4); }
		set { PlayerPrefs.SetInt("UIBg", value); }
	}

	public static int UISound
	{
		get { return PlayerPrefs.GetInt("UISound", -1); }
		set { PlayerPrefs.SetInt("UISound", value); }
	}

	public static int UIDisk
	{
		get { return PlayerPrefs.GetInt("UIDisk", 3); }
		set { PlayerPrefs.SetInt("UIDisk", value); }
	}

	public static int FacebookReward
	{
		get { return PlayerPrefs.GetInt("FACEBOOK_REWARD", -1); }
		set { PlayerPrefs.SetInt("FACEBOOK_REWARD", value); }
	}

	public static int CollectedFriendCodeReward
	{
		get { return PlayerPrefs.GetInt("COLLECTED_FRIEND_CODE_REWARD", 0); }
		set { PlayerPrefs.SetInt("COLLECTED_FRIEND_CODE_REWARD", value); }
	}

	public static string CollectedFriendCodeRewardList
	{
		get { return PlayerPrefs.GetString("COLLECTED_FRIEND_CODE_REWARD_LIST", string.Empty); }
		set { PlayerPrefs.SetString("COLLECTED_FRIEND_CODE_REWARD_LIST", value); }
	}

	public static string FriendWaitingList
	{
		get { return PlayerPrefs.GetString("FRIEND_WAITING_LIST", string.Empty); }
		set { PlayerPrefs.SetString("FRIEND_WAITING_LIST", value); }
	}

	public static int DailyGemReward
	{
		get { return PlayerPrefs.GetInt("DAILY_GEM_REWARD", 0); }
		set { PlayerPrefs.SetInt("DAILY_GEM_REWARD", value); }
	}

	public static bool IsOfflineClaim
	{
		get { return PlayerPrefs.GetInt("IS_OFFLINE_CLAIM", 0) == 1; }
		set { PlayerPrefs.SetInt("IS_OFFLINE_CLAIM", value ? 1 : 0); }
	}

	public static string OfflineClaimAmount
	{
		get { return PlayerPrefs.GetString("OFFLINE_CLAIM_AMOUNT", "0"); }
		set { PlayerPrefs.SetString("OFFLINE_CLAIM_AMOUNT", value); }
	}

	public static int TemSpinReward
	{
		get { return PlayerPrefs.GetInt("TEM_SPIN_REWARD", -1); }
		set { PlayerPrefs.SetInt("TEM_SPIN_REWARD", value); }
	}

	public static bool CachedPremiumSpin
	{
		get { return PlayerPrefs.GetInt("CACHED_PREMIUM_SPIN", 0) == 1; }
		set { PlayerPrefs.SetInt("CACHED_PREMIUM_SPIN", value ? 1 : 0); }
	}

	public static string CachedRemoteCredits
	{
		get { return PlayerPrefs.GetString("CACHED_REMOTE_CREDITS", string.Empty); }
		set { PlayerPrefs.SetString("CACHED_REMOTE_CREDITS", value); }
	}

	public static string RemoteCreditsHistory
	{
		get { return PlayerPrefs.GetString("REMOTE_CREDITS_HISTORY", string.Empty); }
		set { PlayerPrefs.SetString("REMOTE_CREDITS_HISTORY", value); }
	}

	public static int DestroyedUFO
	{
		get { return PlayerPrefs.GetInt("ufoDestroyed", 0); }
		set { PlayerPrefs.SetInt("ufoDestroyed", value); }
	}

	public static int TotalTapCount
	{
		get { return PlayerPrefs.GetInt("tapAllTime", 0); }
		set { PlayerPrefs.SetInt("tapAllTime", value); }
	}

	public static int CompletedTask
	{
		get { return PlayerPrefs.GetInt("taskCompleted", 0); }
		set { PlayerPrefs.SetInt("taskCompleted", value); }
	}

	public static int MaxCombo
	{
		get { return PlayerPrefs.GetInt("MAX_COMBO", 0); }
		set { PlayerPrefs.SetInt("MAX_COMBO", value); }
	}

	public static int CurrentTask
	{
		get { return PlayerPrefs.GetInt("CURRENT_TASK", -1); }
		set { PlayerPrefs.SetInt("CURRENT_TASK", value); }
	}

	public static string TaskTargetData
	{
		// Task target and progress are stored as text and default to "-1" when unset.
		get { return PlayerPrefs.GetString("TASK_TARGET", "-1"); }
		set { PlayerPrefs.SetString("TASK_TARGET", value); }
	}

	public static int TaskTargetID
	{
		get { return PlayerPrefs.GetInt("TASK_TARGET_ID", 0); }
		set { PlayerPrefs.SetInt("TASK_TARGET_ID", value); }
	}

	public static string TaskProgressData
	{
		get { return PlayerPrefs.GetString("TASK_PROGRESS", "-1"); }
		set { PlayerPrefs.SetString("TASK_PROGRESS", value); }
	}

	public static int Reward
	{
		get { return PlayerPrefs.GetInt("TASK_REWARD", 0); }
		set { PlayerPrefs.SetInt("TASK_REWARD", value); }
	}

	public static int TaskIndex
	{
		get { return PlayerPrefs.GetInt("TASK_INDEX", -1); }
		set { PlayerPrefs.SetInt("TASK_INDEX", value); }
	}

	public static int AchievementCompleted
	{
		get { return PlayerPrefs.GetInt("ACHIEVEMENT_COMPLETED", 0); }
		set { PlayerPrefs.SetInt("ACHIEVEMENT_COMPLETED", value); }
	}

	public static int TapCountForGame
	{
		get { return PlayerPrefs.GetInt("TAP_COUNT_FOR_GAME", 0); }
		set { PlayerPrefs.SetInt("TAP_COUNT_FOR_GAME", value); }
	}

	public static int UFOSinkDownCount
	{
		get { return PlayerPrefs.GetInt("UFO_SINK_DOWN_COUNT", 0); }
		set { PlayerPrefs.SetInt("UFO_SINK_DOWN_COUNT", value); }
	}

	public static int AchievementRewardAvailabilities0
	{
		get { return PlayerPrefs.GetInt("ACHIEVEMENT_REWARD_AVAILABILITIES_0", 0); }
		set { PlayerPrefs.SetInt("ACHIEVEMENT_REWARD_AVAILABILITIES_0", value); }
	}

	public static int AchievementRewardAvailabilities1
	{
		get { return PlayerPrefs.GetInt("ACHIEVEMENT_REWARD_AVAILABILITIES_1", 0); }
		set { PlayerPrefs.SetInt("ACHIEVEMENT_REWARD_AVAILABILITIES_1", value); }
	}

	public static string FacebookId
	{
		get { return PlayerPrefs.GetString("FACEBOOK_ID", string.Empty); }
		set { PlayerPrefs.SetString("FACEBOOK_ID", value); }
	}

	public static string COPPACountries
	{
		get { return PlayerPrefs.GetString("COPPA_COUNTRIES", string.Empty); }
		set { PlayerPrefs.SetString("COPPA_COUNTRIES", value); }
	}

	public static string GeoIpLocationCountryCode
	{
		get { return PlayerPrefs.GetString("GEO_IP_LOCATION_COUNTRY_CODE", string.Empty); }
		set { PlayerPrefs.SetString("GEO_IP_LOCATION_COUNTRY_CODE", value); }
	}

	public static string Birthday
	{
		get { return PlayerPrefs.GetString("PLAYER_BIRTHDAY", string.Empty); }
		set { PlayerPrefs.SetString("PLAYER_BIRTHDAY", value); }
	}

	public static string SubscribedRegion
	{
		get { return PlayerPrefs.GetString("SUBSCRIBED_REGION", string.Empty); }
		set { PlayerPrefs.SetString("SUBSCRIBED_REGION", value); }
	}

	public static int Sfx
	{
		get { return PlayerPrefs.GetInt("Sfx", 1); }
		set { PlayerPrefs.SetInt("Sfx", value); }
	}

	public static int Music
	{
		get { return PlayerPrefs.GetInt("Music", 1); }
		set { PlayerPrefs.SetInt("Music", value); }
	}

	public static int Noticfication
	{
		get { return PlayerPrefs.GetInt("Noticfication", 1); }
		set { PlayerPrefs.SetInt("Noticfication", value); }
	}

	public static bool IsTutorial
	{
		// Defaults to true, so a fresh save reads as being in the tutorial until this is set to
		// false.
		get { return PlayerPrefs.GetInt("GAME_TUTORIAL", 1) == 1; }
		set { PlayerPrefs.SetInt("GAME_TUTORIAL", value ? 1 : 0); }
	}

	public static bool IsTutorialStarted
	{
		get { return PlayerPrefs.GetInt("GAME_TUTORIAL_STARTED", 0) == 1; }
		set { PlayerPrefs.SetInt("GAME_TUTORIAL_STARTED", value ? 1 : 0); }
	}

	public static bool IsHappyDanceTutorial
	{
		get { return PlayerPrefs.GetInt("GAME_TUTORIAL_HAPPY_DANCE", 1) == 1; }
		set { PlayerPrefs.SetInt("GAME_TUTORIAL_HAPPY_DANCE", value ? 1 : 0); }
	}

	public static bool IsResetGame
	{
		get { return PlayerPrefs.GetInt("GAME_RESET", 0) == 1; }
		set { PlayerPrefs.SetInt("GAME_RESET", value ? 1 : 0); }
	}

	public static bool HaveShownRatingPopup
	{
		get { return PlayerPrefs.GetInt("ASKED_FOR_RATING", 0) == 1; }
		set { PlayerPrefs.SetInt("ASKED_FOR_RATING", value ? 1 : 0); }
	}

	public static bool PresentAppleMusic
	{
		get { return PlayerPrefs.GetInt("PRESENT_APPLE_MUSIC", 1) == 1; }
		set { PlayerPrefs.SetInt("PRESENT_APPLE_MUSIC", value ? 1 : 0); }
	}

	public static bool IsXMasGift
	{
		get { return PlayerPrefs.GetInt("IS_XMAS_GIFT_1", 1) == 1; }
		set { PlayerPrefs.SetInt("IS_XMAS_GIFT_1", value ? 1 : 0); }
	}

	public static int GameVersionBuildingOffset
	{
		get { return PlayerPrefs.GetInt("GameVersionBuildingOffset", 0); }
		set { PlayerPrefs.SetInt("GameVersionBuildingOffset", value); }
	}

	public static string VersionCode
	{
		get { return PlayerPrefs.GetString("VersionCode", "1.0"); }
		set { PlayerPrefs.SetString("VersionCode", value); }
	}

	public static string Language
	{
		get { return PlayerPrefs.GetString("Language", "English"); }
		set { PlayerPrefs.SetString("Language", value); }
	}

	public static int ChartBoostCounter
	{
		get { return PlayerPrefs.GetInt("chartboostCounter", 0); }
		set { PlayerPrefs.SetInt("chartboostCounter", value); }
	}

	public static bool FacebookPageWent
	{
		get { return PlayerPrefs.GetInt("FACEBOOK_PAGE_WENT", 0) == 1; }
		set { PlayerPrefs.SetInt("FACEBOOK_PAGE_WENT", value ? 1 : 0); }
	}

	public static bool FacebookPageLiked
	{
		get { return PlayerPrefs.GetInt("FACEBOOK_PAGE_LIKED", 0) == 1; }
		set { PlayerPrefs.SetInt("FACEBOOK_PAGE_LIKED", value ? 1 : 0); }
	}

	public static int LastActiveTime
	{
		get { return PlayerPrefs.GetInt("LAST_ACTIVE_TIME", 0); }
		set { PlayerPrefs.SetInt("LAST_ACTIVE_TIME", value); }
	}

	public static int GameTimeCountDown
	{
		get { return PlayerPrefs.GetInt("GAME_TIME_COUNT_DOWN", 0); }
		// Negative values are clamped to 0, just as Gem is.
		set { PlayerPrefs.SetInt("GAME_TIME_COUNT_DOWN", Mathf.Max(0, value)); }
	}

	public static int LastRewardDay
	{
		get { return PlayerPrefs.GetInt("LAST_ACTIVE_DAY", -1); }
		set { PlayerPrefs.SetInt("LAST_ACTIVE_DAY", value); }
	}

	public static int TotalGameDayTime
	{
		get { return PlayerPrefs.GetInt("TOTAL_GAME_DAY_TIME", 0); }
		set { PlayerPrefs.SetInt("TOTAL_GAME_DAY_TIME", value); }
	}

	public static int TotalGameSecondTime
	{
		get { return PlayerPrefs.GetInt("TOTAL_GAME_SECOND_TIME", 0); }
		set { PlayerPrefs.SetInt("TOTAL_GAME_SECOND_TIME", value); }
	}

	public static int TapEffectPeriod
	{
		get { return PlayerPrefs.GetInt("TAP_EFFECT_PERIOD", 0); }
		set { PlayerPrefs.SetInt("TAP_EFFECT_PERIOD", value); }
	}

	public static int TapEffectTotalPeriod
	{
		get { return PlayerPrefs.GetInt("TAP_EFFECT_TOTAL_PERIOD", 0); }
		set { PlayerPrefs.SetInt("TAP_EFFECT_TOTAL_PERIOD", value); }
	}

	public static int TapEffectModifier
	{
		get { return PlayerPrefs.GetInt("TAP_EFFECT_MODIFIER", 0); }
		set { PlayerPrefs.SetInt("TAP_EFFECT_MODIFIER", value); }
	}

	public static int InvestmentEffectPeriod
	{
		get { return PlayerPrefs.GetInt("INVESTMENT_EFFECT_PERIOD", 0); }
		set { PlayerPrefs.SetInt("INVESTMENT_EFFECT_PERIOD", value); }
	}

	public static int InvestmentEffectTotalPeriod
	{
		get { return PlayerPrefs.GetInt("INVESTMENT_EFFECT_TOTAL_PERIOD", 0); }
		set { PlayerPrefs.SetInt("INVESTMENT_EFFECT_TOTAL_PERIOD", value); }
	}

	public static int InvestmentEffectModifier
	{
		get { return PlayerPrefs.GetInt("INVESTMENT_EFFECT_MODIFIER", 0); }
		set { PlayerPrefs.SetInt("INVESTMENT_EFFECT_MODIFIER", value); }
	}

	public static Dictionary<string, int> EventBundlePurchasedCountDict
	{
		get
		{
			// The whole dictionary is parsed on every read. An unset key yields an empty string,
			// which Json.NET deserializes to null; that case is replaced with an empty dictionary.
			Dictionary<string, int> dict = JsonConvert.DeserializeObject<Dictionary<string, int>>(PlayerPrefs.GetString("EVENT_BUNDLE_PURCHASED", string.Empty));
			if (dict == null)
			{
				dict = new Dictionary<string, int>();
				// Writes the empty dictionary back through the setter, so later reads find "{}"
				// instead of an empty string.
				EventBundlePurchasedCountDict = dict;
			}

			return dict;
		}
		// Serializes the entire dictionary into one string, replacing whatever was stored before.
		set { PlayerPrefs.SetString("EVENT_BUNDLE_PURCHASED", JsonConvert.SerializeObject(value)); }
	}

	public static int GetEventBundlePurchasedCount(string eventBundleId)
	{
		int count = 0;
		// TryGetValue leaves count at 0 when the id has no entry, so unknown bundles report zero
		// purchases.
		EventBundlePurchasedCountDict.TryGetValue(eventBundleId, out count);
		return count;
	}
	public static void SetEventBundlePurchasedCount(string eventBundleId,int count)
	{

		// Read-modify-write: the getter builds a new dictionary on each call, so the final
		// assignment is what saves the change; without it the update would be lost.
		Dictionary<string, int> dict = EventBundlePurchasedCountDict;
		dict[eventBundleId] = count;
		EventBundlePurchasedCountDict = dict;
	}

	public static int GetInvestmentAmountByKey(int key)
	{
		// Level 0 always reads as 1 and never touches PlayerPrefs.
		if (key == 0)
		{
			return 1;
		}
		return PlayerPrefs.GetInt(InvestmentKey + key, 0);
	}

	public static void AddInvestmentByKey(int key)
	{
		// The highest level is raised before the count is written, so later loops bounded by
		// HighestInvestmentLevel include this level.
		if (key > HighestInvestmentLevel)
		{
			HighestInvestmentLevel = key;
		}

		PlayerPrefs.SetInt(InvestmentKey + key, GetInvestmentAmountByKey(key) + 1);

		Debug.Log("Highest Investment: " + HighestInvestmentLevel);
	}

	public static void AddInvestmentByKey(int key, int Amount)
	{
		if (key > HighestInvestmentLevel)
		{
			HighestInvestmentLevel = key;
		}

		// Adds Amount to the stored count in one write; for example, a stored 2 with Amount 3
		// becomes 5.
		PlayerPrefs.SetInt(InvestmentKey + key, GetInvestmentAmountByKey(key) + Amount);
	}

	public static void DeleteAllInvestments()
	{
		// Only keys 1 through HighestInvestmentLevel are deleted. The bound is read on each pass,
		// so it must be zeroed after the loop, not before.
		for (int i = 1; i <= HighestInvestmentLevel; i++)
		{
			PlayerPrefs.DeleteKey(InvestmentKey + i);
		}

		HighestInvestmentLevel = 0;
	}

	public static int ReduceLastInvestment()
	{
		if (HighestInvestmentLevel > 0)
		{
			// Takes one unit from the highest level; for example, a count of 1 at level 3 becomes
			// 0 and triggers the search below.
			int amount = GetInvestmentAmountByKey(HighestInvestmentLevel) - 1;
			PlayerPrefs.SetInt(InvestmentKey + HighestInvestmentLevel, amount);

			if (amount == 0)
			{
				// ChaseLastInvestment runs while HighestInvestmentLevel still holds the old level,
				// so its scan starts from that level.
				HighestInvestmentLevel = ChaseLastInvestment();
			}
		}
		return 0;
	}

	private static int ChaseLastInvestment()
	{
		// Scans downward for the first level with a count above zero. For example, with level 3 at
		// 0, level 2 at 0 and level 1 at 4, it returns 1. With no such level it returns 0.
		for (int i = HighestInvestmentLevel; i > 0; i--)
		{
			if (GetInvestmentAmountByKey(i) > 0)
			{
				return i;
			}
		}
		return 0;
	}

	// People related
	public static int AvailableBuildingCount
	{
		// For example, 3 resets and an offset of 1 give 10 + 3 + 1 = 14, which is then capped at
		// GameSetting.MaxBuildingCount.
		get { return Mathf.Min(GameSetting.MaxBuildingCount, 10 + GameResetNumber + GameVersionBuildingOffset);}
	}

	public static int TotalPeopleCount
	{
		// Adds 1 on top of the stored counts; TotalNotePeopleCount below is the same sum without
		// SpecialPeopleCount.
		get { return PeopleCount + PermanentPeopleCount + SpecialPeopleCount + 1; }
	}

	public static int TotalNotePeopleCount
	{
		get { return PeopleCount + PermanentPeopleCount + 1; }        
	}

	public static int GetTotalPeopleAmountByKey(int key)
	{
		if (key == 0)
		{
			return 1;
		}
		// Sums the regular and permanent counts for one level; level 0 reads as 1 here, as it does
		// for investments.
		return PlayerPrefs.GetInt(PeopleKey + key, 0) + PlayerPrefs.GetInt(PermanentPeopleKey + key, 0);
	}

	private static int GetPeopleAmountByKey(int key)
	{
		if (key == 0)
		{
			return 1;
		}
		return PlayerPrefs.GetInt(PeopleKey + key, 0);
	}

	public static void AddPeopleByKey(int key)
	{
		// The count is raised before publishing, so the published TotalPeopleCount already
		// includes this person.
		PeopleCount++;

		// The score is published only when the Facebook SDK reports a login and the network is
		// reachable; otherwise only the local save changes.
		if (Facebook.Unity.FB.IsLoggedIn && CalviNor.AppDataManager.IsNetworkReachable)
		{
			FacebookController.Instance.PublishScore(TotalPeopleCount);
		}

		if (key > HighestPeopleLevel)
		{
			HighestPeopleLevel = key;
		}

		// Adds one to this level's regular count; level 0 reads as 1, so its stored value becomes
		// 2.
		PlayerPrefs.SetInt(PeopleKey + key, GetPeopleAmountByKey(key) + 1);

		Debug.Log("Highest People: " + HighestPeopleLevel);
	}

	private static void AddPermanentPeopleByKey(int key, int amount = 1)
	{
		// The highest level is raised first so ResetSave's next conversion loop covers this level.
		if (key > HighestPermanentPeopleLevel)
		{
			HighestPermanentPeopleLevel = key;
		}

		PlayerPrefs.SetInt(PermanentPeopleKey + key, GetPermanentPeopleAmountByKey(key) + amount);
	}

	private static int GetPermanentPeopleAmountByKey(int key)
	{
		// Unlike the other per-level getters, level 0 reads as 0 here.
		if (key == 0)
		{
			return 0;
		}
		return PlayerPrefs.GetInt(PermanentPeopleKey + key, 0);
	}

	public static void DeleteAllPeople()
	{
		// Clears only the per-level keys up to HighestPeopleLevel; PeopleCount is left alone, and
		// ResetSave zeroes it separately.
		for (int i = 1; i <= HighestPeopleLevel; i++)
		{
			PlayerPrefs.DeleteKey(PeopleKey + i);
		}

		HighestPeopleLevel = 0;
	}

	// Achievement
	public static bool CheckAchievementStatus(int id)
	{
		// An achievement counts as complete only when its stored flag is exactly 1.
		return PlayerPrefs.GetInt(achievementKey + id, 0) == 1;
	}

	public static void SetAchievementStatus(int id, bool isSuccess = true)
	{
		PlayerPrefs.SetInt(achievementKey + id, isSuccess ? 1 : 0);
	}

	public static bool CheckRequiredPostAchievement(int id)
	{
		return PlayerPrefs.GetInt(PostedAchievementKey + id, 0) == 1;
	}

	public static void SetRequiredPostAchievementStatus(int id, bool isRequired = true)
	{
		// Passing false stores 0, which clears the flag for that id.
		PlayerPrefs.SetInt(PostedAchievementKey + id, isRequired ? 1 : 0);
	}

	public static void ResetSave()
	{
		// These levels are reset on every call, whether or not the threshold below is met.
		MinerLevel = 1;
		OfflineContainerLevel = 1;
		BaseBuildingLevel = 0;
		// This is checked before DeleteAllInvestments, which sets HighestInvestmentLevel to 0;
		// after that call the test could never pass.
		if(HighestInvestmentLevel >= GameSetting.EffectiveResetGameLevel)
		{
			GameResetNumber++;
			// The loop covers the larger of the two highest levels. Levels above
			// HighestPeopleLevel read 0 regular people and so add nothing.
			int highestLevel = Mathf.Max(HighestPeopleLevel, HighestPermanentPeopleLevel);
			
			for (int i = 1; i <= highestLevel; i++)
			{
				// Moves each level's regular count into its permanent count. For example, PEOPLE_2
				// = 3 and PERMANENT_PEOPLE_2 = 1 leave the permanent count at 4.
				AddPermanentPeopleByKey(i, GetPeopleAmountByKey(i));
			}

			// This must run before PeopleCount is zeroed below, otherwise 0 would be added.
			PermanentPeopleCount += PeopleCount;

		}

		// Counts are cleared only after any conversion, since the conversion reads PeopleCount and
		// the per-level people keys.
		TapCountForGame = 0;
		PeopleCount = 0;
		DeleteAllPeople();
		DeleteAllInvestments();
	}

	public static string PlayFabUniqueCode
	{
		get { return PlayerPrefs.GetString("PLAY_FAB_UNIQUE_CODE", string.Empty); }
		set { PlayerPrefs.SetString("PLAY_FAB_UNIQUE_CODE", value); }
	}
}
