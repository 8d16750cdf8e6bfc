/*
 * Base MonoBehaviour for a game mode, attached by GameMode: Initialize stores the challenge key,
 * set and practice flag and caches the active camera before handing over to the subclass, and
 * Update runs the per-shot countdown before the subclass's per-frame work. The virtual methods
 * with empty bodies are the hooks subclasses override.
 */
using UnityEngine;

public class GameModeScript : MonoBehaviour
{
	public string												mode;
	public int													set;
	public bool													practice;

	/***********
	METHODS
	***********/
	public void Initialize( string aMode, bool aPractice, int aSet )
	{
		mode 				= aMode;
		set 				= aSet;
		practice 			= aPractice;

		//Initialize variables
		currentCamera 		= CameraManager.activeCamera;
		// Cached before InitializeSpecific so subclasses can set up the camera there.
		currentCameraScript = CameraManager.activeCameraScript;

		InitializeSpecific();
	}

	public virtual void InitializeSpecific() { }

	void Update()
	{
		//Timer controls
		if( timerActive && !timerFail && !GameData.gameMode.practice )
		{
			// With 10 seconds per shot, 2.5 seconds in the timer reads 7.5 and the percentage
			// 0.75. At zero the current ball's BallMiss is called once, since timerFail blocks
			// further calls until NextShot clears it.
			timer 				-= Time.deltaTime;
			timeAsPercentage 	= timer / GameData.gameMode.timePerShot;

			if( timer <= 0 )
			{
				GameData.gameMode.currentPlayer.ballScript.BallMiss();
				timerFail 		= true;
			}
		}

		UpdateSpecific();
	}

	public virtual void UpdateSpecific() { }

	//Start game
	public virtual void StartGame() { }

	//End game
	public virtual void EndGame() { }

	//Retry game
	public virtual void RetryGame() { }

	//Quit game
	public virtual void QuitGame() { }

	public void NextShot()
	{
		NextShotSpecific();
	}

	public virtual void NextShotSpecific() { }

	public virtual void ResultShot( string aResult ) { }



	/*****************
	SHARED VARIABLES
	*****************/
	internal GameObject 										currentCamera;
	internal CameraScript 										currentCameraScript;
	public GameObject 											dummies;


	/*************
	TIMER SCRIPT
	*************/
	public bool													timerActive;
	public float												timer;
	public float 												timeAsPercentage;
	public bool 												timerFail;
}
