using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Much of the game's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One launch of the game through the player's scenes, on a save folder of its own (a new one unless given), with
/// every exception the game logs collected. Disposing it quits as the player does, which writes the save.
/// </summary>
public sealed class GameRun : IDisposable
{
	public readonly string SaveFolder;
	public readonly List<string> Exceptions = new List<string>();

	public GameRun(string saveFolder = null, string birthday = null)
	{
		SaveFolder = saveFolder ?? Directory.CreateTempSubdirectory("game-").FullName;
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", SaveFolder);
		Driver.Reset();
		// What a new process starts with.
		GameController.IsLoadedScene = false;
		GameController.IsGameStart = false;
		if (birthday != null)
			GameSave.Birthday = birthday;
		Driver.LogReceived += OnLog;
		Player.RegisterScenes();
		Driver.LoadScene("InitScene");
	}

	/// <summary>A launch with a birthday of age saved, run until the game has started and the first tutorial is over.</summary>
	public static GameRun Started()
	{
		var run = new GameRun(null, new DateTime(1990, 1, 1).ToString());
		run.Run(8);
		Assert.True(GameController.IsGameStart);
		return run;
	}

	void OnLog(LogType type, string text)
	{
		if (type == LogType.Exception)
			Exceptions.Add(text);
	}

	public void Run(float seconds)
	{
		Driver.RunSeconds(seconds);
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	public void Dispose()
	{
		Driver.Quit();
		Driver.LogReceived -= OnLog;
	}
}
