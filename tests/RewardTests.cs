using System.Collections.Generic;
using System.Linq;
using CalviNor;
using UnityEngine;
using Xunit;
using static GameRun;

public class RewardTests
{
	[Fact]
	public void BuyingTheTargetBuildingCompletesTheFirstTaskAndCollectingPaysItsRewardAndGivesTheNext()
	{
		using var run = GameRun.Started();
		run.Play("tap MenuButton0");
		TaskMainGame banner = GameRun.Find<TaskMainGame>();
		run.Run(2);
		// The first preset task: buy 1-3 of the next building.
		Assert.Equal(1, GameSave.CurrentTask);
		Assert.Equal(1, GameSave.TaskTargetID);
		int target = (int)TaskController.TaskTarget;
		Assert.StartsWith("Buy " + target + " Music Box [0/" + target + "]", banner.Content.text);

		DataCenter.Instance.RealTimeCash = 1000;
		for (int i = 0; i < target; i++)
		{
			Cell<BuildingCell>(BuildingsTableView.Instance, 0).OnButtonClicked();
			run.Run(1);
		}
		Assert.Equal(0, GameSave.CurrentTask);
		Assert.Equal(1f, banner.Filter.fillAmount);

		banner.ClickTaskPopUp();
		run.Run(1);
		TaskPopUp popup = GameRun.Find<TaskPopUp>();
		Assert.True(popup.CollectButton.activeSelf);
		Assert.Equal("120 seconds of income", popup.RewardContent.text);
		double cash = DataCenter.Instance.RealTimeCash, income = DataCenter.Instance.BasicInvestmentIncrease;
		popup.ClickCollect();
		run.Run(0.9f);

		// Quest reward 20: 120 x income/s, paid when the coin lands (plus the heartbeat's income meanwhile).
		Assert.InRange(DataCenter.Instance.RealTimeCash - cash, 120 * income, 122 * income);
		Assert.False(popup.gameObject.activeSelf);
		Assert.Equal(1, GameSave.CompletedTask);
		Assert.Equal(3, GameSave.CurrentTask);
		run.Run(1);
		Assert.StartsWith("Tap ", banner.Content.text);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void OwningTwentyFiveOfABuildingUnlocksItsAchievementAndCollectingPaysTheGemsOnce()
	{
		using var run = GameRun.Started();
		run.Play("tap MenuButton0");
		GameSave.AddInvestmentByKey(1, 24);
		DataCenter.Instance.RealTimeCash = 1e6;
		Cell<BuildingCell>(BuildingsTableView.Instance, 0).OnButtonClicked();
		run.Run(1);
		Assert.True(GameSave.CheckAchievementStatus(1));
		Assert.Equal(1, GameSave.AchievementCompleted);

		var cell = Cell<AchievementCell>(AchievementsTableView.Instance, 0);
		int gems = GameSave.Gem;
		cell.CollectReward();
		cell.CollectReward();
		run.Run(2);
		Assert.Equal(gems + 5, GameSave.Gem);
		Assert.False(AchievementController.Instance.GetRewardAvailabilities(1));
		Assert.Empty(run.Exceptions);
	}

	// A Spine flow (the UFO's SkeletonFlowController) that has run to its end lets the next finished state start its own.
	[Fact]
	public void ASpineFlowRunToItsEndLetsTheNextFlowStart()
	{
		using var run = GameRun.Started();
		var flows = new GameObject("ufoFlow").AddComponent<SkeletonFlowController>();
		flows.Flows = new[] { new Flow { States = new[] { "fly", "hover" } }, new Flow { States = new[] { "hit", "explode" } } };
		flows.ChangeState("fly");
		run.Run(1);
		Assert.Equal("hover", flows.SkeletonInstance.state.GetCurrent(0).Animation.Name);
		flows.SkeletonInstance.state.SetAnimation(0, "hit", false);
		run.Run(1);
		Assert.Equal("explode", flows.SkeletonInstance.state.GetCurrent(0).Animation.Name);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void TheUfoSpawnsAfterItsTicksAndTappingItExplodesItAndPaysItsEffect()
	{
		using var run = GameRun.Started();
		UFO ufo = EncounterController.Instance.GetComponentInChildren<UFO>();
		Assert.Equal(EncunterStatus.Counting, ufo.EncounterStatus);
		// A draw that is the UFO, not the video car (which comes in about one draw in seven while a video is there); then
		// armed again with the UFO's bag of notes (30 x income/s): 15-30 ticks to go.
		do
			ufo.SetEncounter(-1);
		while (Field<int>(ufo, "innerType") != 0);
		ufo.SetEncounter(10);
		// Ticks of the timer's handler, driven here: in game time a tick takes five steps of over 0.2 s (1.17 s at 30 frames a
		// second), so 30 ticks outlast 30 s.
		for (int i = 0; i < 14; i++)
			EncounterController.Instance.OnTimerUpdate();
		Assert.Equal(EncunterStatus.Counting, ufo.EncounterStatus);
		for (int i = 0; i < 16; i++)
			EncounterController.Instance.OnTimerUpdate();
		Assert.Equal(EncunterStatus.Playing, ufo.EncounterStatus);
		Assert.True(WarningController.Instance.IsPlaying);

		double cash = DataCenter.Instance.RealTimeCash;
		ufo.OnClick();   // the UFO's collider is wired to OnClick in the scene
		run.Run(0.9f);
		Assert.Equal(cash + 30, DataCenter.Instance.RealTimeCash, 6);
		Assert.Equal(1, GameSave.DestroyedUFO);
		EncounterController.Instance.OnTimerUpdate();   // the next tick arms it again
		Assert.Equal(EncunterStatus.Counting, ufo.EncounterStatus);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void TheUfosVideoCarOffersAVideoWhoseGiftIsPaidOnClosingTheRewardPopup()
	{
		using var run = GameRun.Started();
		UFO ufo = EncounterController.Instance.GetComponentInChildren<UFO>();
		// While a video is there, about one draw in seven is the video car, with a mail effect (notes: 200 x income/s).
		do
			ufo.SetEncounter(-1);
		while (Field<int>(ufo, "innerType") != 1);
		Assert.InRange(ufo.AssignedEffectId, 29, 34);
		for (int i = 0; i < 30 && ufo.EncounterStatus != EncunterStatus.Playing; i++)
			EncounterController.Instance.OnTimerUpdate();

		ufo.OnClick();
		run.Run(1);
		ConfirmPopup offer = Assert.IsType<ConfirmPopup>(PopupManager.Instance.activePopup);
		Assert.Equal("Watch a video to get a gift of notes.", offer.popupparams.description);
		offer.ClickConfirmButton();
		run.Run(1);   // the video plays to the end

		SimplePopup reward = PopupManager.Instance.activePopup;
		Assert.Equal("txt_video_reward", reward.popupparams.description);
		double cash = DataCenter.Instance.RealTimeCash;
		reward.CloseThisPopup();
		Assert.Equal(cash + 200, DataCenter.Instance.RealTimeCash, 6);
		Assert.Equal(EncunterStatus.Idle, ufo.EncounterStatus);
		Assert.Empty(run.Exceptions);
	}

	// The fortune's button, pressed, hides (so it can't start a second fortune) and opens the popup.
	[Fact]
	public void TheFortuneShowsOnItsTimerItsButtonHidesOnItsPressItsDrawnCardPaysAndDoubleForFreePlaysAVideo()
	{
		using var run = GameRun.Started();
		Fortune fortune = EncounterController.Instance.GetComponentInChildren<Fortune>();
		// 50-60 ticks of the timer's handler (game time would let the idle player fall asleep at 40 s, which dismisses it).
		for (int i = 0; i < 60 && !fortune.FortuneButton.activeSelf; i++)
			EncounterController.Instance.OnTimerUpdate();
		Assert.True(fortune.FortuneButton.activeSelf);

		run.Play("tap FortuneButton", "wait 1");
		Assert.False(fortune.FortuneButton.activeSelf);
		FortunePopUp popup = fortune.FortunePopUp.GetComponent<FortunePopUp>();
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal(3, popup.DiskIconNumebr.Distinct().Count());   // three different event cards
		// The cards are drawn at random: the middle disk gets card 7 (cash: 120 x income/s, at least 1/s).
		popup.AssignDiskIcon(1, 7);
		// Its fade-in clip's end event; the left disk dragged short of the top goes back to rest; then the middle disk
		// dragged up to the top and let go.
		popup.PlaySymbolAnimation();
		popup.CD_Trans[0].anchoredPosition = new Vector2(-200, 0);
		run.Play("drag CD0 0 20");
		Assert.Equal(new Vector2(-200, 0), popup.CD_Trans[0].anchoredPosition);
		run.Play("drag CD1 0 60");
		Assert.Equal(7, fortune.AssignedEffectId);
		popup.CheckVideoAvail();
		Assert.True(popup.DoubleForFree.activeSelf);

		popup.Free();
		run.Run(1);   // the video plays to the end
		SimplePopup reward = PopupManager.Instance.activePopup;
		Assert.Equal("txt_video_reward", reward.popupparams.description);
		double cash = DataCenter.Instance.RealTimeCash;
		reward.CloseThisPopup();
		Assert.Equal(cash + 240, DataCenter.Instance.RealTimeCash, 6);
		Assert.False(popup.gameObject.activeSelf);
		Assert.Equal(EncunterStatus.Idle, fortune.EncounterStatus);
		Assert.Empty(run.Exceptions);
	}

	static JukeBox OpenJukeBox(GameRun run, System.Action<CasinoView> button)
	{
		MenuController.Instance.SwitchMenu((int)MenuContent.Casino);
		run.Run(1);
		button(GameRun.Find<CasinoView>());
		run.Run(1);
		return GameRun.Find<JukeBox>();
	}

	[Fact]
	public void AFreeSpinStartsTheHourCooldownAndAppliesTheDrawnReward()
	{
		using var run = GameRun.Started();
		JukeBox box = OpenJukeBox(run, c => c.FreeSpin());
		Assert.True(box.gameObject.activeSelf);
		box.OnClickSpin();
		Assert.Equal(3600, GameSave.GameTimeCountDown);
		int reward = GameSave.TemSpinReward;
		Assert.InRange(reward, 15, 17);

		// The reel's fade clips call the frame steps through their animation events, until the last frame.
		run.Run(3);
		LuckyDrawResultPopup result = GameRun.Find<LuckyDrawResultPopup>();
		Assert.NotNull(result);
		Assert.Equal(-1, GameSave.TemSpinReward);
		result.CloseThisPopup();
		double cash = DataCenter.Instance.RealTimeCash;
		box.CloseThisPopup();
		run.Run(1);

		if (reward == 15)
			Assert.Equal(5, GameSave.Gem);   // gems apply at the draw
		else if (reward == 16)
			Assert.True(DataCenter.Instance.RealTimeCash >= cash + 100);   // 100 x max(1, income/s), on closing
		else
			Assert.Equal(5, DataCenter.Instance.TemporaryTapBonus);   // taps x5 for 30 s, on closing
		Assert.Empty(run.Exceptions);
	}

	// After a free spin the casino, opened again, counts down to the next one and locks the free button.
	[Fact]
	public void AfterAFreeSpinTheCasinoOpenedAgainShowsTheCountdownAndLocksTheFreeButton()
	{
		using var run = GameRun.Started();
		JukeBox box = OpenJukeBox(run, c => c.FreeSpin());
		box.OnClickSpin();
		run.Run(3);
		GameRun.Find<LuckyDrawResultPopup>().CloseThisPopup();
		box.CloseThisPopup();
		run.Play("wait 1", "tap MenuButton2", "wait 1");

		CasinoView casino = GameRun.Find<CasinoView>();
		Assert.Matches(@"^0[01]:[0-5]\d:[0-5]\d$", Field<UnityEngine.UI.Text>(casino, "countDownLabel").text);
		Assert.False(Field<UnityEngine.UI.Button>(casino, "freeSpinButton").interactable);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void AStandardSpinCostsTenGemsOrTakesTheNotEnoughGemsPathAndAPremiumSpinGoesToBillingWhichDeclinesIt()
	{
		using var run = GameRun.Started();
		JukeBox box = OpenJukeBox(run, c => c.StandardSpin());
		box.OnClickSpin();
		Assert.Equal(-1, GameSave.TemSpinReward);
		Assert.IsType<ConfirmPopup>(PopupManager.Instance.activePopup);
		Assert.Equal("Not enough Gems. Visit the store?", PopupManager.Instance.activePopup.popupparams.description);
		PopupManager.Instance.CloseNotEnoughGemsPopup();

		GameSave.Gem = 12;
		box.OnClickSpin();
		Assert.Equal(2, GameSave.Gem);
		Assert.InRange(GameSave.TemSpinReward, 15, 17);

		// Premium: billing declines the purchase; the game shows its failure popup, closes its loading popup and draws
		// nothing.
		run.Run(3);
		GameRun.Find<LuckyDrawResultPopup>().CloseThisPopup();
		run.Run(1);
		JukeBox.CurrentSpinType = SpinType.Premium;
		int drawn = GameSave.TemSpinReward;
		box.OnClickSpin();
		run.Run(2);
		Assert.False(PopupManager.Instance.LoadingPopup.gameObject.activeSelf);
		Assert.Equal("The purchase did not go through.", Field<UnityEngine.UI.Text>(GameRun.Find<ReusablePopup>(), "descriptionText").text);
		Assert.False(GameSave.CachedPremiumSpin);
		Assert.Equal(drawn, GameSave.TemSpinReward);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void EffectsPayCashByIncomeAtLeastOnePerSecondGemsAndAShareOfCashLost()
	{
		using var run = GameRun.Started();
		run.Play("tap MenuButton0");
		DataCenter.Instance.RealTimeCash = 100;
		BonusEffectController.ExecuteBonusEffect(10);   // cash 30 x max(1, income/s): no income yet
		Assert.Equal(130, DataCenter.Instance.RealTimeCash, 6);
		GameSave.AddInvestmentByKey(1, 24);
		DataCenter.Instance.RealTimeCash = 1e6;
		Cell<BuildingCell>(BuildingsTableView.Instance, 0).OnButtonClicked();
		double income = DataCenter.Instance.BasicInvestmentIncrease, cash = DataCenter.Instance.RealTimeCash;
		Assert.True(income > 1);
		BonusEffectController.ExecuteBonusEffect(10);
		Assert.Equal(cash + 30 * income, DataCenter.Instance.RealTimeCash, 6);

		BonusEffectController.ExecuteBonusEffect(14);   // 1 gem, and a doubled gem effect is still 1
		BonusEffectController.ExecuteBonusEffect(14, true);
		Assert.Equal(2, GameSave.Gem);

		cash = DataCenter.Instance.RealTimeCash;
		BonusEffectController.ExecuteBonusEffect(5);    // the event card that loses a quarter of the cash
		Assert.Equal(cash * 0.75, DataCenter.Instance.RealTimeCash, 6);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void ATimedTapBoostMultipliesTapsUntilItsPeriodEnds()
	{
		using var run = GameRun.Started();
		BonusEffectController.ExecuteBonusEffect(12);   // taps x2 for 20 s
		Assert.True(BonusEffectController.IsTapEffectCounting);
		Assert.Equal(2, DataCenter.Instance.TemporaryTapBonus);
		run.Run(15);
		Assert.Equal(2, DataCenter.Instance.TemporaryTapBonus);
		Assert.True(GameSave.TapEffectPeriod > 0);
		run.Run(6);   // the period ends; its 2 s end animation plays
		Assert.False(BonusEffectController.IsTapEffectCounting);
		Assert.Equal(0, GameSave.TapEffectPeriod);
		// A boost granted during that animation keeps its multiplier.
		BonusEffectController.ExecuteBonusEffect(12);
		run.Run(3);
		Assert.Equal(2, DataCenter.Instance.TemporaryTapBonus);
		run.Run(21);   // its period, then the end animation
		Assert.False(BonusEffectController.IsTapEffectCounting);
		Assert.Equal(1, DataCenter.Instance.TemporaryTapBonus);
		Assert.Empty(run.Exceptions);
	}
}
