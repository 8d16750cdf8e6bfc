/*
 * Holds one match: the challenge, rules and multiplier tables read from Data.Shared, the
 * registered players and whose turn it is, and a GameObject carrying the GameModeScript subclass
 * named by the challenge. GameModeManager constructs it and registers players; StartIntro or
 * RetryGame leads into StartGame, and the subclass comes back through NextShot, which rotates
 * currentPlayer through the players list until every player is done. CalculateAndShowResults then
 * saves the match, picks the winner, pays out and frames the result shot, and QuitGame tears down
 * the players, stadium and script. Index 0 is the main user throughout, index 1 the opponent.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameMode
{
	public string 											challengeAsString 	= string.Empty;
	public string 											gameModeAsString 	= string.Empty;

	/// <summary>
	/// Copied from the challenge's Set entry and passed to the script, which appends it to its
	/// dummies prefab path.
	/// </summary>
	public int 												set					 = 1;

	public Dictionary<string, DicEntry> 					challenge;
	public Dictionary<string, DicEntry> 					rules;
	public Dictionary<string, DicEntry>						challengeMultipliers;

	public bool												practice;
	public bool 											saveInPractice;
	public bool 											saveWelravan;

	public List<Player>										players 			= new List<Player>();
	public Player											currentPlayer;
	public bool 											multiPlayer;
	public bool 											keeper;
	public bool 											wall;
	public bool 											attacker;

	/// <summary>
	/// When true the main user takes the first shot, when false the opponent does; PrepareUserStart
	/// and SwitchPlayers read it.
	/// </summary>
	public bool 											userStart 			= true;
	/// <summary>
	/// Keeps NextShot from rebuilding the keeper, wall and attacker on the first shot, since
	/// StartIntro or SwitchPlayers has already built them.
	/// </summary>
	public bool 											firstShot			= true;
	public List<string>										boostsAllowed		= new List<string>();

	/// <summary>
	/// Seconds per shot; NextShot loads it into the script's timer, and the script's percentage and
	/// GetTotalTime are measured against it.
	/// </summary>
	public float 											timePerShot 		= 10f;

	private	GameObject										gameModeObject;
	public GameModeScript									gameModeScript;

	/// <summary>
	/// Set by the cheat methods; CalculateAndShowResults then skips its non-editor save branches.
	/// </summary>
	private bool 											cheat;

	public bool 											finished;

	/// <summary>
	/// Cleared by RetryGame so StartIntro goes straight to SkipIntro instead of replaying the
	/// camera intro.
	/// </summary>
	private	bool											intro 				= true;

	public GameMode( string aGameMode, bool aPractice )
	{
		Debug.Log( aGameMode );

		challengeAsString 				= aGameMode;
		// The challenge table is copied so the Prize and XP overrides below do not write into the
		// shared data; rules and challengeMultipliers are not copied and refer to the shared
		// tables.
		challenge 						= new Dictionary<string, DicEntry>( Data.Shared[ "Challenges" ].d[ aGameMode ].d );
		rules 							= Data.Shared[ "Rules" ].d[ challenge[ "Rules" ].s ].d;
		challengeMultipliers 			= Data.Shared[ "ChallengeMultipliers" ].d[ challenge[ "ChallengeMultipliers" ].s ].d;

		// A running tournament's prize and XP replace the challenge's own values.
		if( TournamentManager.isTournamentActive )
		{
			challenge[ "Prize" ] 		= new DicEntry( TournamentManager.currentTournament.tournamentData.prize );
			challenge[ "XP" ] 			= new DicEntry( TournamentManager.currentTournament.tournamentData.XP );
		}
		//For free kick we give a default prize and no XP.
		else if( challenge[ "GameMode" ].s == "FreeKick" )
		{
			challenge[ "Prize" ] 		= new DicEntry( 50 );
			challenge[ "XP" ] 			= new DicEntry( 0 );
		}

		Debug.Log( "THIS IS THE CHALLENGE: " + challengeAsString + " AND IS IT A TOURNAMENT? Bool: " + TournamentManager.isTournamentActive );
		Debug.Log( "AND THIS IS THE PRIZE: " + challenge[ "Prize" ].i );

		gameModeAsString 				= challenge[ "GameMode" ].s;
		set				 				= challenge[ "Set" ].i;
		practice 						= aPractice;
		keeper 							= rules[ "Keeper" ].b;
		wall 							= rules[ "Wall" ].b;
		attacker 						= rules[ "Attacker" ].b;

		// BoostsAllowed is a list entry; each element's string is collected, and
		// GameData.euroVision adds TargetMagnet on top.
		boostsAllowed					= new List<string>();
		foreach( DicEntry entry in rules[ "BoostsAllowed" ].l )
		{
			boostsAllowed.Add( entry.s );
		}

		if( GameData.euroVision )
		{
			boostsAllowed.Add( "TargetMagnet" );
		}

		gameModeObject 					= new GameObject();
		gameModeObject.name 			= "GameModeScript";

		// The challenge's GameMode string names the component type through System.Type.GetType, so
		// it has to match a GameModeScript subclass such as AirTarget or CrossBar. Initialize
		// receives the challenge key, not the game mode name, and runs before gameModeScript is
		// assigned below.
		GameModeScript gameModeScriptType 	= gameModeObject.AddComponent( System.Type.GetType( gameModeAsString ) ) as GameModeScript;
		gameModeScriptType.Initialize( aGameMode, aPractice, set );

		gameModeScript 					= gameModeObject.GetComponent( System.Type.GetType( gameModeAsString ) ) as GameModeScript;
	}

	public void Destroy()
	{
		// Also clears GameData.gameMode, so anything reading it after this point sees null.
		GameObject.Destroy( gameModeObject );
		gameModeScript 					= null;

		GameData.gameMode 				= null;
	}

	public void RegisterPlayer( SELLEREXUserDetails anUserDetails )
	{
		Debug.Log( "RegisterPlayer" );

		// Each new player becomes the current player; GameModeManager registers the main user
		// first and the opponent second, which gives the index 0 and 1 order the rest of the class
		// relies on.
		Player player 					= new Player( anUserDetails );
		players.Add( player );

		currentPlayer					= player;

		if( players.Count > 1 )
		{
			// From the second player on, the match counts as multiplayer and the newcomer is an AI
			// player, hidden until its turn.
			multiPlayer 				= true;
			player.isAI 				= true;
			player.SetState( false, false );
			Scripts.interfaceScript.UpdateOpponentItemsToInventory( anUserDetails );

			if( players.Count % 1 == 0 )
			{
				// A negative x scale mirrors the added player's model.
				player.player.transform.localScale = new Vector3( -1f, 1f, 1f );
			}
		}
	}

	public void RemovePlayer( Player aPlayer )
	{
		aPlayer.Destroy();
		players.Remove( aPlayer );
	}

	public void RemoveAllPlayers()
	{
		// Walks backwards so RemoveAt never shifts an index not yet visited.
		for( int i=players.Count-1; i>=0; i-- )
		{
			players[ i ].Destroy();
			players.RemoveAt( i );
		}

		players 						= new List<Player>();
	}

	public void ResetPlayer( Player aPlayer )
	{
		aPlayer.Reset();
	}

	public void ResetAllPlayers()
	{
		for( int i=players.Count-1; i>=0; i-- )
		{
			players[ i ].Reset();
		}
	}

	public void PrepareUserStart()
	{
		// With userStart false the current player becomes players[0], so the first NextShot
		// advances to players[1] and the opponent shoots first; with userStart true it stays on
		// the last registered player and NextShot wraps round to players[0].
		if( !userStart )
		{
			currentPlayer 				= players[ 0 ];
		}
	}

	public void SwitchPlayers()
	{
		// Only acts when the opponent opens: it shows players[1], hides players[0] and rebuilds
		// the keeper, wall and attacker around players[1]. Needs two players.
		if( userStart )
		{
			return;
		}

		players[ 0 ].SetState( false, false );
		players[ 1 ].SetState( true, false );

		players[ 1 ].playerScript.IdleAnimation();

		ChangeOtherPlayers( players[ 1 ] );
	}

	public void StartIntro()
	{
		Debug.Log( "StartIntro().Current gameMode: " + gameModeAsString );

		// Builds the keeper, wall and attacker around the main user before the intro or the first
		// shot.
		ChangeOtherPlayers( players[ 0 ] );

		if( !intro )
		{
			SkipIntro();
		}
		else
		{
			// The intro component is added to the active camera and started here; with intro off,
			// the same path runs through SkipIntro to StartGame at once.
			CameraManager.GetActiveCamera().AddComponent<CameraIntroScript>().Initialize();
			CameraManager.GetActiveCamera().GetComponent<CameraIntroScript>().StartSequences();
		}
	}

	public void SkipIntro()
	{
		Debug.Log( "SkipIntro(). Current gameMode: " + gameModeAsString );

		//Setup player state
		SwitchPlayers();

		//Start game
		StartGame();
	}

	public void StartGame()
	{
		Debug.Log( "StartGame(). Current gameMode: " + gameModeAsString );

		// AirTarget and CrossBar open the interface round here and call NextShot back for the
		// first shot.
		gameModeScript.StartGame();
	}

	public void RetryGame()
	{
		Debug.Log( "Retry(). Current gameMode: " + gameModeAsString );

		//Set player state
		ResetAllPlayers();
		// Every player is hidden, then the last player is made current and shown, so the first
		// NextShot after the retry wraps round to players[0].
		foreach( Player player in players )
		{
			player.SetState( false, false );
		}

		currentPlayer 					= players[ players.Count - 1 ];
		currentPlayer.SetState( true, false );

		//Reset game mode / stadium
		gameModeScript.RetryGame();
		if( PlayerManager.keeper != null )
		{
			PlayerManager.keeperScript.Reset();
		}

		//Start game
		intro 							= false;
		StartIntro();
	}

	public void QuitGame()
	{
		QuitGame( true );
	}

	/// <summary>
	/// Order matters: players and stadium go first, the script's QuitGame (which destroys the
	/// dummies in AirTarget and CrossBar) runs while gameModeScript is still set, and only then
	/// does Destroy clear it and GameData.gameMode.
	/// </summary>
	public void QuitGame( bool aRemoveUser )
	{
		Debug.Log( "Quit(). Current gameMode: " + gameModeAsString );

		if( aRemoveUser )
		{
			SELLEREXUserManager.RemoveSELLEREXUser( SELLEREXUserManager.mainOpponent );
		}

		if( SELLEREXUserManager.mainUser.user_id == 0 )
		{
			SELLEREXUserManager.RemoveSELLEREXUser( 0 );
		}

		RemoveAllPlayers();

		StadiumManager.DestroyStadium();
		gameModeScript.QuitGame();


		Destroy();

		if( GameData.euroVision )
		{
			StadiumManager.BuildStadium( "Blue" );
		}
		else
		{
			StadiumManager.BuildStadium( "Menu" );
		}

		//Reset camera
		CameraManager.activeCameraScript.mimic.target 	= GameObject.Find( "MenuCamera_Dummy" );
		CameraManager.activeCameraScript.mimic.lookAt 	= null;
	}

	public void PauseGame()
	{
		Debug.Log( "Pause(). Current gameMode: " + gameModeAsString );

		Pause.SetState( true );
	}

	public void UnPauseGame()
	{
		Debug.Log( "UnPause(). Current gameMode: " + gameModeAsString );

		Pause.SetState( false );
	}

	public void NextShot()
	{
		// The match ends only when every player's playerData.done is set; the current player keeps
		// its activeSelf value as the first state flag, and results are shown.
		if( GameModeFunctions.EvaluateGameModeState( this ) )
		{
			currentPlayer.SetState( currentPlayer.player.activeSelf, true );

			CalculateAndShowResults();
		}
		else
		{
			// A fresh shot: the timer restarts at timePerShot and the failure latch is cleared.
			gameModeScript.timer 		= timePerShot;
			gameModeScript.timerActive 	= true;
			gameModeScript.timerFail 	= false;

			currentPlayer.SetState( false, true );

			//Go to next player
			int index 					= players.IndexOf( currentPlayer );
			index++;
			if( index > players.Count - 1 )
			{
				index 					= 0;
			}
			currentPlayer 				= players[ index ];

			if( !firstShot )
			{
				ChangeOtherPlayers();
			}

			currentPlayer.SetState( true, false );
			// The stadium pitch follows the profile of the player about to shoot.
			StadiumManager.UpdatePitch( currentPlayer.userDetails.profile.misc.pitch );
			currentPlayer.NextShot();

			// The interface is told whether the shooter is human.
			Scripts.interfaceScript.NextShot( !currentPlayer.isAI );

			// Ends in the subclass's NextShotSpecific, which in AirTarget and CrossBar activates
			// the current ball.
			gameModeScript.NextShot();

			firstShot 					= false;
		}
	}

	public void ChangeOtherPlayers()
	{
		ChangeOtherPlayers( currentPlayer );
	}

	public void ChangeOtherPlayers( Player aPlayer )
	{
		Player otherPlayer;
		// In multiplayer the keeper and wall are built for the player after aPlayer; alone, for
		// the current player. Example: with players user then AI, ChangeOtherPlayers(user) builds
		// the keeper and wall from the AI's entries and the attacker from the user's team.
		if( multiPlayer )
		{
			otherPlayer 				= GetOtherPlayer( aPlayer );
		}
		else
		{
			otherPlayer 				= currentPlayer;
		}

		Dictionary<string, DicEntry> appearance;
		if( keeper )
		{
			// The keeper's Teams key joins the gender, the word Keeper and playerCount; the table
			// is copied before it goes to PlayerManager.
			appearance 					= new Dictionary<string, DicEntry>( Data.Shared[ "Teams" ].d[ otherPlayer.gender + "Keeper" + otherPlayer.playerCount ].d );
			PlayerManager.BuildPlayer( appearance, PlayerManager.playerTypes.KEEPER );
		}

		if( wall )
		{
			// Gender and Team are written into a copy of the team table, so the shared Teams entry
			// stays unchanged; the Defenders rule sets how many are built.
			appearance 					= new Dictionary<string, DicEntry>( Data.Shared[ "Teams" ].d[ otherPlayer.team ].d );
			appearance[ "Gender" ] 		= new DicEntry( otherPlayer.gender );
			appearance[ "Team" ] 		= new DicEntry( otherPlayer.team );
			PlayerManager.BuildDefenders( appearance, rules[ "Defenders" ].i );
		}

		if( attacker )
		{
			appearance 					= new Dictionary<string, DicEntry>( Data.Shared[ "Teams" ].d[ aPlayer.team ].d );
			appearance[ "Gender" ] 		= new DicEntry( aPlayer.gender );
			appearance[ "Team" ] 		= new DicEntry( aPlayer.team );
			PlayerManager.BuildAttacker( appearance );
		}
	}

	public Player GetOtherPlayer()
	{
		return GetOtherPlayer( currentPlayer );
	}

	public Player GetOtherPlayer( Player aPlayer )
	{
		// A player not in the list gives IndexOf -1, which steps to 0 and returns players[0]; with
		// one player it returns that same player.
		int index 						= players.IndexOf( aPlayer );
		index++;
		if( index > players.Count - 1 )
		{
			index 						= 0;
		}

		return players[ index ];
	}

	public void ResultShot( string aResult )
	{
		gameModeScript.ResultShot( aResult );
	}

	/// <summary>
	/// Both cheats mark the match cheated, so it is not saved, and every player done so NextShot
	/// goes straight to the results. The lose cheat needs a second player.
	/// </summary>
	public void CheatMainUserToWin()
	{
		cheat 							= true;
		foreach( Player player in players )
		{
			player.playerData.done 		= true;
		}

		Player mainPlayer 				= players[ 0 ];
		mainPlayer.playerData.hits 		= 5;
		mainPlayer.playerData.score 	= 10000;

		mainPlayer.playerData.results 	= new List<int>{ 1,1,1,1,1 };

		NextShot();
	}

	public void CheatMainUserToLose()
	{
		cheat 							= true;
		foreach( Player player in players )
		{
			player.playerData.done 		= true;
		}

		Player mainPlayer 				= players[ 0 ];
		mainPlayer.playerData.hits 		= 0;
		mainPlayer.playerData.score 	= 0;

		mainPlayer.playerData.results 	= new List<int>{ 0,0,0,0,0 };

		Player opponentPlayer 			= players[ 1 ];
		opponentPlayer.playerData.hits 	= 5;
		opponentPlayer.playerData.score = 10000;

		opponentPlayer.playerData.results = new List<int>{ 1,1,1,1,1 };

		NextShot();
	}

	public void CalculateAndShowResults()
	{
		// Stops the shot timer so the script's Update cannot call BallMiss while results are
		// shown.
		gameModeScript.timerActive 	= false;

		if( !practice )
		{
			Debug.Log( "CalculateAndShowResults. SetMatch" );

			// Saving is tried in order: in the editor with saveInPractice, then with the other
			// save flag, then the normal save; a cheated match or GameData.euroVision skips the
			// last two. The first two pass true as SetMatch's second argument.
			if( saveInPractice && Application.isEditor && !GameData.euroVision )
			{
				GameData.norronorRESTManager.SetMatch( players[ 0 ], true );
			}
			else if( saveWelravan && !cheat && !GameData.euroVision )
			{
				GameData.norronorRESTManager.SetMatch( players[ 0 ], true );
			}
			else if( !cheat && !GameData.euroVision )
			{
				GameData.norronorRESTManager.SetMatch( players[ 0 ] );
       		}
			else
			{
				Debug.Log( "YOU CHEATED NO SAVING DATA" );
			}

			// The pitch bonus is looked up by each player's pitch in the Unlocks table and added
			// to score before the winner is evaluated, so it can decide a tie on hits.
			if( GameData.euroVision )
			{
				int prize 				= -1;

				//Give prize bonus
				foreach( Player player in players )
				{
					prize 				= Data.Shared[ "Unlocks" ].d[ player.userDetails.profile.misc.pitch ].d[ "Bonus" ].i;
					if( prize > 0 )
					{
						Debug.Log( "<color=blue>[GameMode] CalculateAndShowResults(). There was a pitch bonus of " + prize + "</color>" );
						player.playerData.score += prize;
					}
				}
			}
			//Update statistics
			Debug.Log( "CalculateAndShowResults. UpdateStatistics" );
			// The winner is flagged before AwardWinnings and SetupResultsCamera read it.
			Player winner 				= GameModeFunctions.EvaluateWinner( this );
			winner.isWinner 			= true;

			// Only a tournament win by the main user adds to the running tournament score; in the
			// final an award check and the leaderboard submission follow.
			if( TournamentManager.isTournamentActive && winner.userDetails.isMainUser )
			{
				TournamentManager.currentTournament.playerTotalTournamentScore += winner.playerData.score;

				if( TournamentManager.currentTournament.state == TOURNAMENT_STATE.FINAL )
				{
					AchievementManager.CheckSpecificAward( winner.userDetails, "Zlatan", System.Convert.ToInt32( TournamentManager.currentTournament.playerBoostUsed ) );
				}

				Debug.Log( "We're playing a tournament. We won. Add score to total score. The total player tournament score is: " + TournamentManager.currentTournament.playerTotalTournamentScore );

				//Only when it's the last game we submit the total score for this tournament to the Google Play Leaderboard.
				if( TournamentManager.currentTournament.state == TOURNAMENT_STATE.FINAL )
				{
					ZennodorGooglePlayGames.instance.SubmitScore( TournamentManager.currentTournament.playerTotalTournamentScore );
				}
			}

			//Award winnings
			AwardWinnings( winner );

			//Setup results
			SetupResultsCamera( winner );
		}
		else
		{
			// In practice only the editor save can run, and no winner is picked.
			if( saveInPractice && Application.isEditor && !GameData.euroVision )
			{
				GameData.norronorRESTManager.SetMatch( players[ 0 ], true );
			}
		}

		//End
		gameModeScript.EndGame();
	}

	private void AwardWinnings( Player aWinner )
	{
		// The main user's winnings are updated from players[0] in both cases; the flag says
		// whether the main user won.
		if( aWinner.userDetails.isMainUser )
		{
			SELLEREXUserManager.mainUser.UpdateWinnings( true, players[ 0 ] );
		}
		else
		{
			SELLEREXUserManager.mainUser.UpdateWinnings( false, players[ 0 ] );
		}
	}

	private void SetupResultsCamera( Player aWinner )
	{
		// Needs two players: the main user is shown and the opponent hidden, since players[0]
		// plays the end-game animation below.
		players[ 0 ].SetState( true, false );
		players[ 1 ].SetState( false, false );

		GameObject cameraDummies;

		//Not a tournament.
		if( !TournamentManager.isTournamentActive )
		{
			// aWinner.isAI means the main user lost, so the lose shot and booing are used; the
			// camera dummies are placed at the winner and parented to the stadium.
			if( aWinner.isAI )
			{
				cameraDummies 			= Loader.LoadGameObject( "Shared", "IntroShots/GameLoseDummies_Prefab" );
				Scripts.audioManager.PlaySFX( "Misc/AudienceBoo1", 0.7f );
			}
			//We won.
			else
			{
				cameraDummies 			= Loader.LoadGameObject( "Shared", "IntroShots/GameWinDummies_Prefab" );
				Scripts.audioManager.PlaySFX( "Misc/AudienceCheer1", 0.7f );
			}

			cameraDummies.transform.ResetTo( aWinner.player );
			cameraDummies.transform.parent 	= StadiumManager.stadium.transform;
		}
		else
		{
			//We lost.
			if( aWinner.isAI )
			{
				cameraDummies 			= Loader.LoadGameObject( "Shared", "IntroShots/GameLoseDummies_Prefab" );
				cameraDummies.transform.ResetTo( aWinner.player );
				cameraDummies.transform.parent 	= StadiumManager.stadium.transform;

				Scripts.audioManager.PlaySFX( "Misc/AudienceBoo1", 0.7f );
			}
			else
			{
				//Last game of a tournament and we won the game.
				if( TournamentManager.currentTournament.state == TOURNAMENT_STATE.FINAL )
				{
			        // A tournament final win uses its own prefab: the player is moved to its
			        // PlayerDummy instead of the dummies being moved to the player, and the
			        // keeper, attacker, wall and mode dummies are cleared from the shot.
			        cameraDummies 		= Loader.LoadGameObject( "Shared", "Dummies/TournamentWinDummies_Prefab" );
					cameraDummies.transform.parent 	= StadiumManager.stadium.transform;

					aWinner.player.transform.ResetTo( cameraDummies.transform.Find( "PlayerDummy" ).gameObject );

					Scripts.audioManager.PlaySFX( "Misc/TournamentWin", 0.8f );

					if( keeper )
						PlayerManager.DestroyKeeper();

					if( attacker )
						PlayerManager.DestroyAttacker();

					if( wall )
						PlayerManager.DestroyDefenders();

					if( GameData.gameMode.gameModeScript.dummies != null )
						GameData.gameMode.gameModeScript.dummies.SetActive( false );
				}
				//We won the game but this is not the last game of a tournament.
				else
				{
			        cameraDummies 		= Loader.LoadGameObject( "Shared", "IntroShots/GameWinDummies_Prefab" );
					cameraDummies.transform.parent 	= StadiumManager.stadium.transform;
					cameraDummies.transform.ResetTo( aWinner.player );
					Scripts.audioManager.PlaySFX( "Misc/AudienceCheer1", 0.7f );
				}
			}
		}

		//Set player to victory animation
		players[ 0 ].playerScript.EndGameAnimation( !aWinner.isAI, TournamentManager.isTournamentActive );

		//Destroy ball
		if( aWinner.ballScript != null )
		{
			// Only the winner's ball is destroyed, through the call that does not start a next
			// shot.
			aWinner.ballScript.DestroyWithoutNextShot();
		}

		CameraManager.activeCameraScript.state 			= CameraScript.States.MIMIC;
		// Each branch above assigns cameraDummies, and the camera follows that prefab's
		// Camera0_Dummy.
		CameraManager.activeCameraScript.mimic.target 	= cameraDummies.transform.Find( "Camera0_Dummy" ).gameObject;

		// Reset the look at target in case we were playing the tournament and it's the end of the game
		CameraManager.activeCameraScript.mimic.lookAt = null;
	}
}
