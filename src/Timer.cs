/*
 * Acts as the game's central clock. While the game is started, it raises a high-frequency event
 * every 0.2 s of real time. Every fifth of those ticks, roughly once a second, it raises
 * UpdateFunction, saves the last active time and counts one game second. Every 5 s it raises the
 * low-frequency event and saves the total game time. FixedUpdate raises its own event once per
 * second of fixed time. After more than 40 s without a key or mouse press, it enters a sleeping
 * mode that hides the main UI and spins the planet until the next press.
 */
using UnityEngine;
using System.Collections;
using System;

public class Timer : MonoBehaviour
{
	public static Timer Instance;

	public static int CurrentTime {
		get { 
			// Whole seconds since the Unix epoch, truncated to int.
			return (int)(DateTime.UtcNow - new DateTime (1970, 1, 1)).TotalSeconds;
		}
	}

	const float highFrequencyUpdateInterval = 0.2f;
	const float lowFrequencyUpdateInterval = 5f;

	public const int TotalSecondOfDay = 86400;
	public const int HourTime = 3600;
	float lastClickTime;
	/// <summary>
	/// Played seconds, restored in Start as days times 86400 plus leftover seconds, so 2 days and
	/// 100 s gives 172900.
	/// </summary>
	long gameTimeCount;

	public long GameTimeCount { get { return gameTimeCount; } }

	float lowLastInterval;
	float highLastInterval;
	int highUpdateCount;
	float fixedUpdateInterval = 1f;
	float fixedUpdateTime;

	/// <summary>
	/// The events start as empty delegates so they can be raised without null checks, and ResetGame
	/// restores that state.
	/// </summary>
	public static event CalviNor.MethodVoid HighFrequencyUpdateFunction = delegate() {};

	public static event CalviNor.MethodVoid UpdateFunction = delegate() {};

	public static event CalviNor.MethodBool OnSleepingModeStatusChange = delegate(bool status) {};

	public static event CalviNor.MethodVoid LowFrequencyUpdateFunction = delegate() {};

	public static event CalviNor.MethodVoid FixedUpdateFunction = delegate() {};

	#region DailyReward

	public static bool IsDailyReward {
		get {
			// Compares only the day of the year, not the year itself, so a saved 40 matches day 40
			// of any year.
			return GameSave.LastRewardDay != DateTime.Today.DayOfYear ? true : false;
		}
	}

	public static void SetDailyRewardOff()
	{
		GameSave.LastRewardDay = DateTime.Today.DayOfYear;
	}

	public static int TimeUntilMidNight {
		get {
			// Seconds from local now to the next local midnight, so at 23:59:30 it gives 30.
			TimeSpan timeToMidNight = DateTime.Today.AddDays(1).Subtract(DateTime.Now);
			return (int)timeToMidNight.TotalSeconds;
		}
	}
	#endregion

	bool isSleepingMode;

	public bool IsSleepingMode {
		get { return isSleepingMode; }
	}

	IEnumerator sleepingThread;

	void Awake()
	{
		Instance = this;

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	void Start()
	{
		var curTime = Time.realtimeSinceStartup;

		gameTimeCount = GameSave.TotalGameDayTime * TotalSecondOfDay + GameSave.TotalGameSecondTime;

		lowLastInterval = curTime;
		highLastInterval = curTime;
		lastClickTime = curTime;
	}

	void Update()
	{
		float curTime = Time.realtimeSinceStartup;

		if (Input.anyKeyDown)
		{
			lastClickTime = curTime;

			if (isSleepingMode)
			{
				Wakeup();
			}
		}

		if (GameController.IsGameStart)
		{
			// Sleep starts after more than 40 s of real time without input. It starts only outside
			// the tutorial and when none of the listed popups or the tap effect is active.
			if (curTime - lastClickTime > 40 && !isSleepingMode && !GameSave.IsTutorial && !ItunesPreviewPopup.IsShowing && !BonusEffectController.IsTapEffectCounting && !CalviNor.PopupManager.Instance.haveActivePopup() && !FortunePopUp.IsShowing)
			{
				EnterSleepingMode();
			}

			// Real time since startup is used, so time scale does not affect these ticks, and a
			// long frame yields a single tick with no catch-up.
			if (curTime > highLastInterval + highFrequencyUpdateInterval)
			{
				highLastInterval = curTime;

				HighFrequencyUpdateFunction();

				highUpdateCount++;

				if (highUpdateCount == 5)
				{
					UpdateFunction();

					UpdateLastActiveTime();
					gameTimeCount++;
					highUpdateCount = 0;
				}
			}

			if (curTime > lowLastInterval + lowFrequencyUpdateInterval)
			{
				lowLastInterval = curTime;

				LowFrequencyUpdateFunction();

				UpdateTotalGameTime();
			}
		}

	}

	void FixedUpdate()
	{
		fixedUpdateTime += Time.fixedDeltaTime;

		// Subtracting keeps the leftover rather than zeroing it, so 1.02 becomes 0.02 and the rate
		// holds at one event per second.
		if (fixedUpdateTime >= fixedUpdateInterval)
		{
			FixedUpdateFunction();
			fixedUpdateTime -= fixedUpdateInterval;
		}
	}

	void UpdateLastActiveTime()
	{
		var curTime = CurrentTime;
		// Wall-clock seconds since the last save, about 1 during play but large after the app was
		// closed or paused.
		var timeOffset = curTime - GameSave.LastActiveTime;

		if (GameSave.GameTimeCountDown > 0)
		{
			GameSave.GameTimeCountDown -= timeOffset;
		}

		// Only a gap of at least the minimum offline duration, outside the tutorial and the
		// cross-promotion popup, triggers the offline claim.
		if (timeOffset >= GameSetting.MinimumOfflineClaimDuration && !GameSave.IsTutorial && !CrossPromotionPopup.IsShowing)
		{
			ActionController.Instance.OfflineClaimCalculation(timeOffset);
		}

		GameSave.LastActiveTime = CurrentTime;
	}

	void UpdateTotalGameTime()
	{
		// Splits played seconds into days and a remainder, so 172900 gives 2 and 100.
		GameSave.TotalGameDayTime = (int)(gameTimeCount / Timer.TotalSecondOfDay);
		GameSave.TotalGameSecondTime = (int)(gameTimeCount % Timer.TotalSecondOfDay);
	}

	void OnApplicationQuit()
	{
		UpdateLastActiveTime();
		UpdateTotalGameTime();
	}

	public void ResetGame()
	{
		// Drops all subscribers of these four events and leaves OnSleepingModeStatusChange as it
		// is.
		UpdateFunction = delegate() {};
		LowFrequencyUpdateFunction = delegate() {};
		HighFrequencyUpdateFunction = delegate() {};
		FixedUpdateFunction = delegate() {};
	}

	void EnterSleepingMode()
	{
		OnSleepingModeStatusChange(true);

		isSleepingMode = true;

		GameStartController.Instance.HideMainUI();

		// The enumerator is kept so that Wakeup can stop this exact coroutine.
		sleepingThread = Sleeping();
		StartCoroutine(sleepingThread);
	}

	IEnumerator Sleeping()
	{
		while(true){
			// Rotates the planet by 0.04 every 0.02 s while sleeping.
			yield return new WaitForSeconds(0.02f);

			PlanetController.Instance.RotatePlanetAndUpdateAngle(0.04f);
		}
	}

	void Wakeup()
	{
		OnSleepingModeStatusChange(false);

		StopCoroutine(sleepingThread);

		isSleepingMode = false;

		GameStartController.Instance.ShowMainUI();
	}

}
