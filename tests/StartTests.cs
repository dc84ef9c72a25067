using System;
using CalviNor;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using DalriTra;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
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

			// The age gate took the picked date, the tutorial the planet's name; its drill ran, the game started, it ended.
			Assert.Equal(new DateTime(DateTime.Today.Year - 36, 3, 5).ToString(), GameSave.Birthday);
			Assert.True(GameController.IsGameStart);
			Assert.Equal(0, PlayerPrefs.GetInt("GAME_TUTORIAL", 1));
			Assert.Equal("Nova", GameSave.PlanetName);
			Assert.Equal(1, GameSave.GetInvestmentAmountByKey(1));
			string[] shown = screen.ToString().Split('\n');
			const string drill = "Canvas/PopUp_Panel/TapWithBeatTutorial(Clone)/";
			Assert.Equal(new[] { "highlightTransform [Button]", "localizeText: Open the music player.", "localizeText: Choose a song.",
				"localizeText: The sky changes colour with the music.", "tapCountHits: Tap along with the beat!",
				"tapCountHits: Keep tapping to build a combo!", "localizeText: Tap to collect notes, then spend them on buildings.",
				"tapCountHits: Well done!" },
				shown.Where(l => l.StartsWith(drill)).Select(l => l.Substring(drill.Length).TrimEnd()).Distinct());
			Assert.True(GameRun.Find<MusicPlayerNew>().audioIsPlaying());
			Assert.NotNull(GameObject.Find("MusicPlayer"));   // the music button that the drill hid, shown again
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

	// The first tutorial's drill: taps with the beat light the tap count's markers one by one, and a miss puts them all out.
	[Fact]
	public void AMissDuringTheDrillsTapCountPutsItsMarkersOut()
	{
		using var run = new GameRun(null, new DateTime(1990, 1, 1).ToString());
		// The first tap marks the time, the next two are on the beat.
		run.Play(GameRun.ToTheDrillsCount.Concat(GameRun.BeatTaps(3)).ToArray());
		TapCountAnimation[] markers = GameRun.Field<TapCountAnimation[]>(TapWithBeatTutorial.Instance, "tapCountImages");
		Func<bool[]> lit = () => markers.Select(m => GameRun.Field<bool>(m, "isTurnedOn") || GameRun.Field<bool>(m, "isPlaying")).ToArray();
		Assert.Equal(new[] { true, true, false, false, false }, lit());

		// A tap right after: a miss. The count goes on from none.
		run.Play("tap ScrollInput 360 640");
		Assert.Equal(new bool[5], lit());
		run.Play(GameRun.BeatTaps(1));
		Assert.Equal(new[] { true, false, false, false, false }, lit());
		Text hits = GameRun.Field<Localize>(TapWithBeatTutorial.Instance, "tapCountHits").GetComponent<Text>();
		Assert.Equal("Keep tapping to build a combo!", hits.text);
		Assert.True(GameSave.IsTutorial);
		Assert.Empty(run.Exceptions);
	}

	// The drill's highlight over the first song's play button waits for that song's cell: with the music player closed
	// as it opens and opened again after the first look, the highlight goes over the button then, and its tap plays the song.
	[Fact]
	public void TheDrillsPlayButtonHighlightWaitsForTheFirstSongsCell()
	{
		using var run = new GameRun(null, new DateTime(1990, 1, 1).ToString());
		run.Play("wait 6", "type nameInputField Nova", "tap InputFieldOKButton", "wait 1", "tap highlightTransform");
		MusicPlayerPopUp.instance.CloseThisPopup();
		run.Play("wait 2");
		TopPanelController.Instance.ClickEventForPopUp(4);
		run.Play("wait 2", "tap highlightTransform", "wait 0.3");
		Assert.Equal(0, MusicPlayerNew.Instance.SongIndex);
		Assert.Empty(run.Exceptions);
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

	// A back callback added with BackController.Add runs once on Escape and leaves the stack: the next Escape asks to quit.
	[Fact]
	public void ABackCallbackRunsOnceAndTheNextBackKeyAsksToQuit()
	{
		using var run = GameRun.Started();
		int backs = 0;
		BackController.Add(() => backs++);
		run.Play("key Escape", "key Escape", "wait 1");
		Assert.Equal(1, backs);
		Assert.Equal("txt_quit_game", GameRun.Find<ConfirmPopup>().popupparams.title);
		Assert.Empty(run.Exceptions);
	}

	// An AdvanceButton's own click event fires on a tap, not on one while it isn't interactable nor on a right click.
	[Fact]
	public void AnAdvanceButtonIgnoresAClickThatItsButtonIgnores()
	{
		using var run = GameRun.Started();
		var button = new GameObject("advanceButton").AddComponent<AdvanceButton>();
		int clicks = 0;
		button.OnPointerClickEvent.AddListener(b => clicks++);
		run.Play("tap advanceButton");
		button.interactable = false;
		run.Play("tap advanceButton");
		button.interactable = true;
		button.OnPointerClick(new PointerEventData { button = PointerEventData.InputButton.Right });
		Assert.Equal(1, clicks);
		Assert.Empty(run.Exceptions);
	}

	// The music button's fade (ImageDissolve): a Play while one runs is ignored, so a swapped fade ends once, on its swapped
	// colour; a fade's callback may play the next one with a callback of its own; SetAlpha sets the alpha it is given.
	[Fact]
	public void TheMusicButtonsFadeIgnoresAPlayWhileItRunsChainsCallbacksAndSetAlphaKeepsItsAlpha()
	{
		using var run = GameRun.Started();
		ImageDissolve fade = GameObject.Find("MusicPlayer").GetComponent<ImageDissolve>();
		Image image = GameRun.Field<Image>(fade, "imageRenderer");
		int ends = 0;
		var black = new Color(0, 0, 0, 1);
		fade.Set(black, Color.white);
		fade.SwapColor();
		fade.callback = () => ends++;
		fade.Play();
		fade.Play();
		run.Run(1);
		Assert.Equal(black, image.color);
		Assert.Equal(1, ends);

		fade.callback = () => { fade.callback = () => ends++; fade.Play(); };
		fade.Play();
		run.Run(1);
		Assert.Equal(2, ends);

		fade.SetAlpha(0.5f);
		Assert.Equal(new Color(1, 1, 1, 0.5f), image.color);
		Assert.Empty(run.Exceptions);
	}

	// The drill's arrow (MoveAnimation) with both of its times under its update period plays without holding up the frame.
	[Fact]
	public void AMoveAnimationWithTimesUnderItsPeriodPlaysWithoutHangingTheFrame()
	{
		using var run = GameRun.Started();
		var arrow = new GameObject("arrow").AddComponent<MoveAnimation>();
		GameRun.SetField(arrow, "downTime", 0.01f);
		GameRun.SetField(arrow, "upTime", 0.01f);
		// On a thread of its own, so that a Play that never returns fails the test and doesn't stop the run.
		Assert.True(System.Threading.Tasks.Task.Run(arrow.Play).Wait(TimeSpan.FromSeconds(10)));
		run.Run(1);
		Assert.Empty(run.Exceptions);
	}

	// A tutorial step's highlight offset "x,y" reads its decimals on a device whose culture groups digits with a dot.
	[Fact]
	public void AHighlightOffsetReadsItsDecimalsWhateverTheDevicesCulture()
	{
		CultureInfo device = CultureInfo.CurrentCulture;
		var culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		culture.NumberFormat.NumberDecimalSeparator = ",";
		culture.NumberFormat.NumberGroupSeparator = ".";
		try
		{
			CultureInfo.CurrentCulture = culture;
			Assert.Equal(new Vector2(1.5f, -2.25f), "1.5,-2.25".ToVector2());
		}
		finally
		{
			CultureInfo.CurrentCulture = device;
		}
	}
}
