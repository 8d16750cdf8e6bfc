/*
 * Marks the opponent profile as the current panel whenever it is enabled, then starts a coroutine
 * that only waits 0.2 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OpponentProfilePanel : MonoBehaviour {

	public OpponentProfilePanel () {}

	void Start () {
	}
	
	void OnEnable() {
		InterfaceScript._panel = InterfaceScript.curPanel.OPPONENTPROFILE;
		
		StartCoroutine(OnOpponentProfilePanel());
	}

	IEnumerator OnOpponentProfilePanel () {
		
		// Delay the rest slightly
		yield return new WaitForSeconds(0.2f);
	}
	
}
