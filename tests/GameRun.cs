using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Tacticsoft;
using UnityEngine;
using Xunit;

// Much of the game's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One launch of the game through the player's scenes, as the player registers them, on a save
/// folder of its own (a new one unless given), with every exception the game logs collected. Disposing it quits as the
/// player does, which writes the save.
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
		Muneris.Virtualgood.VirtualGoods.TestPurchasePays = false;
		typeof(CustomizationController).GetField("characterAvaliability", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		if (birthday != null)
			GameSave.Birthday = birthday;
		Driver.LogReceived += OnLog;
		Player.RegisterScenes();
		Driver.LoadScene("InitScene");
	}

	/// <summary>The typed lines of the first tutorial up to its drill's tap count: the planet named, a tap on the highlight
	/// over the music button, then on the one over the first song's play button.</summary>
	public static readonly string[] ToTheDrillsCount = { "wait 6", "type nameInputField Nova", "tap InputFieldOKButton",
		"wait 1", "tap highlightTransform", "wait 2", "tap highlightTransform", "wait 0.3" };

	/// <summary>Taps on the planet with the drill's beat.</summary>
	public static string[] BeatTaps(int count)
	{
		return Enumerable.Repeat(new[] { "wait 0.45", "tap ScrollInput 360 640" }, count).SelectMany(l => l).ToArray();
	}

	/// <summary>The whole first tutorial: up to the count, six beat taps (five markers), the last at once followed by one
	/// off the beat, a miss that ends the combo before the game starts, and the tutorial's end.</summary>
	public static readonly string[] FirstTutorial = ToTheDrillsCount.Concat(BeatTaps(6))
		.Concat(new[] { "tap ScrollInput 360 640", "wait 3" }).ToArray();

	/// <summary>A launch with a birthday of age saved, run until the game has started and the first tutorial is over
	/// (the planet named, the drill done).</summary>
	public static GameRun Started(string saveFolder = null)
	{
		var run = new GameRun(saveFolder, new DateTime(1990, 1, 1).ToString());
		run.Play(FirstTutorial);
		Assert.True(GameController.IsGameStart);
		Assert.False(GameSave.IsTutorial);
		return run;
	}

	/// <summary>The player's typed input: runs frames until every line has run.</summary>
	public void Play(params string[] lines)
	{
		Player.Run(new ConcurrentQueue<string>(lines), float.PositiveInfinity, false, true);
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

	/// <summary>The live cell at a row of the TableView in a table's view.</summary>
	public static T Cell<T>(Component view, int row) where T : TableViewCell
	{
		return (T)view.GetComponentInChildren<TableView>().GetCellAtRow(row);
	}

	/// <summary>An instance field, public or not, of the object's class or a base class (the player's scene helpers).</summary>
	public static T Field<T>(object target, string name)
	{
		return Player.Get<T>(target, name);
	}

	public static void SetField(object target, string name, object value)
	{
		Player.Set(target, name, value);
	}

	public void Dispose()
	{
		Driver.Quit();
		Driver.LogReceived -= OnLog;
	}
}
