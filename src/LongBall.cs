/*
 * Runs the long-ball game mode: it loads its dummy set, holds the camera on the camera dummy, and
 * on each shot only activates the ball, touching no keeper, so retry does nothing.
 */
using UnityEngine;

public class LongBall : GameModeScript
{		
	public override void InitializeSpecific()
	{
		Debug.Log("LongBall(). GameModeScript -> InitializeSpecific.");
		
		// Load Dummies
		dummies = Loader.LoadGameObject("Shared", "Dummies/LongBallDummies" + set + "_Prefab");
		
		// Place Camera
		currentCameraScript.state = CameraScript.States.MIMIC;
		currentCameraScript.mimic.target = dummies.transform.Search("CameraDummy").gameObject;
		currentCameraScript.mimic.lookAt = null;
	}
	
	public override void UpdateSpecific()
	{
	}
	
	public override void StartGame()
	{		
		Scripts.interfaceScript.StartRound();
		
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
		Object.Destroy(dummies);
	}	
	
	public override void NextShotSpecific()
	{
		// Activate the ball
		GameModeFunctions.currentBallScript.ActivateBall();
	}
}
