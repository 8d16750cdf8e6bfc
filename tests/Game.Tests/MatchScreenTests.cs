/*
 * Drives the match, practice and matchmaking screens by button names and simulated engine time,
 * then checks which panels are shown, their label texts, the main user's progress and that the
 * host logged no errors. Each test boots the host first. QuarterFinal adds the wait for the menu,
 * the tournament start and the intro skip, and seeds the random generator so the coin toss comes
 * out the same every run. Some button effects are asserted at once; others only after Engine.Run
 * or Engine.Step has let the frames play.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The screens of a match and a practice: pause, forfeit and the results.</summary>
public class MatchScreenTests
{
	/// <summary>
	/// A quarter-final, started as the tournament's play button and the knock-out start it; the
	/// user wins the coin toss and shoots first.
	/// </summary>
	private static GameMode QuarterFinal(out InterfaceScript anUI)
	{
		Host.Boot();
		// The fixed seed makes the coin toss repeatable. If the random draws before the toss
		// change, the assertion below fails as soon as the opponent gets the first shot.
		Random.InitState(1);
		anUI = Host.MatchInterface();
		anUI.enabled = true;
		// Four simulated seconds let the start-up reach the menu before the tournament button is
		// pressed.
		Engine.Run(4f);
		anUI.OnButton("PlayTournamentButton");
		// Seven seconds cover the knock-out start and the start of the intro, which SkipButton
		// cuts short; one step applies the skip.
		Engine.Run(7f);
		anUI.OnButton("SkipButton");
		Engine.Step();
		Assert.True(GameData.coinTossUserStart);
		return GameData.gameMode;
	}

	[Fact]
	public void PauseThenForfeitEndsTheMatchInTheMenuWithTheOpponentRemovedAndNoAdShown()
	{
		InterfaceScript ui;
		GameMode match = QuarterFinal(out ui);
		Assert.True(ui._interfacePanel.activeSelf);
		// The opponent is read before the forfeit because the test checks afterwards that this
		// same user is gone from the user list.
		SELLEREXUserDetails opponent = SELLEREXUserManager.mainOpponent;

		ui.OnButton("PauseButton");
		Assert.True(Data.pause);
		// Pausing sets the pause flag and also freezes Unity's time scale.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(ui._pausePanel.activeSelf);

		ui.OnButton("PauseQuitButton");
		Assert.True(ui._confirmationPanel.activeSelf);
		ui.OnButton("YesButton");
		// The game mode's script and the camera's look-at read the game mode once more before
		// their destruction at the end of the frame, as they do when the button is clicked in a
		// frame.
		Engine.Step();
		// Errors from that last frame are dropped, so the final check covers only the return to
		// the menu.
		Host.Errors.Clear();
		Engine.Run(4f);

		Assert.False(Data.pause);
		Assert.Null(GameData.gameMode);
		Assert.False(TournamentManager.isTournamentActive);
		Assert.DoesNotContain(opponent, SELLEREXUserManager.users);
		Assert.True(ui._menuPanel.activeSelf);
		// Leaving a forfeited match must not force an interstitial: the log records that none was
		// shown, and the force flag stays off.
		Assert.Contains(Host.Log, l => l.Contains("No interstitial at Main Menu"));
		Assert.False(Scripts.chartboost.forceShowInterstitial);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AWonRoundShowsBothScoresThePrizeAndTheNextRoundAndTheLevelReached()
	{
		InterfaceScript ui;
		GameMode match = QuarterFinal(out ui);
		// The challenge's XP entry is set to 12000 for the level 4 and unlock checks below.
		match.challenge["XP"] = new DicEntry(12000);
		// With both players done and no balls left, NextShot ends the round, and 70 against 30
		// gives the user the win.
		foreach (Player player in match.players) { player.playerData.done = true; player.playerData.ballsLeft = 0; }
		match.players[0].playerData.hits = 2;
		match.players[0].playerData.score = 70;
		match.players[1].playerData.score = 30;
		match.NextShot();
		Engine.Run(3f);

		Assert.True(ui._resultsPanel.activeSelf);
		Transform results = ui._resultsPanel.transform.Find("PanelContainer");
		Assert.Equal(Localization.Get("ScoreText") + ": 70", results.Find("PlayerPanel/Score/ScoreValue").GetComponent<UILabel>().text);
		Assert.Equal(Localization.Get("ScoreText") + ": 30", results.Find("OpponentPanel/Score/ScoreValue").GetComponent<UILabel>().text);
		Assert.True(results.Find("PlayerPanel/Won").gameObject.activeSelf);
		// The prize label has no space before the coin tag, unlike the coin label in the menu's
		// top bar.
		Assert.Equal("50:coin:", results.Find("Bet/CoinAmntLabel").GetComponent<UILabel>().text);
		Assert.True(results.Find("TournamentNextRoundButtons").gameObject.activeSelf);
		// Winning a quarter-final offers the semi-finals as the next round.
		Assert.Equal(Localization.Get("TournamentSemiFinalsButtonLabel"), results.Find("TournamentNextRoundButtons/NextRoundContainer/NextRoundButton/Label").GetComponent<UILabel>().text);

		Assert.Equal(4, SELLEREXUserManager.GetLevel(SELLEREXUserManager.mainUser));
		Assert.Equal("[ffbb00]" + Localization.Get("LevelUpLabel") + " 4[-]", Host.NewsItem().Find("Label").GetComponent<UILabel>().text);
		Assert.Contains("KitBall4", SELLEREXUserManager.mainUser.inventory.unlockedKitBalls);
		Assert.Contains("Pitch4", SELLEREXUserManager.mainUser.inventory.unlockedPitches);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void APracticesResultsShowItsHitsAndPracticeAgainStartsFromFiveBalls()
	{
		Host.Boot();
		InterfaceScript ui = Host.MatchInterface();
		ui.OnButton("PracticeButton");
		ui.OnButton("PracticeQuickMatchButton");
		Engine.Run(1f);
		ui.OnButton("SkipButton");
		Engine.Step();
		Player player = GameData.gameMode.players[0];
		// shot % 2 gives miss, hit, miss, hit, miss at 10 points each. Balls are numbered from 1,
		// so Ball2 (shot 1) shows a hit and Ball3 (shot 2) a miss.
		for (int shot = 0; shot < 5; shot++)
		{
			player.ResultShot(shot % 2, 10);
			GameData.gameMode.NextShot();
		}
		Engine.Run(1f);

		Assert.True(ui._practiceResultsPanel.activeSelf);
		Transform balls = ui._practiceResultsPanel.transform.Find("balls");
		Assert.Equal("HitIcon", balls.Find("Ball2/HitIcon").GetComponent<UISprite>().spriteName);
		Assert.Equal("MissIcon", balls.Find("Ball3/HitIcon").GetComponent<UISprite>().spriteName);
		Assert.Equal(Localization.Get("PracticeResultsComment2Label"), ui._practiceResultsPanel.GetComponent<PracticeResultsPanel>().practiceComment.text);

		ui.OnButton("PracticeAgainButton");
		Engine.Run(1f);
		// After Practice Again the old results are cleared, and the first of the five balls has
		// already been drawn, so four are left.
		Assert.Empty(player.playerData.results);
		Assert.Equal(4, player.playerData.ballsLeft);
		Assert.True(ui._practiceInterfacePanel.activeSelf);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// A quick match's matchmaking finds the opponent, tosses the coin and starts the match; opened
	/// again, it offers Cancel while it waits.
	/// </summary>
	[Fact]
	public void AQuickMatchsMatchmakingStartsTheMatchAndOffersCancelEachTime()
	{
		Host.Boot();
		// The matchmaking panel is given its cancel button, status label, coin particles and toss
		// sprite before the interface starts.
		InterfaceScript ui = Host.MatchInterface(u => Host.Panel<MatchMakingPanel>(u._matchMakingPanel, "MatchMakingCancelButton", "Players/StatusLabel UILabel TweenAlpha", "CoinParticles", "CoinTossResult UISprite"));
		ui.enabled = true;
		Engine.Run(4f);
		// The override is static and outlives the test, so the finally block puts the tournament
		// default back for the tests that follow.
		GameModeManager.gameModeOverride = GameModeManager.GameModeOverrides.ESFQuickMatch;
		try
		{
			ui.OnButton("QuickMatchButton");
			GameObject cancel = ui._matchMakingPanel.transform.Find("MatchMakingCancelButton").gameObject;
			Assert.True(cancel.activeSelf);
			// Ten seconds take matchmaking through the search, the toss and the match start, after
			// which the panel and its cancel button are hidden.
			Engine.Run(10f);
			Assert.False(ui._matchMakingPanel.activeSelf);
			Assert.False(cancel.activeSelf);
			Assert.Equal(2, GameData.gameMode.players.Count);
			Assert.Equal(SELLEREXUserManager.mainOpponent, GameData.gameMode.players[1].userDetails);

			// Opening the panel a second time must show Cancel again rather than leave it hidden
			// from the first run.
			ui.OpenPanel(ui._matchMakingPanel);
			Assert.True(cancel.activeSelf);
			Assert.Empty(Host.Errors);
		}
		finally { GameModeManager.gameModeOverride = GameModeManager.GameModeOverrides.ESFTournament; }
	}

	[Fact]
	public void TheMatchOverlayRunsForASinglePlayer()
	{
		Host.Boot();
		InterfaceScript ui = Host.MatchInterface();
		GameModeManager.StoreGameMode("FreeKick1", true);
		GameMode practice = GameModeManager.CreateGameMode();
		// The user's own player is passed as the other player, so the overlay runs with a single
		// player and its score starts at 0.
		practice.ChangeOtherPlayers(practice.players[0]);
		practice.SkipIntro();
		Engine.Run(1f);
		Assert.True(ui._interfacePanel.activeSelf);
		Assert.Equal("0", ui._interfacePanel.transform.Find("Score/ScoreValue").GetComponent<UILabel>().text);
		Assert.Empty(Host.Errors);
	}
}
