using System;
using CalviNor;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FreshSaveGoesThroughTheAgeGateIntoAStartedGameAndTheNextStartResumes()
	{
		string folder;
		double cash;
		using (var run = new GameRun())
		{
			folder = run.SaveFolder;
			run.Run(6);
			// No country is known, so the COPPA age gate asks for a birthday.
			BirthdayPopup popup = GameRun.Find<BirthdayPopup>();
			Assert.NotNull(popup);
			Assert.False(GameController.IsLoadedScene && GameRun.Find<GameController>() != null);

			popup.SelectDate();
			DateSelectionView picker = GameRun.Find<DateSelectionView>();
			run.Run(1);
			picker.SetDate();
			// The picker's OnDateSelected event is wired to the popup's handler in the view.
			popup.OnDateSelected(new DateTime(2000, 1, 1));
			popup.EnterGame();
			run.Run(6);

			Assert.NotNull(GameRun.Find<GameController>());
			Assert.True(GameController.IsGameStart);
			Assert.False(GameSave.IsTutorial);
			Assert.Equal(7, DataCenter.Instance.TaskList.Count);
			Assert.NotNull(TaskController.Instance.TaskInformation);
			Assert.Equal(23, DataCenter.Instance.AchievementList.Count);
			Assert.Equal(new DateTime(2000, 1, 1).ToString(), GameSave.Birthday);

			// The heartbeat adds the passive income of an owned building, and saves it every 5 s.
			DataCenter.Instance.RealTimeCash = 1000;
			Assert.True(ActionController.Instance.InvestmentPurchase(1));
			run.Run(6);
			cash = double.Parse(GameSave.Cash);
			Assert.True(cash > 1000 - 60);
			Assert.Empty(run.Exceptions);
		}

		using (var run = new GameRun(folder))
		{
			run.Run(6);
			Assert.Null(GameRun.Find<BirthdayPopup>());
			Assert.True(GameController.IsGameStart);
			Assert.Null(GameRun.Find<TutorialEntry>());
			Assert.Equal(1, GameSave.GetInvestmentAmountByKey(1));
			Assert.True(double.Parse(GameSave.Cash) >= cash);
			Assert.Empty(run.Exceptions);
		}
	}
}
