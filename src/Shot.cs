/*
 * Drives the shot gauge by scaling the height and strength fill bars each frame from the current
 * player's ball script.
 */
using UnityEngine;

public class Shot : MonoBehaviour {

	private Transform heightFillTransform;
	private Transform strengthFillTransform;
	
	// Use this for initialization
	void Awake () {
		// Both fill objects must exist and be active when Awake runs, since GameObject.Find
		// returns only active objects.
		heightFillTransform = GameObject.Find("HeightFill").transform;
		strengthFillTransform = GameObject.Find("StrengthFill").transform;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Nothing updates while paused or until a game mode, a current player and its ball script
        // all exist.
        if (Data.pause) { return; }
		if (GameData.gameMode == null) return;
		if (GameData.gameMode.currentPlayer == null) return;
		if (GameData.gameMode.currentPlayer.ballScript == null) return;
		// Height fills on Y with a factor of 1.5, so 0.5 gives a scale of 0.75; strength fills on
		// X unscaled.
		heightFillTransform.localScale = new Vector3(1, GameData.gameMode.currentPlayer.ballScript.heightAsPercentage*1.5f, 1);
		strengthFillTransform.localScale = new Vector3(GameData.gameMode.currentPlayer.ballScript.strengthAsPercentage, 1, 1);
	}
}
