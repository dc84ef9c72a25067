using System;
using CalviNor;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	/// <summary>The README's example session: the lines its shell command prints.</summary>
	static string[] ReadmeSession()
	{
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "README.md")))
			dir = Path.GetDirectoryName(dir);
		string readme = File.ReadAllText(Path.Combine(dir, "README.md"));
		int start = readme.IndexOf("    { printf 'wait 6");
		string command = readme.Substring(start, readme.IndexOf("| dotnet run", start) - start);
		var bash = Process.Start(new ProcessStartInfo("bash", new[] { "-c", command }) { RedirectStandardOutput = true });
		string lines = bash.StandardOutput.ReadToEnd();
		bash.WaitForExit();
		return lines.Split('\n', StringSplitOptions.RemoveEmptyEntries);
	}

	[Fact]
	public void TheReadmeSessionGoesFromAFreshSaveThroughTheAgeGateToABoughtBuildingAndTheNextStartResumes()
	{
		string folder;
		var screen = new StringWriter();
		TextWriter console = Console.Out;
		using (var run = new GameRun())
		{
			folder = run.SaveFolder;
			Console.SetOut(screen);
			try
			{
				run.Play(ReadmeSession());
			}
			finally
			{
				Console.SetOut(console);
			}

			// The age gate took the picked date, the tutorial the planet's name.
			Assert.Equal(new DateTime(DateTime.Today.Year - 36, 3, 5).ToString(), GameSave.Birthday);
			Assert.True(GameController.IsGameStart);
			Assert.False(GameSave.IsTutorial);
			Assert.Equal("Nova", GameSave.PlanetName);
			Assert.Equal(1, GameSave.GetInvestmentAmountByKey(1));
			string[] shown = screen.ToString().Split('\n');
			Assert.Contains("TopPanelReference/TotalCapacity: 1", shown.Select(l => l.TrimEnd()));
			Assert.Contains(shown, l => l.EndsWith("cellScript(Clone)/price: 69"));
			Assert.DoesNotContain(shown, l => l.StartsWith("Can't run"));
			Assert.Equal(7, DataCenter.Instance.TaskList.Count);
			Assert.Equal(23, DataCenter.Instance.AchievementList.Count);

			// The heartbeat adds the building's passive income, and saves it every 5 s.
			double cash = DataCenter.Instance.RealTimeCash;
			run.Run(6);
			Assert.True(double.Parse(GameSave.Cash) > cash + 0.5);
			Assert.Empty(run.Exceptions);
		}

		using (var run = new GameRun(folder))
		{
			run.Run(6);
			Assert.Null(GameRun.Find<BirthdayPopup>());
			Assert.True(GameController.IsGameStart);
			Assert.Null(GameRun.Find<TutorialEntry>());
			Assert.Equal(1, GameSave.GetInvestmentAmountByKey(1));
			Assert.Empty(run.Exceptions);
		}
	}

	// J39 and the input's own rules: Escape (Android's back) hides an open menu, then asks to quit; a line that names no
	// live object, no class or method, or has a bad argument says so in one line and the game goes on.
	[Fact]
	public void TheBackKeyHidesTheMenuThenAsksToQuitAndABadLineSaysWhyAndTheGameGoesOn()
	{
		using var run = GameRun.Started();
		var screen = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(screen);
		try
		{
			run.Play("tap MenuButton0", "key Escape", "tap NoSuchButton", "NoSuchClass.Open", "SettingMenu.onClickLanguageButton 1",
				"MenuController.SwitchMenu Nowhere", "wait 1");
			Assert.Equal(MenuContent.Hiden, MenuController.Instance.CurrentMenu);
			Assert.Null(GameRun.Find<ConfirmPopup>());
			run.Play("key Escape", "wait 1");
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Equal("txt_quit_game", GameRun.Find<ConfirmPopup>().popupparams.title);
		Assert.Equal(4, screen.ToString().Split('\n').Count(l => l.StartsWith("Can't run")));
		Assert.Empty(run.Exceptions);
	}
}
