using System;
using System.IO;
using System.Linq;
using CalviNor;
using Muneris.Virtualgood;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameRun;

/// <summary>
/// The services the game reaches and that aren't here (store, ads, cloud save, game services, Facebook, PlayFab),
/// each from its button to the stand-in's answer on the online device, and one on the game's no-connection path; and the
/// settings, language and bottom menu.
/// </summary>
public class ServiceTests
{
	static string[] Texts(Component view)
	{
		return view.GetComponentsInChildren<Text>(true).Select(t => t.text).ToArray();
	}

	/// <summary>The popup shown last (the queue's or one shown at once), if it is on screen.</summary>
	static SimplePopup Shown()
	{
		SimplePopup popup = PopupManager.Instance.activePopup;
		return popup != null && popup.gameObject.activeSelf ? popup : null;
	}

	static SettingMenu OpenSettings(GameRun run)
	{
		// The top panel's settings button.
		TopPanelController.Instance.ClickEventForPopUp(1);
		run.Run(1);
		SettingMenu settings = GameRun.Find<SettingMenu>();
		Assert.NotNull(settings);
		Assert.Same(settings, Shown());
		return settings;
	}

	// J15: the game's no-connection branch, on a device the test takes offline: buying a gem pack warns of no connection
	// and adds nothing; no loading popup is left behind.
	[Fact]
	public void BuyingAGemPackOfflineShowsTheNoConnectionWarningAndAddsNoGems()
	{
		using var run = GameRun.Started();
		run.Play("tap MenuButton4");
		Driver.Offline = true;
		int gems = GameSave.Gem;
		GemCell pack = Cell<GemCell>(GemTableView.Instance, 0);
		Assert.Contains("100 Gems", Texts(pack));
		Assert.Contains("0.99", Texts(pack));

		pack.OnButtonClicked();
		run.Run(2);

		SimplePopup warning = Shown();
		Assert.NotNull(warning);
		Assert.Contains("No internet connection. Please try again later.", Texts(warning));
		Assert.True(PopupManager.Instance.LoadingPopup == null || !PopupManager.Instance.LoadingPopup.gameObject.activeSelf);
		Assert.Equal(gems, GameSave.Gem);
		Assert.Empty(run.Exceptions);
	}

	// J15: a gem pack's button goes through InAppPurchase's loading popup to billing: unpaid, the loading popup closes,
	// the game shows its purchase-failed popup and adds nothing; paid (the stand-in's test hook), the gems come through
	// the acknowledgment's remote credit, with the success popup, and the cached credit is cleared.
	[Fact]
	public void APurchaseTheStoreDeclinesShowsTheFailurePopupAndAPaidOneAddsTheGemsThroughTheRemoteCredit()
	{
		using var run = GameRun.Started();
		run.Play("tap MenuButton4");
		int gems = GameSave.Gem;
		GemCell pack = Cell<GemCell>(GemTableView.Instance, 0);
		// The store's price replaces the table's "$ " price.
		Assert.Contains("0.99", Texts(pack));

		pack.OnButtonClicked();
		run.Run(1);
		Assert.False(PopupManager.Instance.LoadingPopup.gameObject.activeSelf);
		Assert.Contains("The purchase did not go through.", Texts(Shown()));
		Assert.Equal(PurchaseStatus.Fail, PluginWrapper.CurrentPurchaseStatus);
		Assert.Equal(gems, GameSave.Gem);
		Shown().CloseThisPopup();
		run.Run(1);

		VirtualGoods.TestPurchasePays = true;
		pack.OnButtonClicked();
		run.Run(1);
		Assert.Equal(gems + 100, GameSave.Gem);
		Assert.Equal(PurchaseStatus.Suceess, PluginWrapper.CurrentPurchaseStatus);
		Assert.Contains("Thank you! Your purchase is complete.", Texts(Shown()));
		Assert.Empty(PluginWrapper.Instance.CachedRemoteCredits.RemoteCreditList);
		Assert.Equal(string.Empty, GameSave.CachedRemoteCredits);
		Assert.Empty(run.Exceptions);
	}

	// J15: restoring purchases from the settings goes to billing, which finds nothing to restore and no error: the game
	// closes its loading popup and says the purchases are restored.
	[Fact]
	public void RestoringPurchasesFindsNothingAndTheGameSaysTheyAreRestored()
	{
		using var run = GameRun.Started();
		SettingMenu settings = OpenSettings(run);

		settings.onClickBottomButton(3);
		run.Run(1);

		Assert.True(SettingMenu.restorePurchaseButtonClicked);
		Assert.False(PopupManager.Instance.LoadingPopup.gameObject.activeSelf);
		Assert.Contains("Your purchases have been restored.", Texts(Shown()));
		Assert.Empty(run.Exceptions);
	}

	// J16: with a cargo that turns on the special event bundle package_201705 (the README's), the bundle's button shows
	// on the main screen and opens its offer; Buy Now goes to billing, which declines, and the game's failure popup
	// shows. The store lists the bundle's cell first.
	[Fact]
	public void ACargoBundleShowsItsButtonAndOfferWhosePurchaseIsDeclinedAndItsStoreCell()
	{
		string folder = Directory.CreateTempSubdirectory("game-").FullName;
		File.WriteAllText(Path.Combine(folder, "MunerisCargo.json"), @"{ ""SpecialEventBundle"": { ""enabled"": true, ""bundles"": {
			""package_201705"": { ""id"": 1, ""bundleID"": ""package_201705"", ""name"": ""Spring bundle: {0} Gems"", ""desciption"": """",
				""price"": 4.99, ""quantity"": 100, ""consumable"": false, ""endDate"": ""2060-12-31T00:00:00"" } } } }");
		using var run = GameRun.Started(folder);

		SpecialEventButton button = GameRun.Find<SpecialEventButton>();
		Assert.NotNull(button);
		button.SpecialEventButtonOnClick();
		run.Run(1);
		LimitedTimeOffersPopup offer = Assert.IsType<LimitedTimeOffersPopup>(Shown());
		Assert.Contains("4.99", Texts(offer));

		int gems = GameSave.Gem;
		offer.BuyNowButtonOnClick();
		run.Run(1);
		Assert.False(offer.gameObject.activeSelf);
		Assert.Contains("The purchase did not go through.", Texts(Shown()));
		Assert.Equal(gems, GameSave.Gem);
		Shown().CloseThisPopup();

		run.Play("tap MenuButton4");
		Assert.Contains("Spring bundle: 100 Gems", Texts(Cell<SpecialEventBundleCell>(GemTableView.Instance, 0)));
		Assert.Contains("100 Gems", Texts(Cell<GemCell>(GemTableView.Instance, 1)));
		Assert.Empty(run.Exceptions);
	}

	// J16: a bundle's countdown (TimerText) started with its time already up runs its time-up action once; one started
	// again while it runs (its store cell refreshed) still counts a second a second.
	[Fact]
	public void ACountdownStartedWithItsTimeUpRunsItsActionOnceAndOneStartedAgainCountsASecondASecond()
	{
		using var run = GameRun.Started();
		int ups = 0;
		new GameObject("timerText").AddComponent<TimerText>().StartTimer(1, () => ups++);
		run.Run(3);
		Assert.Equal(1, ups);

		var label = new GameObject("timerText");
		label.AddComponent<Text>();
		TimerText timer = label.AddComponent<TimerText>();
		timer.StartTimer(100, null);
		timer.StartTimer(100, null);
		run.Run(5);
		Assert.InRange(timer.remainingTime, 95, 97);
		Assert.Empty(run.Exceptions);
	}

	// J17: the free-gems row plays a rewarded video; watched to the end, it pays 1 gem as the coin lands, and the next
	// video is there at once. A video that fails or is skipped (the ad network answers false) pays nothing. The free-notes
	// row's video pays the notes it shows, not a gem.
	[Fact]
	public void TheFreeRowsPlayAVideoAndPayAGemOrTheNotesShown()
	{
		using var run = GameRun.Started();
		run.Play("tap MenuButton4");
		int gems = GameSave.Gem;
		GemCell free = Cell<GemCell>(GemTableView.Instance, 3);
		Assert.Contains("1 Free Gem", Texts(free));
		Assert.Contains("Watch", Texts(free));
		Button watch = free.GetComponentsInChildren<Button>(true).Single();
		Assert.True(watch.interactable);

		free.GetReward(false);
		run.Run(2);
		Assert.Equal(gems, GameSave.Gem);

		free.OnButtonClicked();
		run.Run(2);

		Assert.Equal(gems + 1, GameSave.Gem);
		Assert.True(watch.interactable);

		GemCell notes = Cell<GemCell>(GemTableView.Instance, 4);
		Assert.Contains("600 Free Notes", Texts(notes));
		DataCenter.Instance.RealTimeCash = 0;
		notes.OnButtonClicked();
		run.Run(2);
		Assert.Equal(gems + 1, GameSave.Gem);
		Assert.InRange(DataCenter.Instance.RealTimeCash, 600, 610);
		Assert.Empty(run.Exceptions);
	}

	// The free-spin reminder: on quitting (a pause, then the quit) NotifyUser cancels the pending one and schedules one
	// through the Android bridge, which logs the call: at the free spin's countdown, 15 minutes at least; only between
	// 10:00 and 21:59.
	[Fact]
	public void QuittingSchedulesTheFreeSpinReminderWithItsTime()
	{
		var lines = new System.Collections.Generic.List<string>();
		Action<LogType, string> log = (type, text) => lines.Add(text);
		int hour = DateTime.Now.Hour;
		using (var run = GameRun.Started())
		{
			GameSave.GameTimeCountDown = 3600;
			Driver.LogReceived += log;
		}
		Driver.LogReceived -= log;

		const string notifications = "AndroidJavaClass com.example.sharetesing.AndroidLNoticfication.";
		Assert.Contains(notifications + "cancelAllNotification()", lines);
		string reminder = notifications + "notifyUser(Idle Planet, Your free spin is ready!, 3600, False, False, False)";
		if (hour >= 10 && hour < 22)
			Assert.Contains(reminder, lines);
		else
			Assert.DoesNotContain(reminder, lines);
	}

	// J29/J30: the game-service buttons of the settings (leaderboard, achievements, sign-in) close them and sign in, which
	// fails (nobody is signed in) and shows nothing; the cloud buttons of the settings and the game-center popup sign in
	// too, and there the failure is told in a notice.
	[Fact]
	public void GameServiceAndCloudButtonsSignInWhichFailsWithANoticeForTheCloudOnly()
	{
		using var run = GameRun.Started();
		// The cloud save manager of the scene (made on first use), started.
		Assert.NotNull(Singleton<PGCloudSavedGameManager>.Instance);
		run.Run(1);
		foreach (int button in new[] { 0, 7, 9 })
		{
			SettingMenu settings = OpenSettings(run);
			settings.onClickBottomButton(button);
			run.Run(1);
			Assert.False(settings.gameObject.activeSelf);
			Assert.Null(Shown());
		}
		Assert.False(Singleton<GPGSController>.Instance.Authenticated);

		OpenSettings(run).onClickCloudButton(0);
		run.Run(1);
		Assert.Contains("You are not signed in: Failed to Login Social", Texts(Shown()));
		Shown().CloseThisPopup();
		GameRun.Find<SettingMenu>().Close();
		run.Run(1);

		TopPanelController.Instance.ShowGameCenter();
		run.Run(1);
		GameCenterPopup gameCenter = GameRun.Find<GameCenterPopup>();
		Assert.Contains("Google Play Games", Texts(gameCenter));
		gameCenter.onClickCloudButton(1);
		run.Run(1);
		Assert.Contains("You are not signed in: Failed to Login Social", Texts(Shown()));
		Assert.Equal("-", GameSave.LastCloudUpdate);
		Assert.False(PGCloudSavedGameManager.IsGameSaveRestored);
		Assert.Empty(run.Exceptions);
	}

	// J31: sharing a screenshot closes the settings and logs in to Facebook to publish, which is cancelled, so nothing is
	// shared or shown; inviting friends finds no share link (the link service answers an error) and opens nothing;
	// nobody is logged in to Facebook.
	[Fact]
	public void FacebookButtonsOfTheSettingsShareNothing()
	{
		using var run = GameRun.Started();
		SettingMenu settings = OpenSettings(run);
		settings.onClickSocialButton(0);
		run.Run(1);
		Assert.False(settings.gameObject.activeSelf);
		Assert.Null(Shown());

		settings = OpenSettings(run);
		settings.onClickSocialButton(1);
		run.Run(1);
		Assert.Null(Shown());
		Assert.False(Facebook.Unity.FB.IsLoggedIn);
		// The invite is not left pending: a second one goes through the same way.
		Assert.False(Field<bool>(FacebookController.Instance, "fbRequesting"));
		Assert.Empty(run.Exceptions);
	}

	// J32: the ranking popup opens; not logged in to PlayFab, the ranking holds the player and the fixed entry only, a
	// row each.
	[Fact]
	public void TheRankingPopupOpensWithNoFriendsWhenPlayFabIsNotThere()
	{
		using var run = GameRun.Started();
		run.Play("tap MenuButton0");
		BuildingsTableView.Instance.ShowSocialRankingPopup();
		run.Run(2);

		Assert.IsType<SocialRankingPopup>(Shown());
		Assert.False(PlayFabManager.IsLoggedIn);
		Assert.Empty(PlayFabManager.Instance.FriendGameData);
		// The popup's ranking page.
		RankingPage page = Shown().GetComponent<RankingPage>();
		ActionController.Instance.UpdateFriendBonus();
		page.RefreshData();
		Assert.Equal(1, PlayFabHelper.FriendCount);
		Assert.Equal("1", Field<Text>(page, "friendCount").text);
		Assert.Equal((GameSave.TotalPeopleCount + 10).ToString(), Field<Text>(page, "peopleCount").text);
		Assert.Equal(new[] { "Hello Kitty", "Me" }, Shown().GetComponentsInChildren<PlayerRankingCell>().Select(c => Field<Text>(c, "nameTextField").text));
		Assert.Empty(run.Exceptions);
	}

	// J33: a friend code entered before the PlayFab log-in waits, upper-cased, in the saved waiting list; an empty one
	// is ignored. Collecting the friend rewards (a row for the fixed entry) pays 10 gems once, then the button turns off.
	[Fact]
	public void AFriendCodeWaitsForTheLogInAndTheFriendRewardIsPaidOnce()
	{
		using var run = GameRun.Started();
		run.Play("tap MenuButton0");
		// The ranking popup's referral page.
		BuildingsTableView.Instance.ShowSocialRankingPopup();
		run.Run(2);
		ReferralPage page = Shown().GetComponent<ReferralPage>();
		InputField input = page.GetComponentInChildren<InputField>();
		page.OnFriendInputConfirm();
		Assert.Equal(string.Empty, GameSave.FriendWaitingList);

		input.text = "abc123";
		page.OnFriendInputConfirm();
		Assert.Equal("[\"ABC123\"]", GameSave.FriendWaitingList);
		Assert.Empty(PlayFabManager.Instance.FriendGameData);

		Button collect = Field<Button>(page, "collectButton");
		Assert.True(collect.interactable);
		Assert.Single(Shown().GetComponentsInChildren<FriendCodeRewardCell>());
		int gems = GameSave.Gem;
		page.CollectAllReward();
		run.Run(2);
		Assert.Equal(gems + 10, GameSave.Gem);
		Assert.Equal(10, GameSave.CollectedFriendCodeReward);
		Assert.False(collect.interactable);

		page.CollectAllReward();
		run.Run(2);
		Assert.Equal(gems + 10, GameSave.Gem);
		Assert.Empty(run.Exceptions);
	}

	// J34: the sharing popup opens from the top panel; its Facebook button shares no link (nobody is logged in to
	// PlayFab) and the popup stays; closing it clears the prepared moment.
	[Fact]
	public void TheSharingPopupSharesNoLinkWithoutPlayFabAndClosingItClearsTheMoment()
	{
		using var run = GameRun.Started();
		SocialNetworkWrapper.Instance.PrepareTextForSharing("text", "Share this moment");
		TopPanelController.Instance.ClickEventForPopUp(2);
		run.Run(1);
		SocialNetworkSharingPopup sharing = GameRun.Find<SocialNetworkSharingPopup>();
		Assert.Same(sharing, Shown());
		Assert.Contains("Share this moment", Texts(sharing));

		sharing.SelectPlatformForSharing((int)SocialNetworkPlatform.Facebook);
		run.Run(1);
		Assert.Same(sharing, Shown());

		sharing.CloseThisPopup();
		run.Run(1);
		Assert.False(SocialNetworkWrapper.Instance.ReadyToShare);
		Assert.Empty(run.Exceptions);
	}

	// J35: the music, sound and notification toggles flip and are saved, and the next start shows them so.
	[Fact]
	public void SettingsTogglesAreSavedAndShownAgainOnTheNextStart()
	{
		string folder;
		using (var run = GameRun.Started())
		{
			folder = run.SaveFolder;
			SettingMenu settings = OpenSettings(run);
			Assert.Equal(new[] { 1, 1, 1 }, new[] { GameSave.Music, GameSave.Sfx, GameSave.Noticfication });
			Assert.True(settings.MusicToggle.isOn && settings.SfxToggle.isOn && settings.NoticficationToggle.isOn);

			settings.onClickTopButton(0);
			settings.onClickTopButton(1);
			settings.onClickTopButton(2);

			Assert.Equal(new[] { 0, 0, 0 }, new[] { GameSave.Music, GameSave.Sfx, GameSave.Noticfication });
			Assert.False(settings.MusicToggle.isOn || settings.SfxToggle.isOn || settings.NoticficationToggle.isOn);
			Assert.Same(settings.MusicSprite[0], settings.Music.sprite);
			Assert.Same(settings.NoticficationSprite[0], settings.Noticfication.sprite);
			Assert.Empty(run.Exceptions);
		}
		using (var run = new GameRun(folder))
		{
			run.Run(8);
			// The save's first main screen queues the one-time happy dance popup; the user closes it.
			Assert.StartsWith("HappyDancePopup", Shown().name);
			Shown().CloseThisPopup();
			SettingMenu settings = OpenSettings(run);
			Assert.False(settings.MusicToggle.isOn || settings.SfxToggle.isOn || settings.NoticficationToggle.isOn);
			settings.onClickTopButton(0);
			Assert.Equal(1, GameSave.Music);
			Assert.True(settings.MusicToggle.isOn);
			Assert.Empty(run.Exceptions);
		}
	}

	// J35: the settings closed on a help guide open again on their main page, and the back button keeps them there; a
	// guide tapped twice leaves one back entry, so three back presses go to the help page, the main page and out.
	[Fact]
	public void SettingsClosedOnAGuideOpenAgainOnTheirMainPageAndBackKeyPressesLeaveTheGuidesInTurn()
	{
		using var run = GameRun.Started();
		OpenSettings(run);
		run.Play("SettingMenu.onClickBottomButton 10", "SettingMenu.OnClickHelpInfoButton 0", "SettingMenu.Close", "wait 1");
		SettingMenu settings = OpenSettings(run);
		run.Play("SettingMenu.Back");
		Assert.Equal(new[] { true, false, false, false, false, false }, settings.Page.Select(p => p.activeSelf));

		run.Play("SettingMenu.onClickBottomButton 10", "SettingMenu.OnClickHelpInfoButton 1", "SettingMenu.OnClickHelpInfoButton 1",
			"key Escape", "key Escape", "key Escape", "wait 1");
		Assert.False(settings.gameObject.activeSelf);
		Assert.Empty(run.Exceptions);
	}

	// J36: a language button sets and saves the language and the labels refresh in it; English brings the text back.
	[Fact]
	public void TheLanguageButtonSwitchesTheLanguageAndTheLabelsRefresh()
	{
		using var run = GameRun.Started();
		try
		{
			InformationBarController.Instance.Play("txt_notice", 5);
			Text label = InformationBarController.Instance.GetComponentInChildren<Localize>().GetComponent<Text>();
			Assert.Equal("Notice", label.text);
			SettingMenu settings = OpenSettings(run);

			settings.onClickLanguageButton(1);
			run.Run(2);
			Assert.Equal("French", Localization.language);
			Assert.Equal("French", GameSave.Language);
			Assert.Equal("Avis", label.text);
			Assert.False(PopupManager.Instance.LoadingPopup.gameObject.activeSelf);
			Assert.Same(settings.LanguageBgSprite[1], settings.LanguageBg[1].sprite);
			Assert.Same(settings.LanguageBgSprite[0], settings.LanguageBg[0].sprite);

			settings.onClickLanguageButton(0);
			run.Run(2);
			Assert.Equal("English", GameSave.Language);
			Assert.Equal("Notice", label.text);
			Assert.Empty(run.Exceptions);
		}
		finally
		{
			Localization.language = "English";
		}
	}

	// J36: the table's own rules: a known key gives its text, an unknown key comes back as it is, and setting the
	// language raises localizeUpdate.
	[Fact]
	public void LocalizationGivesTheTextOrTheKeyAndALanguageSwitchTellsTheListeners()
	{
		using var run = GameRun.Started();
		Assert.Equal("Notice", Localization.Get("txt_notice"));
		Assert.Equal("txt_no_such_key", Localization.Get("txt_no_such_key"));
		int raised = 0;
		MethodVoid listener = () => raised++;
		Localization.localizeUpdate += listener;
		try
		{
			Localization.language = "English";
		}
		finally
		{
			Localization.localizeUpdate -= listener;
		}
		Assert.Equal(1, raised);
		Assert.Equal("Notice", Localization.Get("txt_notice"));
	}

	// J36: each language the settings offer has a table with exactly English's keys, in its order, and the same
	// placeholders in each text.
	[Fact]
	public void EveryLanguageOfTheSettingsHasATableWithEnglishKeysAndPlaceholders()
	{
		using var run = GameRun.Started();
		var english = Table("English");
		foreach (string language in Field<string[]>(OpenSettings(run), "LanguageArray"))
		{
			var table = Table(language);
			Assert.Equal(english.Select(e => e.Key), table.Select(e => e.Key));
			foreach (var (entry, text) in english.Zip(table.Select(e => e.Value)))
				Assert.Equal(Placeholders(entry.Value), Placeholders(text));
		}
	}

	static (string Key, string Value)[] Table(string language)
	{
		var asset = Resources.Load<TextAsset>("Localization/" + language);
		Assert.NotNull(asset);
		return System.Text.Json.JsonDocument.Parse(asset.text).RootElement.EnumerateObject().Select(p => (p.Name, p.Value.GetString())).ToArray();
	}

	static string Placeholders(string text)
	{
		return string.Join(" ", System.Text.RegularExpressions.Regex.Matches(text, @"\{\d+\}").Select(m => m.Value).OrderBy(v => v));
	}

	// J40: a bottom-menu button opens its panel with its page; another switches to its panel, and the first one goes
	// inactive once it has slid out; the same one again hides the menu.
	[Fact]
	public void TheBottomMenuSwitchesPanelsAndTheSameButtonHidesThem()
	{
		using var run = GameRun.Started();
		var panels = Field<UITweenPosition[]>(MenuController.Instance, "menuAnimations");

		run.Play("tap MenuButton4", "wait 1");
		Assert.Equal(MenuContent.Purchase, MenuController.Instance.CurrentMenu);
		Assert.True(panels[(int)MenuContent.Purchase].gameObject.activeSelf);
		Assert.NotNull(GameRun.Find<GemTableView>());

		run.Play("tap MenuButton0", "wait 1");
		Assert.Equal(MenuContent.Building, MenuController.Instance.CurrentMenu);
		Assert.True(panels[(int)MenuContent.Building].gameObject.activeSelf);
		Assert.NotNull(GameRun.Find<BuildingsTableView>());
		Assert.False(panels[(int)MenuContent.Purchase].gameObject.activeSelf);
		Assert.Null(GameRun.Find<GemTableView>());
		// The old button goes back to white, the new one takes its colour.
		Assert.Equal(Color.white, GameObject.Find("MenuButton4").GetComponent<Image>().color);
		Assert.NotEqual(Color.white, GameObject.Find("MenuButton0").GetComponent<Image>().color);

		run.Play("tap MenuButton0", "wait 1");
		Assert.Equal(MenuContent.Hiden, MenuController.Instance.CurrentMenu);
		Assert.False(panels[(int)MenuContent.Building].gameObject.activeSelf);
		Assert.Empty(run.Exceptions);
	}

	// J40: the same button pressed again while its panel slides in sends it back from where it is, with no jump; a slide's
	// callback that starts the next slide with a callback of its own has it run, and the panel shown is not taken as hidden.
	[Fact]
	public void APanelSentBackMidSlideMovesOnFromWhereItIsAndAChainedSlideRunsItsCallback()
	{
		using var run = GameRun.Started();
		UITweenPosition panel = Field<UITweenPosition[]>(MenuController.Instance, "menuAnimations")[0];
		run.Play("tap MenuButton0", "wait 0.1");
		float y = panel.transform.localPosition.y;
		run.Play("tap MenuButton0");
		Assert.InRange(panel.transform.localPosition.y, y - 200, y);
		run.Run(1);
		Assert.False(panel.gameObject.activeSelf);

		bool back = false;
		panel.gameObject.SetActive(true);
		panel.Play(() => panel.PlayBackward(() => back = true));
		run.Run(1);
		Assert.True(back);
		Assert.False(panel.gameObject.activeSelf);
		Assert.Empty(run.Exceptions);
	}

	// J13-J15: the gem counter, and Yes on "Not enough Gems. Visit the store?" from another tab, open the store on its gem
	// packs.
	[Fact]
	public void TheGemCounterAndYesOnNotEnoughGemsOpenTheStoresGemTab()
	{
		using var run = GameRun.Started();
		run.Play("TopPanelController.ClickGem", "wait 1");
		Assert.Equal(MenuContent.Purchase, MenuController.Instance.CurrentMenu);
		Assert.NotNull(GameRun.Find<GemTableView>());

		run.Play("tap StoreTab2", "wait 1");
		Assert.Null(GameRun.Find<GemTableView>());
		Cell<ExchangeCell>(GameRun.Find<ExchangeTableView>(), 0).OnButtonClicked();
		run.Play("wait 1", "ConfirmPopup.ClickConfirmButton", "wait 1");
		Assert.Equal(MenuContent.Purchase, MenuController.Instance.CurrentMenu);
		Assert.NotNull(GameRun.Find<GemTableView>());
		Assert.True(GameObject.Find("StoreTab0").GetComponent<Toggle>().isOn);
		Assert.Empty(run.Exceptions);
	}
}
