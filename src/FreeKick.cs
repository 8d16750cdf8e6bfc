/*
 * Runs the free-kick game mode. Setup loads the dummy prefab for the current set, holds the camera
 * on its CameraDummy, and stores the stadium goal's bounds in GameModeFunctions. Each shot resets
 * and activates the keeper and then the ball. A CameraLookAt component is added when the game
 * starts and is removed again on end or quit.
 */
using UnityEngine;

public class FreeKick : GameModeScript
{
	public override void InitializeSpecific()
	{
		Debug.Log("FreeKick(). GameModeScript -> InitializeSpecific.");
		
		// Load Dummies
		dummies = Loader.LoadGameObject("Shared", "Dummies/FreeKickDummies" + set + "_Prefab");
		
		// Place Camera
		currentCameraScript.state = CameraScript.States.MIMIC;
		currentCameraScript.mimic.target = dummies.transform.Search("CameraDummy").gameObject;
		currentCameraScript.mimic.lookAt = null;
		
		
		// Setup the Goal Bounds
		Transform goalProxyParent = GameObject.Find("Stadium_Prefab").transform.Search("GoalProxy");
		// Takes the world-space render bounds of GoalProxy, so an active object named
		// Stadium_Prefab must exist before this mode initializes.
		GameModeFunctions.goalBounds = goalProxyParent.GetComponent<Renderer>().bounds;
	}
	
	public override void UpdateSpecific()
	{
	}
	
	public override void StartGame()
	{
		PlayerManager.keeperScript.Reset();
		
		Scripts.interfaceScript.StartRound();
		
		GameData.gameMode.NextShot();
		
		currentCamera.AddComponent<CameraLookAt>().Initialize();
	}
	
	public override void EndGame()
	{		
		Scripts.interfaceScript.EndRound();
		
		// The null check lets EndGame and QuitGame run in either order, or without StartGame,
		// without failing on a missing component.
		CameraLookAt lookAt = currentCamera.GetComponent<CameraLookAt>();
		if(lookAt != null)
		{
			lookAt.Destroy();
		}
	}
	
	public override void RetryGame()
	{
		PlayerManager.keeperScript.Reset();
	}
	
	public override void QuitGame()
	{
		PlayerManager.DestroyKeeper();
		
		Object.Destroy(dummies);
		
		CameraLookAt lookAt = currentCamera.GetComponent<CameraLookAt>();
		if(lookAt != null)
		{
			lookAt.Destroy();
		}
	}

	public override void NextShotSpecific()
	{		
		// Re-set the keeper!
		PlayerManager.keeperScript.Reset();
		
		// Activate the keeper!
		PlayerManager.keeperScript.ActivateKeeper();
		
		// Do not forget to reset a second time because activate triggers an OnEnable() event.
		PlayerManager.keeperScript.Reset();
		
		// Activate the ball
		GameModeFunctions.currentBallScript.ActivateBall();
	}
}
