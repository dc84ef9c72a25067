/*
 * Tracks which achievements are still open and unlocks each one when a game event meets its
 * target. QueueStart builds the open-id list and the id-to-target table from DataCenter's
 * achievement list, and snapshots the investment keys. OnEnable loads the reward bits from the
 * save and then subscribes the handlers to ActionController and Timer events. Each handler tests
 * hard-coded ids against checkList and achievementTarget before calling AchievementSuccess.
 * checkList stays null until GetAchievementTarget runs, so that must happen before any event
 * arrives.
 */
using System.Collections.Generic;
using CalviNor;
using UnityEngine;

public class AchievementController : QueueObject
{
	public const int Reward = 1;

	private int totalAchievement;

	/// <summary>
	/// Maps an achievement id to its ConditionAmount threshold, for every achievement, completed or
	/// not.
	/// </summary>
	private Dictionary<int, int> achievementTarget;
	private List<int> investmentList;
	/// <summary>
	/// Maps a position in DataCenter's achievement list to that achievement's id.
	/// </summary>
	private Dictionary<int, int> achievementIdMap;


	/// <summary>
	/// Ids not yet completed; every handler checks membership here first, and AchievementSuccess
	/// removes the id so it cannot fire twice.
	/// </summary>
	private List<int> checkList;
	/// <summary>
	/// One flag per achievement id, set on success and persisted as two saved ints by Save and
	/// Load.
	/// </summary>
	protected PGBitArray	rewardAvailabilities;

	/// <summary>
	/// Starts with an empty handler, so AchievementSuccess can invoke it with no null check even
	/// when nothing is subscribed.
	/// </summary>
	public event MethodInt AchievementCompletedEvent = (n) => {
	};

	/// <summary>
	/// In-memory tap counter for achievement 35, read from the save in Start and written back on
	/// quit and on each low-frequency update.
	/// </summary>
	private int gameTapCount;

	public static AchievementController Instance;

	#region Queue
	/// <summary>
	/// Runs synchronously, so the status moves from Executing to Completed within this one call.
	/// </summary>
	public override void QueueStart()
	{
		status = QueueStatus.Executing;

		GetAchievementTarget ();
		GetInvestmentIDList ();
		QueueCompleted ();
	}

	public override void QueueCompleted()
	{
		status = QueueStatus.Completed;
	}
	#endregion
	public int TotalAchievement
	{
		get
		{
			return totalAchievement;
		}
	}

	public List<int> CheckList
	{
		get
		{
			return checkList;
		}
	}

	private static MethodInt aev;



	void Start ()
	{
		gameTapCount = GameSave.TapCountForGame;
	}



	void OnApplicationQuit()
	{
		// When a cloud save has been restored, the in-memory count is not written over it.
		if (!PGCloudSavedGameManager.IsGameSaveRestored)
		{
			GameSave.TapCountForGame = gameTapCount;
		}
	}

	public void OnMainCurrencyChange(double amount, ActionSource source)
	{
		// Only gains are counted; spending or a zero change checks nothing.
		if (amount <= 0)
		{
			return;
		}


		// The membership test comes before the target lookup, so completed achievements cost
		// nothing and are never re-fired.
		int id = 27;

		if (checkList.Contains (id))
		{
			if (source == ActionSource.Tap && GameSave.TotalTapCount >= achievementTarget [id])
			{
				AchievementSuccess (id);
			}
		}


		id = 30;
		// Fires on any positive income once current cash reaches the target, whatever the source.
		if (checkList.Contains (id) && DataCenter.Instance.RealTimeCash >= achievementTarget [id])
		{
			AchievementSuccess (id);
		}

		id = 33;
		if (checkList.Contains (id))
		{
			if (source == ActionSource.UFO)
			{
				// The counter only advances while 33 is open, and OnPremiumCurrencyChange advances
				// the same counter.
				GameSave.UFOSinkDownCount++;
				if (GameSave.UFOSinkDownCount >= achievementTarget [id])
				{
					AchievementSuccess (id);
				}
			}
		}

		id = 35;
		if (checkList.Contains (id))
		{
			if (source == ActionSource.Tap)
			{
				// Succeeds only if cash reaches the target before the 50th counted tap; a count of
				// 49 that becomes 50 on this tap can no longer complete it.
				gameTapCount++;
				if (DataCenter.Instance.RealTimeCash >= achievementTarget [id] && gameTapCount < 50)
				{
					AchievementSuccess (id);
				}
			}
		}

		id = 36;
		// Only passes while HighestInvestmentLevel is still 0.
		if (checkList.Contains (id) && GameSave.HighestInvestmentLevel == 0 && DataCenter.Instance.RealTimeCash >= achievementTarget [id])
		{
			AchievementSuccess (id);
		}
	}

	public void OnPremiumCurrencyChange(int amount, ActionSource source)
	{
		// This achievement is using premium CURRENCY to do UFO with faith.
		int id = 33;
		// Any premium change from a UFO source counts here, whatever its amount.
		if (checkList.Contains (id))
		{
			if (source == ActionSource.UFO)
			{
				GameSave.UFOSinkDownCount++;
				if (GameSave.UFOSinkDownCount >= achievementTarget [id])
				{
					AchievementSuccess (id);
				}
			}
		}
	}

	public void OnInvestmentBought(int id)
	{

		// The investment id doubles as an achievement id: that investment reaching its own target
		// completes the achievement with the same id.
		if (checkList.Contains (id) && GameSave.GetInvestmentAmountByKey (id) >= achievementTarget [id])
		{
			AchievementSuccess (id);
		}

		int achievementId = 29;
		// Achievement 32 is only checked once 29 has left checkList, so this handler can never
		// complete 32 while 29 is still open.
		if (checkList.Contains (achievementId))
		{
			if (GameSave.GetInvestmentAmountByKey (id) >= achievementTarget [achievementId] && CheckAllInvestmentIfReachAmount (achievementTarget [achievementId]))
			{
				AchievementSuccess (achievementId);
			}
		} else
		{
			achievementId = 32;
			if (checkList.Contains (achievementId) && GameSave.GetInvestmentAmountByKey (id) >= achievementTarget [achievementId] && CheckAllInvestmentIfReachAmount (achievementTarget [achievementId]))
			{
				AchievementSuccess (achievementId);
			}
		}

	}

	public void OnMinerBought(int level)
	{
		int id = 26;
		// Matches only the exact level 55, not any level above it.
		if (checkList.Contains (id) && level == 55)
		{
			AchievementSuccess (id);
		}
	}

	public void OnTimerUpdate()
	{
		int id = 31;
		// Random.Range with int bounds excludes the maximum, so each tick has a 1 in target
		// chance; a target of 100 gives 1%, and a target of 1 or less never matches.
		if (checkList.Contains (id) && Random.Range (0, achievementTarget [id]) == 1)
		{
			AchievementSuccess (id);
		}


		id = 28;
		if (checkList.Contains (id) && ActionController.Instance.TapCount >= achievementTarget [id])
		{
			AchievementSuccess (id);
		}
	}

	public void OnLowFrequencyUpdate()
	{
		if (!PGCloudSavedGameManager.IsGameSaveRestored)
		{
			GameSave.TapCountForGame = gameTapCount;
		}
	}

	public void OnGameReset()
	{
		// in Actioncontroller , GameSave.GameResetNumber increase first , so we don't need to the additional num +1
		int id = 34;
		if (checkList.Contains (id))
		{
			if (GameSave.GameResetNumber >= achievementTarget [id])
			{
				AchievementSuccess (id);
			}
		}
	}

	/// <summary>
	/// Checks the first min(investmentList.Count, MaxBuildingCount) investments in dictionary-key
	/// order; an empty list returns true.
	/// </summary>
	private bool CheckAllInvestmentIfReachAmount(int amount)
	{
		for (int i = 0; i < investmentList.Count && i < GameSetting.MaxBuildingCount; i++)
		{
			if (GameSave.GetInvestmentAmountByKey (investmentList [i]) < amount)
			{
				return false;
			}
		}
		return true;
	}

	void Awake ()
	{
		Instance = this;
	}


	void OnEnable()
	{
		// Load runs before the subscriptions, so rewardAvailabilities exists before any handler
		// can reach AchievementSuccess.
		Load ();

		ActionController.MainCurrencyChange += OnMainCurrencyChange;
		ActionController.PremiumCurrencyChange += OnPremiumCurrencyChange;
		ActionController.InvestmentBought += OnInvestmentBought;
		ActionController.MinerBought += OnMinerBought;
		ActionController.GameResetEvent += OnGameReset;

		Timer.UpdateFunction += OnTimerUpdate;
		Timer.UpdateFunction += OnLowFrequencyUpdate;
	}

	void OnDisable()
	{
		// Saves before unsubscribing, so flags set by earlier events are persisted.
		Save ();


		ActionController.MainCurrencyChange -= OnMainCurrencyChange;
		ActionController.PremiumCurrencyChange -= OnPremiumCurrencyChange;
		ActionController.InvestmentBought -= OnInvestmentBought;
		ActionController.MinerBought -= OnMinerBought;
		ActionController.GameResetEvent -= OnGameReset;

		Timer.UpdateFunction -= OnTimerUpdate;
		Timer.UpdateFunction -= OnLowFrequencyUpdate;
	}

	/// <summary>
	/// Does not test checkList itself; callers check membership first, and the removal below stops
	/// later events from matching the same id.
	/// </summary>
	public void AchievementSuccess(int id)
	{
		// Unlocking achievement section
		rewardAvailabilities [id] = true;

		// remove the check list entity
		checkList.Remove (id);

		// write result into database
		GameSave.SetAchievementStatus (id, true);

		// This running count is overwritten with a recount the next time GetAchievementTarget
		// runs.
		GameSave.AchievementCompleted++;


		// Trigger Achievement Complete Event
		AchievementCompletedEvent (id);
		Debug.Log ("Achievement Success: " + id);

		// Publish achievement into Google Play
		Singleton<GPGSController>.Instance.PostAchievement (id);

		// Prepare Post for social media
		SocialNetworkWrapper.Instance.PrepareTextForSharing (string.Format (Localization.Get ("txt_moment_achievement_message"), Localization.Get ("txt_app_name"), Localization.Get ("txt_achi_name_" + id)),
			string.Format (Localization.Get ("txt_moment_achievement"), Localization.Get ("txt_achi_name_" + id)));
		GameStartController.Instance.ToggleSocialSharingButton (true);
	}



	/// <summary>
	/// Rebuilds all three collections from scratch, so calling it again resets checkList to the
	/// saved state. With 10 achievements of which 3 are saved complete, checkList gets 7 ids and
	/// AchievementCompleted is set to 3. A duplicate id in the data makes Dictionary.Add throw.
	/// </summary>
	public void GetAchievementTarget()
	{

		Debug.Log ("Init Achievement");

		List<Achievement> achievementList = DataCenter.Instance.AchievementList;
		totalAchievement = achievementList.Count;
		int counter = 0;

		checkList = new List<int> ();
		achievementTarget = new Dictionary<int, int> ();
		achievementIdMap = new Dictionary<int, int> ();

		for (int i = 0; i < achievementList.Count; i++)
		{
			if (!GameSave.CheckAchievementStatus (achievementList [i].Id))
			{
				checkList.Add (achievementList [i].Id);

			} else
			{
				counter++;
			}
			achievementTarget.Add (achievementList [i].Id, achievementList [i].ConditionAmount);
			achievementIdMap.Add (i, achievementList [i].Id);
		}

		// Fix the error, in order to resolve current Achievement count that the player has multiple game installation for debug or someway.
		if (GameSave.AchievementCompleted != counter)
		{
			GameSave.AchievementCompleted = counter;
		}
	}

	public void GetInvestmentIDList()
	{
		// A snapshot of the keys; investments added to DataCenter later are not seen.
		investmentList = new List<int> (DataCenter.Instance.InvestmentList.Keys);
	}

	public void Save()
	{
		// Only the first two ints of the bit array are written, matching the two that Load reads.
		GameSave.AchievementRewardAvailabilities0 = rewardAvailabilities.IntValues[0];
		GameSave.AchievementRewardAvailabilities1 = rewardAvailabilities.IntValues[1];
	}

	// initialize the result from the save
	public void Load()
	{
		// Ids index bits across the two ints in order.
		rewardAvailabilities =   new PGBitArray (new int[]
		    { 
			GameSave.AchievementRewardAvailabilities0,
			GameSave.AchievementRewardAvailabilities1 
		    });
	}

	public bool GetRewardAvailabilities(int id)
	{
		return rewardAvailabilities [id];
	}

	public void SetRewardAvailabilities(int id, bool value)
	{
		rewardAvailabilities [id] = value;
	}

	public int GetRewardCount()
	{
		int returnValue = 0;

		// Counts every set flag, including ones no achievement has set.
		for (int i = 0; i < rewardAvailabilities.Count; i++)
		{
			if (rewardAvailabilities [i])
			{
				returnValue++;
			}
		}
		return returnValue;
	}

}
