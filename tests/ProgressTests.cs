using System;
using System.Linq;
using CalviNor;
using DalriTra;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameRun;

public class ProgressTests
{
	/// <summary>Buys the buildings up to n, waiting out the pause between purchases.</summary>
	static void BuyBuildings(GameRun run, int n)
	{
		DataCenter.Instance.RealTimeCash = 1e30;
		for (int id = GameSave.HighestInvestmentLevel + 1; id <= n; id++)
		{
			Assert.True(ActionController.Instance.InvestmentPurchase(id));
			run.Run(1);
		}
	}

	[Fact]
	public void ResetButtonPrestigesKeepingGemsAndTheNextRunPlaysTheResetTutorialWithDoubleBonus()
	{
		using var run = GameRun.Started();
		run.Play("tap MenuButton0");
		GameSave.Gem = 40;
		double bonus = DataCenter.Instance.TapBonus;
		ResetButton cell = Cell<ResetButton>(BuildingsTableView.Instance, GameSetting.EffectiveResetGameLevel);
		// Below the reset level (10 with no reset yet) the button does nothing.
		BuyBuildings(run, 9);
		SimplePopup before = PopupManager.Instance.activePopup;
		cell.OnClick();
		Assert.Same(before, PopupManager.Instance.activePopup);

		BuyBuildings(run, 10);
		cell.OnClick();
		ConfirmPopup confirm = PopupManager.Instance.activePopup as ConfirmPopup;
		Assert.True(confirm.gameObject.activeInHierarchy);
		Assert.Contains(confirm.GetComponentsInChildren<Text>(), t => t.text.EndsWith("Your bonus goes from 100% to 200%."));
		// The popup's confirm button calls this.
		confirm.ClickConfirmButton();

		Assert.Equal(1, GameSave.GameResetNumber);
		Assert.Equal(40, GameSave.Gem);
		Assert.Equal(0, GameSave.HighestInvestmentLevel);
		Assert.True(GameSave.IsResetGame);

		// The rocket takes the crowd away; then the newspaper shows, and its confirm button reloads the game.
		run.Run(20);
		ResetGameNews news = GameRun.Find<ResetGameNews>();
		Assert.NotNull(news);
		news.ComfirmBtn.onClick.Invoke();
		run.Run(8);

		Assert.True(GameController.IsGameStart);
		Assert.Equal("Reset", TutorialManager.Instance.CurrentTutorialName);
		// Its one step started the game; its end clears the reset mark.
		Assert.False(GameSave.IsResetGame);
		Assert.Equal(2 * bonus, DataCenter.Instance.TapBonus, 6);
		Assert.Equal(40, GameSave.Gem);
		// The services that outlive their scene are not started again.
		Assert.Single(UnityEngine.Object.FindObjectsOfType<PluginWrapper>());
		Assert.Single(UnityEngine.Object.FindObjectsOfType<NotifyUser>());
		Assert.Empty(run.Exceptions);
	}

	// The reset's congratulations scale-in (ScaleAnimation) and newspaper fade (ImagesDissolve) ignore a Play while one
	// runs: the scale is at its target once the first play ends, and the fade's callback runs once.
	[Fact]
	public void TheResetsScaleInAndNewspaperFadeIgnoreAPlayWhileOneRuns()
	{
		using var run = GameRun.Started();
		var scale = new GameObject("congret").AddComponent<ScaleAnimation>();
		scale.Set(Vector3.zero, Vector3.one, 0.4f);
		scale.Play();
		run.Run(0.3f);
		scale.Play();
		run.Run(0.55f);
		Assert.Equal(Vector3.one, scale.transform.localScale);

		var news = new GameObject("newspaper").AddComponent<ImagesDissolve>();
		int ends = 0;
		news.callback = () => ends++;
		news.Play();
		news.Play();
		run.Run(1);
		Assert.Equal(1, ends);
		Assert.Empty(run.Exceptions);
	}

	// An EasyAnimation that ignores the time scale plays to its end while the game's time stands still, and StopReverse
	// puts it at its end by its anchored position, under a parent that is off the origin too.
	[Fact]
	public void AnEasyAnimationIgnoringTheTimeScalePlaysWhileTimeStandsStillAndStopReverseEndsOnItsAnchoredTarget()
	{
		using var run = GameRun.Started();
		var parent = new GameObject("panel");
		parent.transform.position = new Vector3(100, 0, 0);
		var move = new GameObject("easy").AddComponent<EasyAnimation>();
		move.transform.SetParent(parent.transform);
		move.ownUITransform = (RectTransform)move.transform;
		move.To = new Vector3(50, 20, 0);
		move.AnimationTime = 0.5f;
		move.IgnoreTimeScale = true;
		try
		{
			Time.timeScale = 0;
			move.PlayFromForward();
			Driver.Step(30);
			Assert.False(move.Playing);
			Assert.Equal(move.To, move.ownUITransform.anchoredPosition3D);
		}
		finally
		{
			Time.timeScale = 1;
		}

		move.PlayFromForward();
		move.StopReverse();
		Assert.Equal(move.To, move.ownUITransform.anchoredPosition3D);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void MusicButtonOpensThePlayerWithTheDefaultSongsAndOurLikesFindsNoneInParse()
	{
		using var run = GameRun.Started();
		TopPanelController.Instance.ClickEventForPopUp(4);
		run.Run(2);

		MusicPlayerPopUp popup = MusicPlayerPopUp.instance;
		Assert.NotNull(popup);
		Assert.True(popup.gameObject.activeInHierarchy);
		// The library tab: the first tutorial's drill filled it with the two default songs; there is no native library.
		popup.showLibrary();
		Assert.Equal(2, MusicPlayerNew.Instance.Songs.Count);
		Assert.Equal("Orbit Lullaby", ((MusicPlayerViewCell)popup.GetLibraryCell(0)).txtTitle.text);

		// The "our likes" tab loads the Parse list behind a loading popup: the query answers no tracks for the region,
		// nor for "DEFAULT", and the popup closes.
		popup.showMuneris();
		run.Run(1);
		Assert.Empty(Parsing.instance.topList);
		Assert.False(PopupManager.Instance.LoadingPopup.gameObject.activeSelf);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void After40IdleSecondsTheScreensaverStartsAndTheInfoBarShowsATip()
	{
		using var run = GameRun.Started();
		Text bar = InformationBarController.Instance.GetComponentInChildren<Localize>().GetComponent<Text>();
		run.Run(1);
		string[] tips = { "txt_gameInfo_1", "txt_gameInfo_2", "txt_gameInfo_3", "txt_gameInfo_4" };
		Assert.Contains(bar.text, Array.ConvertAll(tips, Localization.Get));
		Assert.False(Timer.Instance.IsSleepingMode);

		run.Run(45);
		Assert.True(Timer.Instance.IsSleepingMode);
		// The screensaver spins the planet.
		float angle = PlanetController.Instance.PlanetRotation;
		run.Run(1);
		Assert.True(PlanetController.Instance.PlanetRotation > angle);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void CharacterShopPreviewsAndBuysACharacterWithGemsAndSendsAShortPlayerToTheBank()
	{
		using var run = GameRun.Started();
		GameSave.Gem = 35;
		MenuController.Instance.SwitchMenu((int)MenuContent.Customization);
		run.Run(1);
		CharacterItem[] items = GameRun.Find<CharacterShop>().GetComponentsInChildren<CharacterItem>();
		Assert.Equal(4, items.Length);

		// Mia, 30 gems: the row's button previews her and asks.
		items[0].OnClick();
		run.Run(1);
		Assert.True(SpineAnimationController.Instance.IsPreviewing);
		CharacterPurchasePopup popup = CharacterPurchasePopup.Instance;
		Assert.Contains(popup.GetComponentsInChildren<Text>(), t => t.text == "Invite Mia");
		popup.Purchase();
		run.Run(1);
		Assert.Equal(5, GameSave.Gem);
		Assert.True(CustomizationController.GetAvaliabilityOfCharacter(7));
		Assert.Contains("7", GameSave.CharacterAvaliability);
		PeopleAnimation mia;
		Assert.True(SpineAnimationController.Instance.TryGetSpecialCharacter(7, out mia));
		Assert.Equal("purchased", items[0].GetComponent<Button>().image.sprite.name);

		// Otto, 40 gems, is 35 short: the bank offers gems instead.
		items[1].OnClick();
		run.Run(1);
		CharacterPurchasePopup.Instance.Purchase();
		Assert.IsType<BankPopup>(PopupManager.Instance.activePopup);
		Assert.True(PopupManager.Instance.activePopup.gameObject.activeInHierarchy);
		GemCell justEnough = Array.Find(PopupManager.Instance.activePopup.GetComponentsInChildren<GemCell>(), c => c.name == "justEnoughCell");
		Assert.True(justEnough.gameObject.activeInHierarchy);
		Assert.Contains(justEnough.GetComponentsInChildren<Text>(), t => t.text == "100 Gems");
		Assert.False(CustomizationController.GetAvaliabilityOfCharacter(8));
		Assert.Equal(5, GameSave.Gem);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void StyleRowsShowLockedUntilTheMinerLevelTheyNeed()
	{
		using var run = GameRun.Started();
		run.Play("tap MenuButton1");
		Assert.Equal(1, GameSave.MinerLevel);
		for (int row = 0; row < 4; row++)
		{
			StyleUpgrade style = DataCenter.Instance.StyleUpgradeList[row];
			Text[] shown = Cell<StyleUpgradeCell>(UpgradesTableView.Instance, row).GetComponentsInChildren<Text>();
			Assert.Contains(shown, t => t.text == Localization.Get(style.Name));
			bool locked = Array.Exists(shown, t => t.text == string.Format(Localization.Get(style.Description), style.Condition));
			Assert.Equal(style.Condition > 1, locked);
		}
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void TheCrowdStepRestoresTheSavedCharactersAndTheQueueMovesOn()
	{
		string folder;
		using (var run = GameRun.Started())
		{
			folder = run.SaveFolder;
			ActionController.Instance.AddPeople(12, true);
			ActionController.Instance.AddPeople(1, false);
			ActionController.Instance.AddPeople(1, false);
		}
		using (var run = new GameRun(folder))
		{
			run.Run(6);
			Assert.Contains("12", GameSave.CharacterAvaliability);
			Assert.Equal(QueueStatus.Completed, SpineAnimationController.Instance.Status);
			Assert.Equal(QueueStatus.Completed, EncounterController.Instance.Status);
			PeopleAnimation[] crowd = UnityEngine.Object.FindObjectsOfType<PeopleAnimation>();
			// The main character, the free 5 and 6, the bought 12, and the two people of building 1.
			Assert.Equal(new[] { 0, 1, 1, 5, 6, 12 }, Array.ConvertAll(crowd, p => p.Id).OrderBy(id => id));
			PeopleAnimation kit;
			Assert.True(SpineAnimationController.Instance.TryGetSpecialCharacter(12, out kit));
			Assert.Empty(run.Exceptions);
		}
	}

	/// <summary>A singleton of the test's own, counting how often one is made.</summary>
	class Keeper : Singleton<Keeper>
	{
		public static int Made;

		protected override void Awake()
		{
			Made++;
			base.Awake();
		}
	}

	[Fact]
	public void ASingletonIsMadeOnceAndOutlivesTheSceneLoad()
	{
		using var run = new GameRun(null, new DateTime(1990, 1, 1).ToString());
		Keeper.Made = 0;
		Keeper first = Keeper.Instance;
		Assert.Same(first, Keeper.Instance);
		// InitScene loads InGame.
		run.Run(8);
		Assert.NotNull(GameRun.Find<GameController>());
		Assert.True(first != null);
		Assert.Same(first, Keeper.Instance);
		Assert.Equal(1, Keeper.Made);
	}

	/// <summary>A queue step that completes only when told to.</summary>
	class Step : QueueObject
	{
		public int Starts;

		public override void QueueStart()
		{
			status = QueueStatus.Executing;
			Starts++;
		}

		public override void QueueCompleted()
		{
			status = QueueStatus.Completed;
		}
	}

	/// <summary>An empty scene holding a QueueSystem, and steps queued on it in order, already running.</summary>
	static Step[] RunQueue(int count)
	{
		Driver.Reset();
		new GameObject("QueueSystem").AddComponent<QueueSystem>();
		var steps = new Step[count];
		for (int i = 0; i < count; i++)
		{
			steps[i] = new GameObject("Step" + i).AddComponent<Step>();
			QueueSystem.AddWaitingQueue(steps[i]);
		}
		QueueSystem.ExecuteQueues();
		return steps;
	}

	[Fact]
	public void AQueueStepThatCompletesLaterHoldsTheNextBackUntilItDoes()
	{
		Step[] steps = RunQueue(2);
		Driver.RunSeconds(2);
		Assert.Equal(new[] { 1, 0 }, new[] { steps[0].Starts, steps[1].Starts });
		steps[0].QueueCompleted();
		Driver.RunSeconds(0.5f);
		Assert.Equal(1, steps[1].Starts);
	}

	[Fact]
	public void RunningAnEmptyQueueLeavesItFreeToStartTheNextStep()
	{
		RunQueue(0);
		Step step = new GameObject("Step").AddComponent<Step>();
		QueueSystem.AddQueueWithExecution(step);
		Assert.Equal(1, step.Starts);
	}

	[Fact]
	public void APoolByNameReusesItsInactiveObjectAndOnceClearedLoadsThePrefabAgain()
	{
		Driver.Reset();
		// A pool under the name the prefab loads by.
		GameObject first = ReuseableObjectManager.Instantiate(new GameObject("Prefab/tap_effect"), Vector3.zero, Quaternion.identity);
		first.SetActive(false);
		Assert.Same(first, ReuseableObjectManager.Instantiate("Prefab/tap_effect", Vector3.zero, Quaternion.identity));
		Assert.True(first.activeSelf);

		ReuseableObjectManager.Clear("Prefab/tap_effect");
		Assert.Equal("tap_effect(Clone)", ReuseableObjectManager.Instantiate("Prefab/tap_effect", Vector3.zero, Quaternion.identity).name);
		ReuseableObjectManager.Delete("Prefab/tap_effect");
	}

	[Fact]
	public void ARepeatPlayedAgainRestartsItsInnerAnimationEachCycle()
	{
		Driver.Reset();
		var shrink = new GameObject("Shrink").AddComponent<CalviNor.UIAnimation.UITweenScale>();
		SetField(shrink, "isPingPong", false);
		var repeat = shrink.gameObject.AddComponent<CalviNor.UIAnimation.UIAnimationRepeat>();
		SetField(repeat, "innerAnimation", shrink);
		SetField(repeat, "repeat", 2);
		repeat.Play();
		Driver.RunSeconds(1.5f);
		// Halfway into the second play's second 0.5 s cycle, the scale is halfway from 1 to 0.
		repeat.Play();
		Driver.RunSeconds(0.75f);
		Assert.InRange(shrink.transform.localScale.x, 0.2f, 0.8f);
	}

	[Fact]
	public void ATimedOutStepWithItsObjectInactiveDropsTheRestAndCompulsoryEndQueueEndsAnActiveOne()
	{
		Step[] steps = RunQueue(3);
		steps[0].gameObject.SetActive(false);
		Driver.RunSeconds(3);
		Assert.Equal(new[] { 1, 0, 0 }, new[] { steps[0].Starts, steps[1].Starts, steps[2].Starts });
		// The queue is free again: a new step starts at once.
		Step late = new GameObject("Late").AddComponent<Step>();
		QueueSystem.AddQueueWithExecution(late);
		Assert.Equal(1, late.Starts);

		// Within the 2.5 s the step is not cut short; once past them it is, and the next one starts.
		steps = RunQueue(2);
		Driver.RunSeconds(1);
		QueueSystem.CompulsoryEndQueue();
		Assert.Equal(0, steps[1].Starts);
		Driver.RunSeconds(2);
		QueueSystem.CompulsoryEndQueue();
		Assert.Equal(1, steps[1].Starts);
	}
}
