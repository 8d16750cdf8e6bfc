/*
 * Runs the main menu panel. Each time it is enabled it refreshes balances, marks the menu as the
 * current panel, and runs a coroutine that moves the camera, starts music and news, shows the
 * logo, and may show an interstitial ad. The collect-coins button has two states. CheckCoinsButton
 * either enables it or disables it and starts a countdown, which Update advances each frame until
 * the button is enabled again.
 */
using System;
using UnityEngine;
using System.Collections;

public class MenuPanel : MonoBehaviour {

	public GameObject freeCoinsContainer;
	public GameObject logoContainer;
	public GameObject versionLabelGameObject;
	public GameObject menuButtons;
	public GameObject bottomBar;
	/// <summary>
	/// Stays false until OnTweenFinish sets it, so OnEnable replays the child intro tweens on each
	/// enable until one of them has finished.
	/// </summary>
	bool _firstRun = false;
	UILabel versionLabel;
	
	public GameObject collectCoinsButton;
	public UILabel collectCoinsLabel;
	public float secondsLeft;
	public bool updateCoinTimer;

	public UILabel targetLabel;
	DateTime timeHolder;
	public GameObject practiceUpsellButton;
	private UISprite trophySprite;

	void Awake () {
		versionLabel = transform.Find( "VersionLabel" ).GetComponent<UILabel>();
		versionLabel.text = "Version: " + Data.versionNumber;

		Debug.Log("[MenuPanel] Awake()");
		timeHolder = DateTime.Now;

		// We only need to get the server bundle when the user is in the menu.
		Scripts.interfaceScript.ScheduleBundleCheck();

		trophySprite = menuButtons.transform.Find( "MenuAchievementsButton/TrophyIcon" ).GetComponent<UISprite>();
	}

	void Update () {
		UpdateCoinTimer();

		if(Data.cheats) {
			if(Input.GetKey (KeyCode.T)) {
					// Holding T takes one second off the countdown per frame, so the timer runs
					// out quickly.
					secondsLeft--;
			}
			
			// Toggle Free Bundle
			if(Input.GetKeyUp (KeyCode.G)) {
				Scripts.interfaceScript.ShowDialogue("DialogueFreeBundle");
			}
			
			if(Input.GetKeyUp (KeyCode.P) && !SELLEREXUserManager.mainUser.profile.misc.freebieCollected) {
				Scripts.interfaceScript.ShowDialogue("DialogueFreeBundle");
			}
			
			if(Input.GetKeyUp (KeyCode.U)) {
				SELLEREXUserManager.mainUser.profile.misc.freebieCollected = true;
			}

			if(Input.GetKeyUp (KeyCode.F)) {
				GameData.firstTimeUser = true;
			}

			// LEVEL UP +1
			if(Input.GetKeyUp (KeyCode.X)) {
				// The X cheat raises the level by adding 1000 progress and then recomputing the
				// level from that progress.
				SELLEREXUserManager.mainUser.profile.level_progress = SELLEREXUserManager.mainUser.profile.level_progress+1000;
				SELLEREXUserManager.mainUser.profile.level = SELLEREXUserManager.GetLevel(SELLEREXUserManager.mainUser);
				// Unlock next item if necessary
				SELLEREXUserManager.mainUser.CheckUnlocks();
			}
		}

		if (ZennodorGooglePlayGames.instance.authenticated) {
			// The sprite name is only assigned when it differs, so the sprite is not reset every
			// frame.
			if (trophySprite.spriteName != "AchievementsIcon") {
				trophySprite.spriteName = "AchievementsIcon";
			}
		} else {
			if (trophySprite.spriteName != "TournamentBtnIcon") {
				trophySprite.spriteName = "TournamentBtnIcon";
			}
		}
	}

	/// <summary>
	/// Runs on every enable. The first delay comes before the camera tween starts. The logo then
	/// shows for three seconds before the upsell button and the window sound.
	/// </summary>
	IEnumerator OnMenuPanel(){
		Debug.Log("[OnMenuPanel] called!");
		Scripts.interfaceScript.practiceMode = false;

		// CHECK COINS BUTTON STATE
		CheckCoinsButton();

		// Delay the rest slightly
		yield return new WaitForSeconds(0.2f);

		GameObject.Find("MenuCamera_Dummy").GetComponent<TweenPosition>().enabled = true;

		CameraManager.activeCameraScript.mimic.target = GameObject.Find("MenuCamera_Dummy");

		Scripts.interfaceScript._informationPanel.SetActive(true);
        Scripts.interfaceScript._optionsPanel.SetActive(true);

		// Play Main Theme if not already playing.
		AudioSource tAudioSource = Scripts.audioManager.GetMusic("MainTheme");
		// A null result means the theme is not playing, so the other tracks are stopped before it
		// starts at full volume.
		if(tAudioSource == null){
			Scripts.audioManager.StopAllMusic();
			Scripts.audioManager.PlayMusic("MainTheme", 1.0f, -1);
			Scripts.audioManager.SetAllMusicVolume(1.0f);
		}
		
		// Start news item sequence...
		if(GameData.firstTimeUser) {
			Scripts.interfaceScript.newsTickerPanelScript.StartNewsSequence("FirstTimeUserMenu", true);
		} else { 
			Scripts.interfaceScript.newsTickerPanelScript.StartNewsSequence("Menu", true);
		}

		// Placed here to allow time for world to settle.
		Scripts.audioManager.PlaySFX("Interface/Logo");
        transform.Find("LogoContainer").gameObject.SetActive(true);
        yield return new WaitForSeconds(3);

		practiceUpsellButton.SetActive(GameData.firstTimeUser);
		
		Scripts.audioManager.PlaySFX("Interface/WindowAppear");
		if (Scripts.chartboost.forceShowInterstitial) {
			Scripts.chartboost.ShowInterstitial(ChartboostSDK.CBLocation.MainMenu);			
			// The flag is cleared after one show, so the ad appears once per request.
			Scripts.chartboost.forceShowInterstitial = false;
		}
			
	}
	
	void OnEnable(){
		GameData.norronorManager.GetBalances();
  		InterfaceScript._panel = InterfaceScript.curPanel.MENU;

        // The logo is hidden here and shown again by OnMenuPanel after its delay.
        transform.Find("LogoContainer").gameObject.SetActive(false);

		StartCoroutine(OnMenuPanel());
		
		// The coroutine above still starts on every enable. Only the tween replay is skipped.
		if(_firstRun) {
			return;
		}

		// PlayTweensInChildren
		InterfaceScript.PlayTweensInChildren(gameObject);
	}
	
	public void OnTweenFinish() {
		_firstRun = true;
	}
	
	/// <summary>
	/// Returns true while the cooldown is still running and the button is disabled. Returns false
	/// once enough seconds have passed and the button has been enabled.
	/// </summary>
	public bool CheckCoinsButton() {
		// HOW MANY SECONDS LEFT FROM INPUT TO THE CURRENT SECOND?
		float timeDiff = TimeManager.GetSecondsPassed (SELLEREXUserManager.mainUser.profile.misc.coinTimeStamp);

		if(timeDiff < GameData.coinsTimerSecs){
			DisableCoinsButton();
			return true;
		} else {
			EnableCoinsButton();
		}
		return false;
	}
	
	public void EnableCoinsButton(){
		updateCoinTimer = false;
		collectCoinsLabel.text = Localization.Get("CollectCoinsButtonLabel");
		collectCoinsLabel.color = new Color (233f/255f, 196f/255f, 0/255f);
		collectCoinsButton.GetComponent<BoxCollider>().enabled = true;
	}
	
	public void DisableCoinsButton(){
		// DETERMINE TIME LEFT AND START COUNTDOWN!
		updateCoinTimer = true;
		
		// For example, with coinsTimerSecs at 3600 and 600 seconds passed since the stamp, the
		// countdown starts at 3000.
		secondsLeft = GameData.coinsTimerSecs - TimeManager.GetSecondsPassed (SELLEREXUserManager.mainUser.profile.misc.coinTimeStamp);
		collectCoinsLabel.color = Color.gray;
		collectCoinsButton.GetComponent<BoxCollider>().enabled = false;
	}
	
	void UpdateCoinTimer() {
		if(updateCoinTimer) {
			// Clamping deltaTime at zero keeps the countdown from ever rising. At zero,
			// EnableCoinsButton clears updateCoinTimer, so this block stops running.
			secondsLeft -= Mathf.Max(0, Time.deltaTime);
			string parsedTime = TimeManager.GetFormatedStringFromSeconds (secondsLeft);
			collectCoinsLabel.text = Localization.Get("NewCoinsInLabel") + " " + parsedTime;
			if(secondsLeft <=0) {
				EnableCoinsButton();
			}
		}
	}
	
	public void UpdateUpsellText() {
		Debug.Log("[MenuPanel] UpdateUpsellText received! NOT USED ANYMORE! PLEASE CHECK");
	}
	
}
