/*
 * Controls the practice menu. On enable it finds the five mode buttons by scene path, plays the
 * panel's child tweens and disables the buttons' colliders. It also restarts the practice camera
 * dummy's position tween and points the active camera's mimic target at that dummy. The colliders
 * come back on only when OnTweenFinish is called, so the buttons ignore clicks until then. A
 * coroutine then sets the panel state and, after 0.2 seconds, shows the options panel and starts
 * the practice news sequence. While GameData.forceGameMode is set, the bracket keys step a forced
 * mode number, and OnGUI displays it.
 */
using UnityEngine;
using System.Collections;

public class PracticePanel : MonoBehaviour
{
	private GameObject _practiceMatchButton;

	private GameObject _practiceAirTargetButton;

	private GameObject _practicePassTargetButton;

	private GameObject _practiceLongBallButton;

	private GameObject _practiceCrossBarButton;
	
	void Awake()
	{
	}
	
	void Update()
	{
		if (GameData.forceGameMode)
		{
			if (Input.GetKeyUp(KeyCode.RightBracket))
			{
				// Right bracket raises the number with a cap of 21, and left bracket lowers it
				// with a floor of 1. At 21, another right-bracket press leaves it at 21.
				GameData.forcedGameModeNumber = Mathf.Min(21, GameData.forcedGameModeNumber + 1);
			}
			if (Input.GetKeyUp(KeyCode.LeftBracket))
			{
				GameData.forcedGameModeNumber = Mathf.Max(1, GameData.forcedGameModeNumber - 1);
			}
		}
	}
	void OnGUI()
	{
		if (GameData.forceGameMode)
		{
			// Rebuilt from GameData on every GUI pass, so a bracket press shows up in the field on
			// the next pass.
			string forcedMode = GameData.forcedGameMode + GameData.forcedGameModeNumber;
			forcedMode = GUI.TextField(new Rect(10f, 10f, 200f, 20f), forcedMode);
		}
	}

	IEnumerator OnPracticePanel () {
		InterfaceScript._panel = InterfaceScript.curPanel.PRACTICE;	
		yield return new WaitForSeconds (0.2f);
		Debug.Log("Set to practice");
		Scripts.interfaceScript._optionsPanel.SetActive(true);
		
		Scripts.interfaceScript.newsTickerPanelScript.StartNewsSequence("Practice", true);
	}

	void OnEnable () {

		this._practiceMatchButton = GameObject.Find("PracticePanel/PracticeQuickMatchContainer/PracticeQuickMatchButton");
		this._practiceAirTargetButton = GameObject.Find("PracticePanel/PracticeAirTargetContainer/PracticeAirTargetButton");
		this._practicePassTargetButton = GameObject.Find("PracticePanel/PracticePassContainer/PracticePassTargetButton");
		this._practiceLongBallButton = GameObject.Find("PracticePanel/PracticeLongBallContainer/PracticeLongBallButton");
		this._practiceCrossBarButton = GameObject.Find("PracticePanel/PracticeCrossBarContainer/PracticeCrossBarTargetButton");
		
		InterfaceScript.PlayTweensInChildren(gameObject);

		// Colliders stay off while the intro tweens play, and OnTweenFinish switches them back on.
		this._practiceMatchButton.GetComponent<BoxCollider>().enabled = false;
		this._practiceAirTargetButton.GetComponent<BoxCollider>().enabled = false;
		this._practicePassTargetButton.GetComponent<BoxCollider>().enabled = false;
		this._practiceLongBallButton.GetComponent<BoxCollider>().enabled = false;
		this._practiceCrossBarButton.GetComponent<BoxCollider>().enabled = false;

		// Enabling, resetting and then playing forward makes the camera move restart from its
		// start point on each enable instead of resuming.
		GameObject.Find("PracticeCamera_Dummy").GetComponent<TweenPosition>().enabled = true;
		GameObject.Find("PracticeCamera_Dummy").GetComponent<TweenPosition>().ResetToBeginning();
		GameObject.Find("PracticeCamera_Dummy").GetComponent<TweenPosition>().PlayForward();
		CameraManager.activeCameraScript.mimic.target = GameObject.Find("PracticeCamera_Dummy");

		StartCoroutine(OnPracticePanel());
	}

	public void OnTweenFinish()
	{
		this._practiceMatchButton.GetComponent<BoxCollider>().enabled = true;
		this._practiceAirTargetButton.GetComponent<BoxCollider>().enabled = true;
		this._practicePassTargetButton.GetComponent<BoxCollider>().enabled = true;
		this._practiceLongBallButton.GetComponent<BoxCollider>().enabled = true;
		this._practiceCrossBarButton.GetComponent<BoxCollider>().enabled = true;
	}
}
