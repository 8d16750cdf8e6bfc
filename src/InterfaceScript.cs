/*
 * Runs the whole game interface from one MonoBehaviour. It registers itself in
 * Scripts.interfaceScript, hides every child of its camera at Awake, and then shows and hides
 * panel GameObjects through OpenPanel and ClosePanel, which play NGUI tweens forward or backward
 * and switch the panels' buttons on or off. Clicks arrive as button names in OnButton, a large
 * switch that changes the visible panels, stores a game mode in GameModeManager, charges coins and
 * schedules StartGame, StartMenu and similar steps with Invoke by method name so that they run
 * after the fade tweens. The static _panel and _lastPanel and the practiceMode flag are the shared
 * state that the Back, Pause and shop cases read to decide where to go. During a match,
 * StartRound, NextShot, Hit, Miss, Caught and EndRound pass events on to the in-match panels and
 * the results screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class InterfaceScript : MonoBehaviour
{
	/// <summary>
	/// Panel identifiers held in the static _panel. The BackButton and PauseButton cases and
	/// ToggleLastPanel switch on them, and only some of the values have a case there.
	/// </summary>
	public enum curPanel
	{
		LOADING, PRACTICE, WORLDRANKING, TOURNAMENT, RESULTS, PRACTICERESULTS, ACHIEVEMENT, OPPONENTACHIEVEMENT, 
		CUSTOMIZE, KNOCKOUT, SEARCHFRIEND, SHOP, PROFILE, OPPONENTPROFILE, TITLE, MENU, INTERFACE, HOWTO, PAUSE, PRACTICEINTERFACE, CONFIRMATION, MATCHMAKING
	}	
	
	/// <summary>
	/// The screen that the BackButton and PauseButton cases treat as current. It is static, so
	/// every instance and every other script see one value. In this class it is set by StartMenu
	/// and by the tournament, shop and Back cases.
	/// </summary>
	public static curPanel _panel = curPanel.LOADING;
	/// <summary>
	/// The screen that the shop and profile return to. The shop cases record it only when _panel is
	/// not already SHOP, so opening the shop twice does not make the shop its own return target.
	/// </summary>
	public static curPanel _lastPanel;
	
	/// <summary>
	/// Set at the start of the first StartMenuSequence run. Later StartMenu calls open the menu
	/// panels at once instead of replaying the timed intro.
	/// </summary>
	public bool startMenuSequencePlayed;
	
	//requires
	public GameObject _brandingPanel, _interfacePanel, _practiceInterfacePanel, _menuPanel, _practicePanel, _titlePanel;
	public GameObject _tournamentPanel, _knockOutPanel;
	public GameObject _worldRankingPanel, _informationPanel, _optionsPanel, _fadePanel, _confirmationPanel, _cinematicPanel, _matchMakingPanel, _howToPlayPanel, _achievementPanel, _profilePanel, _opponentProfilePanel, _customizePlayerPanel, _searchFriendPanel, _resultsPanel, _practiceResultsPanel, _practicePausePanel, _shopPanel, _pausePanel;
	public GameObject _loadingPanel, _dialoguePanel, _newsTickerPanel, _startFadePanel;
	public GameObject _overlayPanel, _debugPanel;
	public UILabel debugLabel;
	
	public bool _isLoading = true;
	
	public InterfacePanel interfacePanelScript;
	private CommentsPanel commentsPanelScript;
	private ProfilePanel profilePanelScript;
	private AchievementPanel achievementPanelScript;
	public KnockOutPanel knockOutPanelScript;
	private TournamentPanel tournamentPanelScript;
	public NewsTickerPanel newsTickerPanelScript;
	private MenuPanel menuPanelScript;
	public GameObject _commentsPanel;
	//optional
	public GameObject _currenciesPanel, _vignetPanel;
	/// <summary>
	/// The GameObject passed to the OnButton(GameObject) overload. The Avatar case reads its
	/// UserIcon, so the value is stale when a name is sent straight to OnButton(string).
	/// </summary>
	private GameObject _lastButton;
	
	//other
	public bool practiceMode;
	private TweenAlpha _fadeAlpha;
	private UserIcon[] icons;
	/// <summary>
	/// Set from GameData.gameMode.players[0] in EndRound and EndRoundShowResults.
	/// </summary>
	private Player player;
	/// <summary>
	/// Raised by MatchMakingCancelButton. Update then waits until exactly two users exist, removes
	/// the second one and clears the flag.
	/// </summary>
	private bool deleteOpponent;
	
	/// <summary>
	/// Cached lookup of the StadiumCrowd object, filled lazily by SetCrowdSpeed and
	/// ResetCrowdSpeed.
	/// </summary>
	private GameObject crowd;
	private CrowdScrollScript crowdScrollScript;
	
	/// <summary>
	/// The panel that a CUSTOMIZE back press reopens. PlayerAvatar and the customize cases fill it
	/// from whichever panel is active. It must be set before that back press, because OpenPanel
	/// calls SetActive on each argument.
	/// </summary>
	public GameObject _customizeLastPanel;
	public Camera interfaceCamera;
	public GameObject interfaceCameraGameObject;
	
	/// <summary>
	/// Registers this instance in Scripts.interfaceScript, caches the panel scripts and the child
	/// named Camera, then hides every child of that camera. A child that carries a TweenAlpha first
	/// has its UIPanel alpha set to 0, so its first OpenPanel fades it in from fully transparent.
	/// The start fade, vignette and news ticker are switched back on only after the loop, because
	/// the loop also deactivates them when they are children of the camera.
	/// </summary>
	void Awake()
	{
		Scripts.interfaceScript = this;
		
		profilePanelScript = _profilePanel.GetComponent<ProfilePanel>();
		achievementPanelScript = _achievementPanel.GetComponent<AchievementPanel>();
		interfacePanelScript = _interfacePanel.GetComponent<InterfacePanel> ();
		commentsPanelScript = _commentsPanel.GetComponent<CommentsPanel> ();
		knockOutPanelScript = _knockOutPanel.GetComponent<KnockOutPanel> ();
		tournamentPanelScript = _tournamentPanel.GetComponent<TournamentPanel> ();
		newsTickerPanelScript = _newsTickerPanel.GetComponent<NewsTickerPanel> ();
		menuPanelScript = _menuPanel.GetComponent<MenuPanel>();
		interfaceCameraGameObject = this.gameObject.transform.Find ("Camera").gameObject;
		interfaceCamera = interfaceCameraGameObject.GetComponent <Camera> ();
		
		foreach (Transform child in interfaceCameraGameObject.transform){
			if (child.GetComponent<TweenAlpha>() != null){
				child.GetComponent<UIPanel>().alpha = 0;
			}
			
			child.gameObject.SetActive(false);		
		}
		
		//init
		practiceMode = false;

		_startFadePanel.SetActive (true);
		_vignetPanel.SetActive (true);
		_newsTickerPanel.SetActive (true);
	}
	
	
	// Use this for initialization
	public void Start ()
	{	
		// The Level scene skips the menus and starts FreeKick4 straight away; otherwise dorteDor
		// goes to the menu and everything else waits on the loading panel.
		if(Data.scene == "Level")
		{
			GameModeManager.StoreGameMode("FreeKick4",true);
			StartGame();
		}
		else if (GameData.dorteDor == true){
			StartMenu();
		}
		else {
			_isLoading = true;
			OpenPanel(_loadingPanel);
		}		
	}

	// Update is called once per frame
	void Update ()
	{
		// Deferred removal. MatchMakingCancelButton only sets deleteOpponent, and the second user
		// (index 1) is dropped on the first frame in which the list holds exactly two entries.
		if (deleteOpponent == true && SELLEREXUserManager.users.Count == 2) {
			SELLEREXUserManager.RemoveSELLEREXUser(SELLEREXUserManager.users[1]);
			deleteOpponent = false;
		}
		
		// While forced game modes are on, the bracket keys step forcedGameModeNumber within 1 to
		// 21. For example, a right bracket at 21 stays at 21, and a left bracket at 1 stays at 1.
		if (GameData.forceGameMode){
			if (Input.GetKeyUp(KeyCode.RightBracket)){
				GameData.forcedGameModeNumber = Mathf.Min(21,GameData.forcedGameModeNumber+1);
			}
			
			if (Input.GetKeyUp(KeyCode.LeftBracket)){
				GameData.forcedGameModeNumber = Mathf.Max(1,GameData.forcedGameModeNumber-1);
			}
		}
		
		if (Data.debug == true){
			if (Input.GetKeyUp(KeyCode.D)){
				_debugPanel.SetActive(!_debugPanel.activeSelf);	
			}
		}
		
		// Escape acts on the first visible panel in this order. Achievements go back only when
		// ZennodorGooglePlayGames.instance is not authenticated; when it is, nothing happens.
		// Customize and shop go back, either match interface pauses, and the menu quits the
		// application.
		if (Input.GetKeyUp(KeyCode.Escape))
		{		
			if (_achievementPanel.activeSelf && !ZennodorGooglePlayGames.instance.authenticated){
				OnButton("BackButton");
			} else if(_achievementPanel.activeSelf && ZennodorGooglePlayGames.instance.authenticated){
			} else if(_customizePlayerPanel.activeSelf){
				OnButton("BackButton");	
			} else if (_shopPanel.activeSelf) {
				OnButton("BackButton");	
			} else if (_practiceInterfacePanel.activeSelf) {
				OnButton("PauseButton");	
			} else if (_interfacePanel.activeSelf) {
				OnButton("PauseButton");	
			} else if (_menuPanel.activeSelf) {
				Application.Quit();
			}	
		}
	}
	
	
	/// <summary>
	/// Closes loading and information, switches the start fade off directly without a tween, and
	/// opens title, branding and options.
	/// </summary>
	public void StartTitle(){

			Debug.Log("]InterfaceScript] StartTitle called.");
			
			ClosePanel(new GameObject[] {_loadingPanel, _informationPanel});
			_startFadePanel.SetActive(false);
			OpenPanel(new GameObject[] {_titlePanel, _brandingPanel, _optionsPanel});
	}
	
	/// <summary>
	/// Returns to the main menu: sets _panel to MENU and clears practiceMode. The first call plays
	/// the timed StartMenuSequence, and later calls open information, menu and options at once.
	/// Several cases reach this through Invoke("StartMenu", 0.325f), so the method name must stay
	/// as written.
	/// </summary>
	public void StartMenu()
	{
		Debug.Log("[InterfaceScript] StartMenu called.");
		
		ClosePanel (new GameObject[] {_debugPanel, _loadingPanel, _brandingPanel});
		_panel = InterfaceScript.curPanel.MENU;
		
		if (startMenuSequencePlayed == false) {
			// The coroutine is started by its string name, so renaming StartMenuSequence breaks
			// this call.
			StartCoroutine("StartMenuSequence");
		} else {
			OpenPanel(new GameObject[] {_informationPanel, _menuPanel, _optionsPanel});
		}
		
		practiceMode = false;
	}
	
	/// <summary>
	/// Stores the clicked object for the Avatar case, then dispatches on its name. Any case that
	/// reads _lastButton must be reached through this overload.
	/// </summary>
	public void OnButton(GameObject _btn){
		_lastButton = _btn;
		
		OnButton(_btn.name);
	}
	/// <summary>
	/// Timed menu intro, about 4 s in total. The start fade goes off at 0.5 s, menu and logo appear
	/// at 1.0 s, the menu buttons at 2.0 s, and the bottom bar and information panel at 3.0 s. Free
	/// coins and the version label follow just after, and the options panel at about 4.0 s. The
	/// flag is set first, so a StartMenu call during the run opens the panels directly.
	/// </summary>
	IEnumerator StartMenuSequence(){
		startMenuSequencePlayed = true;
		Scripts.audioManager.PlaySFX("Interface/Logo");
		yield return new WaitForSeconds(0.5f);
		_startFadePanel.SetActive(false);
		
		yield return new WaitForSeconds(0.5f);
		_menuPanel.SetActive(true);
		
		menuPanelScript.logoContainer.SetActive(true);
		
		yield return new WaitForSeconds(1f);
		menuPanelScript.menuButtons.SetActive(true);
		
		
		yield return new WaitForSeconds(1f);
		menuPanelScript.bottomBar.SetActive(true);
		OpenPanel(new GameObject[] {_informationPanel});
		
		yield return new WaitForSeconds(0.01f);
		
		menuPanelScript.freeCoinsContainer.SetActive(true);
		menuPanelScript.versionLabelGameObject.SetActive(true);
		
		
		yield return new WaitForSeconds(1f);
		OpenPanel(new GameObject[] {_optionsPanel});
	}
	

	// All button names come here, as they represent a "message" from the "clickable"
	public void OnButton(string btn)
	{

		Debug.Log("[InterfaceScript] OnButton received: " + btn);
		// Each case is keyed by the exact GameObject name. Several names share a case, and some
		// cases call OnButton again with another name to reuse its steps, as PracticeUpsellButton
		// and TipPracticeButton do through MenuPracticeButton.
		switch(btn){
			case "GooglePlayButton":	
				ZennodorGooglePlayGames.instance.Authenticate();	
				Scripts.audioManager.PlaySFX("Interface/Select");
				break;
			case "LogInButton":				
				InterfaceLogIn();
				
				Scripts.audioManager.PlaySFX("Interface/StartGame");
				break;
			// Shows menu and information, removes branding and title, and leaves practice mode.
			// InterfaceLogIn sends this name when a user is already known.
			case "PlayButton":
				OpenPanel(new GameObject[] {_menuPanel, _informationPanel});
				ClosePanel(new GameObject[] {_brandingPanel, _titlePanel});
				practiceMode = false;
				break;
			// Works like PlayButton, but opens the practice panel, enters practice mode and sets
			// all music volume to 1.3.
			case "PracticeButton":
				OpenPanel(new GameObject[] {_practicePanel, _informationPanel});
				ClosePanel(new GameObject[] {_brandingPanel, _titlePanel});
				practiceMode = true;	
				Scripts.audioManager.PlaySFX("Interface/StartGame");
				Scripts.audioManager.SetAllMusicVolume(1.3f);
				break;
			// All four names route on GameModeManager.gameModeOverride. When the override matches
			// none of the four listed values, the press does nothing. NewMatch and NewTournament
			// come back in here after a fade.
			case "MenuPlayButtonProxy":
			case "MenuPlayButton": 					
			case "QuickMatchButtonProxy":
			case "QuickMatchButton":					
				switch(GameModeManager.gameModeOverride){
					case GameModeManager.GameModeOverrides.SELLEREXQuickMatch:
						ContinueSELLEREXQuickMatch();
					break;
					
					case GameModeManager.GameModeOverrides.SELLEREXTournament:
						ContinueSELLEREXTournament();
					break;
					
					case GameModeManager.GameModeOverrides.ESFQuickMatch:
						ContinueESFQuickMatch();
					break;
					
					case GameModeManager.GameModeOverrides.ESFTournament:
						ContinueESFTournament();
					break;				
				}
				break;
				
			// Backs out of matchmaking to the menu. The opponent is removed later by Update
			// through deleteOpponent.
			case "MatchMakingCancelButton":
				ClosePanel(new GameObject[] {_matchMakingPanel});
				OpenPanel(new GameObject[] {_informationPanel, _menuPanel, _optionsPanel});
				deleteOpponent = true;	
				Scripts.audioManager.PlaySFX("Interface/Back");
				break;
			// Leaves fullscreen, submits the main user's level_progress to leaderboard 1 with a
			// localized label, and shows the overlay, which OverlayButton hides again.
			case "WorldRankingButton":
				if (Screen.fullScreen)
					Screen.fullScreen = false;
				
				int userScore = SELLEREXUserManager.mainUser.profile.level_progress;
				uint leaderboardId = 1;				
				string leaderboardLabel = Localization.Get("WorldRankingLeaderboardsLabel");
				GameData.norronorManager.SubmitScore(userScore,leaderboardId,leaderboardLabel);					
				_overlayPanel.SetActive(true);
				
				Scripts.audioManager.PlaySFX("Interface/Select");
				break;
			case "TournamentButton":
				OpenPanel (new GameObject[] {_tournamentPanel, _informationPanel});
				ClosePanel (new GameObject[] {_menuPanel});
				_panel = InterfaceScript.curPanel.TOURNAMENT;
				Scripts.audioManager.PlaySFX("Interface/Select");
				break;
			case "TournamentUpsellButton":
				OpenPanel (new GameObject[] {_tournamentPanel});
				ClosePanel (new GameObject[] {_menuPanel});
				_panel = InterfaceScript.curPanel.TOURNAMENT;
				Scripts.audioManager.PlaySFX("Interface/Select");
				break;
			// Records the current screen as the return target and disables its buttons before
			// showing the friend search.
			case "PlayFriendButton":
				_lastPanel = _panel;
				ToggleLastPanel (false);
				OpenPanel (new GameObject[] {_searchFriendPanel});
				Scripts.audioManager.PlaySFX("Interface/Select");
				break;
			
			// A false result from CheckCoinsButton is the only path that grants the reward. Under
			// dorteDor, 100 coins go straight into the local inventory and the currency labels
			// refresh. Otherwise SaveCurrency is called with the user id and the fixed numbers
			// shown. A true result returns before the sound, the timestamp and the button
			// disabling.
			case "CollectCoinsButton":
				bool result = menuPanelScript.CheckCoinsButton ();
				if (result == false) {
					
					if (GameData.dorteDor == true){
						SELLEREXUserManager.mainUser.inventory.coins += 100;
						_informationPanel.GetComponent<InformationPanel>().UpdateCurrencyLabels();
					} else {
						GameData.norronorRESTManager.SaveCurrency (SELLEREXUserManager.mainUser.user_id, 774, 75);
					}
					
				} else {
					Application.ExternalCall ("console.log", "Hello! What are you doing?");
					return;
				}
				Scripts.audioManager.PlaySFX("Interface/Buy");
				SELLEREXUserManager.mainUser.SetCoinTimeStamp ();
				_menuPanel.GetComponent<MenuPanel> ().DisableCoinsButton ();
				
				break;
			
			// Every dialogue close hides all children whose names lack DialogueButton before
			// tweening the panel out, so the next ShowDialogue starts with only its own child
			// visible.
			case "DialoguePracticeNoButton":
				
				foreach (Transform child in _dialoguePanel.transform){
					if (child.gameObject.name.Contains("DialogueButton") == false){
						child.gameObject.SetActive(false);
					}
				}
				
				ClosePanel(_dialoguePanel);
				
				Scripts.audioManager.PlaySFX("Interface/Back");
			break;
			
			// Starts practice only if the menu is showing and matchmaking is not, so accepting
			// over another screen just closes the dialogue.
			case "DialoguePracticeYesButton":
				
				foreach (Transform child in _dialoguePanel.transform){
					if (child.gameObject.name.Contains("DialogueButton") == false){
						child.gameObject.SetActive(false);
					}
				}
				
				ClosePanel(_dialoguePanel);
				
				if (_menuPanel.activeSelf && _matchMakingPanel.activeSelf == false){
					OnButton("MenuPracticeButton");			
				}
								
				Scripts.audioManager.PlaySFX("Interface/Select");
			break;
				
		    // Marks the freebie as collected and saves the profile, then asks the manager for item
		    // 16289. It refreshes items and balances after 1 s and runs PracticeCheck after 0.5 s,
		    // so a first-time user sees the practice dialogue next. The local GiveFreebie runs
		    // only under dorteDor.
		    case "DialogueFreeBundleThanksButton":
				
				foreach (Transform child in _dialoguePanel.transform){
					if (child.gameObject.name.Contains("DialogueButton") == false){
						child.gameObject.SetActive(false);
					}
				}
				
				ClosePanel(_dialoguePanel);
				

				if (GameData.dorteDor == true){
					SELLEREXUserManager.GiveFreebie();
				}
				
				SELLEREXUserManager.mainUser.profile.misc.freebieCollected = true;
				SELLEREXUserManager.mainUser.SetProfile();				
		
				GameData.norronorManager.GiveItem(16289,1);		
				
				Invoke ("GiveItemGetBalances",1);
				Invoke ("PracticeCheck",0.5f);
								
				Scripts.audioManager.PlaySFX("Interface/Select");
			break;
			
			case "DialogueCloseButton":					
				foreach (Transform child in _dialoguePanel.transform){
					if (child.gameObject.name.Contains("DialogueButton") == false){
						child.gameObject.SetActive(false);
					}
				}
				
				ClosePanel(_dialoguePanel);

				Scripts.audioManager.PlaySFX("Interface/Back");
			break;
			
			// The shop entries differ only in the first number passed to OnShopPanel: 3 here, 0
			// for CashButton, 1 for CoinsButton, 2 for TipShopKitButton and 4 for
			// TipShopUpgradeButton. Each one keeps _lastPanel unless the shop is already open and
			// disables the buttons of that earlier panel. BackButton in SHOP re-enables them.
			case "MenuShopButton":	
			case "ShopButton":
				if (_panel != curPanel.SHOP) {
					_lastPanel = _panel;
				}
				OpenPanel (_shopPanel);
				ToggleLastPanel(false);
				_shopPanel.GetComponent<ShopPanel>().OnShopPanel(3,0.2f);
				_panel = InterfaceScript.curPanel.SHOP;
				Scripts.audioManager.PlaySFX("Interface/Select");
				break;
			
			case "CashButton":		
				if (_panel != curPanel.SHOP) {
					_lastPanel = _panel;
				}
				OpenPanel (_shopPanel);
				ToggleLastPanel(false);
				_shopPanel.GetComponent<ShopPanel>().OnShopPanel(0,0.2f);
				_panel = InterfaceScript.curPanel.SHOP;
				Scripts.audioManager.PlaySFX("Interface/Select");
				break;
			case "CoinsButton":
				if (_panel != curPanel.SHOP) {
					_lastPanel = _panel;
				}
				OpenPanel (_shopPanel);
				ToggleLastPanel(false);
				_shopPanel.GetComponent<ShopPanel>().OnShopPanel(1,0.2f);
				_panel = InterfaceScript.curPanel.SHOP;
				Scripts.audioManager.PlaySFX("Interface/Select");
				break;
			
			// Under dorteDor the practice panel is skipped, and PracticeQuickMatchButton is sent
			// directly with practiceMode already true. Otherwise the practice panel opens.
			case "MenuPracticeUpsellButton":
			case "MenuPracticeButton":
				if (GameData.dorteDor == true){
					ClosePanel(new GameObject[] {_brandingPanel, _menuPanel});
					practiceMode = true;
					OnButton("PracticeQuickMatchButton");
				} else {
					OpenPanel(_practicePanel);
					ClosePanel(new GameObject[] {_brandingPanel, _menuPanel});
					practiceMode = true;	
					Scripts.audioManager.PlaySFX("Interface/StartGame");	
				}
			break;
			case "PracticeUpsellButton":
				OnButton("MenuPracticeButton");
			break;
			// Stores FreeKick1 in practice, or, with forcing on, the name built from
			// forcedGameMode and forcedGameModeNumber. It then opens the fade, so StartGame runs
			// only after the fade has played for 0.325 s. Only this practice entry also fades the
			// music out.
			case "PracticeQuickMatchButton":
				if (GameData.forceGameMode){
					GameModeManager.StoreGameMode(GameData.forcedGameMode+GameData.forcedGameModeNumber,practiceMode);
				} else {
					GameModeManager.StoreGameMode("FreeKick1",practiceMode);
				}
				
				OpenPanel(_fadePanel);
				ClosePanel(_practicePanel);
				
				Invoke ("StartGame", 0.325f);	
				
				newsTickerPanelScript.StopNewsSequence();
				MusicFadeOut();
				
				Scripts.audioManager.PlaySFX("Interface/StartGame");
				break;
			
			// The other practice entries follow the same fade-then-StartGame pattern with a fixed
			// mode name and no music fade.
			case "PracticeAirTargetButton":
				GameModeManager.StoreGameMode("AirTarget1",practiceMode);
				
				OpenPanel(_fadePanel);
				ClosePanel(_practicePanel);
				
				Invoke ("StartGame", 0.325f);	
				
				newsTickerPanelScript.StopNewsSequence();
				
				Scripts.audioManager.PlaySFX("Interface/StartGame");
				break;
			
			case "PracticeLongBallButton":
				GameModeManager.StoreGameMode("LongBall1",practiceMode);
				
				OpenPanel(_fadePanel);
				ClosePanel(_practicePanel);
				
				Invoke ("StartGame", 0.325f);	
				
				newsTickerPanelScript.StopNewsSequence();
				
				Scripts.audioManager.PlaySFX("Interface/StartGame");
				break;
			
			case "PracticePassTargetButton":
				GameModeManager.StoreGameMode("Pass1",practiceMode);
				
				OpenPanel(_fadePanel);
				ClosePanel(_practicePanel);
				
				Invoke ("StartGame", 0.325f);	
				
				newsTickerPanelScript.StopNewsSequence();
				
				Scripts.audioManager.PlaySFX("Interface/StartGame");
				break;
			
			case "PracticeCrossBarTargetButton":
				GameModeManager.StoreGameMode("CrossBar1",practiceMode);
				
				OpenPanel(_fadePanel);
				ClosePanel(_practicePanel);
				
				Invoke ("StartGame", 0.325f);	
				
				newsTickerPanelScript.StopNewsSequence();
				
				Scripts.audioManager.PlaySFX("Interface/StartGame");
				break;
			
			
			// Three branches. Under dorteDor, a random FreeKick1 to FreeKick20 is written into the
			// shared Tournament99 entry (integer Random.Range excludes 21), and that same
			// dictionary is handed to CreateTournament. A known user needs a balance under key 774
			// of at least the Fee: for example, Fee 50 passes with 50, while 49 opens the coins
			// shop and a dialogue. Without user details, the tournament starts anyway.
			case "PlayTournamentButton":
				
				if (GameData.dorteDor == true){

					Dictionary<string, DicEntry> dortedorTournamentData = Data.Shared["Tournaments"].d["Tournament99"].d;
					dortedorTournamentData["Challenge"].s = "FreeKick"+UnityEngine.Random.Range(1, 21);
					tournamentPanelScript.tournamentData = dortedorTournamentData;

					TournamentManager.CreateTournament(tournamentPanelScript.tournamentData);
					
					OpenPanel(_knockOutPanel);
					ClosePanel(new GameObject[] {_informationPanel, _tournamentPanel, _howToPlayPanel});
									
					Scripts.audioManager.PlaySFX("Interface/StartGame");
					
					
				} else if (GameData.userDetails != null && GameData.dorteDor == false) {
					
					int userCoins = 0;
					// When the balances have no 774 key, userCoins stays at 0, so any positive Fee
					// sends the user to the shop.
					if (GameData.balances.ContainsKey("774")) {
						userCoins = (int)GameData.balances["774"].balance;
					} 
					Debug.Log("InterfaceScript PlayTournamentButton userCoins: " + userCoins);
					
					if (_tournamentPanel.GetComponent<TournamentPanel>().tournamentData["Fee"].i <= userCoins) {
						TournamentManager.CreateTournament(tournamentPanelScript.tournamentData);
						
						OpenPanel(_knockOutPanel);
						ClosePanel(new GameObject[] {_informationPanel, _tournamentPanel, _howToPlayPanel});
						Scripts.audioManager.PlaySFX("Interface/StartGame");
						
					} else {
						Debug.Log("Cannot afford this! ToDo: Upsell");	
						OnButton("CoinsButton");
						ShowDialogue("DialogueNotEnoughCoins");
						Scripts.audioManager.PlaySFX("Interface/Disabled");
						break;
					}
				} else {
					
					//no user logged in, continue
					Debug.Log("No userdetails, no balance, starting game anyway");	
					TournamentManager.CreateTournament(tournamentPanelScript.tournamentData);
						
					OpenPanel(_knockOutPanel);
					ClosePanel(new GameObject[] {_informationPanel, _tournamentPanel, _howToPlayPanel});
					Scripts.audioManager.PlaySFX("Interface/StartGame");
						
				}
				
				// This runs after every branch that starts a tournament, including the no-user
				// branch; ChargeCoins itself returns early when dorteDor is true.
				ChargeCoins(-_tournamentPanel.GetComponent<TournamentPanel> ().tournamentData["Fee"].i);
				
				break;
			// Opens the how-to panel over the current one without changing _panel.
			case "HowToButton":
				OpenPanel (_howToPlayPanel);
				Scripts.audioManager.PlaySFX("Interface/Select");
				break;
			// The fee is paid through the current tournament before the fade-delayed StartGame.
			case "KnockOutPlayButton":
				ClosePanel (_knockOutPanel);
				OpenPanel (_fadePanel);
				
				TournamentManager.currentTournament.PayTournamentFee ();

				Invoke ("StartGame", 0.325f);
				
				Scripts.audioManager.PlaySFX("Interface/StartGame");
				
				break;
			
			// Tears down any active tournament and returns to the menu after the fade.
			case "KnockOutBackButton":
			
				ClosePanel (_knockOutPanel);
			
				OpenPanel (_fadePanel);
			
				if (TournamentManager.isTournamentActive) {
					TournamentManager.DestroyTournament ();
				}
			
				Invoke ("StartMenu", 0.325f);
			
			Scripts.audioManager.PlaySFX("Interface/Select");
			break;
			
			
			// practiceMode picks which set of in-match panels to close. The game is unpaused
			// before QuitGame, and StartMenu runs after 0.325 s.
			case "QuitButton":
				if(!practiceMode) {
					ClosePanel(new GameObject[] {_fadePanel, _interfacePanel, _pausePanel, _resultsPanel});
				}
				else {
					ClosePanel(new GameObject[] {_fadePanel, _practiceInterfacePanel, _practicePausePanel, _practiceResultsPanel});
				}
				
				if (TournamentManager.isTournamentActive) {
					TournamentManager.DestroyTournament ();
				}
				
				GameData.gameMode.UnPauseGame ();
				GameData.gameMode.QuitGame ();
				
				Invoke("StartMenu", 0.325f);
				
				Scripts.audioManager.PlaySFX("Interface/Back");
				break;
			// Quits the match and, after 0.725 s, re-sends QuickMatchButton through NewMatch,
			// which repeats the override-based quick match flow.
			case "NewMatchButton":
				ClosePanel (_resultsPanel);
				
				OpenPanel (_fadePanel);
				
				GameData.gameMode.QuitGame ();
				
				Invoke ("NewMatch", 0.725f);
			
				break;
			// Works like NewMatchButton, but destroys any tournament first and re-sends
			// MenuPlayButton, which goes through the same gameModeOverride switch.
			case "NewTournamentButton":
				ClosePanel (_resultsPanel);
				
				OpenPanel (_fadePanel);
				
				if (TournamentManager.isTournamentActive) {
					TournamentManager.DestroyTournament ();
				}
				GameData.gameMode.QuitGame ();

				Invoke ("NewTournament", 0.725f);
				break;
			// Keeps the tournament. QuitGame(false) is called, the music stops, and the knockout
			// panel reopens after 0.725 s for the next round.
			case "NextRoundButton":
				ClosePanel (_resultsPanel);
				
				OpenPanel (_fadePanel);
				GameData.gameMode.QuitGame (false);
				Scripts.audioManager.StopAllMusic();
				Invoke ("NextRound", 0.725f);
				break;
			// Leaves the match for the shop. It ends any tournament, quits the game, then opens
			// menu and information beneath the shop with the same OnShopPanel(3, 0.2f) setup as
			// ShopButton.
			case "BackToShopButton":
				ClosePanel (new GameObject[] {_fadePanel, _interfacePanel, _resultsPanel});
				
				if (TournamentManager.isTournamentActive) {
					TournamentManager.DestroyTournament ();
				}
				
				GameData.gameMode.QuitGame ();
				
				if (_panel != curPanel.SHOP) {
					_lastPanel = _panel;
				}
				OpenPanel (new GameObject[] {_menuPanel, _informationPanel});
				OpenPanel (_shopPanel);
				ToggleLastPanel(false);
				_shopPanel.GetComponent<ShopPanel>().OnShopPanel(3,0.2f);
				_panel = InterfaceScript.curPanel.SHOP;
				
				Scripts.audioManager.PlaySFX("Interface/Select");
				break;
			case "SubmitScoreButton":
				_resultsPanel.GetComponent<ResultsPanel> ().SubmitScore ();
				Scripts.audioManager.PlaySFX("Interface/Select");
				break;
			case "FacebookShareButton":
				_resultsPanel.GetComponent<ResultsPanel> ().ShareScore();
				Scripts.audioManager.PlaySFX("Interface/Select");
				break;
			
			// Leaves a practice results screen. Without user details it goes to login; otherwise
			// it goes to the menu.
			case "PlayForRealButton":
				ClosePanel(new GameObject[] {_fadePanel, _interfacePanel, _practiceResultsPanel, _optionsPanel});
				GameData.gameMode.QuitGame ();
				
				if (GameData.userDetails == null) {
					InterfaceLogIn ();
				} else {
					OpenPanel(new GameObject[] {_menuPanel, _informationPanel, _optionsPanel});
				}
				Scripts.audioManager.PlaySFX("Interface/Select");
			break;
			
			case "PlayForRealUpsellButton":
				OnButton("PlayForRealButton");
			break;
			
			// Replays the same mode through RetryGame after the fade.
			case "PracticeAgainButton":
				ClosePanel(_practiceResultsPanel);
				
				
				OpenPanel(_fadePanel);
				
				Invoke ("RetryGame", 0.325f);
			
				Scripts.audioManager.PlaySFX("Interface/Select");
				
				
				break;
			
			// Both practiceMode checks run in turn and neither changes practiceMode, so exactly
			// one set of in-match panels closes. The practice panel then reopens and the main
			// theme restarts.
			case "BackToPracticeMenuButton":
				if(practiceMode){
					ClosePanel(new GameObject[] {_fadePanel, _practiceInterfacePanel, _practicePausePanel, _practiceResultsPanel});
				}
				if(!practiceMode){
					ClosePanel(new GameObject[] {_fadePanel, _interfacePanel, _pausePanel, _resultsPanel});
				}
				
				GameData.gameMode.UnPauseGame();
				GameData.gameMode.QuitGame();
			
				Scripts.audioManager.PlaySFX("Interface/Back");

				OpenPanel (new GameObject[] {_fadePanel, _practicePanel, _informationPanel});
				
				Scripts.audioManager.StopAllMusic();
				Scripts.audioManager.PlayMusic("MainTheme", 1, -1);
				
				
				break;
			
			// Hides pause and interface and asks for confirmation; YesButton or NoButton finishes
			// the step.
			case "PauseQuitButton":
				ClosePanel(new GameObject[] {_pausePanel, _interfacePanel});
				OpenPanel(_confirmationPanel);
				
				
				
				Scripts.audioManager.PlaySFX("Interface/Select");
				Scripts.chartboost.forceShowInterstitial = true;
				break;
			
			// Restores the match interface and the comments panel that PauseButton hid.
			case "PauseResumeButton":
				GameData.gameMode.UnPauseGame();
				ClosePanel (_pausePanel);
				OpenPanel (new GameObject[] {_interfacePanel, _commentsPanel});
				Scripts.audioManager.PlaySFX("Interface/Respawn");
			break;
			
			case "PracticePauseQuitButton":
				ClosePanel(new GameObject[] {_practicePausePanel, _practiceInterfacePanel});
				OpenPanel(_confirmationPanel);
				
				Scripts.audioManager.PlaySFX("Interface/Select");
			break;
			
			case "PracticePauseResumeButton":
				GameData.gameMode.UnPauseGame();
				ClosePanel (_practicePausePanel);
				OpenPanel (new GameObject[] {_practiceInterfacePanel, _commentsPanel});
				Scripts.audioManager.PlaySFX("Interface/Respawn");
			break;
				
			// A confirmed quit closes the current mode's in-match panels along with confirmation
			// and comments, destroys any tournament, unpauses and quits. Outside practice, the
			// menu returns after 0.325 s. In practice the return is immediate, to the menu under
			// dorteDor or to the practice panel otherwise, and the main theme restarts.
			case "YesButton":
				
				if (!practiceMode) {
					ClosePanel(new GameObject[] {_fadePanel, _interfacePanel, _pausePanel, _confirmationPanel, _commentsPanel});
				} else {
					ClosePanel(new GameObject[] {_fadePanel, _practiceInterfacePanel, _practicePausePanel, _confirmationPanel, _commentsPanel});
				}
				
				if (TournamentManager.isTournamentActive) {
					TournamentManager.DestroyTournament ();
				}
				
				GameData.gameMode.UnPauseGame ();
				GameData.gameMode.QuitGame ();
				
				if (!practiceMode) {
					
					Invoke ("StartMenu", 0.325f);
				
					Scripts.audioManager.PlaySFX("Interface/Select");
				} else {
					
					Scripts.audioManager.PlaySFX("Interface/Back");
					
					if (GameData.dorteDor == true){
						OpenPanel(new GameObject[] {_fadePanel, _menuPanel, _informationPanel});
					} else {
						OpenPanel(new GameObject[] {_fadePanel, _practicePanel, _informationPanel});
					}
					
					Scripts.audioManager.StopAllMusic();
					Scripts.audioManager.PlayMusic("MainTheme", 1, -1);
				}
				
				break;
			
			// Cancels the quit by reopening the pause panel for the current mode.
			case "NoButton":
				
				if (!practiceMode) {
					OpenPanel(_pausePanel);
				} else {
					OpenPanel(_practicePausePanel);	
				}
				
				ClosePanel (_confirmationPanel);
				Scripts.audioManager.PlaySFX("Interface/Back");
				break;
			
			// Later checks override earlier ones. When several panels are active, the return
			// target is the tournament first, then world ranking, then menu, then profile. The
			// achievements panel is closed, and the profile opens for the main user.
			case "PlayerAvatar":
				if (_profilePanel.activeSelf) {
					_customizeLastPanel = _profilePanel;
				}
				if (_menuPanel.activeSelf) {
					_customizeLastPanel = _menuPanel;
				}
				if (_worldRankingPanel.activeSelf) {
					_customizeLastPanel = _worldRankingPanel;
				}
				if (_tournamentPanel.activeSelf) {
					_customizeLastPanel = _tournamentPanel;
				}
				if (_achievementPanel.activeSelf) {
					ClosePanel (_achievementPanel);
				}
				_lastPanel = _panel;
				profilePanelScript.userDetails = SELLEREXUserManager.mainUser;
				profilePanelScript.tickerDetails = false;
				OpenPanel (_profilePanel);
				Scripts.audioManager.PlaySFX("Interface/Select");
				break;
			
			// Works like PlayerAvatar, but shows mainOpponent and records no customize target.
			case "OpponentAvatar":
				_lastPanel = _panel;
				profilePanelScript.userDetails = SELLEREXUserManager.mainOpponent;
				profilePanelScript.tickerDetails = false;
				OpenPanel (_profilePanel);
				Scripts.audioManager.PlaySFX("Interface/Select");
				break;
			// Skipped silently when the user behind the icon is no longer in the list.
			case "Avatar":
				// SELLEREXUser is used as an index into users; the count check skips icons whose user
				// is gone.
				int userNumber = _lastButton.GetComponent<UserIcon> ().SELLEREXUser;
				if (SELLEREXUserManager.users.Count > userNumber) {
					_lastPanel = _panel;
					profilePanelScript.userDetails = SELLEREXUserManager.users[userNumber];
					profilePanelScript.tickerDetails = false;
					OpenPanel (_profilePanel);
					Scripts.audioManager.PlaySFX("Interface/Select");
				}
				break;
			// Opens the profile of the user stored on the news ticker, with tickerDetails set to
			// true, unlike the other profile cases.
			case "OpponentQuickMatchWonButton":
			case "OpponentTournamentWonButton":
				_lastPanel = _panel;
				profilePanelScript.userDetails = newsTickerPanelScript.userDetails;
				profilePanelScript.tickerDetails = true;
				OpenPanel (_profilePanel);
				Scripts.audioManager.PlaySFX("Interface/Select");
				break;
			// When ZennodorGooglePlayGames is authenticated, its own achievements view is shown
			// instead of the in-game panel.
			case "MenuAchievementsButton":
				if (ZennodorGooglePlayGames.instance.authenticated) {
					ZennodorGooglePlayGames.instance.ShowAchievements ();					
				} else {
					profilePanelScript.userDetails = SELLEREXUserManager.mainUser;
					achievementPanelScript.userDetails = profilePanelScript.userDetails;
					OpenPanel (_achievementPanel);
				}
				Scripts.audioManager.PlaySFX("Interface/Select");
				break;
			case "AchievementButton":
				ClosePanel (_profilePanel);
				achievementPanelScript.userDetails = profilePanelScript.userDetails;
				OpenPanel (_achievementPanel);
				Scripts.audioManager.PlaySFX("Interface/Select");
				break;
			
			// Only the menu records itself as _customizeLastPanel here. From profile, world
			// ranking or tournament, the value left by an earlier PlayerAvatar or menu press is
			// kept.
			case "MenuCustomizeButton":
			case "CustomizeButton":
				
				if (_profilePanel.activeSelf) {
					ClosePanel (_profilePanel);
				}
				if (_menuPanel.activeSelf) {
					_customizeLastPanel = _menuPanel;
					ClosePanel (_menuPanel);
				}
				if (_worldRankingPanel.activeSelf) {
					ClosePanel (_worldRankingPanel);
				}
				if (_tournamentPanel.activeSelf) {
					ClosePanel (_tournamentPanel);
				}
				OpenPanel (_customizePlayerPanel);
				CheckBottomBar ();
				Scripts.audioManager.PlaySFX("Interface/Select");
				break;
			
			// Goes back before DiscardSettings, whereas DoneButton saves before going back.
			case "CancelButton":				
				OnButton("BackButton");
				CustomizePlayerPanel.DiscardSettings ();
				Scripts.audioManager.PlaySFX("Interface/Back");
				break;			
			case "DoneButton":
				CustomizePlayerPanel.SaveSettings ();
				OnButton("BackButton");
				Scripts.audioManager.PlaySFX("Interface/Select");
				break;
			// Stops the intro sequences on the active camera's CameraIntroScript and hides the
			// cinematic panel.
			case "SkipButton":
				CameraManager.GetActiveCamera().gameObject.GetComponent<CameraIntroScript>().StopSequences();
				ClosePanel (_cinematicPanel);
				Scripts.audioManager.PlaySFX("Interface/Respawn");
				break;
			
			case "LeaderboardsButton":
				if (ZennodorGooglePlayGames.instance.authenticated) {
					ZennodorGooglePlayGames.instance.ShowLeaderBoard ();
				}
				Scripts.audioManager.PlaySFX("Interface/Select");
				break;
			
			// Sound effects and music are toggled together, based on muteAllSound, and the choice
			// is written with UserData.Save.
			case "AudioToggleButton":
				if (Data.muteAllSound == false) {
					Data.muteAllSound = true;
					Data.sfx = false;
					Scripts.audioManager.MuteSFX(true);
					Data.muteAllSound = true;
					Data.music = false;
					Scripts.audioManager.MuteMusic(true);
				} else {
					Data.muteAllSound = false;
					Data.sfx = true;
					Scripts.audioManager.MuteSFX(false);
					Data.muteAllSound = false;
					Data.music = true;
					Scripts.audioManager.MuteMusic(false);
				}
				Scripts.audioManager.PlaySFX("Interface/Select");
				UserData.Save ();
				break;
			// Branding and more-games both open the localized BrandingURL key. The click is
			// tracked only when norronorManager exists.
			case "BrandingButton":
				if (Screen.fullScreen)
					Screen.fullScreen = false;
			
				if (GameData.norronorManager != null) {
					GameData.norronorManager.Track("BrandingButton");
				}
				
				OpenURL ("BrandingURL");
				
				Scripts.audioManager.PlaySFX("Interface/Select");
				break;
			case "MoreGamesButton":
				if (Screen.fullScreen)
					Screen.fullScreen = false;
					
				if (GameData.norronorManager != null) {
					GameData.norronorManager.Track("MoreGamesButton");
				}

				OpenURL ("BrandingURL");
				Scripts.audioManager.PlaySFX("Interface/Select");
				break;
			case "FullscreenToggleButton":
				if (Screen.fullScreen) {
					Screen.fullScreen = false;
				} else if(!Screen.fullScreen) {
					Screen.fullScreen = true;
				}
				Scripts.audioManager.PlaySFX("Interface/Select");
				break;
			
			// Cycles Fantastic to Fastest to Simple and back to Fantastic. Any other value is left
			// unchanged, though the visuals are still reapplied and saved.
			case "EffectsQualityToggleButton":
				
				switch(Data.quality){
					case "Fantastic":
					Data.quality = "Fastest";
					break;
					case "Simple":
					Data.quality = "Fantastic";
					break;
					case "Fastest":
					Data.quality = "Simple";
					break;
				}
				
				Options.SetVisuals();
				Scripts.audioManager.PlaySFX("Interface/Select");
				UserData.Save();
				break;
			
			// Pauses only when _panel is INTERFACE, PRACTICEINTERFACE or PAUSE and Data.pause is
			// false, swapping in the pause panel for the current mode. The pause sound plays in
			// every case.
			case "PauseButton":
				
				Debug.Log ("Pause bool is set to: " + Data.pause);
				
				if (_panel == curPanel.INTERFACE || _panel == curPanel.PRACTICEINTERFACE || _panel == curPanel.PAUSE) {
					
					
					if (Data.pause == true) {
						Debug.Log ( "InterfaceScript PauseButton called during Game.pause! Not doing anything.");
					} else if (Data.pause == false) {
						
						GameData.gameMode.PauseGame ();
						
						if (!practiceMode) {
							OpenPanel(_pausePanel);
							ClosePanel(new GameObject[] {_interfacePanel, _commentsPanel});
						}
						
						if (practiceMode) {
							OpenPanel(_practicePausePanel);
							ClosePanel(new GameObject[] {_practiceInterfacePanel, _commentsPanel});
						}
						
					}
				}
				
				Scripts.audioManager.PlaySFX("Interface/Pause");
				break;
			
			// These pass an already localized address. OpenURL uses it directly when it contains a
			// dot, and otherwise looks it up again as a key.
			case "FacebookVisitPageButton":
				
				OpenURL(Localization.Get("FacebookURL"));
				
				
				Scripts.audioManager.PlaySFX("Interface/Select");
				break;
			
			case "FollowUsOnTwitterButton":
				
				OpenURL(Localization.Get("TwitterURL"));
				
				Scripts.audioManager.PlaySFX("Interface/Select");
				break;
			
			case "YouTubeButton":
				
				OpenURL(Localization.Get("YouTubeURL"));
				Scripts.audioManager.PlaySFX("Interface/Select");
			break;
			
			case "TipShopBoostButton":
				OnButton("ShopButton");
			break;
			
			case "TipShopKitButton":
				if (_panel != curPanel.SHOP) {
					_lastPanel = _panel;
				}
				OpenPanel (_shopPanel);
				ToggleLastPanel(false);
				_shopPanel.GetComponent<ShopPanel>().OnShopPanel(2,0.2f);
				_panel = InterfaceScript.curPanel.SHOP;
				Scripts.audioManager.PlaySFX("Interface/Select");
				break;
			
			case "TipShopUpgradeButton":
				if (_panel != curPanel.SHOP) {
					_lastPanel = _panel;
				}
				OpenPanel (_shopPanel);
				ToggleLastPanel(false);
				_shopPanel.GetComponent<ShopPanel>().OnShopPanel(4,0.2f);
				_panel = InterfaceScript.curPanel.SHOP;
				Scripts.audioManager.PlaySFX("Interface/Select");
				break;
			
			case "TipPracticeButton":
				OnButton("MenuPracticeButton");
				break;
			// Leaves practice for online play, going through login when there are no user details.
			// The PRACTICE case of BackButton does the same.
			case "PlayOnlineButton":
					ClosePanel (_practicePanel);
					if (GameData.userDetails == null) {
						ClosePanel(_informationPanel);
						InterfaceLogIn ();
					} else {
						OpenPanel(new GameObject[] {_menuPanel, _optionsPanel});
						if (_informationPanel.activeSelf == false) {
							OpenPanel(_informationPanel);
						}
					}
					Scripts.audioManager.PlaySFX("Interface/Select");

                practiceMode = false;
				break;
			case "AvatarAchievementsButton":
				OnButton("PlayerAvatar");
				break;
			// Goes back according to _panel. Values without a case, such as LOADING, KNOCKOUT,
			// TITLE or MATCHMAKING, and the MENU, INTERFACE and PAUSE cases only play the back
			// sound.
			case "BackButton":					
				Scripts.audioManager.PlaySFX("Interface/Back");
				Debug.Log ("InterfaceScript Back Button received! Current panel: " + _panel.ToString());
				switch(_panel){
					case curPanel.PRACTICE:
						ClosePanel (_practicePanel);
						if (GameData.userDetails == null) {
							ClosePanel(_informationPanel);
							InterfaceLogIn ();
						} else {
							OpenPanel(new GameObject[] {_menuPanel, _optionsPanel});
							if (_informationPanel.activeSelf == false) {
								OpenPanel(_informationPanel);
							}
						}
						Scripts.audioManager.PlaySFX("Interface/Select");
						practiceMode = false;
						break;
					case curPanel.MENU:						
						Debug.Log ("InterfaceScript BackButton received in MENU. Doing nothing now.");
						break;
						
					case curPanel.WORLDRANKING:
						ClosePanel(_worldRankingPanel);
						OpenPanel(_menuPanel);
						break;
					
					case curPanel.TOURNAMENT:
						ClosePanel (new GameObject[] {_tournamentPanel, _howToPlayPanel});
						OpenPanel (_menuPanel);
						break;
					
					// Closes the match screens, shows the menu and quits the game.
					case curPanel.RESULTS:
						ClosePanel (new GameObject[] {_fadePanel, _interfacePanel, _resultsPanel});
						OpenPanel(_menuPanel);
						
						GameData.gameMode.QuitGame ();

						break;
					
					case curPanel.INTERFACE:
						break;
					
					case curPanel.PAUSE:
						break;
					
					case curPanel.OPPONENTACHIEVEMENT:
						ClosePanel (_achievementPanel);
						OpenPanel (_opponentProfilePanel);
						break;
					
					case curPanel.ACHIEVEMENT:
						ClosePanel (_achievementPanel);
						if (GameData.dorteDor == true){
							
							OpenPanel(_menuPanel);
							
						} else {
							OpenPanel(_profilePanel);
						}
						break;
					
					case curPanel.CUSTOMIZE:
						ClosePanel (_customizePlayerPanel);
						OpenPanel (_customizeLastPanel);
						break;
					
					// Re-enables the buttons of the panel recorded when the shop opened and makes
					// it current again.
					case curPanel.SHOP:
						ToggleLastPanel (true);
						_panel = _lastPanel;
						ClosePanel (_shopPanel);
						break;
					
					// Always returns to the menu, whatever _lastPanel holds. OpenPanel re-enables
					// the menu buttons that PlayFriendButton disabled.
					case curPanel.SEARCHFRIEND:
						_panel = InterfaceScript.curPanel.MENU;
						OpenPanel (_menuPanel);
						ClosePanel (_searchFriendPanel);
						break;
					
					// Profile screens just close and hand _panel back to the value recorded when
					// they opened.
					case curPanel.OPPONENTPROFILE:
						_panel = _lastPanel;
						ClosePanel (_opponentProfilePanel);
						break;
					
					case curPanel.PROFILE:
						_panel = _lastPanel;
						ClosePanel (_profilePanel);
						break;
				
					case curPanel.HOWTO:
						ClosePanel (_howToPlayPanel);
						break;
				}
				break;
			case "OverlayButton":
				Debug.Log ("OverlayButton pressed.");
				_overlayPanel.SetActive (false);
				break;
			
			case "DebugButton":
				Debug.Log ("DebugButton pressed, doing nothing"); 
				break;
				
		// Unknown names are only logged.
		default:
				Debug.Log ("InterfaceScript, button unknown: " + btn);
				return;
		}
	}
	
	/// <summary>
	/// With user details and no dorteDor, the balance under key 774 must be at least 25; at 24, for
	/// example, the coins shop and a dialogue open and the method returns before any charge. The
	/// scenario is FreeKick1 to FreeKickN, where N is GameData.freeKickScenarios, or FreeKick4 for
	/// a first-time user. Forced game modes override it only in the branch without user details.
	/// Matchmaking then opens in place of the menu.
	/// </summary>
	private void ContinueSELLEREXQuickMatch(){
		if (GameData.userDetails != null && GameData.dorteDor == false) {
			int userCoins = 0;			
			if (GameData.balances.ContainsKey("774")) {
				userCoins = (int)GameData.balances["774"].balance;
			} 
			
			if (25 <= userCoins) {
				string fkScenario = "FreeKick"+UnityEngine.Random.Range(1, GameData.freeKickScenarios+1);
				if(GameData.firstTimeUser){
					fkScenario = "FreeKick4";	
				}
				GameModeManager.StoreGameMode(fkScenario,practiceMode);
				OpenPanel(_matchMakingPanel);
				ClosePanel(new GameObject[] {_menuPanel, _informationPanel, _optionsPanel});				
				Scripts.audioManager.PlaySFX("Interface/Select");
			} else {
				Debug.Log ("Cannot afford this! ToDo: Upsell");	
				OnButton("CoinsButton");
				ShowDialogue("DialogueNotEnoughCoins");
				Scripts.audioManager.PlaySFX("Interface/Disabled");
				return;
			}						
		} else {			
			//no user detected, continue anyways
			
			Debug.Log("Userdetails and balance not found,continuing anyway");
			string fkScenario = "FreeKick"+UnityEngine.Random.Range(1, GameData.freeKickScenarios+1);
			
			if(GameData.firstTimeUser){
				fkScenario = "FreeKick4";	
			}
			
			if (GameData.forceGameMode == true){
				fkScenario = "FreeKick"+GameData.forcedGameModeNumber;
			}
			
			GameModeManager.StoreGameMode(fkScenario,practiceMode);
			OpenPanel(_matchMakingPanel);
			ClosePanel(new GameObject[] {_menuPanel, _informationPanel, _optionsPanel});				
			Scripts.audioManager.PlaySFX("Interface/Select");				
		}			
		// The 25-coin charge runs for every match that starts; an unaffordable press returned above.
		ChargeCoins(-25);
		
	}
	
	/// <summary>
	/// Defers to the TournamentButton case, which opens the tournament panel.
	/// </summary>
	private void ContinueSELLEREXTournament(){
		ClosePanel(_menuPanel);
		OnButton("TournamentButton");
	}
	
	/// <summary>
	/// Chooses the scenario the same way as the quick match without user details, including the
	/// forced-mode override, but with no balance check and no charge.
	/// </summary>
	private void ContinueESFQuickMatch(){
		string fkScenario = "FreeKick"+UnityEngine.Random.Range(1, GameData.freeKickScenarios+1);
					
		if(GameData.firstTimeUser){
			fkScenario = "FreeKick4";	
		}
		
		if (GameData.forceGameMode == true){
			fkScenario = "FreeKick"+GameData.forcedGameModeNumber;
		}
		
		GameModeManager.StoreGameMode(fkScenario,practiceMode);								
		OpenPanel(_matchMakingPanel);
		ClosePanel(new GameObject[] {_menuPanel, _informationPanel, _optionsPanel});
		Scripts.audioManager.PlaySFX("Interface/Select");
	}
	
	/// <summary>
	/// Skips the tournament panel and starts the tournament at once through PlayTournamentButton,
	/// including its fee check.
	/// </summary>
	private void ContinueESFTournament(){
		ClosePanel(_menuPanel);
		OnButton("PlayTournamentButton");
	}
	
	/// <summary>
	/// While forced game modes are on, shows the name built from forcedGameMode and
	/// forcedGameModeNumber in a text field at the top left.
	/// </summary>
	void OnGUI(){
		if (GameData.forceGameMode){
			string fkButton = GameData.forcedGameMode+GameData.forcedGameModeNumber.ToString();
			fkButton = UnityEngine.GUI.TextField (new Rect (10, 10, 200, 20), fkButton);
		}
	}
	
	/// <summary>
	/// Target of the Invoke("StartGame", …) calls and of Start in the Level scene. It refreshes
	/// user items, clears the menu screens, opens fade and cinematic, creates the game mode stored
	/// earlier with StoreGameMode and starts its intro, then stops all music.
	/// </summary>
	public void StartGame(){
		
		Debug.Log ("InterfaceScript StartGame called");
		
		GameData.norronorManager.GetUserItems ();
		ClosePanel(new GameObject[] {_menuPanel, _brandingPanel, _informationPanel, _matchMakingPanel});
		
		OpenPanel(new GameObject[] {_fadePanel, _cinematicPanel});
		GameModeManager.CreateGameMode().StartIntro();
		
		Scripts.audioManager.StopAllMusic();
		
	}
	
	/// <summary>
	/// Restarts the current game mode without creating a new one.
	/// </summary>
	public void RetryGame(){
		Debug.Log ("InterfaceScript RetryGame called");
		GameData.gameMode.RetryGame ();
		
		Scripts.audioManager.StopAllMusic();
	}
	private void NewMatch(){
		OnButton ("QuickMatchButton");
	}
	private void NewTournament(){
		OnButton ("MenuPlayButton");
	}
	/// <summary>
	/// Reopens the knockout panel, where KnockOutPlayButton starts the next game.
	/// </summary>
	private void NextRound(){
		OpenPanel (_knockOutPanel);
	}
	
	/// <summary>
	/// Brings in the in-match panels for the current mode and removes the cinematic. The options
	/// panel appears only outside practice.
	/// </summary>
	public void StartRound(){
		Debug.Log("What is practice mode: " + practiceMode);
		
		if (!practiceMode) {
			OpenPanel(new GameObject[] {_interfacePanel, _commentsPanel, _optionsPanel});
		} else if(practiceMode) {
			OpenPanel(new GameObject[] {_practiceInterfacePanel, _commentsPanel});
		}
		
		ClosePanel(_cinematicPanel);
		Scripts.audioManager.PlaySFX("Interface/WhistleStart");
		
	}
	
	/// <summary>
	/// In practice, the practice results panel opens at once. Otherwise the first player sets the
	/// delay before EndRoundShowResults: 7.5 s when a tournament is active, in its FINAL state and
	/// that player won, and 2.0 s in every other case.
	/// </summary>
	public void EndRound(){
		
		Debug.Log("InterfaceScript EndRound called.");
		
		ClosePanel(_commentsPanel);
		
		if (practiceMode)
		{
			ClosePanel (Scripts.interfaceScript._practiceInterfacePanel);
			OpenPanel(Scripts.interfaceScript._practiceResultsPanel);
		}
		else
		{
			ClosePanel (Scripts.interfaceScript._interfacePanel);
			
			player = GameData.gameMode.players[0];
			
			if (TournamentManager.isTournamentActive == true && TournamentManager.currentTournament.state == TOURNAMENT_STATE.FINAL
			    && player.isWinner == true){
				Invoke ("EndRoundShowResults", 7.5f);
			} else {
				Invoke ("EndRoundShowResults", 2.0f);
			}
			
		}
		
		
		Scripts.audioManager.PlaySFX("Interface/WhistleEnd");
		
		GameData.norronorManager.GetUserItems ();
	}
	/// <summary>
	/// Opens results and plays the Results music when the first player won, or Failure otherwise.
	/// </summary>
	private void EndRoundShowResults(){
		
		OpenPanel(Scripts.interfaceScript._resultsPanel);
		Scripts.audioManager.StopAllMusic();
		
		player = GameData.gameMode.players[0];
		
		if (player.isWinner){
			Scripts.audioManager.PlayMusic("Results");
		} else {
			Scripts.audioManager.PlayMusic("Failure");
		}
	}
	
	/// <summary>
	/// Passes the current _panel to the information panel's SetButtons.
	/// </summary>
	public void CheckBottomBar(){
		Debug.Log ("InterfaceScript CheckBottomBar called. Disabled for now.");
		_informationPanel.GetComponent<InformationPanel>().SetButtons(_panel);
	}
	
	// Helpers
	public void OpenPanel(params GameObject[] _panel){
		foreach(GameObject _g in _panel){
			_g.SetActive(true);
			
			
			UIButton[] buttons = _g.GetComponentsInChildren<UIButton>();
			foreach(UIButton button in buttons){
				button.isEnabled = true;
			}
			
			UITweener[] tweens = _g.GetComponents<UITweener>();

			foreach(UITweener tween in tweens){
				tween.PlayForward();
			}
			
		}
	}
	
	/// <summary>
	/// Only panels that are currently active are handled. Their buttons are disabled at once, their
	/// tweens are played backward, and DisablePanel is attached as a one-shot to the first tween's
	/// onFinished, so the object deactivates when that tween ends. A panel with no tweens keeps its
	/// GameObject active with its buttons disabled.
	/// </summary>
	public void ClosePanel(params GameObject[] _panel){
		foreach(GameObject _g in _panel){
				
				if (_g.activeSelf == true)  {
				
					UIButton[] buttons = _g.GetComponentsInChildren<UIButton> ();
					foreach (UIButton button in buttons) {
						button.isEnabled = false;
					}
					UITweener[] tweens = _g.GetComponents<UITweener> ();
					
					if (tweens != null && tweens.Length > 0){
						EventDelegate.Add(tweens[0].onFinished, DisablePanel, true);
					}

					foreach (UITweener tween in tweens) {					
						tween.PlayReverse();
					}	
				}
		}
	}
	
	/// <summary>
	/// Runs from a tween's onFinished. UITweener.current is the tween that just finished, so this
	/// deactivates that tween's own GameObject.
	/// </summary>
	public void DisablePanel(){
		UITweener.current.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Uses GetComponentsInChildren without includeInactive, so buttons under inactive children are
	/// not touched.
	/// </summary>
	public void ToggleButtonsInPanel(bool enable, params GameObject[] _panel){
		foreach(GameObject _g in _panel){
			UIButton[] buttons = _g.GetComponentsInChildren<UIButton>();
			foreach(UIButton button in buttons){
				button.isEnabled = enable;
			}
		}
	}
	
	/// <summary>
	/// Maps _lastPanel to one of seven panels. Any other value, such as PROFILE or SHOP, has no
	/// mapping, and nothing is toggled.
	/// </summary>
	public void ToggleLastPanel(bool enable){
		
		Debug.Log ("ToggleLastPanel called! Lastpanel: " + _lastPanel.ToString());
		GameObject _pnlToToggle = null;
		switch(_lastPanel){
			case curPanel.MENU:
				_pnlToToggle = _menuPanel;
				break;

			case curPanel.PRACTICE:
				_pnlToToggle = _practicePanel;
				break;
			
			case curPanel.WORLDRANKING:
				_pnlToToggle = _worldRankingPanel;
				break;
			
			case curPanel.TOURNAMENT:
				_pnlToToggle = _tournamentPanel;
				break;
			
			case curPanel.SEARCHFRIEND:
				_pnlToToggle = _searchFriendPanel;
			break;
			
			case curPanel.CUSTOMIZE:
				_pnlToToggle = _customizePlayerPanel;
			break;
			
			case curPanel.RESULTS:
				_pnlToToggle = _resultsPanel;
			break;
		
		}
		
		if (_pnlToToggle != null) {
			ToggleButtonsInPanel(enable, _pnlToToggle);
		}
	}
	
	// Play all tweens
	public static void PlayTweensInChildren(GameObject _panel){
		UITweener[] tweens = _panel.GetComponentsInChildren<UITweener>();
		foreach(UITweener tween in tweens){
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}
	
	// Destroy each object with specificed tag
	public static void DestroyDynamics(string _tag){
		GameObject[] tagged = GameObject.FindGameObjectsWithTag(_tag);
		foreach(GameObject _td in tagged){
			_td.transform.parent = null;
			Destroy(_td);
		}
	}
	
	/// <summary>
	/// Needs norronorManager; without it, the click is only logged as an error. With no user
	/// details, the title screens close and the loading panel shows; with them, the PlayButton case
	/// opens the menu.
	/// </summary>
	public void InterfaceLogIn(){
		if (GameData.norronorManager != null) {
			
			Scripts.audioManager.PlaySFX("Interface/StartGame");
			
			if (GameData.userDetails == null) {
				ClosePanel (new GameObject[] {_titlePanel, _brandingPanel, _optionsPanel});
				OpenPanel(_loadingPanel);
			} else {
				OnButton("PlayButton");
			
			}
			
		} else {
		
			Debug.LogError("Clicked login button, but there's no norronor manager! Ignored button.");
			
		}
		
		
	}

	/// <summary>
	/// Clears the timer warning flags, plays a quieter whistle and resets the timers. When aPlayer
	/// is true in practice, the tutorial updates; every other shot goes to the interface panel's
	/// NextShot.
	/// </summary>
	public void NextShot(bool aPlayer)
	{
		interfacePanelScript.timeWarning = false;
		interfacePanelScript.timeOut = false;
		Scripts.audioManager.PlaySFX("Interface/WhistleStart", 0.75f);
		
		interfacePanelScript.ResetTimers ();
		
		if (aPlayer) {
			if (practiceMode) {
				commentsPanelScript.UpdateTutorial ();
			} else {
				interfacePanelScript.NextShot(aPlayer);
			}
		} else {
			interfacePanelScript.NextShot(aPlayer);
		}
	}
	
	/// <summary>
	/// The score display updates only outside practice; the hit sound always plays.
	/// </summary>
	public void Hit(int score, Vector3 ballPosition)
	{
		Scripts.audioManager.PlaySFX("Interface/BallHit");
		
		if (!practiceMode) {
			interfacePanelScript.Hit (score, ballPosition);
		}
		
	}
	
	/// <summary>
	/// Passed on only while the match interface panel is active, so a practice round, which uses
	/// the practice interface panel, only gets the sound. Caught works the same way.
	/// </summary>
	public void Miss()
	{
		if(_interfacePanel.activeSelf){
			interfacePanelScript.Miss();
		}
		
		Scripts.audioManager.PlaySFX("Interface/BallMiss");
	}
	
	public void Caught()
	{
		if (_interfacePanel.activeSelf) {
			interfacePanelScript.Caught();
		}
		
		Scripts.audioManager.PlaySFX("Interface/BallMiss");
	}
	
	
	/// <summary>
	/// Every player boost count is zeroed first, so a boost absent from the source ends at 0. Under
	/// dorteDor, counts come from the main user's inventory by boost name. Otherwise each entry of
	/// userItemQuantities is matched by its item name, names that are not boost keys are skipped,
	/// and a matching boost gets a new DicEntry holding the quantity cast to int.
	/// </summary>
	public void UpdateUserItemsToInventory(){
		
		if (GameData.userDetails != null) {
			
			Debug.Log ("InterfaceScript UpdateUserItemsToInventory called.");
			string tempString = string.Empty;
			
			foreach (string boostName in GameData.playerBoostsInventory.Keys){
					GameData.playerBoostsInventory[boostName].i = 0;
			}
			
			if (GameData.dorteDor == true){
				foreach (string boostName in GameData.playerBoostsInventory.Keys){
					GameData.playerBoostsInventory[boostName].i = SELLEREXUserManager.mainUser.inventory.GetItemQuantity(boostName);
				}
				
			} else {
			
				foreach (string boostName in GameData.userItemQuantities.Keys) {
					
					tempString = GameData.userItemQuantities[boostName].item.name;
					
					if (GameData.playerBoostsInventory.ContainsKey (tempString)) {
						DicEntry tempDicEntry = new DicEntry ((int)GameData.userItemQuantities [boostName].quantity);
						GameData.playerBoostsInventory [GameData.userItemQuantities [boostName].item.name] = tempDicEntry;
						
						Debug.Log ("Adding user item to inventory " + GameData.userItemQuantities [boostName].item.name + ", amount: " 
						           + tempDicEntry.i);
					}
					
				}
			}

		} else {
			Debug.Log ("InterfaceScript UpdateUserItemsToInventory: No Norronor userdetails! OR GAMEMODE!");
		}
	}
	
	/// <summary>
	/// Opponent counts are zeroed and refilled only under dorteDor; otherwise every opponent boost
	/// stays at 0.
	/// </summary>
	public void UpdateOpponentItemsToInventory(SELLEREXUserDetails anUserDetails){
		
		Debug.Log ("InterfaceScript UpdateOpponentItemsToInventory called.");
		
		foreach (string boostName in GameData.opponentBoostsInventory.Keys){
				GameData.opponentBoostsInventory[boostName].i = 0;
		}
		
		if (GameData.dorteDor == true){
			foreach (string boostName in GameData.opponentBoostsInventory.Keys){
				GameData.opponentBoostsInventory[boostName].i = anUserDetails.inventory.GetItemQuantity(boostName);
			}
		} else {
			
		}
	}
	
	/// <summary>
	/// The names CheckBoost accepts. A boost passes only if it is in this list and also in the
	/// current game mode's boostsAllowed.
	/// </summary>
	public List<string> boostList = new List<string>{"Bet", "PowerShot", "WetGloves", "SlowMotion", "WallMinus", "TargetMagnet"};
	public bool CheckBoost(string itemName){
		
		if (boostList.IndexOf (itemName) >= 0) {	
			
			//check if allowed
			return GameData.gameMode.boostsAllowed.Contains (itemName);
			
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// A string containing a dot is used as the address; anything else is looked up as a
	/// Localization key, so BrandingURL is resolved first.
	/// </summary>
	public void OpenURL(string url){
		
		string targetURL;
		
		if (url.Contains (".") == true) {
			targetURL = url;
		} else {
			targetURL = Localization.Get(url);
		}
		
		string info = string.Empty;
		
			info = "window.open(\"" + targetURL + "\", \"_blank\")";
			Application.OpenURL (targetURL);
	}
	
	/// <summary>
	/// Negative amounts charge, for example -25 for a quick match or the negated tournament Fee.
	/// Under dorteDor nothing is charged. Otherwise the currencies panel is made active, its
	/// balance is fetched, and then the amount is applied through UpdateCoins.
	/// </summary>
	public void ChargeCoins(int amount){
		
		
		if (GameData.dorteDor == true){
			Debug.Log ("[ESF] NOT CHARGING COINS!");
			return;
		}
		
		if (!_currenciesPanel.activeSelf) {
			_currenciesPanel.SetActive (true);
		}
		
		
		_currenciesPanel.GetComponent<CurrenciesPanel> ().GetCoinsBalance ();
		_currenciesPanel.GetComponent<CurrenciesPanel> ().UpdateCoins(amount);

	}
	
	/// <summary>
	/// Unlike ChargeCoins, this has no dorteDor check and does not fetch the balance before
	/// UpdateCoins.
	/// </summary>
	public void WinCoins(int amount){
		
		if (!_currenciesPanel.activeSelf) {
			_currenciesPanel.SetActive (true);
		}
		
		_currenciesPanel.GetComponent<CurrenciesPanel> ().UpdateCoins(amount);
		
	}
	
	/// <summary>
	/// Called 1 s after the freebie item is given, to refresh items and balances.
	/// </summary>
	public void GiveItemGetBalances(){
		
			GameData.norronorManager.GetUserItems ();
			GameData.norronorManager.GetBalances ();
	}
	
	/// <summary>
	/// Shows the practice dialogue only once, because the first-time flag is cleared and saved
	/// right after it.
	/// </summary>
	public void PracticeCheck() {
		if (GameData.firstTimeUser){
			ShowDialogue("DialoguePractice");
			GameData.firstTimeUser = false;
			UserData.Save();
		} else {
			Debug.Log ("InterfaceScript PracticeCheck user was not first time");	
		}
	}
	
	/// <summary>
	/// Runs BundleCheck 5 s later.
	/// </summary>
	public void ScheduleBundleCheck(){
		Invoke ("BundleCheck",5);
		
	}
	
	/// <summary>
	/// Offers the free bundle to a first-time user or one who has not collected the freebie, but
	/// only while the menu is showing; otherwise nothing is shown, and this method does not retry.
	/// </summary>
	public void BundleCheck(){
		if (GameData.firstTimeUser || SELLEREXUserManager.mainUser.profile.misc.freebieCollected == false) {
			
			if (Scripts.interfaceScript._menuPanel.activeSelf){
				ShowDialogue("DialogueFreeBundle");
			}
			
		} else {
			Debug.Log ("[InterfaceScript] BundleCheck user was not first time or freebie already collected");	
		}
	}
	
	/// <summary>
	/// Opens the dialogue panel, hides every child whose name lacks DialogueButton, then shows the
	/// child named dialogueName and plays its TweenScale forward. That child must exist and carry a
	/// TweenScale, because Transform.Find returns null when no child has that name.
	/// </summary>
	public void ShowDialogue(string dialogueName){
		Scripts.interfaceScript.OpenPanel(new GameObject[]{Scripts.interfaceScript._dialoguePanel});
		
		foreach (Transform child in _dialoguePanel.transform){
			if (child.gameObject.name.Contains("DialogueButton") == false){
				child.gameObject.SetActive(false);
			}
		}
		
		
		
		Scripts.interfaceScript._dialoguePanel.transform.Find(dialogueName).gameObject.SetActive(true);
		Scripts.interfaceScript._dialoguePanel.transform.Find(dialogueName).GetComponent<TweenScale>().PlayForward();
		Scripts.audioManager.PlaySFX("Interface/Pause");
		Scripts.audioManager.PlaySFX("Interface/Results");
	}
	
	public void ShowNewsTickerItem(string item){
		newsTickerPanelScript.ShowNewsItem(item);
	}
	
	/// <summary>
	/// achievementNumber is set before the news item is shown, so the ticker reads this
	/// achievement.
	/// </summary>
	public void ShowAchievement(int achievementNumber){
		Debug.Log ("InterfaceScript ShowAchievement received: " + achievementNumber);
		newsTickerPanelScript.achievementNumber = achievementNumber;
		newsTickerPanelScript.ShowNewsItem("AchievementUnlocked");
	}
	
	/// <summary>
	/// Called when practice starts from PracticeQuickMatchButton.
	/// </summary>
	public void MusicFadeOut(){
		StartCoroutine(MusicFadeOutSequence());
	}
	
	/// <summary>
	/// Starts from the shared MusicVolume and multiplies the running value by i/100 for i from 99
	/// down to 1, one step every 0.05 s, about 5 s in all. The factors compound: from 1.0, the
	/// volume is about 0.57 after ten steps and about 0.10 after twenty.
	/// </summary>
	IEnumerator MusicFadeOutSequence() {
		Debug.Log ("MusicFadeOutSequence started!");
		float musicVolume = Data.Shared["Misc"].d["MusicVolume"].f;
		
		for (int i = 99; i > 0; --i) {
			musicVolume *= i*0.01f;
			Scripts.audioManager.SetAllMusicVolume(musicVolume);			
			yield return new WaitForSeconds(0.05f);
		}
		
		Debug.Log ("MusicFadeOutSequenceout ended!");
	}
	
	/// <summary>
	/// Sets the crowd scroll speed and schedules ResetCrowdSpeed after 3 s. When no StadiumCrowd
	/// object is found, it returns early and schedules no reset. Each call adds its own reset, so a
	/// second call within 3 s is undone by the first call's reset.
	/// </summary>
	public void SetCrowdSpeed(float speed){
		
		if (crowd == null) {
			crowd = GameObject.Find("StadiumCrowd");
		}
		
		if (crowd == null) {
			return;	
		}
		
		crowdScrollScript = crowd.GetComponent<CrowdScrollScript> ();
		
		if (crowdScrollScript != null) {
			crowdScrollScript.scrollSpeed = speed;
		}

		Invoke ("ResetCrowdSpeed", 3f);
	}
	
	/// <summary>
	/// Puts the scroll speed back to 0.25, looking the crowd up again if it is not cached.
	/// </summary>
	public void ResetCrowdSpeed(){
		
		if (crowd == null) {
			crowd = GameObject.Find("StadiumCrowd");
		}
		
		if (crowd == null) {
			return;	
		}
		
		crowdScrollScript = crowd.GetComponent<CrowdScrollScript> ();
		
		if (crowdScrollScript != null) {
			crowdScrollScript.scrollSpeed = 0.25f;
		}
	}
}
