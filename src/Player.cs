using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One participant in a match: the kicker model, the ball of the current shot, the record of each
/// shot and the running score. Each player has five balls.
/// </summary>
public class Player
{
	public class PlayerData
	{
		public int hits;
		public int score;
		public List<int> results = new List<int>();
		public int ballsLeft = 5;
		public bool done;
		public List<StoredPlayerData> storedPlayerData = new List<StoredPlayerData>();
	}

	public SELLEREXUserDetails userDetails;
	public GameObject player;
	public PlayerScript playerScript;
	public PlayerData playerData;
	/// <summary>The record of the current shot.</summary>
	public StoredPlayerData storedPlayerData;
	public GameObject ball;
	public BallScript ballScript;

	public bool isAI;
	public bool isWinner;
	public string gender;
	public string team;
	public string nickName;
	/// <summary>The player's number in the match, from 1.</summary>
	public int playerCount;

	private bool shotCounted;

	public Player(SELLEREXUserDetails anUserDetails)
	{
		userDetails = anUserDetails;
		gender = userDetails.profile.gender;
		team = userDetails.profile.team;
		nickName = userDetails.profile.nick_name;
		playerCount = GameData.gameMode.players.Count + 1;

		Dictionary<string, DicEntry> appearance = new Dictionary<string, DicEntry>(Data.Shared["Teams"].d[team].d);
		appearance["Gender"] = new DicEntry(gender);
		appearance["Team"] = new DicEntry(team);
		appearance["Number"] = new DicEntry(userDetails.profile.number);
		appearance["Skin"] = new DicEntry(userDetails.profile.skin);
		player = PlayerManager.BuildPlayer(appearance, PlayerManager.playerTypes.PLAYER);

		playerScript = player.AddComponent<PlayerScript>();
		playerScript.gender = gender;

		GameObject dummy = PlayerManager.GetDummy("PlayerDummy");
		if (dummy != null)
			player.transform.ResetTo(dummy);

		playerData = new PlayerData();
		storedPlayerData = new StoredPlayerData();
		SetState(true, false);
	}

	/// <summary>
	/// Shows or hides the kicker. A done turn counts its shot in the main user's profile once.
	/// </summary>
	public void SetState(bool aVisible, bool aTurnDone)
	{
		player.SetActive(aVisible);

		if (aTurnDone && !shotCounted && playerData.storedPlayerData.Contains(storedPlayerData) && userDetails.isMainUser)
		{
			shotCounted = true;
			userDetails.profile.misc.shotsTaken++;
			if (playerData.results.Count > 0 && playerData.results[playerData.results.Count - 1] == 0)
				userDetails.profile.misc.shotsMissed++;
		}
	}

	/// <summary>
	/// Starts the record of a new shot (an AI replays its recorded one), creates the ball and uses
	/// up one of the balls left.
	/// </summary>
	public void NextShot()
	{
		storedPlayerData = new StoredPlayerData();
		shotCounted = false;
		PlayerManager.defenderHit = false;

		if (isAI)
		{
			SELLEREXUserDetails.ShotData shot = userDetails.matchData.shotData[5 - playerData.ballsLeft];
			storedPlayerData.xOffset = shot.shot[0];
			storedPlayerData.yOffset = shot.shot[1];
			storedPlayerData.effect = shot.shot[2];
			storedPlayerData.shotTime = shot.shot[3];
			storedPlayerData.totalTime = shot.shot[4];
			storedPlayerData.keeperGrid = new List<int>(shot.grid);
			storedPlayerData.score = shot.result[0];
			storedPlayerData.hit = shot.result[0] > 0 ? 1 : 0;
			storedPlayerData.keeperCaught = shot.result[1];
			// Without euroVision the AI uses the boosts of its recording; with it, it picks its own.
			if (!GameData.euroVision)
				storedPlayerData.boosts = new List<string>(shot.boosts);
		}
		playerData.storedPlayerData.Add(storedPlayerData);

		GameModeFunctions.CreateBall(this);
		ball = GameModeFunctions.currentBall;
		ballScript = GameModeFunctions.currentBallScript;

		playerData.ballsLeft--;
		playerData.done = playerData.ballsLeft <= 0;
		Debug.Log("[Player] NextShot(). " + nickName + " has " + playerData.ballsLeft + " balls left.");
	}

	/// <summary>
	/// Records a shot's result; a shot carrying Bet adds twice its score, while the record keeps
	/// the shot's own score.
	/// </summary>
	public void ResultShot(int aHit, int aScore)
	{
		playerData.results.Add(aHit);
		playerData.hits += aHit;
		playerData.score += aScore * BetFactor();
		storedPlayerData.hit = aHit;
		storedPlayerData.score = aScore;
	}

	/// <summary>
	/// A result that replaces the last one written for this shot: the miss that was recorded
	/// before the ball was found in the goal.
	/// </summary>
	public void ResultShot(int aHit, int aScore, bool aReplaceLast)
	{
		if (!aReplaceLast || playerData.results.Count == 0)
		{
			ResultShot(aHit, aScore);
			return;
		}

		int last = playerData.results.Count - 1;
		playerData.hits += aHit - playerData.results[last];
		playerData.results[last] = aHit;
		playerData.score += (aScore - storedPlayerData.score) * BetFactor();
		storedPlayerData.hit = aHit;
		storedPlayerData.score = aScore;
	}

	private int BetFactor()
	{
		return storedPlayerData.boosts.Contains("Bet") ? 2 : 1;
	}

	public bool AddBoost(string aBoost)
	{
		return AddBoost(aBoost, true);
	}

	/// <summary>
	/// Puts a boost on the current ball. With aRecord it is written into the shot's record, and a
	/// boost the ball already carries is refused; without, the record already holds it.
	/// </summary>
	public bool AddBoost(string aBoost, bool aRecord)
	{
		if (aRecord)
		{
			if (storedPlayerData.boosts.Contains(aBoost))
				return false;
			storedPlayerData.boosts.Add(aBoost);
		}

		switch (aBoost)
		{
			case "PowerShot":
				ball.AddComponent<PowerShot>().Initialize(ballScript);
				PlayerManager.keeperScript.AddBoost(aBoost);
				break;
			case "WetGloves":
				ball.AddComponent<WetGloves>().Initialize(ballScript);
				PlayerManager.keeperScript.AddBoost(aBoost);
				break;
			case "SlowMotion":
				ball.AddComponent<SlowMotion>().Initialize(ballScript);
				break;
			case "TargetMagnet":
				ball.AddComponent<TargetMagnet>().Initialize(ballScript);
				break;
			case "WallMinus":
				PlayerManager.RemoveDefender();
				break;
		}

		if (userDetails.isMainUser)
		{
			userDetails.profile.misc.boostsUsed++;
			if (TournamentManager.isTournamentActive)
				TournamentManager.currentTournament.playerBoostUsed = true;
		}
		Debug.Log("[Player] AddBoost(). " + nickName + " uses " + aBoost);
		return true;
	}

	/// <summary>
	/// Clears the match data for a retry.
	/// </summary>
	public void Reset()
	{
		playerData = new PlayerData();
		storedPlayerData = new StoredPlayerData();
		isWinner = false;
	}

	public void Destroy()
	{
		if (ball != null)
			Object.Destroy(ball);
		Object.Destroy(player);
	}
}
