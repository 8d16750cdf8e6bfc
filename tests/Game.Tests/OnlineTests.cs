/*
 * Runs the REST manager and portal calls against a local GameServer, checking what comes back into
 * GameData and the user list. Online boots the host with its interface, marks the user as
 * returning and points the REST manager at the server's URL. Each call then needs half a second of
 * engine time before its reply is handled. Dispose stops the server and sets GameData.euroVision
 * back to true, since several tests turn it off to reach the portal path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.norronor;
using com.norronor.currencies;
using UnityEngine;
using Xunit;

/// <summary>The online calls, against the game server and portal stand-ins.</summary>
public class OnlineTests : IDisposable
{
	/// <summary>
	/// xUnit creates a new instance of the class for each test, so each test gets a server of its
	/// own.
	/// </summary>
	private readonly GameServer server = new GameServer();

	private NorronorRESTManager Online()
	{
		Host.Boot();
		Host.Interface();
		GameData.firstTimeUser = false;
		GameData.norronorRESTManager.url = server.Url;
		return GameData.norronorRESTManager;
	}

	public void Dispose()
	{
		GameData.euroVision = true;
		server.Dispose();
	}

	[Fact]
	public void ASavedMatchIsReplayedByTheNextOpponentOfThatChallenge()
	{
		NorronorRESTManager rest = Online();
		Player player = Host.Match("FreeKick1", true).players[0];
		// Five shots get x offsets 0 to 0.4 in steps of 0.1, keeper grids (shot, 1) and
		// alternating miss and hit results scoring 10 × shot. So shot 3 reads back as grid 3, 1
		// and result 30, 0, and shot 4's x offset as 0.4.
		for (int shot = 0; shot < 5; shot++)
		{
			player.NextShot();
			player.storedPlayerData.xOffset = 0.1f * shot;
			player.storedPlayerData.keeperGrid = new List<int> { shot, 1 };
			player.ResultShot(shot % 2, 10 * shot);
		}
		rest.SetMatch(player);
		// The query built for saving a match must not contain the secret key itself.
		Assert.DoesNotContain(rest.secret_key, rest.BuildQuery(METHODS.MATCH_SET, 42));
		Engine.Run(0.5f);
		int users = SELLEREXUserManager.users.Count;

		// Fetching a match for the main user adds exactly one user, whose match data is the match
		// saved above.
		rest.GetMatch(SELLEREXUserManager.mainUser, "GetMatchCallBackAddUser");
		Engine.Run(0.5f);

		Assert.Equal(users + 1, SELLEREXUserManager.users.Count);
		SELLEREXUserDetails opponent = SELLEREXUserManager.users[users];
		Assert.Equal("FreeKick1", opponent.matchData.challenge);
		Assert.Equal(5, opponent.matchData.shotData.Count);
		Assert.Equal(0.4f, opponent.matchData.shotData[4].shot[0], 4);
		Assert.Equal(new List<int> { 3, 1 }, opponent.matchData.shotData[3].grid);
		Assert.Equal(new List<int> { 30, 0 }, opponent.matchData.shotData[3].result);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ATournamentBringsSevenOpponents()
	{
		NorronorRESTManager rest = Online();
		Player player = Host.Match("FreeKick1", true).players[0];
		player.NextShot();
		rest.SetMatch(player);
		Engine.Run(0.5f);
		int users = SELLEREXUserManager.users.Count;

		// A tournament adds seven users, each carrying five shots of match data.
		rest.GetTournament(SELLEREXUserManager.mainUser);
		Engine.Run(0.5f);

		Assert.Equal(users + 7, SELLEREXUserManager.users.Count);
		Assert.All(SELLEREXUserManager.users.GetRange(users, 7), u => Assert.Equal(5, u.matchData.shotData.Count));
	}

	[Fact]
	public void ASavedCurrencyAsksThePortalForTheBalances()
	{
		NorronorRESTManager rest = Online();
		// With euroVision off, saving currency is followed by a balances request, whose handler
		// fills GameData.balances and records its status.
		GameData.euroVision = false;
		GameData.balances = null;
		rest.SaveCurrency(SELLEREXUserManager.mainUser.user_id, 774, 25);
		Engine.Run(0.5f);
		Assert.NotNull(GameData.balances);
		Assert.Contains("OnBalancesInfoReceived", GameData.norronorManager.resultStatus);
	}

	[Fact]
	public void TheServerMessageIsTheCustomDataLastSet()
	{
		NorronorRESTManager rest = Online();
		rest.SetCustomData(SELLEREXUserManager.mainUser);
		Engine.Run(0.5f);
		// The message is cleared between the calls, so the value checked can only come from
		// GetCustomData.
		GameData.serverMessage = null;
		rest.GetCustomData(SELLEREXUserManager.mainUser);
		Engine.Run(0.5f);
		Assert.Equal(rest.debug.message, GameData.serverMessage);
	}

	[Fact]
	public void ASignInAgainstAFreshServerLeavesNoServerMessage()
	{
		Online();
		GameData.serverMessage = null;
		// Adding a user runs the custom data call; a server with nothing stored leaves the message
		// null.
		SELLEREXUserManager.AddSELLEREXUser(42, true);
		Engine.Run(0.5f);
		Assert.Contains(Host.Log, l => l.Contains("GetCustomDataCallback"));
		Assert.Null(GameData.serverMessage);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void APortalUsersProfileStatisticsAndAwardsComeFromTheServer()
	{
		Online();
		GameData.euroVision = false;
		// Two awards stored for user 42 come back as the achievement names, in the order asserted
		// below.
		server.AddAward(42, 4869, new DateTime(2026, 1, 2));
		server.AddAward(42, 4868, new DateTime(2026, 3, 4));

		SELLEREXUserDetails first = SELLEREXUserManager.AddSELLEREXUser(42);
		Engine.Run(0.5f);
		Assert.False(GameData.firstTimeUser);
		first.profile.level_progress = 5000;
		first.profile.misc.ball = "KitBall2";
		first.SetProfile();
		first.statistics.games_won = 3;
		first.SetStatistics();
		Engine.Run(0.5f);

		// Adding the same user again starts a load that stays in progress until the replies
		// arrive, and it brings back the profile and statistics saved above.
		SELLEREXUserDetails again = SELLEREXUserManager.AddSELLEREXUser(42);
		Assert.True(again.inProgress);
		Engine.Run(0.5f);
		Assert.False(again.inProgress);
		Assert.Equal(5000, again.profile.level_progress);
		Assert.Equal("KitBall2", again.profile.misc.ball);
		Assert.Equal(3, again.statistics.games_won);
		Assert.Equal(new List<string> { "BallOnFire1", "BallOnFire2" }, again.achievements);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AllUserDataComesFromThePortalInOrder()
	{
		Online();
		List<Dictionary<string, CurrencyBundle>> replies = new List<Dictionary<string, CurrencyBundle>>();
		// Each bundle reply is recorded, so the test can check that the first became the cash
		// bundles and the second the coin bundles.
		GameObject.Find("NorronorAPI").GetComponent<NorronorAPI>().Currencies.BundlesInfoReceived += (sender, args) => replies.Add(args.Bundles);
		NorronorManager manager = GameData.norronorManager;
		manager.StartCoroutine(manager.GetAllUserData());
		Engine.Run(4f);

		Assert.Contains(Host.Log, l => l.Contains("GetAllUserData ended"));
		Assert.Contains(Host.Log, l => l.Contains("UpdateResultStatus received: OnCurrenciesReady"));
		Assert.Contains(Host.Log, l => l.Contains("UpdateResultStatus received: OnUserItemQuantitiesReceived"));
		Assert.NotNull(GameData.currencies);
		Assert.Equal(2, replies.Count);
		Assert.Same(replies[0], GameData.cashBundles);
		Assert.Same(replies[1], GameData.coinBundles);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CallsToAServerThatIsDownEndWithNoErrorAndLeaveNoUserWaiting()
	{
		NorronorRESTManager rest = Online();
		GameData.euroVision = false;
		// The server is stopped before the calls, so each one fails. The user must still leave the
		// in-progress state, and nothing may be logged as an error.
		server.Dispose();
		SELLEREXUserDetails user = SELLEREXUserManager.AddSELLEREXUser(42);
		rest.GetTournament(SELLEREXUserManager.mainUser);
		Engine.Run(0.5f);
		Assert.False(user.inProgress);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AFailedCurrencyCallEndsTheWaitForItsResult()
	{
		Online();
		NorronorManagerUnity manager = (NorronorManagerUnity)GameData.norronorManager;
		// The wait is advanced by hand: it yields while GetCurrencies is the call in progress, and
		// the failure handler ends it, so the next MoveNext returns false.
		IEnumerator wait = manager.WaitForResultStatus("OnCurrenciesReady");
		manager.UpdateCallStatus("GetCurrencies");
		Assert.True(wait.MoveNext());
		manager.OnCurrenciesFailed(null, new FailedEventArgs { Message = "GetCurrencies: not signed in" });
		Assert.False(wait.MoveNext());
	}
}
