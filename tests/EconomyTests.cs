/*
 * Game-level xUnit tests of the economy, each asserting cash, gems, save values and shown texts
 * after driving the game. A game test starts a run with GameRun.Started, or builds a new GameRun
 * over an earlier run's SaveFolder, then acts through input handlers, cell clicks, scripted Play
 * commands or direct calls, and advances game time with Run. Each such test ends by asserting that
 * the run recorded no exceptions. The static import of GameRun supplies the unqualified Cell,
 * Field and SetField helpers, which reach the private fields of game objects. The number-display,
 * random-draw and sort tests call their helpers directly, with no run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using CalviNor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static GameRun;

public class EconomyTests
{
	[Fact]
	public void TappingThePlanetPaysTheTapValueIntoTheShownCash()
	{
		using var run = GameRun.Started();
		DataCenter.Instance.RealTimeCash = 1000;
		Assert.Equal(1, DataCenter.Instance.GetIncreaseByTap());
		// Gives the private shakeCurve a fixed rise and fall (0 at both ends, 1 at the middle), so
		// the scale FirstShakeStep reads is the same on each tap.
		SetField(TapEffectController.Instance, "shakeCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0)));
		Transform counter = TopPanelReference.instance.TapIncreaseText;
		// Steps one frame at a time, for at most 60 frames, until the counter's x scale leaves 1,
		// and returns that first changed scale; if it never changes, it returns 1 and the range
		// check below fails.
		float FirstShakeStep()
		{
			for (int i = 0; i < 60 && counter.localScale.x == 1; i++)
				Driver.Step();
			return counter.localScale.x;
		}

		GameRun.Find<ScrollInput>().OnPointerUp(new PointerEventData { pressPosition = new Vector2(500, 300) });
		float first = FirstShakeStep();
		// One second lets the coin reach the counter, and the tap be paid, before the cash is
		// checked.
		run.Run(1);

		// The coin flies to the counter, then the tap is paid; the counter's shake grows from its rest size each time.
		Assert.Equal(1001, DataCenter.Instance.RealTimeCash);
		Assert.Equal("1.001k", TopPanelReference.instance.TotalCapacity.text);
		Assert.InRange(first, 1.01f, 1.19f);
		GameRun.Find<ScrollInput>().OnPointerUp(new PointerEventData { pressPosition = new Vector2(500, 300) });
		// The second tap's first shake step must equal the first tap's exactly.
		Assert.Equal(first, FirstShakeStep());
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void DraggingThePlanetTurnsItToTheNextBuildingAndTheReleaseIsNoTap()
	{
		using var run = GameRun.Started();
		DataCenter.Instance.RealTimeCash = 1000;
		ScrollInput input = GameRun.Find<ScrollInput>();
		Assert.True(PlanetController.Instance.EnableDrag);
		Assert.Equal(0, GameSave.FocusingBuilding);

		input.OnPointerDown(new PointerEventData());
		// Each step turns at most 8 degrees; past half of the 35 degrees between buildings the next one has the focus.
		for (int i = 0; i < 3; i++)
			input.OnDrag(new PointerEventData { delta = new Vector2(100, 0) });
		// Three steps of at most 8 degrees give 24 degrees, past 17.5, so building 1 has the
		// focus.
		Assert.Equal(24, PlanetController.Instance.PlanetRotation);
		Assert.Equal(1, GameSave.FocusingBuilding);

		input.OnPointerUp(new PointerEventData { delta = new Vector2(100, 0) });
		input.OnPointerClick(new PointerEventData());
		run.Run(1);

		// Neither the release after the drag nor the click after it paid a tap: the cash is still
		// 1000.
		Assert.Equal(1000, DataCenter.Instance.RealTimeCash);
		Assert.Empty(run.Exceptions);
	}

	// A snapping scroll view released after a drag with no fling comes to rest on a snap point; grabbed again while it
	// coasts there, it holds still under the finger until the release.
	[Fact]
	public void ASnapScrollViewComesToRestOnASnapPointAndHoldsStillWhenGrabbedWhileItCoasts()
	{
		using var run = GameRun.Started();
		var view = new GameObject("snapView").AddComponent<SnapScrollView>();
		run.Play("drag snapView 230 0");
		// Grabbed while it coasts: the engine's press stops the fling.
		view.OnBeginDrag(new PointerEventData());
		view.velocity = Vector2.zero;
		Vector2 held = view.content.anchoredPosition;
		run.Run(1);
		// Assert.Equal compares through Vector2.Equals, which checks the components exactly, not
		// within the 1e-5 of ==.
		Assert.Equal(held, view.content.anchoredPosition);
		view.OnEndDrag(new PointerEventData());
		run.Run(3);
		// Three seconds after the release the content rests exactly at x = 200, a snap point, not
		// at the 230 it was dragged to.
		Assert.Equal(new Vector2(200, 0), view.content.anchoredPosition);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void BuyingABuildingPaysItsPriceAndTheCellShowsTheNextPrice()
	{
		using var run = GameRun.Started();
		run.Play("tap MenuButton0");
		DataCenter.Instance.RealTimeCash = 1000;
		var cell = Cell<BuildingCell>(BuildingsTableView.Instance, 0);
		Assert.Equal("60", Field<Text>(cell, "price").text);

		cell.OnButtonClicked();

		// 1000 - 60 = 940.
		Assert.Equal(940, DataCenter.Instance.RealTimeCash);
		Assert.Equal(1, GameSave.GetInvestmentAmountByKey(1));
		// The next price is 60 × 1.15 = 69.
		Assert.Equal("69", Field<Text>(cell, "price").text);
		Assert.Equal("+ 1/s x 1", Field<Text>(cell, "buildingDescription").text);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void ABuildingsPriceGrowsByItsModifierPerOwnedAClickWithinTheLockAndOneWithTooLittleCashBuyNothing()
	{
		using var run = GameRun.Started();
		run.Play("tap MenuButton0");
		DataCenter.Instance.RealTimeCash = 300;
		var cell = Cell<BuildingCell>(BuildingsTableView.Instance, 0);

		cell.OnButtonClicked();
		cell.OnButtonClicked();
		Assert.Equal(1, GameSave.GetInvestmentAmountByKey(1));
		// Waiting 0.3 s lets the next click clear the click lock.
		run.Run(0.3f);
		cell.OnButtonClicked();
		run.Run(0.3f);
		cell.OnButtonClicked();
		run.Run(0.3f);

		// The second click fell within the 0.2 s lock; three bought, the next costs 60 x 1.15^3.
		Assert.Equal(3, GameSave.GetInvestmentAmountByKey(1));
		Assert.Equal(60 * Math.Pow(1.15, 3), DataCenter.Instance.GetInvestmentPriceById(1), 9);
		Assert.Equal("91", Field<Text>(cell, "price").text);
		// After paying 60 + 69 + 79.35 the cash left is 91.65, which still covers 91.25; 90 does
		// not, so this click must buy nothing.
		DataCenter.Instance.RealTimeCash = 90;
		cell.OnButtonClicked();
		Assert.Equal(3, GameSave.GetInvestmentAmountByKey(1));
		Assert.Equal(90, DataCenter.Instance.RealTimeCash);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void BuyingAMinerRaisesTheTapValueAndTheCellShowsTheNextLevel()
	{
		using var run = GameRun.Started();
		run.Play("tap MenuButton1");
		List<UpgradeCell> cells = Field<List<UpgradeCell>>(BaseUpgradeView.Instance, "cellList");
		DataCenter.Instance.RealTimeCash = 1000;
		Assert.Equal("200", Field<Text>(cells[0], "price").text);

		cells[0].OnButtonClicked();

		// The price of 200 is taken from the 1000.
		Assert.Equal(800, DataCenter.Instance.RealTimeCash);
		Assert.Equal(2, GameSave.MinerLevel);
		Assert.Equal(2, DataCenter.Instance.GetIncreaseByTap());
		Assert.Equal("2", Field<Text>(cells[0], "currentLevel").text);
		Assert.Equal("2/tap", Field<Text>(cells[0], "description").text);
		Assert.Equal("320", Field<Text>(cells[0], "price").text);

		// With too little cash nothing is bought.
		run.Run(0.3f);
		DataCenter.Instance.RealTimeCash = 100;
		cells[0].OnButtonClicked();
		Assert.Equal(2, GameSave.MinerLevel);
		Assert.Equal(100, DataCenter.Instance.RealTimeCash);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void UpgradingTheBaseBuildingLoadsThePrefabOfItsLevel()
	{
		using var run = GameRun.Started();
		// The same array is read again after the upgrade, so the upgrade has to replace the entry
		// in this array, not only the object in the scene.
		Transform[] buildings = Field<Transform[]>(PlanetController.Instance, "buildings");
		Assert.Equal("Tier_0_1(Clone)", buildings[0].name);

		PlanetController.Instance.UpgradeBaseBuilding(2);

		Assert.Equal(2, GameSave.BaseBuildingLevel);
		// At level 2 the base building's object is a clone of the Tier_0_3 prefab.
		Assert.Equal("Tier_0_3(Clone)", buildings[0].name);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void UpgradingTheOfflineStorageRaisesItsVolumeAndTheCellShowsTheNextLevel()
	{
		using var run = GameRun.Started();
		run.Play("tap MenuButton1");
		List<UpgradeCell> cells = Field<List<UpgradeCell>>(BaseUpgradeView.Instance, "cellList");
		DataCenter.Instance.RealTimeCash = 1000;
		// At level 1 the storage holds 1000.
		Assert.Equal("1000", Field<Text>(cells[1], "description").text);

		cells[1].OnButtonClicked();

		// The storage upgrade costs 500 of the 1000.
		Assert.Equal(500, DataCenter.Instance.RealTimeCash);
		Assert.Equal(2, GameSave.OfflineContainerLevel);
		Assert.Equal(2800, DataCenter.Instance.OfflineContainerVolume);
		Assert.Equal("2", Field<Text>(cells[1], "currentLevel").text);
		Assert.Equal("2.800k", Field<Text>(cells[1], "description").text);
		Assert.Equal("1.100k", Field<Text>(cells[1], "price").text);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void AGapOfOverAMinuteSinceTheLastSessionOpensTheOfflineBonusAndCollectingPaysIt()
	{
		using var run = ResumedAfter(400);
		OfflineBonus popup = GameRun.Find<OfflineBonus>();
		Assert.NotNull(popup);
		// Income with the friend bonus times the gap (and the few seconds the test took), under the 1000 the storage holds.
		double claim = double.Parse(GameSave.OfflineClaimAmount), income = DataCenter.Instance.BasicInvestmentIncrease;
		Assert.InRange(claim, Math.Round(income * 400 + 100), Math.Round(income * 420 + 100));
		// The popup's text is the claim followed by one space.
		Assert.Equal(claim + " ", popup.OfflineBonusValue.text);

		double cash = DataCenter.Instance.RealTimeCash;
		popup.CollectOfflineBonus();
		run.Run(1);

		// At least, not exactly, since income keeps coming in during the second that runs after
		// collecting.
		Assert.True(DataCenter.Instance.RealTimeCash >= cash + claim);
		Assert.Equal("0", GameSave.OfflineClaimAmount);
		// Collecting closes the popup: none is found any more.
		Assert.Null(GameRun.Find<OfflineBonus>());
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void TheOfflineClaimIsCappedAtTheStorageVolume()
	{
		using var run = ResumedAfter(5000);
		// 5000 s of income plus the 100 would pass the storage volume of 1000, so the claim is
		// 1000.
		Assert.Equal("1000", GameSave.OfflineClaimAmount);
		Assert.Equal("1000 ", GameRun.Find<OfflineBonus>().OfflineBonusValue.text);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void SuperchargingWithGemsStartsTheBoostAndWithTooFewGemsOffersTheStore()
	{
		using var run = GameRun.Started();
		run.Play("tap MenuButton4", "tap StoreTab1");
		GameSave.Gem = 25;
		var tapBoost = Cell<SuperchargeCell>(SuperchargeTableView.Instance, 0);
		// The shown price carries three leading spaces.
		Assert.Equal("   20", Field<Text>(tapBoost, "price").text);

		tapBoost.OnButtonClicked();

		// Effect 35: taps pay 5 times as much for 300 s.
		Assert.Equal(5, GameSave.Gem);
		Assert.Equal("5", TopPanelReference.instance.TotalGem.text);
		Assert.Equal(5, DataCenter.Instance.GetIncreaseByTap());

		var investmentBoost = Cell<SuperchargeCell>(SuperchargeTableView.Instance, 1);
		investmentBoost.OnButtonClicked();
		run.Run(1);

		Assert.Equal(5, GameSave.Gem);
		// The investment boost was not started: 5 gems do not cover its price, and the bonus stays
		// at 1.
		Assert.Equal(1, DataCenter.Instance.TemporaryInvestmentBonus);
		ConfirmPopup popup = GameRun.Find<ConfirmPopup>();
		Assert.NotNull(popup);
		Assert.Equal("Not enough Gems. Visit the store?", Field<Text>(popup, "descriptionText").text);
		// Shown again, the reused popup's description keeps its height.
		float height = Field<RectTransform>(popup, "DescriptionTransform").GetHeight();
		PopupManager.Instance.CloseNotEnoughGemsPopup();
		investmentBoost.OnButtonClicked();
		// After closing, a second refused click shows the same popup object again, not a new one.
		Assert.Same(popup, GameRun.Find<ConfirmPopup>());
		Assert.Equal(height, Field<RectTransform>(popup, "DescriptionTransform").GetHeight());
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void ASuperchargeForRealMoneyGoesToBillingWhichDeclinesIt()
	{
		using var run = GameRun.Started();
		run.Play("tap MenuButton4", "tap StoreTab1");
		var cell = Cell<SuperchargeCell>(SuperchargeTableView.Instance, 3);
		Assert.Equal("4.99", Field<Text>(cell, "price").text);

		cell.OnButtonClicked();
		run.Run(1);

		// The purchase is declined, so the double-currency flag stays unset.
		Assert.False(GameSave.IsDoubleCurrency);
		Assert.False(PopupManager.Instance.LoadingPopup.gameObject.activeSelf);
		// The shown popup carries the text key for a failed purchase, not a translated text.
		Assert.Equal("txt_IAP_fail", PopupManager.Instance.activePopup.popupparams.description);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void ATimedLoaderClosedByTheBackKeyDoesNotLaterCloseTheNextLoader()
	{
		using var run = GameRun.Started();
		PopupManager.Instance.ShowLoadingPopup(true, null, true, 10);
		run.Play("wait 2", "key Escape", "wait 1");
		Assert.False(PopupManager.Instance.LoadingPopup.gameObject.activeSelf);

		PopupManager.Instance.ShowLoadingPopup();
		// The first loader was timed for 10 s at the start; 2 + 1 + 10 = 13 s have now passed, so
		// had its timer survived the back key it would have closed this second loader.
		run.Run(10);
		Assert.True(PopupManager.Instance.LoadingPopup.gameObject.activeSelf);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void ExchangingGemsPaysCashForTheIncomeAndWithTooFewGemsOffersTheStore()
	{
		using var run = GameRun.Started();
		run.Play("tap MenuButton4", "tap StoreTab2");
		GameSave.Gem = 15;
		DataCenter.Instance.RealTimeCash = 0;
		var cell = Cell<ExchangeCell>(ExchangeTableView.Instance, 0);
		Assert.Equal("600", Field<Text>(cell, "exchangeAmount").text);
		Assert.Equal("10", Field<Text>(cell, "price").text);

		cell.OnButtonClicked();

		// No income yet, so the floor of 1/s: 600 s worth of it.
		Assert.Equal(600, DataCenter.Instance.RealTimeCash);
		Assert.Equal(5, GameSave.Gem);
		Assert.Equal("5", TopPanelReference.instance.TotalGem.text);

		cell.OnButtonClicked();
		run.Run(1);

		// With 5 gems left the 10-gem exchange is refused: cash and gems stay, and the store offer
		// pops up.
		Assert.Equal(600, DataCenter.Instance.RealTimeCash);
		Assert.Equal(5, GameSave.Gem);
		Assert.NotNull(GameRun.Find<ConfirmPopup>());
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void TheGameDataIsReadFromTheSettingFilesWithEachBuildingsPriceByTheNumberOwned()
	{
		using var run = GameRun.Started();
		// The JSON file is read from the Resources folder beside the test binary.
		string path = Path.Combine(AppContext.BaseDirectory, "Resources", "GameSetting", "GameConfiguration.json");
		using JsonDocument file = JsonDocument.Parse(File.ReadAllText(path));

		JsonElement investments = file.RootElement.GetProperty("investmentList");
		Assert.Equal(investments.GetArrayLength(), DataCenter.Instance.AmountOfInvestment);
		foreach (JsonElement entry in investments.EnumerateArray())
		{
			Investment investment = DataCenter.Instance.GetInvestmentById(entry.GetProperty("id").GetInt32());
			Assert.Equal(entry.GetProperty("name").GetString(), investment.Name);
			Assert.Equal(entry.GetProperty("iconName").GetString(), investment.IconName);
			Assert.Equal(entry.GetProperty("baseCps").GetDouble(), investment.BaseCps);
			double cost = entry.GetProperty("cost").GetDouble(), modifier = entry.GetProperty("priceModifier").GetDouble();
			Assert.Equal(cost, DataCenter.Instance.GetInvestmentPriceById(investment.Id));
			// The cost after owning 7 is the base cost times the modifier to the 7th power, to 6
			// digits.
			Assert.Equal(cost * Math.Pow(modifier, 7), investment.GetCost(7), 6);
		}

		JsonElement miners = file.RootElement.GetProperty("minerList");
		// There are as many miner levels as entries in minerList.
		Assert.Equal(miners.GetArrayLength(), DataCenter.Instance.MaxMinerLevel);
		Assert.Equal(miners[2].GetProperty("cost").GetDouble(), DataCenter.Instance.MinerList[2].Cost);
		Assert.Equal(miners[2].GetProperty("modifier").GetDouble(), DataCenter.Instance.MinerList[2].Modifier);

		SuperCharge boost = DataCenter.Instance.SuperChargeList[3];
		// Entry 3 of the supercharge list is paid in real money, the cell whose 4.99 price the
		// billing test uses.
		Assert.Equal("supercharge05", boost.BundleID);
		Assert.Equal(StoreCurrency.RealCurrency, boost.CurrencyType);
		Assert.Equal(StoreCurrency.PremiumCurrency, DataCenter.Instance.SuperChargeList[0].CurrencyType);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void ARandomDrawNeverPicksAZeroWeightAndFollowsTheWeights()
	{
		// (A zero weight in front could still come up on a draw of exactly 0, one in 2^24: the code's own edge.)
		var weights = new List<ProbabilitySet> { new ProbabilitySet(8, 3), new ProbabilitySet(9, 0), new ProbabilitySet(10, 1), new ProbabilitySet(11, 0) };
		var counts = new Dictionary<int, int> { { 8, 0 }, { 9, 0 }, { 10, 0 }, { 11, 0 } };
		for (int i = 0; i < 8000; i++)
			counts[Calculation.GetRandomID(weights)]++;

		Assert.Equal(0, counts[9] + counts[11]);
		// Weights 3 and 1 give id 8 three draws in four, 6000 of 8000 on average; the range allows
		// 300 either way.
		Assert.InRange(counts[8], 5700, 6300);
		// returnType 1 gives the index, not the id.
		Assert.Equal(0, Calculation.GetRandomID(new List<ProbabilitySet> { new ProbabilitySet(7, 1) }, 1));
	}

	[Fact]
	public void LargeNumbersShowWithTheirUnitTerm()
	{
		Assert.Equal("1000", Calculation.GetSignificantDisplay(1000));
		Assert.Equal("1.001 k", Calculation.GetSignificantDisplay(1001));
		Assert.Equal("999.99 k", Calculation.GetSignificantDisplay(999990));
		Assert.Equal("1.0000 M", Calculation.GetSignificantDisplay(1e6));
		Assert.Equal("12.346 M", Calculation.GetSignificantDisplay(12345678));
		Assert.Equal("123.00 M", Calculation.GetSignificantDisplay(123e6));   // three whole digits keep two decimals
		Assert.Equal("1.0000 M", Calculation.GetSignificantDisplay(999999));   // rounding up to the next unit
		Assert.Equal("1.0000 aa", Calculation.GetSignificantDisplay(1e9));
		Assert.Equal("1.0000 zz", Calculation.GetSignificantDisplay(1e84));
		// From aa at 1e9 to zz at 1e84 is 25 steps of a thousand; 1e87 is past zz, so the exponent
		// is shown instead.
		Assert.Equal("1.0000 E87", Calculation.GetSignificantDisplay(1e87));

		string unit;
		// With 3 significant digits, 999.4 shows as 999 and needs no unit.
		Assert.Equal("999", Calculation.GetSignificantDisplay(999.4, out unit, 3));
		Assert.Equal("", unit);
		Assert.Equal("1.23", Calculation.GetSignificantDisplay(1234567, out unit, 3));
		Assert.Equal("M", unit);
		Assert.Equal("123", Calculation.GetSignificantDisplay(123456, out unit, 3));
		Assert.Equal("k", unit);
		Assert.Equal("123.00", Calculation.GetSignificantDisplay(123e6, out unit));
		Assert.Equal("M", unit);
		// With 3 digits 9.996 M rounds up to 10.0 and stays in M.
		Assert.Equal("10.0", Calculation.GetSignificantDisplay(9996000, out unit, 3));
		Assert.Equal("M", unit);
	}

	// The natural order compares digit runs by their value, runs too long for an int (IDs, timestamps) too.
	[Fact]
	public void TheNaturalOrderComparesLongDigitRunsByTheirValue()
	{
		// 3000000000 and 20240101123000 are both above the int maximum of 2147483647.
		string[] names = { "id20240101123000", "id9", "id3000000000" };
		Array.Sort(names, new AlphanumComparatorFast());
		Assert.Equal(new[] { "id9", "id3000000000", "id20240101123000" }, names);
	}

	[Fact]
	public void TheSaveIsReadBackByTheNextStart()
	{
		string folder;
		using (var first = GameRun.Started())
		{
			folder = first.SaveFolder;
			DataCenter.Instance.RealTimeCash = 1000;
			GameSave.Gem = 42;
			Assert.True(ActionController.Instance.InvestmentPurchase(1));
			// Each wait clears the click lock before the next purchase.
			first.Run(0.3f);
			Assert.True(ActionController.Instance.InvestmentPurchase(1));
			first.Run(0.3f);
			Assert.True(ActionController.Instance.MinerPurchase());
			first.Run(0.3f);
			Assert.True(ActionController.Instance.OfflineContainerPurchase());
			Assert.Empty(first.Exceptions);
		}

		// A new run over the same save folder, started as a fresh launch.
		using var run = new GameRun(folder);
		// Eight seconds let the start finish before the save values are read.
		run.Run(8);
		Assert.True(GameController.IsGameStart);
		Assert.Equal(2, GameSave.GetInvestmentAmountByKey(1));
		Assert.Equal(60 * 1.15 * 1.15, DataCenter.Instance.GetInvestmentPriceById(1), 9);
		Assert.Equal(2, GameSave.MinerLevel);
		Assert.Equal(2, DataCenter.Instance.GetIncreaseByTap());
		Assert.Equal(2800, DataCenter.Instance.OfflineContainerVolume);
		Assert.Equal(42, GameSave.Gem);
		Assert.Equal("42", TopPanelReference.instance.TotalGem.text);
		// The lowest bound is 1000 - 60 - 69 - 200 - 500 = 171, all four purchases paid and
		// nothing earned since.
		Assert.InRange(DataCenter.Instance.RealTimeCash, 1000 - 60 - 69 - 200 - 500, 1000);
		Assert.Empty(run.Exceptions);
	}

	/// <summary>
	/// The next start of a save owning a building, away for that many seconds with 100 not yet collected. Its first main
	/// screen queues the one-time happy dance popup first; the user closes it.
	/// </summary>
	static GameRun ResumedAfter(int seconds)
	{
		string folder;
		using (var first = GameRun.Started())
		{
			folder = first.SaveFolder;
			// 60 is exactly the first building's price, so one purchase succeeds.
			DataCenter.Instance.RealTimeCash = 60;
			Assert.True(ActionController.Instance.InvestmentPurchase(1));
		}
		var run = new GameRun(folder);
		// Set once the run over the folder exists but before any time passes, moving the last
		// session back by the given seconds.
		GameSave.LastActiveTime = Timer.CurrentTime - seconds;
		GameSave.OfflineClaimAmount = "100";
		run.Run(8);
		// Closes the happy dance popup found by its name, so the offline bonus popup can be
		// checked.
		Array.Find(UnityEngine.Object.FindObjectsOfType<SimplePopup>(), p => p.name.StartsWith("HappyDancePopup")).CloseThisPopup();
		run.Run(1);
		return run;
	}
}
