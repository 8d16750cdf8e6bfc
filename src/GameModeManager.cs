/*
 * Static entry point that builds the GameMode for a challenge, publishes it as GameData.gameMode,
 * builds the stadium and registers the main user and, outside practice, the opponent.
 * StoreGameMode keeps a challenge and practice flag so the parameterless CreateGameMode can build
 * it later; the remaining methods forward player calls to currentGameMode.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GameModeManager
{
	public enum GameModeOverrides {
		SELLEREXQuickMatch,
		SELLEREXTournament,
		ESFQuickMatch,
		ESFTournament
	}

	public 	static string 				storedGameMode;
	public 	static bool 				storedPractice;

	public 	static List<GameMode>		gameModes 					= new List<GameMode>();
	public 	static GameMode				currentGameMode 			= null;

	public 	static GameModeOverrides 	gameModeOverride 			= GameModeOverrides.ESFTournament;

	public static void StoreGameMode( string aGameMode, bool aPractice )
	{
		storedGameMode = aGameMode;
		storedPractice = aPractice;
	}

	public static GameMode CreateGameMode()
	{
		return CreateGameMode( storedGameMode, storedPractice, true );
	}

	public static GameMode CreateGameMode( string aGameMode, bool aPractice )
	{
		return CreateGameMode( aGameMode, aPractice, true );
	}

	public static GameMode CreateGameMode( string aGameMode, bool aPractice, bool aDefaultUser )
	{
		currentGameMode 			= new GameMode( aGameMode, aPractice );

		// Practice always lets the user start; otherwise the coin toss result decides.
		if( aPractice )
		{
			GameData.coinTossUserStart 	= true;
		}

		currentGameMode.userStart 		= GameData.coinTossUserStart;
		// Assigned before any player is registered.
		GameData.gameMode 				= currentGameMode;

		//Create default stadium and user
		if( aDefaultUser )
		{
			if( GameData.euroVision )
			{
				// With GameData.euroVision the stadium follows the tournament stage (quarterfinal
				// Blue, semifinal Pink, final DarkBlue, any other stage Blue), is DarkBlue outside
				// tournaments and Empty in practice; otherwise practice uses Day and matches
				// Night.
				if( aPractice )
				{
					StadiumManager.BuildStadium( "Empty" );
				}
				else
				{
					if( TournamentManager.isTournamentActive ) {
						switch( TournamentManager.currentTournament.state ) {
						case TOURNAMENT_STATE.QUARTERFINAL:
							StadiumManager.BuildStadium("Blue");
							break;
						case TOURNAMENT_STATE.SEMIFINAL:
							StadiumManager.BuildStadium("Pink");
							break;
						case TOURNAMENT_STATE.FINAL:
							StadiumManager.BuildStadium("DarkBlue");
							break;
						default:
							StadiumManager.BuildStadium("Blue");
							break;
						}
					} else {
						StadiumManager.BuildStadium("DarkBlue");
					}
				}
			}
			else
			{
				StadiumManager.BuildStadium( aPractice ? "Day" : "Night" );
			}

			// A guest user is added only when neither user record exists, so there is a main user
			// to register.
			if( GameData.userDetails == null && SELLEREXUserManager.mainUser == null )
			{
				SELLEREXUserManager.AddGuestSELLEREXUser();
			}

			// The main user is registered first and becomes players[0].
			RegisterPlayer( SELLEREXUserManager.mainUser );
		}

		//Register the opponent and set who starts.
		if( !aPractice )
		{
			// The opponent becomes players[1]; PrepareUserStart has to run after both are
			// registered because it may pick players[0] as current.
			RegisterPlayer( SELLEREXUserManager.mainOpponent );
			currentGameMode.PrepareUserStart();


			GameData.firstTimeUser = false;
			UserData.Save();
		}

		return currentGameMode;
	}

	public static void DestroyGameMode()
	{
		currentGameMode.Destroy();
	}

	public static void Reset()
	{
		DestroyGameMode();
	}

	public static void RegisterPlayer( SELLEREXUserDetails anUserDetails )
	{
		RegisterPlayer( currentGameMode, anUserDetails );
	}

	public static void RegisterPlayer( GameMode aGameMode, SELLEREXUserDetails anUserDetails ) 
	{
		aGameMode.RegisterPlayer( anUserDetails );
	}

	public static void RemovePlayer( Player aPlayer )
	{
		RemovePlayer( currentGameMode, aPlayer );
	}

	public static void RemovePlayer( GameMode aGameMode, Player aPlayer )
	{
		aGameMode.RemovePlayer( aPlayer );
	}

	public static void RemoveAllPlayers()
	{
		RemoveAllPlayers( currentGameMode );
	}

	public static void RemoveAllPlayers( GameMode aGameMode )
	{
		aGameMode.RemoveAllPlayers();
	}

	public static void ResetPlayer( Player aPlayer )
	{
		ResetPlayer( currentGameMode, aPlayer );
	}

	public static void ResetPlayer( GameMode aGameMode, Player aPlayer )
	{
		aGameMode.ResetPlayer( aPlayer );
	}

	/// <summary>
	/// Without arguments this resets every player of the current game mode, not a single one.
	/// </summary>
	public static void ResetPlayer()
	{
		ResetPlayer( currentGameMode );
	}

	public static void ResetPlayer( GameMode aGameMode )
	{
		aGameMode.ResetAllPlayers();
	}
}
