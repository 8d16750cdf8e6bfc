/*
 * Boots the offline edition, opens the menu and drives it by button names, keys and engine time.
 * It then checks panels, labels, the main user's inventory and profile, options that were saved,
 * and log lines. Menu takes an optional setup, passed on to Host.Screens, that fits panels with
 * the children their scripts look up; Profiles uses it to build the profile and achievement
 * panels. Tests that change static flags put them back in finally blocks, because later tests
 * share them. The online-edition test turns GameData.dorteDor off to take the title and log-in
 * route instead of the menu.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The menu and the screens it opens, as the offline edition starts them.</summary>
public class MenuTests
{
	/// <summary>
	/// Boots with the default data, builds the screens with the optional setup, enables the
	/// interface and runs four seconds, which the offline start needs to reach the menu.
	/// </summary>
	private static InterfaceScript Menu(System.Action<InterfaceScript> aSetup = null)
	{
		Host.Boot();
		InterfaceScript ui = Host.Screens(aSetup);
		ui.enabled = true;
		Engine.Run(4f);
		return ui;
	}

	[Fact]
	public void TheOfflineStartGoesStraightToTheMenu()
	{
		InterfaceScript ui = Menu();
		Assert.True(ui._menuPanel.activeSelf);
		Assert.True(ui._informationPanel.activeSelf);
		Assert.True(ui._optionsPanel.activeSelf);
		Assert.Equal("Version: " + Data.versionNumber, ui._menuPanel.transform.Find("VersionLabel").GetComponent<UILabel>().text);
		Assert.Equal(InterfaceScript.curPanel.MENU, InterfaceScript._panel);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FreeCoinsAreCollectedOnceThenTheCountdownRuns()
	{
		InterfaceScript ui = Menu();
		MenuPanel menu = ui._menuPanel.GetComponent<MenuPanel>();
		int coins = SELLEREXUserManager.mainUser.inventory.coins;
		// Collecting adds 100 coins, starts the countdown and disables the button's collider. The
		// top bar's coin label is refreshed with a space before the coin tag.
		ui.OnButton("CollectCoinsButton");
		Assert.Equal(coins + 100, SELLEREXUserManager.mainUser.inventory.coins);
		Assert.True(menu.updateCoinTimer);
		Assert.False(menu.collectCoinsButton.GetComponent<BoxCollider>().enabled);
		Assert.Equal((coins + 100) + " :coin:", ui._informationPanel.transform.Find("TopBar/Menu/Coins/CoinsButton").GetComponent<UILabel>().text);

		// One simulated second must take about one second off the countdown; the tenth of a second
		// either way allows for frame steps.
		float secondsLeft = menu.secondsLeft;
		Engine.Run(1f);
		Assert.InRange(menu.secondsLeft, secondsLeft - 1.1f, secondsLeft - 0.9f);
		// A second press while the countdown runs adds nothing, so the coins stay at the amount
		// from the first collection.
		ui.OnButton("CollectCoinsButton");
		Assert.Equal(coins + 100, SELLEREXUserManager.mainUser.inventory.coins);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AFirstTimeUserIsOfferedTheFreeBundleAndThanksGivesItsBoosts()
	{
		InterfaceScript ui = Menu();
		// The free bundle dialogue shows up only after three seconds more than Menu's start-up,
		// for a user who is still first-time.
		Engine.Run(3f);
		Assert.True(ui._dialoguePanel.transform.Find("DialogueFreeBundle").gameObject.activeSelf);

		// After thanks the dialogue chain moves on to the practice offer, and the first-time flag
		// is cleared.
		ui.OnButton("DialogueFreeBundleThanksButton");
		Engine.Run(1f);
		SELLEREXUserDetails.Inventory inventory = SELLEREXUserManager.mainUser.inventory;
		Assert.Equal(3, inventory.GetItemQuantity("PowerShot"));
		Assert.Equal(3, inventory.GetItemQuantity("WetGloves"));
		Assert.Equal(3, inventory.GetItemQuantity("TargetMagnet"));
		Assert.True(SELLEREXUserManager.mainUser.profile.misc.freebieCollected);
		Assert.True(ui._dialoguePanel.transform.Find("DialoguePractice").gameObject.activeSelf);
		Assert.False(GameData.firstTimeUser);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheSoundAndQualityOptionsToggleAndSurviveARestart()
	{
		// A fresh folder holds the saved options, so the second Boot on the same folder reads back
		// what the first session wrote.
		string folder = Host.NewFolder();
		Host.Boot(folder);
		InterfaceScript ui = Host.Screens();
		ui.enabled = true;
		Engine.Run(4f);
		// Each toggle flips its setting: sound goes to muted together with the main theme, and
		// quality switches between Simple and Fastest.
		ui.OnButton("AudioToggleButton");
		Assert.True(Data.muteAllSound);
		Assert.True(Scripts.audioManager.GetMusic("MainTheme").mute);
		ui.OnButton("EffectsQualityToggleButton");
		Assert.Equal("Fastest", Data.quality);

		// Booting again and building new screens checks that the options were read from storage,
		// not left over from the earlier objects.
		Host.Boot(folder);
		Assert.True(Data.muteAllSound);
		Assert.Equal("Fastest", Data.quality);
		ui = Host.Screens();
		ui.OnButton("AudioToggleButton");
		ui.OnButton("EffectsQualityToggleButton");
		Assert.False(Data.muteAllSound);
		Assert.Equal("Simple", Data.quality);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EscapeInTheMenuQuits()
	{
		Menu();
		Assert.False(Engine.quitRequested);
		// Escape is read on key up; in the menu it asks the engine to quit.
		Input.keysUp.Add(KeyCode.Escape);
		Engine.Step();
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void PlayFriendBuildsFifteenAvatarsThatSendToTheInterface()
	{
		// The search panel needs its name, a PanelContainer child and an avatar prefab carrying a
		// UIButtonMessage before the interface starts.
		InterfaceScript ui = Menu(u => {
			u._searchFriendPanel.name = "SearchFriendPanel";
			Host.Panel<SearchFriendPanel>(u._searchFriendPanel, "PanelContainer").SearchPlayerPrefab = Host.Prefab("SearchPlayer", ". UIButtonMessage");
		});
		ui.OnButton("PlayFriendButton");
		Engine.Run(1f);

		Transform avatars = ui._searchFriendPanel.transform.Find("PanelContainer");
		// Every avatar must target the interface object so that a click reaches its OnButton. The
		// fifteenth avatar sits at (290, -120, 1).
		Assert.Equal(15, avatars.childCount);
		foreach (Transform avatar in avatars)
		{
			Assert.Equal("OpponentAvatar", avatar.name);
			Assert.Equal(ui.gameObject, avatar.GetComponent<UIButtonMessage>().target);
		}
		Assert.Equal(new Vector3(290, -120, 1), avatars.GetChild(14).localPosition);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// Reads the label of the news item currently shown.
	/// </summary>
	private static string News()
	{
		return Host.NewsItem().Find("Label").GetComponent<UILabel>().text;
	}

	[Fact]
	public void TheNewsItemsFollowOneAnotherAndAClickSendsItsButtonToTheInterface()
	{
		Host.Boot();
		// The flag is cleared before the screens are built, so this start takes the returning-user
		// path, unlike Menu.
		GameData.firstTimeUser = false;
		InterfaceScript ui = Host.Screens();
		ui.enabled = true;
		// The first item is up after five seconds. Each later item is checked six seconds after
		// the one before it.
		Engine.Run(5f);
		Assert.Equal(Localization.Get("NewsFromServerPlaceholderLabel"), News());
		Engine.Run(6f);
		Assert.Equal(Localization.Get("FollowUsOnTwitterLabel"), News());
		Engine.Run(6f);
		Assert.Equal(Localization.Get("FacebookVisitPageLabel"), News());

		// The click goes to the item's Background, which forwards the item's button name to
		// InterfaceScript.OnButton; that button then opens the localized URL through the engine.
		Host.NewsItem().Find("Background").SendMessage("OnClick");
		Assert.Contains("[InterfaceScript] OnButton received: FacebookVisitPageButton", Host.Log);
		Assert.Contains("[Engine] OpenURL " + Localization.Get("FacebookURL"), Host.Log);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void WorldRankingSendsTheUsersScoreToThePortal()
	{
		InterfaceScript ui = Menu();
		// The score sent is the profile's level progress, 1234, together with 1 and the
		// leaderboard label. The overlay covers the call and is gone within half a second.
		SELLEREXUserManager.mainUser.profile.level_progress = 1234;
		ui.OnButton("WorldRankingButton");
		Assert.True(ui._overlayPanel.activeSelf);
		Assert.Contains(Host.Log, l => l.Contains("SaveHighscore(1234, 1, " + Localization.Get("WorldRankingLeaderboardsLabel") + ")"));
		Engine.Run(0.5f);
		Assert.False(ui._overlayPanel.activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void GooglePlayNotSignedInShowsItsNews()
	{
		InterfaceScript ui = Menu();
		ui.OnButton("GooglePlayButton");
		Engine.Run(0.5f);
		// With no authentication, the attempt ends as a news item saying that authentication
		// failed.
		Assert.False(ZennodorGooglePlayGames.instance.authenticated);
		Assert.Equal(Localization.Get("AuthenticationFailedLabel"), News());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheDKeyOpensTheDebugPanelOnlyInDebug()
	{
		InterfaceScript ui = Menu();
		// Input.keysUp is not cleared between the two steps, so D reads as released in both
		// frames. With debug off nothing opens; with debug on the panel opens.
		Input.keysUp.Add(KeyCode.D);
		Engine.Step();
		Assert.False(ui._debugPanel.activeSelf);
		// Debug is static, and finally resets it so that a failed assertion doesn't leave it on
		// for later tests.
		Data.debug = true;
		try
		{
			Engine.Step();
			Assert.True(ui._debugPanel.activeSelf);
		}
		finally { Data.debug = false; }
	}

	/// <summary>
	/// Menu, with the profile panel given its avatar, info, statistics and achievement children,
	/// and the achievement panel given its paging buttons, page label and a card prefab tagged
	/// InterfaceDynamic.
	/// </summary>
	private static InterfaceScript Profiles()
	{
		return Menu(ui => {
			Host.Panel<ProfilePanel>(ui._profilePanel, "PanelContainer/PlayerAvatar/Background UISprite", "PanelContainer/PlayerAvatar/Face UISprite",
				"PanelContainer/PlayerAvatar/Number UILabel", "PanelContainer/PlayerAvatar UserIcon", "PanelContainer/PlayerInfoPanel/NameLabel UILabel",
				"PanelContainer/PlayerInfoPanel/IDLabel UILabel", "PanelContainer/PlayerInfoPanel/PlayerExpLabel UILabel", "PanelContainer/PlayerInfoPanel/ExpFill",
				"PanelContainer/PlayerInfoPanel/PlayerLevelLabel UILabel", "PanelContainer/PlayerInfoPanel/CoinAmntLabel UILabel",
				"PanelContainer/PlayerInfoPanel/TotalWinningsAmntLabel UILabel", "PanelContainer/PlayerInfoPanel/CurrentRankLabel UILabel",
				"PanelContainer/StatisticsPanel/GamesWonAmntLabel UILabel", "PanelContainer/StatisticsPanel/WinPercentageAmntLabel UILabel",
				"PanelContainer/StatisticsPanel/TournamentsWonAmntLabel UILabel", "PanelContainer/StatisticsPanel/WinStreakAmntLabel UILabel",
				"PanelContainer/StatisticsPanel/GoalsScoredAmnt UILabel", "PanelContainer/Buttons/AchievementButton", "PanelContainer/Achievements/Achievement0 UISprite",
				"PanelContainer/Achievements/Achievement1 UISprite", "PanelContainer/Achievements/Achievement2 UISprite", "PanelContainer/Achievements/Achievement3 UISprite");
			ui._achievementPanel.name = "AchievementPanel";
			Host.Panel<AchievementPanel>(ui._achievementPanel, "PanelContainer/LastPageButton BoxCollider", "PanelContainer/NextPageButton BoxCollider",
				"PanelContainer/AchievementContent/PageNrLabel UILabel").AchievementPrefab = Host.Prefab("Achievement", "Icon UISprite", "StarIcon UISprite", "TitleLabel UILabel", "DescriptionLabel UILabel");
			ui._achievementPanel.GetComponent<AchievementPanel>().AchievementPrefab.tag = "InterfaceDynamic";
		});
	}

	[Fact]
	public void ThePlayerAndOpponentAvatarsOpenTheirProfiles()
	{
		InterfaceScript ui = Profiles();
		SELLEREXUserDetails user = SELLEREXUserManager.mainUser;
		user.profile.level_progress = 3000;
		user.inventory.coins = 321;
		// With 3000 level progress the panel shows level 2. The user's own coins are shown with
		// the coin tag and no space.
		ui.OnButton("PlayerAvatar");
		Transform info = ui._profilePanel.transform.Find("PanelContainer/PlayerInfoPanel");
		Assert.Equal(user.profile.team, info.Find("NameLabel").GetComponent<UILabel>().text);
		Assert.Equal("2", info.Find("PlayerLevelLabel").GetComponent<UILabel>().text);
		Assert.Equal("321:coin:", info.Find("CoinAmntLabel").GetComponent<UILabel>().text);

		ui.OnButton("BackButton");
		// Back closes the profile, and 1.5 s lets that finish before the opponent's avatar opens
		// it again.
		Engine.Run(1.5f);
		// Opponents are added from the poules. The main opponent's 2 won out of 3 is shown as "2
		// of 3", and the coin label is hidden on someone else's profile.
		SELLEREXUserManager.AddSELLEREXUsersFromPoules();
		SELLEREXUserDetails opponent = SELLEREXUserManager.mainOpponent;
		opponent.statistics.games_won = 2;
		opponent.statistics.games_played = 3;
		ui.OnButton("OpponentAvatar");
		Assert.Equal(opponent.profile.team, info.Find("NameLabel").GetComponent<UILabel>().text);
		Assert.Equal("2 of 3", ui._profilePanel.transform.Find("PanelContainer/StatisticsPanel/GamesWonAmntLabel").GetComponent<UILabel>().text);
		Assert.False(info.Find("CoinAmntLabel").gameObject.activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheAchievementsPageThroughTheTableAndStarThoseHeld()
	{
		InterfaceScript ui = Profiles();
		// The user is given the second entry of the achievement table, so of the five cards on
		// page 1 only the second star is full.
		string held = AchievementManager.GetAwardNameByID(AchievementManager.ESFAchievements[1]);
		SELLEREXUserManager.mainUser.achievements.Add(held);
		ui.OnButton("MenuAchievementsButton");
		Engine.Run(1f);
		Transform content = ui._achievementPanel.transform.Find("PanelContainer/AchievementContent");
		List<string> stars = new List<string>();
		foreach (Transform card in content) if (card.name.Contains("(Clone)")) stars.Add(card.Find("StarIcon").GetComponent<UISprite>().spriteName);
		Assert.Equal(new List<string> { "StarEmpty", "Star", "StarEmpty", "StarEmpty", "StarEmpty" }, stars);
		Assert.Equal("1/2", content.Find("PageNrLabel").GetComponent<UILabel>().text);

		// Paging goes through the achievement panel's own OnButton, with the button object as the
		// argument. Five cards on page 1 and five more on page 2 of 2 make ten entries in all, and
		// the next button is hidden on the last page.
		ui._achievementPanel.SendMessage("OnButton", ui._achievementPanel.transform.Find("PanelContainer/NextPageButton").gameObject);
		Engine.Run(1f);
		Assert.Equal("2/2", content.Find("PageNrLabel").GetComponent<UILabel>().text);
		List<string> titles = new List<string>();
		foreach (Transform card in content) if (card.name.Contains("(Clone)")) titles.Add(card.Find("TitleLabel").GetComponent<UILabel>().text);
		Assert.Equal(Localization.Get("AchievementEuro6"), titles[0]);
		Assert.Equal(5, titles.Count);
		Assert.False(ui._achievementPanel.transform.Find("PanelContainer/NextPageButton").gameObject.activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheOnlineEditionLoadsToTheTitleACancelledLogInComesBackAndPracticeOpens()
	{
		Host.Boot();
		// Turning this static flag off takes the online start, and finally turns it back on.
		GameData.dorteDor = false;
		try
		{
			// Dummies for the loading and practice views are created before the screens; the
			// practice one carries a TweenPosition.
			new GameObject("LoadingCamera_Dummy");
			new GameObject("PracticeCamera_Dummy").AddComponent<TweenPosition>();
			InterfaceScript ui = Host.Screens(u => {
				Host.Panel<LoadingPanel>(u._loadingPanel, "LoadingBar/Fill UISprite TweenWidth", "LoadingBar/Label UILabel");
				u._titlePanel.name = "TitlePanel";
				Host.Panel<TitlePanel>(u._titlePanel, "PlayButtonContainer/LogInButton BoxCollider", "PracticeButtonContainer/PracticeButton BoxCollider");
				u._practicePanel.name = "PracticePanel";
				Host.Panel<PracticePanel>(u._practicePanel, "PracticeQuickMatchContainer/PracticeQuickMatchButton BoxCollider", "PracticeAirTargetContainer/PracticeAirTargetButton BoxCollider",
					"PracticePassContainer/PracticePassTargetButton BoxCollider", "PracticeLongBallContainer/PracticeLongBallButton BoxCollider",
					"PracticeCrossBarContainer/PracticeCrossBarTargetButton BoxCollider");
			});
			ui.enabled = true;
			Engine.Run(7f);
			Assert.True(ui._titlePanel.activeSelf);
			Assert.False(ui._loadingPanel.activeSelf);
			Assert.False(ui._menuPanel.activeSelf);
			Assert.Equal(InterfaceScript.curPanel.TITLE, InterfaceScript._panel);

			// Logging in shows the loading panel. After four seconds there is still no user, and
			// the title comes back.
			ui.OnButton("LogInButton");
			Assert.True(ui._loadingPanel.activeSelf);
			Engine.Run(4f);
			Assert.Null(GameData.userDetails);
			Assert.True(ui._titlePanel.activeSelf);
			Assert.False(ui._loadingPanel.activeSelf);

			// Practice from the title turns practice mode on and makes PRACTICE the current panel.
			ui.OnButton("PracticeButton");
			Engine.Run(1.5f);
			Assert.True(ui._practicePanel.activeSelf);
			Assert.False(ui._titlePanel.activeSelf);
			Assert.True(ui.practiceMode);
			Assert.Equal(InterfaceScript.curPanel.PRACTICE, InterfaceScript._panel);
			Assert.Empty(Host.Errors);
		}
		finally { GameData.dorteDor = true; }
	}
}
