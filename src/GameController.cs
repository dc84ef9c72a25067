/*
 * Boots the main game scene. Awake turns off multi-touch, loads InitScene instead while the static
 * IsLoadedScene flag is false, and deletes the saved GAME_CASH key when a reset is pending. Once
 * the scene is loaded, Start queues five controller singletons, runs the queue, unloads unused
 * assets, and then StartGame picks the tutorial or the normal start from the save flags.
 */
using GameResources;
using CalviNor;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
	public static bool IsLoadedScene;

	private static bool isGameStart = false;

	public static bool IsGameStart
	{
		get
		{
			return isGameStart;
		}
		set
		{
			isGameStart = value;
		}
	}

	private void Awake()
	{
		Input.multiTouchEnabled = false;
		// Until IsLoadedScene is true, this scene hands over to InitScene and Start returns early.
		if (!IsLoadedScene)
		{
			SceneManager.LoadScene("InitScene");
		}
		if (GameSave.IsResetGame)
		{
			PlayerPrefs.DeleteKey("GAME_CASH");
		}
	}

	private void Start()
	{
		if (!IsLoadedScene)
		{
			return;
		}
		QueueSystem.AddWaitingQueue(DataCenter.Instance);
		QueueSystem.AddWaitingQueue(TaskController.Instance);
		QueueSystem.AddWaitingQueue(AchievementController.Instance);
		QueueSystem.AddWaitingQueue(SpineAnimationController.Instance);
		QueueSystem.AddWaitingQueue(EncounterController.Instance);
		QueueSystem.ExecuteQueues();
		Resources.UnloadUnusedAssets();
		StartGame();
	}

	private void StartGame()
	{
		Canvas.ForceUpdateCanvases();
		// A value of -1 marks a save with no last active time, so it is set to the current time.
		if (GameSave.LastActiveTime == -1)
		{
			GameSave.LastActiveTime = Timer.CurrentTime;
		}
		// If a tutorial was flagged but had already started, the flag is cleared and the normal
		// game runs.
		if (GameSave.IsTutorial)
		{
			if (!GameSave.IsTutorialStarted)
			{
				SoundManager.Instance.Play("Loading_F", true);
				GameStartController.Instance.StartTutorial();
			}
			else
			{
				GameSave.IsTutorial = false;
				GameStartController.Instance.StartGame();
			}
		}
		else if (GameSave.IsResetGame)
		{
			GameStartController.Instance.StartTutorial();
		}
		else
		{
			GameStartController.Instance.StartGame();
		}
	}

	private void VersionCompensation()
	{
		if (GameSave.IsTutorial)
		{
			GameSave.VersionCode = GameSetting.Version;
		}
		else if (!GameSetting.Version.Equals(GameSave.VersionCode))
		{
			GameSave.VersionCode = GameSetting.Version;
		}
	}
}
