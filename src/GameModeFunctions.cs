/*
 * Static helpers shared by the game modes: they hold the current ball and the goal bounds, spawn a
 * ball for a player, snap the ball into the keeper's hand when close enough, decide whether a
 * match is over and who won, and turn ball positions into points. GameMode.NextShot calls
 * EvaluateGameModeState, its results step calls EvaluateWinner, and the scoring functions take a
 * world position and return whole points.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class GameModeFunctions
{
	public 	static GameObject 		currentBall 			= null;
	public  static BallScript 		currentBallScript;

	public 	static GameObject		swipeObject;

	public 	static KeeperMode 		keeperMode;
	public 	enum KeeperMode 
	{
		NORMAL = 0,
		ALWAYS_CATCH = 1,
		ALWAYS_MISS = 2
	}

	/// <summary>
	/// Set by AirTarget and CrossBar from the stadium's GoalProxy renderer in their
	/// InitializeSpecific.
	/// </summary>
	public	static Bounds			goalBounds;

	//***************
	//BALL FUNCTIONS
	//***************
	public static GameObject CreateBall()
	{
		return CreateBall( GameData.gameMode.currentPlayer );
	}

	public static GameObject CreateBall( Player aPlayer )
	{
		// Each call replaces currentBall and currentBallScript with a new ball built from the
		// player's profile ball prefab.
		currentBall 				= Loader.LoadGameObject( "Shared", "Balls/" + aPlayer.userDetails.profile.misc.ball + "_Prefab" );
		currentBall.name 			= "Ball" + aPlayer.nickName + "_Prefab";
		currentBall.AddComponent<BallScript>().Initialize( GameData.gameMode.gameModeAsString, aPlayer );
		currentBallScript 			= currentBall.GetComponent<BallScript>();

		return currentBall;
	}

	public static void CatchBall()
	{
		Debug.Log( currentBall );
		Debug.Log( PlayerManager.keeper );
		string str = "SoccerPlayerRPalm";
		// The right palm bone is looked up by name, which differs for female keepers; a ball
		// within 0.85 units of it is caught.
		if (PlayerManager.keeperScript.gender == "Female")
			str = "FemaleSoccerPlayerRPalm";
		if(Vector3.Distance(currentBall.transform.position, 	GenericFunctions.Search(PlayerManager.keeper.transform, str).position) < 0.85f)
		{
			// Integer Random.Range excludes its upper bound, so one of HitKeeper1 to HitKeeper4
			// plays.
			Scripts.audioManager.PlaySFX( "Effects/HitKeeper" + Random.Range(1, 5) );

			// Parenting to the palm, zeroing the velocities and turning off collisions and gravity
			// keep the ball fixed in the hand as the keeper animates.
			currentBallScript.transform.parent 	= GenericFunctions.Search(PlayerManager.keeper.transform, str);
			currentBallScript.transform.localPosition = Vector3.zero;

			currentBallScript.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			currentBallScript.GetComponent<Rigidbody>().velocity 		= Vector3.zero;
			currentBallScript.GetComponent<Rigidbody>().detectCollisions = false;
			currentBallScript.GetComponent<Rigidbody>().useGravity 		= false;

			currentBallScript.BallCaught();
		}
	}

	//***********************
	//GAME MODE FUNCTIONS
	//***********************
	//Determine if round is over
	public static bool EvaluateGameModeState( GameMode aGameMode )
	{
		// Starts true, so an empty player list counts as finished; any player not done makes it
		// false.
		bool state 						= true;

		foreach( Player player in aGameMode.players )
		{
			if( !player.playerData.done )
			{
				state 					= false;
			}
		}

		aGameMode.finished 				= state;

		return state;
	}

	//Determine winner
	public static Player EvaluateWinner( GameMode aGameMode )
	{
		// Reads the players of GameData.gameMode and needs at least two. Example: hits 3 and 3
		// with scores 120 and 150 fall through to the score sort and the second player wins; equal
		// scores as well return players[0], the main user.
		List<Player> results 			= GameData.gameMode.players.OrderByDescending( o => o.playerData.hits ).ToList();

		if( results[ 0 ].playerData.hits == results[ 1 ].playerData.hits )
		{
			Debug.Log( "Same amount of goals. Sort by score!" );
			results = results.OrderByDescending( o => o.playerData.hits ).ThenByDescending( o => o.playerData.score ).ToList();
		}
		else
		{
			return results[ 0 ];
		}

		foreach( Player player in results )
		{
			Debug.Log( player.userDetails.profile.nick_name + " - " + player.playerData.hits + " - " + player.playerData.score );
		}

		//If the score is the same we force the first player to be the winner.
		if( results[ 0 ].playerData.score == results[ 1 ].playerData.score )
		{
			Debug.Log( "Score was the same so we FORCE the player as winner" );
			return GameData.gameMode.players[ 0 ];
		}

		return results[ 0 ];
	}

	//Get the score
	public static int GetGoalScore( Vector3 aBallPosition ){

		// Points grow with distance from the GoalProxy centre. Example: a ball 1.7 units across
		// and 0.55 up gives 0.5 on each axis, 25 plus 25, so 50; the centre clamps to 0.2 for 10
		// plus 10; the far corner reaches 50 plus 50.
		float 	maxDistX 				= 3.4f;
		float 	maxDistY 				= 1.1f;
		float 	minPointsX 				= 5f;
		float 	maxPointsX 				= 50f;
		float 	minPointsY 				= 5f;
		float 	maxPointsY 				= 50f;

		Vector3	goalPosition 			= GameObject.Find("GoalProxy").transform.position;

		float 	distX 					= Mathf.Abs(aBallPosition.x - goalPosition.x);
		float 	distY 					= Mathf.Abs(aBallPosition.y - goalPosition.y);

		float 	distXPercentage 		= (distX/maxDistX);
		float 	distYPercentage 		= (distY/maxDistY);

		distXPercentage  				= Mathf.Clamp( distXPercentage, 0.2f, 1f );
		distYPercentage  				= Mathf.Clamp( distYPercentage, 0.2f, 1f );

		float 	distXPoints 			= Mathf.Max( maxPointsX * distXPercentage, minPointsX );
		float 	distYPoints 			= Mathf.Max( maxPointsY * distYPercentage, minPointsY );

		//The higher the better.
		return (int) distXPoints + (int) distYPoints;
	}

	public static int GetTargetScore( Vector3 aBallPosition, GameObject aTarget )
	{
		// The inner radius is a third of the target's extent, on y for AirTarget and on x
		// otherwise.
		float 	maxDistX 				= aTarget.GetComponent<Renderer>().bounds.extents.x;
		float 	maxStateDistX 			= aTarget.GetComponent<Renderer>().bounds.extents.x/3;
		if( GameData.gameMode.gameModeAsString == "AirTarget" ) {
			maxDistX = aTarget.GetComponent<Renderer>().bounds.extents.y;
			maxStateDistX 			= aTarget.GetComponent<Renderer>().bounds.extents.y/3;
		} else if ( GameData.gameMode.gameModeAsString == "LongBall" ) {
			maxDistX = aTarget.GetComponent<Renderer>().bounds.extents.x;
			maxStateDistX 			= aTarget.GetComponent<Renderer>().bounds.extents.x/3;
		}

		float 	maxPointsX 				= 20;
		// Targets score up to 20, names containing Medium 50 and Large 100; Large is checked last,
		// so it wins if both appear.
		if( aTarget.name.Contains( "Medium" ) )
			maxPointsX 				= 50;
		if( aTarget.name.Contains( "Large" ) )
			maxPointsX 				= 100;

		Vector3 	targetPosition 		= aTarget.transform.position;

		// Inside the inner radius the full points are given.
		if( Vector3.Distance( targetPosition, aBallPosition ) < maxStateDistX )
		{
			Scripts.audioManager.PlaySFX( "Interface/HitTargetRed", 0.3f );
			return (int) maxPointsX;
		}

		float 		distX 				= Vector3.Distance( targetPosition, aBallPosition );
		// Outside it, points drop from the maximum by up to 10. Example: a Large target with
		// extent 3 and a ball 1.5 away gives 1 minus 0.5, so 0.5, and 90 plus 5 is 95; at or past
		// the extent it gives 90.
		float 		distXPercentage 	= Mathf.Max(0, Mathf.Min(1, (1 - (distX/maxDistX))));
		Debug.Log( distX + " - " + distXPercentage );

		if( distXPercentage < 0.33f )
			Scripts.audioManager.PlaySFX( "Interface/HitTargetRed", 0.3f );
		else if( distXPercentage < 0.66f )
			Scripts.audioManager.PlaySFX( "Interface/HitTargetWhite", 0.3f );
		else
			Scripts.audioManager.PlaySFX( "Interface/HitTargetBlue", 0.3f );

		int 		totalScore 			= (int) maxPointsX - 10;
		totalScore 						+= (int) ( distXPercentage * 10 );

		return totalScore;
	}

	//Get total score
	public static int GetTotalScore( Player aPlayer )
	{
		int 	totalScore			= 0;
		foreach( StoredPlayerData data in aPlayer.playerData.storedPlayerData )
		{
			totalScore 				+= data.score;
		}

		return totalScore;
	}

	//Get the total time used for the game.
	public static float GetTotalTime( Player aPlayer )
	{
		float 	totalTime			= 0f;
		foreach( StoredPlayerData data in aPlayer.playerData.storedPlayerData )
		{
			// Each stored shot adds timePerShot minus its stored totalTime; with 10 seconds per
			// shot and a stored 4, that shot adds 6.
			totalTime 				+= ( GameData.gameMode.timePerShot - data.totalTime );
		}

		return totalTime;
	}
}
