/*
 * Plays whole challenges through the interface that Host.MatchInterface builds, stepping the
 * engine frame by frame or by seconds and reading the outcome from static game state. Most tests
 * start from MatchAgainstAnOpponentWithBoosts, which boots, seeds Random, prepares a recorded
 * opponent from the poules and creates a FreeKick1 match with its intro skipped. Each test then
 * changes one thing, such as the first recorded shot, the tournament round or a Bet boost, and
 * checks what follows.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The challenges as the interface starts them: intros, the AI's kicks and a match's end.</summary>
public class ChallengeTests
{
	private static InterfaceScript Interface()
	{
		return Host.MatchInterface();
	}

	[Theory]
	[InlineData("PracticeQuickMatchButton", "FreeKick", "KeeperIntro")]
	[InlineData("PracticeAirTargetButton", "AirTarget", "TargetIntro")]
	[InlineData("PracticeLongBallButton", "LongBall", "FloorTargetIntro")]
	[InlineData("PracticePassTargetButton", "Pass", "AIPlayerIntro")]
	[InlineData("PracticeCrossBarTargetButton", "CrossBar", "BarIntro")]
	public void APracticePlaysEachIntroShotThenHandsTheCameraToItsGameMode(string aButton, string aMode, string aModeShot)
	{
		Host.Boot();
		InterfaceScript ui = Interface();
		ui.OnButton("PracticeButton");
		ui.OnButton(aButton);
		List<string> shots = new List<string>();
		// Only changes of the camera target are recorded, so a shot held over many frames appears
		// once: targets A, A, B, A give [A, B, A].
		for (int frame = 0; frame < 600; frame++)
		{
			Engine.Step();
			GameObject target = CameraManager.activeCameraScript.mimic.target;
			if (target != null && (shots.Count == 0 || shots[shots.Count - 1] != target.name)) shots.Add(target.name);
		}

		Assert.Empty(Host.Errors);
		// For AirTarget the expected order is AirTargetIntro, PlayerIntro, TargetIntro,
		// AirTargetGame, CameraDummy.
		Assert.Equal(new List<string> { aMode + "Intro", "PlayerIntro", aModeShot, aMode + "Game", "CameraDummy" }, shots);
		Assert.Equal(GameData.gameMode.gameModeScript.dummies, CameraManager.activeCameraScript.mimic.target.transform.parent.gameObject);
		// Compared with == rather than Assert.Null, because Unity's overloaded equality also
		// counts a destroyed or missing component as null.
		Assert.True(CameraManager.activeCamera.GetComponent<CameraIntroScript>() == null);
		// A range rather than an exact count, since the number of balls left after 600 frames is
		// not pinned down.
		Assert.InRange(GameData.gameMode.players[0].playerData.ballsLeft, 0, 4);
		Assert.True(ui._practiceInterfacePanel.activeSelf);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// A match against a recorded opponent, who starts, with two PowerShots and always a boost to
	/// use; aFirstShot replaces the swipe of its first recorded shot.
	/// </summary>
	private static GameMode MatchAgainstAnOpponentWithBoosts(List<float> aFirstShot = null)
	{
		Host.Boot();
		// Reseeds after Boot's seed of 0, so that whatever the opponent's setup draws from Random
		// repeats from run to run.
		Random.InitState(1);
		Interface();
		SELLEREXUserManager.mainUser.profile.level = 4;
		SELLEREXUserManager.AddSELLEREXUsersFromPoules();
		SELLEREXUserDetails opponent = SELLEREXUserManager.users[1];
		SELLEREXUserManager.SetMainOpponent(opponent);
		opponent.BuildLocalMatchData("FreeKick1", "Easy");
		if (aFirstShot != null) opponent.matchData.shotData[0].shot = aFirstShot;
		opponent.inventory.ResetItemQuantity("PowerShot", 2, false);
		opponent.inventory.baseChance = opponent.inventory.totalChance = 100;
		// The opponent takes the first shot, which is why the tests read match.currentPlayer as
		// the opponent.
		GameData.coinTossUserStart = false;
		GameModeManager.StoreGameMode("FreeKick1", false);
		GameMode match = GameModeManager.CreateGameMode();
		match.ChangeOtherPlayers(match.players[0]);
		// Returns the match already past its intro, at the first shot.
		match.SkipIntro();
		return match;
	}

	[Fact]
	public void TheOpponentUsesABoostWithItsIconThenKicksAndTheKeeperReacts()
	{
		GameMode match = MatchAgainstAnOpponentWithBoosts();
		Player opponent = match.currentPlayer;
		Assert.True(opponent.isAI);
		Transform icon = Scripts.interfaceScript._interfacePanel.transform.Find("OpponentBoostContainer/PowerShot");
		// The label shows the two PowerShots that the helper put in the opponent's inventory.
		Assert.Equal("2", icon.Find("Value").GetComponent<UILabel>().text);

		// Eight seconds of game time for the AI to pick its boost, kick, and make the keeper dive.
		Engine.Run(8f);

		Assert.True(opponent.ballScript.shot);
		Assert.Equal(KeeperScript.State.DIVING, PlayerManager.keeperScript.state);
		Assert.Equal(new List<string> { "PowerShot" }, opponent.storedPlayerData.boosts);
		// One use takes the count from 2 to 1, both in the inventory and on the icon's label, and
		// greys the icon.
		Assert.Equal(1, opponent.userDetails.inventory.GetItemQuantity("PowerShot"));
		Assert.Equal("1", icon.Find("Value").GetComponent<UILabel>().text);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f), icon.GetComponent<UISprite>().color);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AnOpponentsRecordWithoutAShotIsNotKicked()
	{
		// A swipe of five zeros stands for a record without a shot.
		GameMode match = MatchAgainstAnOpponentWithBoosts(new List<float> { 0, 0, 0, 0, 0 });
		Player opponent = match.currentPlayer;
		// The ball is already DONE before any frame runs, so the empty record is handled during
		// setup.
		Assert.Equal(BallScript.State.DONE, opponent.ballScript.state);
		Engine.Run(8f);
		Assert.False(opponent.ballScript.shot);
	}

	[Fact]
	public void ACheatedMatchIsNotSaved()
	{
		GameMode match = MatchAgainstAnOpponentWithBoosts();
		// A quarter-final in progress makes the match a tournament match.
		TournamentManager.CreateTournament(Data.Shared["Tournaments"].d["Tournament1"].d).state = TOURNAMENT_STATE.QUARTERFINAL;
		GameData.euroVision = false;
		// Host.Boot does not reset euroVision, so the finally block restores it even if an assert
		// fails; otherwise the static value would leak into later tests.
		try
		{
			match.CheatMainUserToWin();
			// Assert.Contains on a list of strings looks for one logged message equal to this
			// text.
			Assert.Contains("YOU CHEATED NO SAVING DATA", Host.Log);
		}
		finally { GameData.euroVision = true; }
	}

	[Fact]
	public void AShotCarryingBetAddsTwiceItsScoreAndAReplayOfItsRecordTheSame()
	{
		GameMode match = MatchAgainstAnOpponentWithBoosts();
		Player user = match.players[0];
		user.NextShot();
		user.storedPlayerData.boosts.Add("Bet");
		user.ResultShot(0, 0);
		// With Bet held, a hit worth 40 adds 80 to the played score, while the stored record keeps
		// the raw 40.
		user.ResultShot(1, 40, true);
		Assert.Equal(80, user.playerData.score);
		Assert.Equal(40, user.storedPlayerData.score);

		GameData.euroVision = false;
		try
		{
			SELLEREXUserDetails.ShotData record = match.players[1].userDetails.matchData.shotData[0];
			// The opponent's first record is given the same Bet boost and a result of 40.
			record.boosts = new List<string>(user.storedPlayerData.boosts);
			record.result = new List<int> { 40, 0 };
			Player replay = match.players[1];
			replay.Reset();
			replay.NextShot();
			// The replay's stored hit and score are expected to come from that record, so the same
			// 40 with Bet again gives 80.
			replay.ResultShot(replay.storedPlayerData.hit, replay.storedPlayerData.score);
			Assert.Equal(80, replay.playerData.score);
		}
		finally { GameData.euroVision = true; }
	}

	/// <summary>A quick match is a tournament's match in this edition: a quarter-final, or the final.</summary>
	[Theory]
	[InlineData(false, false, "GameWinDummies_Prefab")]
	[InlineData(true, false, "GameLoseDummies_Prefab")]
	[InlineData(false, true, "TournamentWinDummies_Prefab")]
	public void AMatchEndsWithTheCameraOnItsResultDummiesAndTheResults(bool anOpponentWins, bool aFinal, string aDummies)
	{
		Host.Boot();
		Interface();
		SELLEREXUserManager.AddSELLEREXUsersFromPoules();
		SELLEREXUserManager.SetMainOpponent(SELLEREXUserManager.users[1]);
		SELLEREXUserManager.users[1].BuildLocalMatchData("FreeKick1", "Easy");
		TournamentManager.CreateTournament(Data.Shared["Tournaments"].d["Tournament1"].d).state = aFinal ? TOURNAMENT_STATE.FINAL : TOURNAMENT_STATE.QUARTERFINAL;
		// Here the user starts, unlike in the shared helper.
		GameData.coinTossUserStart = true;
		GameModeManager.StoreGameMode("FreeKick1", false);
		GameMode match = GameModeManager.CreateGameMode();
		match.ChangeOtherPlayers(match.players[0]);
		match.SkipIntro();
		// With every player done and no balls left, match.NextShot has no shot to hand out, so the
		// match ends.
		foreach (Player player in match.players) { player.playerData.done = true; player.playerData.ballsLeft = 0; }
		// Three hits decide the winner: if the opponent wins the user gets GameLoseDummies, and a
		// user win in the final gets TournamentWinDummies.
		match.players[anOpponentWins ? 1 : 0].playerData.hits = 3;

		match.NextShot();
		// Eight seconds for the end sequence to move the camera and open the results.
		Engine.Run(8f);

		GameObject camera = CameraManager.activeCameraScript.mimic.target;
		Assert.Equal("Camera0_Dummy", camera.name);
		Assert.Equal(aDummies, camera.transform.parent.name);
		Assert.Equal(!anOpponentWins, match.players[0].isWinner);
		Assert.True(Scripts.interfaceScript._resultsPanel.activeSelf);
		Assert.Empty(Host.Errors);
	}
}
