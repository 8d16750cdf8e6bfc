/*
 * Game mode that loads a dummies prefab for the configured set, puts the camera in MIMIC on its
 * CameraDummy, stores the stadium goal bounds, and maps the round lifecycle onto the interface and
 * the current ball.
 */
using UnityEngine;

public class AirTarget : GameModeScript
{
	public override void InitializeSpecific()
	{
		Debug.Log( "AirTarget(). GameModeScript -> InitializeSpecific." );

		// The set number goes into the prefab path, so set 2 loads
		// Dummies/AirTargetDummies2_Prefab; QuitGame destroys this instance.
		dummies 				= Loader.LoadGameObject( "Shared", "Dummies/AirTargetDummies" + set + "_Prefab" );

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

		// The first shot goes back through GameMode.NextShot, so it gets the same timer reset and
		// turn handling as every later shot.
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
