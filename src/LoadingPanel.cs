/*
 * Shows a loading bar while the user is checked or logged in and their game data is fetched, then
 * hands over to the title or menu screen. OnEnable picks the route: with _isLoading set,
 * LoadingBarSequence checks the user and fetches data; otherwise LogInSequence starts a login and
 * LogInResultsSequence shows the outcome. timeOut is true only while the data fetch is awaited, so
 * TweenDone reports a failure and schedules the exit only if it runs during that wait.
 * ExitLoadingPanel stops all of this and clears _isLoading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class LoadingPanel : MonoBehaviour {

	private GameObject loadingBar;
	private UISprite fillSprite;
	private TweenWidth fillTween;
	private UILabel label;
	private float loadingTime;

	private bool timeOut;

	void Awake () {

		// Set References
		loadingBar 	    = GameObject.Find("LoadingBar");
		fillSprite  	= loadingBar.transform.Find("Fill").GetComponent<UISprite>();
		label 	 	    = loadingBar.transform.Find("Label").GetComponent<UILabel>();
		// Seconds for the bar to fill; both sequences set it again before starting the tween.
		loadingTime     = 20f;

		fillTween = fillSprite.transform.GetComponent<TweenWidth>();
		fillTween.duration = loadingTime;
		
	}

	void Start() {
		CameraManager.activeCameraScript.mimic.target = GameObject.Find("LoadingCamera_Dummy");
	}

	void OnEnable() {
		Debug.Log("[LoadingPanel] OnEnable called.");
		timeOut = false;

		Scripts.interfaceScript.newsTickerPanelScript.StopNewsSequence();

		if(Scripts.interfaceScript._isLoading) {
			StartCoroutine("LoadingBarSequence");
		}
		else {
			StartCoroutine("LogInSequence");
		}

	}

	void Update () {

	}
	
	private IEnumerator LoadingBarSequence(){

		Debug.Log("[LoadingPanel] LoadingBarSequence started.");

		loadingTime = 20f;
		fillTween.duration = loadingTime;
		
		fillTween.ResetToBeginning();
		fillTween.PlayForward();
		label.text = Localization.Get("InitializingLabel");
		yield return new WaitForSeconds(0.1f);

		label.text = Localization.Get("CheckLogInLabel");
		GameData.norronorManager.GetUser();
		
		// Fixed wait for GetUser before GameData.userDetails is checked.
		yield return new WaitForSeconds(3f);

		if (GameData.userDetails == null) {
			label.text = Localization.Get("PlayerNotLoggedInLabel");
			yield return new WaitForSeconds(0.5f);
		}
		else
		{
			label.text = Localization.Get("PlayerIsLoggedInLabel") + " " + Localization.Get("RetrievingGameDataLabel");
			yield return new WaitForSeconds(1f);
			// The fetch starts about 4.1 s into the 20 s fill, leaving about 15.9 s before the bar
			// is full.
			timeOut = true;
			yield return StartCoroutine(GameData.norronorManager.GetAllUserData());
		}

		if(GameData.userDetails == null) {
			label.text = Localization.Get("WelcomeLabel") + " " + Localization.Get("GuestLabel");
		}
		else {
			label.text = Localization.Get("WelcomeLabel") + " " + GameData.userDetails.Nickname;
		}

		timeOut = false;
		yield return new WaitForSeconds(2f);

		Debug.Log("[LoadingPanel] LoadingBarSequence ended.");

		ExitLoadingPanel();
	}

	private IEnumerator LogInSequence() {

		Debug.Log("[LoadingPanel] LogInSequence started.");

		fillTween.ResetToBeginning();
		// The bar stays reset and still during login; LogInResultsSequence turns it back on and
		// starts the fill.
		fillTween.enabled = false;
		label.text = Localization.Get("InitializingLabel");

		yield return new WaitForSeconds(0.1f);
		
		label.text = Localization.Get("LoggingInLabel");
		GameData.norronorManager.LogIn();

		// In the editor the results follow at once; elsewhere this sequence ends after LogIn and
		// the results only start when StartLogInResultsSequence is called.
		if(Application.isEditor) {
			StartLogInResultsSequence();
		}
		
		Debug.Log("[LoadingPanel] LogInSequence ended.");
		
	}
	
	public IEnumerator LogInResultsSequence() {

		Debug.Log("[LoadingPanel] LogInResultsSequence started.");

		loadingTime = 20f;
		fillTween.duration = loadingTime;

		fillTween.enabled = true;
		fillTween.ResetToBeginning();
		fillTween.PlayForward();

		if (GameData.userDetails == null) {
			label.text = Localization.Get("PlayerNotLoggedInLabel");
			yield return new WaitForSeconds(0.5f);
		}
		else
		{
			label.text = Localization.Get("PlayerIsLoggedInLabel") + " " + Localization.Get("RetrievingGameDataLabel");
			yield return new WaitForSeconds(1f);
			timeOut = true;
			yield return StartCoroutine(GameData.norronorManager.GetAllUserData());
		}
		
		if(GameData.userDetails == null) {
			label.text = Localization.Get("WelcomeLabel") + " " + Localization.Get("GuestLabel");
		}
		else {
			label.text = Localization.Get("WelcomeLabel") + " " + GameData.userDetails.Nickname;
		}
		
		timeOut = false;
		yield return new WaitForSeconds(2f);

		Debug.Log("[LoadingPanel] LogInResultsSequence ended.");

		

		ExitLoadingPanel();

		
	}

	public IEnumerator WaitForLogInResultStatus() {
		while(!GameData.norronorManager.resultStatus.Contains("WaitForAllUserData"))
			yield return 0;
	}


	public void TweenDone() {
		Debug.Log("LoadingPanel TweenDone called. TimeOut: " + timeOut);
		// Acts only while a fetch is pending; the exit is delayed 1.5 s after a login or 3 s after
		// the loading route, and the panel leaves even though the data was not retrieved.
		if(timeOut) {
			label.text = Localization.Get("CouldNotRetrieveLabel");
			if(!Scripts.interfaceScript._isLoading) {
				Invoke("ExitLoadingPanel", 1.5f);
			}
			if(Scripts.interfaceScript._isLoading) {
				Invoke("ExitLoadingPanel", 3f);
			}
		}
	}


	public void ExitLoadingPanel() {
		Debug.Log("[LoadingPanel] ExitLoadingPanel called.");
		// Stops any running sequence and a pending timed-out exit so neither can reach this exit
		// again.
		StopAllCoroutines();
		CancelInvoke("ExitLoadingPanel");
		// Outside the editor the route depends on whether a user is known: none goes to the title,
		// a user to the menu.
		if(!Application.isEditor) {
			if(GameData.userDetails == null) {
				Scripts.interfaceScript.StartTitle();
			}
			else {
				Scripts.interfaceScript.StartMenu();
			}
		}
		else {
			if(Scripts.interfaceScript._isLoading) {
				Scripts.interfaceScript.StartTitle();
			}
			else {
				Scripts.interfaceScript.StartMenu();
			}
		}

		// Cleared after routing, so the next enable takes the login route instead of the loading
		// bar.
		Scripts.interfaceScript._isLoading = false;
	}


	public void StartLogInResultsSequence() {
		StartCoroutine(LogInResultsSequence());
	}
	
	
}
