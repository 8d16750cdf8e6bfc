/*
 * When the pause panel is enabled, it sets the pause state at once. After 0.2 seconds it shows the
 * options panel and refreshes the bottom bar.
 */
using UnityEngine;
using System.Collections;

public class PausePanel : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

	void OnEnable () {
		StartCoroutine(OnPausePanel());
	}
	
	IEnumerator OnPausePanel () {
		InterfaceScript._panel = InterfaceScript.curPanel.PAUSE;	
		yield return new WaitForSeconds (0.2f);
		Scripts.interfaceScript._optionsPanel.SetActive(true);
		Scripts.interfaceScript.CheckBottomBar();
	}
}
