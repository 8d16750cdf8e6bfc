/*
 * Exercises a free-kick practice below the interface: shots and their results, boosts, the keeper,
 * wall and attacker that get built, a mouse swipe that kicks, and the camera's mimic. Practice
 * boots the host, starts FreeKick1 with one player and returns that player. Tests that need the
 * intro skipped or the camera placed build the match themselves. Input is driven by filling the
 * Input sets and stepping the engine one frame at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MatchTests
{
	private static Player Practice()
	{
		Host.Boot();
		return Host.Match("FreeKick1", true).players[0];
	}

	[Fact]
	public void APlayerIsDoneAfterFiveShots()
	{
		Player player = Practice();
		Assert.Equal("England", player.team);
		Assert.NotNull(player.player.GetComponent<PlayerScript>());
		// Each NextShot draws a ball and stores one shot record: four balls are left after shot 1
		// and none after shot 5. The player counts as done only after the fifth shot, and only
		// then does the game mode state evaluate true.
		for (int shot = 1; shot <= 5; shot++)
		{
			Assert.False(player.playerData.done);
			player.NextShot();
			Assert.Equal(GameModeFunctions.currentBallScript, player.ballScript);
			Assert.Equal(5 - shot, player.playerData.ballsLeft);
		}
		Assert.True(player.playerData.done);
		Assert.Equal(5, player.playerData.storedPlayerData.Count);
		Assert.True(GameModeFunctions.EvaluateGameModeState(GameData.gameMode));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AResultAddsToTheScoreAndAReplacingResultTakesThePlaceOfTheLast()
	{
		Player player = Practice();
		player.NextShot();
		// A miss for 0 followed by a hit for 40 with the replace flag leaves only the hit: one
		// result, one hit, a score of 40.
		player.ResultShot(0, 0);
		player.ResultShot(1, 40, true);
		Assert.Equal(new List<int> { 1 }, player.playerData.results);
		Assert.Equal(1, player.playerData.hits);
		Assert.Equal(40, player.playerData.score);

		player.NextShot();
		// A second hit for 30 is appended, giving results 1, 1, two hits and 70 both in the player
		// data and in the total score.
		player.ResultShot(1, 30);
		Assert.Equal(new List<int> { 1, 1 }, player.playerData.results);
		Assert.Equal(2, player.playerData.hits);
		Assert.Equal(70, player.playerData.score);
		Assert.Equal(70, GameModeFunctions.GetTotalScore(player));

		// This state change records the shot in the profile: one shot taken and none missed.
		player.SetState(false, true);
		Assert.Equal(1, player.userDetails.profile.misc.shotsTaken);
		Assert.Equal(0, player.userDetails.profile.misc.shotsMissed);
	}

	/// <summary>Presses the ball, swipes 300 px straight up and lets go over a button of the interface.</summary>
	[Fact]
	public void ASwipeReleasedOverAButtonKicksWithTheAnimationOfItsHeight()
	{
		Host.Boot();
		Host.MatchInterface().practiceMode = true;
		GameModeManager.StoreGameMode("FreeKick1", true);
		GameMode match = GameModeManager.CreateGameMode();
		match.ChangeOtherPlayers(match.players[0]);
		match.SkipIntro();
		// The camera dummy is placed before the first frame so that the ball's screen point taken
		// below stays fixed.
		match.gameModeScript.dummies.transform.Find("CameraDummy").position = new Vector3(0f, 2f, -6f);
		Engine.Run(1f);
		Player player = match.players[0];
		Vector3 ball = CameraManager.activeCamera.GetComponent<Camera>().WorldToScreenPoint(player.ball.transform.position);
		Input.mousePosition = ball;
		Input.mouseButtonsDown.Add(0);
		Engine.Step();
		Input.mouseButtonsDown.Clear();
		Input.mouseButtons.Add(0);
		// Fifteen steps of 20 px each move the pointer 300 px up from the ball, one frame per
		// step.
		for (int step = 1; step <= 15; step++)
		{
			Input.mousePosition = ball + new Vector3(0f, 20f * step, 0f);
			Engine.Step();
		}
		Transform camera = GameObject.Find("Interface").transform.Find("Camera");
		// A collider on layer 8, 1000 by 1000 in size and 5 units in front of the interface
		// camera, puts the release over an object named PauseButton.
		GameObject button = new GameObject("PauseButton");
		button.layer = 8;
		button.transform.position = camera.position + camera.forward * 5f;
		button.AddComponent<BoxCollider>().size = new Vector3(1000f, 1000f, 1f);
		Input.mouseButtons.Clear();
		Input.mouseButtonsUp.Add(0);
		Engine.Step();
		Input.mouseButtonsUp.Clear();

		// Right after the release the ball is in HOLD_SHOOT; the kick animation chosen for this
		// swipe height, MalePlayerKick3, is running only one frame later.
		Assert.Equal(BallScript.State.HOLD_SHOOT, player.ballScript.state);
		Engine.Step();
		Assert.True(player.player.GetComponent<Animation>()["MalePlayerKick3"].enabled);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ABoostGoesOnABallOnce()
	{
		Player player = Practice();
		player.NextShot();
		// A second boost of the same kind on the same ball is refused, stored once and counted
		// once in the profile. The next ball accepts it again.
		Assert.True(player.AddBoost("SlowMotion"));
		Assert.False(player.AddBoost("SlowMotion"));
		Assert.NotNull(player.ball.GetComponent<SlowMotion>());
		Assert.Equal(new List<string> { "SlowMotion" }, player.storedPlayerData.boosts);
		Assert.Equal(1, player.userDetails.profile.misc.boostsUsed);

		player.NextShot();
		Assert.True(player.AddBoost("SlowMotion"));
	}

	[Fact]
	public void TheKeeperWallAttackerAndPreviewAreBuilt()
	{
		Host.Boot();
		GameMode match = Host.Match("FreeKick1", true);
		match.ChangeOtherPlayers(match.players[0]);
		Assert.Equal("MaleKeeper_Prefab", PlayerManager.keeper.name);
		Assert.Equal(PlayerManager.keeperScript, PlayerManager.keeper.GetComponent<KeeperScript>());
		Assert.Equal(4, PlayerManager.defenders.Count);
		Assert.Equal(4, PlayerManager.defenders[3].GetComponent<DefenderScript>().defender);

		match.players[0].NextShot();
		Assert.True(match.players[0].AddBoost("PowerShot"));
		// PowerShot sets the keeper's think time to 0.1, and WallMinus takes the wall from four
		// defenders down to three.
		Assert.Equal(0.1f, PlayerManager.keeperScript.thinkTime);
		Assert.True(match.players[0].AddBoost("WallMinus"));
		Assert.Equal(3, PlayerManager.defenders.Count);

		// A copy of the Wales team's entries is used as the appearance for both the attacker and a
		// DUMMY preview player.
		Dictionary<string, DicEntry> appearance = new Dictionary<string, DicEntry>(Data.Shared["Teams"].d["Wales"].d);
		PlayerManager.BuildAttacker(appearance);
		Assert.Equal(PlayerManager.attackerScript, PlayerManager.attacker.GetComponent<AttackerScript>());
		Assert.NotNull(PlayerManager.attacker.GetComponent<Animation>()["MaleAttackerRun"]);
		GameObject preview = PlayerManager.BuildPlayer(appearance, PlayerManager.playerTypes.DUMMY);
		Assert.True(preview.GetComponent<Animation>().Play("MalePlayerIdle2"));

		// Once destroyed, the manager's keeper and attacker references are null and its defender
		// list is empty.
		PlayerManager.DestroyKeeper();
		PlayerManager.DestroyDefenders();
		PlayerManager.DestroyAttacker();
		Assert.Null(PlayerManager.attacker);
		Assert.Null(PlayerManager.keeper);
		Assert.Empty(PlayerManager.defenders);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheCameraMimicsItsTargetAndLooksAtItsLookAt()
	{
		Host.Boot();
		CameraScript camera = CameraManager.activeCameraScript;
		GameObject target = new GameObject("Target");
		target.transform.position = new Vector3(1f, 2f, 3f);
		target.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		target.AddComponent<Camera>().fieldOfView = 30f;
		// With only a target set, after one frame the camera copies the target's position, its
		// facing and the Camera component's field of view.
		camera.mimic.target = target;
		Engine.Step();
		Assert.Equal(target.transform.position, camera.transform.position);
		Assert.Equal(target.transform.forward, camera.transform.forward);
		Assert.Equal(30f, camera.GetComponent<Camera>().fieldOfView);

		GameObject lookAt = new GameObject("LookAt");
		lookAt.transform.position = new Vector3(1f, 2f, -7f);
		camera.mimic.lookAt = lookAt;
		// The look-at is 10 units behind the target on z, so the camera faces (0, 0, -1). With
		// component mimicking off it keeps 30 even though the target's field of view changed to
		// 50.
		camera.mimic.mimicComponent = false;
		target.GetComponent<Camera>().fieldOfView = 50f;
		Engine.Step();
		Assert.Equal(new Vector3(0f, 0f, -1f), camera.transform.forward);
		Assert.Equal(30f, camera.GetComponent<Camera>().fieldOfView);
	}
}
