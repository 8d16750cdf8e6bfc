/*
 * Game mode whose setup loads the CrossBar dummies prefab for the configured set, sets the camera
 * to MIMIC on that prefab's CameraDummy, stores the stadium goal bounds for scoring, and forwards
 * start, end and shot calls to the interface and the current ball.
 */
using UnityEngine;

public class CrossBar : GameModeScript
{
	public override void InitializeSpecific()
	{
		Debug.Log( "CrossBar(). GameModeScript -> InitializeSpecific." );

		// With set 3 this loads Dummies/CrossBarDummies3_Prefab; the object is kept in dummies
		// until QuitGame destroys it.
		dummies 				= Loader.LoadGameObject( "Shared", "Dummies/CrossBarDummies" + set + "_Prefab" );

		//Setup camera
		currentCameraScript.state 						= CameraScript.States.MIMIC;
		currentCameraScript.mimic.target 				= GenericFunctions.Search( dummies.transform, "CameraDummy" ).gameObject;
		currentCameraScript.mimic.lookAt 				= null;

		GameModeFunctions.goalBounds  	= GenericFunctions.Search( GameObject.Find( "Stadium_Prefab" ).transform, "GoalProxy" ).GetComponent<Renderer>().bounds;
	}

	public override void UpdateSpecific()
	{
	}

	public override void StartGame()
	{
		Scripts.interfaceScript.StartRound();

		// Routing the opening shot through GameMode.NextShot starts the shot timer and picks the
		// shooter.
		GameData.gameMode.NextShot();
	}

	public override void EndGame()
	{
		Scripts.interfaceScript.EndRound();
	}

	public override void RetryGame()
	{

	}

	public override void QuitGame()
	{
		GameObject.Destroy( dummies );
	}

	public override void NextShotSpecific()
	{
		GameModeFunctions.currentBallScript.ActivateBall();
	}
}
