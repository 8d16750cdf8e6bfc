/*
 * Tests the tournament rules without screens: drawing seven opponents from the poules, judging a
 * pair, picking a match winner, replaying recorded shots and paying winnings. Shot builds one
 * recorded shot whose result[0] is the given score, and Scores replaces a user's match data with
 * one such shot per score. MatchAgainstAnOpponent boots the game, draws opponents, makes users[1]
 * the main opponent with local match data for FreeKick1 on Easy, and starts the match.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TournamentTests
{
	private static SELLEREXUserDetails.ShotData Shot(int aScore)
	{
		// The replay test reads shot[0] as the x offset and shot[4] as the total time, here 5.
		return new SELLEREXUserDetails.ShotData { boosts = new List<string>(), shot = new List<float> { 0, 0.5f, 0, 0.3f, 5 }, grid = new List<int> { 0, 0 }, result = new List<int> { aScore, 0 } };
	}

	private static void Scores(SELLEREXUserDetails anUser, params int[] aScores)
	{
		anUser.matchData = new SELLEREXUserDetails.MatchData();
		foreach (int score in aScores) anUser.matchData.shotData.Add(Shot(score));
	}

	[Fact]
	public void SevenOpponentsComeFromTheOtherPoulesWithRecordedShots()
	{
		Host.Boot();
		// A fixed seed makes the random opponent draw repeat, so the range check on the total
		// score stays stable.
		Random.InitState(3);
		SELLEREXUserManager.mainUser.profile.level = 4;
		SELLEREXUserManager.AddSELLEREXUsersFromPoules();

		List<SELLEREXUserDetails> users = SELLEREXUserManager.users;
		Assert.Equal(8, users.Count);
		// Opponents get ids -2 to -8 in order. Each comes from a different team, none is
		// "England", and all take the main user's level of 4.
		Assert.Equal(new[] { -2, -3, -4, -5, -6, -7, -8 }, users.Skip(1).Select(u => u.user_id));
		Assert.Equal(7, users.Skip(1).Select(u => u.profile.team).Distinct().Count());
		Assert.DoesNotContain(users.Skip(1), u => u.profile.team == "England");
		Assert.All(users.Skip(1), u => Assert.Equal(4, u.profile.level));

		SELLEREXUserManager.UpdateESFTournamentMatchData(new List<int> { 1, 2, 3, 4, 5, 6, 7 }, "FreeKick1", "Easy");
		Assert.All(users.Skip(1), u => {
			Assert.Equal(5, u.matchData.shotData.Count);
			Assert.Equal("FreeKick1", u.matchData.challenge);
			Assert.True(u.inventory.baseChance > 0f);
		});
		Assert.InRange(users[1].GetTotalScore()[0], 1, 3);
		// The data base yields eight recorded shots for FreeKick1 on Easy when eight are asked
		// for.
		Assert.Equal(8, ESFDataBase.GetMultipleShotData("FreeKick1", "Easy", 8).Count);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheWinnerOfAPairHasMoreGoalsThenMoreScoreAndTheFirstWinsATie()
	{
		Host.Boot();
		SELLEREXUserManager.AddSELLEREXUsersFromPoules();
		List<SELLEREXUserDetails> users = SELLEREXUserManager.users;
		// Trace: user 2 scores 20 and 20, so two goals for 40. User 3 scores 50, so one goal: user
		// 2 wins on goals. Then 30 and 20 is two goals for 50, beating 40: user 3 wins. Then 20
		// and 20 ties, and the first argument, 2, wins.
		Scores(users[2], 20, 20, 0, 0, 0);
		Scores(users[3], 50, 0, 0, 0, 0);
		Assert.Equal(2, SELLEREXUserManager.CompareTotalScoreSELLEREXUsers(2, 3));
		Scores(users[3], 30, 20, 0, 0, 0);
		Assert.Equal(3, SELLEREXUserManager.CompareTotalScoreSELLEREXUsers(2, 3));
		Scores(users[3], 20, 20, 0, 0, 0);
		Assert.Equal(2, SELLEREXUserManager.CompareTotalScoreSELLEREXUsers(2, 3));
		// In a tie with the arguments swapped, 3 is returned, and 3 - 1 = 2 confirms that the
		// first argument wins again.
		Assert.Equal(2, SELLEREXUserManager.CompareTotalScoreSELLEREXUsers(3, 2) - 1);
	}

	private static GameMode MatchAgainstAnOpponent()
	{
		Host.Boot();
		SELLEREXUserManager.AddSELLEREXUsersFromPoules();
		SELLEREXUserManager.SetMainOpponent(SELLEREXUserManager.users[1]);
		SELLEREXUserManager.users[1].BuildLocalMatchData("FreeKick1", "Easy");
		return Host.Match("FreeKick1", false);
	}

	[Fact]
	public void TheWinnerHasMoreHitsThenMoreScoreAndTheUserWinsATie()
	{
		GameMode match = MatchAgainstAnOpponent();
		Player user = match.players[0], opponent = match.players[1];
		Assert.True(opponent.isAI);
		// The opponent is AI driven and its player object is inactive.
		Assert.False(opponent.player.activeSelf);

		// Trace: 1 hit against 2 loses despite 10 points against 5. At 1 hit each, 10 beats 5. At
		// 10 each, the user wins the tie.
		user.playerData.hits = 1; user.playerData.score = 10;
		opponent.playerData.hits = 2; opponent.playerData.score = 5;
		Assert.Equal(opponent, GameModeFunctions.EvaluateWinner(match));
		opponent.playerData.hits = 1;
		Assert.Equal(user, GameModeFunctions.EvaluateWinner(match));
		opponent.playerData.score = 10;
		Assert.Equal(user, GameModeFunctions.EvaluateWinner(match));
	}

	[Fact]
	public void TheOpponentReplaysItsRecordedShots()
	{
		GameMode match = MatchAgainstAnOpponent();
		Player opponent = match.players[1];
		SELLEREXUserDetails.ShotData first = opponent.userDetails.matchData.shotData[0];
		// NextShot loads the first recorded shot. The hit flag is 1 only when result[0] is above
		// zero, and the remaining time is 10 minus shot[4], to three decimals.
		opponent.NextShot();
		Assert.Equal(first.shot[0], opponent.storedPlayerData.xOffset);
		Assert.Equal(first.shot[4], opponent.storedPlayerData.totalTime);
		Assert.Equal(first.result[0] > 0 ? 1 : 0, opponent.storedPlayerData.hit);
		Assert.Equal(first.grid, opponent.storedPlayerData.keeperGrid);
		Assert.Equal(10f - first.shot[4], GameModeFunctions.GetTotalTime(opponent), 3);
	}

	[Fact]
	public void AWonRoundPaysThePrizeAndXPAndCountsTheStatisticsAndAwards()
	{
		GameMode match = MatchAgainstAnOpponent();
		// Tournament99 is put into the quarter-final state before the payout, and the currencies
		// panel gets its component.
		TournamentManager.CreateTournament(Data.Shared["Tournaments"].d["Tournament99"].d).state = TOURNAMENT_STATE.QUARTERFINAL;
		Scripts.interfaceScript._currenciesPanel.AddComponent<CurrenciesPanel>();
		ZennodorGooglePlayGames.instance.authenticated = true;
		SELLEREXUserDetails user = SELLEREXUserManager.mainUser;
		int coins = user.inventory.coins;
		Player player = match.players[0];
		player.NextShot();
		// One hit worth 40. With 12000 challenge XP added, the progress becomes 12040, which is
		// level 4; the prize adds 50 coins and 50 to total winnings.
		player.ResultShot(1, 40);
		match.challenge["XP"] = new DicEntry(12000);

		user.UpdateWinnings(true, player);

		Assert.Equal(coins + 50, user.inventory.coins);
		Assert.Equal(50, user.profile.total_winnings);
		Assert.Equal(12040, user.profile.level_progress);
		Assert.Equal(4, user.profile.level);
		Assert.Equal(1, user.profile.misc.tournamentMatches[0]);
		Assert.Equal(1, user.statistics.games_won);
		Assert.Equal(1, user.statistics.tournaments_played);
		Assert.Equal(1f, user.statistics.win_percentage);
		Assert.Equal(1, user.statistics.goals_scored);
		Assert.Contains("EuroAchievement1", user.achievements);
		// CheckUnlocks reports new unlocks at level 4: KitBall4 is unlocked, KitBall5 is not.
		Assert.True(user.CheckUnlocks());
		Assert.Contains("KitBall4", user.inventory.unlockedKitBalls);
		Assert.DoesNotContain("KitBall5", user.inventory.unlockedKitBalls);

		// A loss pays nothing, resets the streak to 0, and makes the win percentage 1 win in 2
		// games, or 0.5.
		user.UpdateWinnings(false, player);
		Assert.Equal(coins + 50, user.inventory.coins);
		Assert.Equal(0, user.statistics.win_streak);
		Assert.Equal(0.5f, user.statistics.win_percentage);
		Assert.Empty(Host.Errors);
	}
}
