/*
 * Drives the panel that shows an eight-player knockout bracket. Awake caches the child objects by
 * path, builds the slot lists for each round and hides them. The public entry points pick a reveal
 * mode by setting getState, and Update polls that state every frame: INSTANTLY waits for all users
 * to load, INDIVIDUALLY waits for each user before revealing the next, and FAKETIMER reveals
 * queued slots on a timer. Every mode ends in GetPlayersDone, which marks the current round ready
 * and runs the coin toss; the toss stores its result in GameData.coinTossUserStart and then
 * triggers the play button. The reveal steps share playerCount, objectHolder and timer, so one
 * reveal should finish before the next starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class KnockOutPanel : MonoBehaviour {

	private GameObject tournamentInfo;
	
	private GameObject quarterFinal;
	private GameObject semiFinal;
	private GameObject final;

	private GameObject backButton;
	private GameObject playButton;

	public List<GameObject> quarterFinalPlayers; // All the GameObjects that can be for example the Players or TBA
	public List<GameObject> semiFinalPlayers;
	public List<GameObject> finalPlayers;

	private enum GETPLAYERS {NONE, INSTANTLY, INDIVIDUALLY, FAKETIMER}
	/// <summary>
	/// Picks which branch of Update runs each frame; GetPlayersDone sets it back to NONE so polling
	/// stops.
	/// </summary>
	private GETPLAYERS getState = GETPLAYERS.NONE;

	private bool allPlayersAvailable = false;

	/// <summary>
	/// Queue of slots for FAKETIMER, read from the front; it holds copies of a round list, so
	/// removing entries never changes the round lists.
	/// </summary>
	private List<GameObject> objectHolder = new List<GameObject>();

	/// <summary>
	/// Slots still to fill in the individual reveal, already shuffled; GetNextPlayer takes from
	/// index 0.
	/// </summary>
	private List<GameObject> randomPlayers;

	/// <summary>
	/// The icon most recently placed by GetNextPlayer; UpdatePlayersIndividually watches its user
	/// index to know when to move on.
	/// </summary>
	private UserIcon currentUserIcon;

	/// <summary>
	/// SetPlayerActive and SetWinnerActive both increment this before use, so it is set to -1
	/// before each pass and the first slot gets index 0.
	/// </summary>
	private int playerCount = 0;

	/// <summary>
	/// Seconds left before the next FAKETIMER reveal, counted down in Update by Time.deltaTime.
	/// </summary>
	private float timer = 0f;

	/// <summary>
	/// When true, GetPlayersDone goes straight into CoinTossSequence instead of taking the
	/// play-button branch.
	/// </summary>
	private bool autoContinue = true;

	// Coin Toss Stuff
	private GameObject coinTossQuarterFinal;
	private GameObject coinTossResultsSemiFinal;
	private GameObject coinTossResultsFinal;

	private GameObject coinToss;
	private GameObject coinParticles;
	private GameObject coinTossResult;
	private UILabel statusLabel;

	void Awake(){

		// Set References
		tournamentInfo = transform.Find("TournamentInfo").gameObject;

		quarterFinal = transform.Find("QuarterFinal").gameObject;
		semiFinal = transform.Find("SemiFinal").gameObject;
		final = transform.Find("Final").gameObject;

		backButton = transform.Find("KnockOutBackButton").gameObject;
		playButton = transform.Find("KnockOutPlayButton").gameObject;

		coinToss = transform.Find("CoinToss").gameObject;
		coinParticles = coinToss.transform.Find("CoinParticles").gameObject;
		coinTossResult = coinToss.transform.Find("CoinTossResult").gameObject;
		statusLabel = coinToss.transform.Find("StatusLabel").GetComponent<UILabel>();

		quarterFinalPlayers = new List<GameObject>();

		// Brackets 0 to 3 hold the quarter-finals, so slots 2k and 2k+1 of this list face each
		// other in bracket k, e.g. slots 4 and 5 are Bracket2.
		for(int i = 0; i < 4; i++) {
			quarterFinalPlayers.Add(quarterFinal.transform.Find("Bracket" + i + "/Player0").gameObject);
			quarterFinalPlayers.Add(quarterFinal.transform.Find("Bracket" + i + "/Player1").gameObject);
		}

		semiFinalPlayers = new List<GameObject>();

		// Semi-final brackets are numbered 4 and 5, so list slots 0 and 1 are Bracket4 and slots 2
		// and 3 are Bracket5.
		for(int i = 4; i < 6; i++) {
			semiFinalPlayers.Add(semiFinal.transform.Find("Bracket" + i + "/Player0").gameObject);
			semiFinalPlayers.Add(semiFinal.transform.Find("Bracket" + i + "/Player1").gameObject);
		}

		finalPlayers = new List<GameObject>();

		finalPlayers.Add(final.transform.Find("Bracket6/Player0").gameObject);
		finalPlayers.Add(final.transform.Find("Bracket6/Player1").gameObject);

		DisableAllRounds();
	}

	void Update() {
		// Handle the different states of pulling the players in
		switch(getState) {
			case GETPLAYERS.NONE: // Nothing happens
				break;
			case GETPLAYERS.INSTANTLY: // All 8 players become visible immediately
				if(!allPlayersAvailable)
					UpdatePlayerInstantly();
				break;
			case GETPLAYERS.INDIVIDUALLY: // All players become visible one after the other
				if(!allPlayersAvailable)
					UpdatePlayersIndividually();
				break;
			case GETPLAYERS.FAKETIMER: // A faster visual way of pulling in users
				// With eight queued slots the first reveal comes after the 0.4 s start delay and
				// each later one after about 0.15 s, so the last slot shows roughly 0.4 + 7 × 0.15
				// = 1.45 s in.
				if(timer <= 0) {
					if(objectHolder.Count > 0) {
						SetWinnerActive(objectHolder[0], true);
						objectHolder.RemoveAt(0);

						timer = 0.15f;

						// Finishing as the last slot is revealed sets getState to NONE, so the
						// idle FAKETIMER branch never runs on an empty queue.
						if(objectHolder.Count == 0)
							GetPlayersDone();
					}
				}
				else {
					timer -= Time.deltaTime;
				}
				break;

		}


		// Debug shortcut: the O key advances the tournament one round and redraws the
		// finished-round labels for the new state.
		if(Data.debug) {
			if(Input.GetKeyDown(KeyCode.O)) {
				ResetRoundStatusLabels();

				TournamentManager.currentTournament.NextRound();

				UpdateRoundStatusLabels();
			}
		}

	}


	void OnEnable() {

		InterfaceScript._panel = InterfaceScript.curPanel.KNOCKOUT;

		coinToss = transform.Find("CoinToss").gameObject;
		coinTossResult = coinToss.transform.Find("CoinTossResult").gameObject;

		coinToss.SetActive(false);
		coinTossResult.SetActive(false);

		SetTournamentDetails();
		// The tournament is advanced before the labels are redrawn below, so
		// UpdateRoundStatusLabels sees the round being entered.
		TournamentManager.currentTournament.NextRound();

		StartCoroutine(OnKnockoutPanel());

		ResetRoundStatusLabels();
		UpdateRoundStatusLabels();

		Scripts.interfaceScript.newsTickerPanelScript.StopNewsSequence();
	}

	private IEnumerator OnKnockoutPanel(){
		
		// Waits a moment before re-setting the panel and moving the camera, then tweens the camera
		// dummy from its start and points the active camera at it.
		yield return new WaitForSeconds(0.01f);
		
		//Set InterfaceScript Panel
		InterfaceScript._panel = InterfaceScript.curPanel.KNOCKOUT;
		
		//Tween Camera
		GameObject.Find("TitleCamera_Dummy").GetComponent<TweenPosition>().enabled = true;
		GameObject.Find("TitleCamera_Dummy").GetComponent<TweenPosition>().ResetToBeginning();
		GameObject.Find("TitleCamera_Dummy").GetComponent<TweenPosition>().PlayForward();
		
		CameraManager.activeCameraScript.mimic.target = GameObject.Find("TitleCamera_Dummy");

		Scripts.interfaceScript._optionsPanel.SetActive(true);
		
	}

	private void SetTournamentDetails() {

		// Fills the header from the current tournament's name and icon sprite.
		tournamentInfo.transform.Find("TournamentLabel").GetComponent<UILabel>().text = TournamentManager.currentTournament.tournamentData.tournamentName;
		tournamentInfo.transform.Find("TrophySprite").GetComponent<UISprite>().spriteName = TournamentManager.currentTournament.tournamentData.icon;
	}

	/// <summary>
	/// Hides every slot in all three rounds; each pass also adds no icons, since SetPlayerActive
	/// only adds one when its state is true.
	/// </summary>
	public void DisableAllRounds() {

		SetRoundActive(quarterFinalPlayers, false);
		SetRoundActive(semiFinalPlayers, false);
		SetRoundActive(finalPlayers, false);
	}

	public void GetPlayersInstantly() {

		// This first pass attaches UserIcons 0-7 in slot order. SetWinnerActive adds none during
		// QUARTERFINAL, so in the non-tournament path these icons are the ones revealed again by
		// FAKETIMER.
		SetRoundActive(quarterFinalPlayers, true);

		if(GameModeManager.gameModeOverride == GameModeManager.GameModeOverrides.SELLEREXTournament) {
			SELLEREXUserManager.AddSELLEREXUsersThroughTournament();
			allPlayersAvailable = false;
			getState = GETPLAYERS.INSTANTLY;
			SetButtonActive("Back", true);
		}
		else {
			SELLEREXUserManager.AddSELLEREXUsersFromPoules();
			// Hiding the slots deactivates their Avatars but leaves the UserIcon components from
			// the first pass attached.
			SetRoundActive(quarterFinalPlayers, false);

			objectHolder = new List<GameObject>(quarterFinalPlayers);
			// -1 so that the first SetWinnerActive increment reads index 0.
			playerCount = -1;
			
			// 0.4 s delay before the first slot appears; each later one uses the 0.15 s gap set in
			// Update.
			timer = 0.4f;
			getState = GETPLAYERS.FAKETIMER;
		}
	}

	private void UpdatePlayerInstantly() {
		// Only a count of exactly 8 lets this proceed, and then only once UsersInProgress reports
		// none still loading.
		if (SELLEREXUserManager.users.Count == 8) {
			bool isInProgress = SELLEREXUserManager.UsersInProgress();

			// When all Users are loaded finish
			if(!isInProgress)
				GetPlayersDone();
		}
	}

	public void GetPlayersIndividually() {
		// Works on a copy so the shuffle never reorders quarterFinalPlayers; the remaining seven
		// slots are filled in random order.
		randomPlayers = new List<GameObject>(quarterFinalPlayers);

		// This is always the first Player and is always this player!
		// This is so the user itself is represented by the same Character each time!
		GameObject playerContainer = randomPlayers[0];
		randomPlayers.RemoveAt(0);
		playerContainer.transform.Find("Avatar").gameObject.SetActive(true);
		playerContainer.transform.Find("Avatar").gameObject.AddComponent<UserIcon>().SELLEREXUser = 0;


		// Here I shuffle the rest of the players so they appear in random order
		ShuffleList(randomPlayers);
	
		allPlayersAvailable = false;
		getState = GETPLAYERS.INDIVIDUALLY;
		SetButtonActive("Back", true);
		
		// Reveals the first shuffled slot at once; Update then calls GetNextPlayer for each later
		// one.
		GetNextPlayer();
	}

	public void GetNextPlayer() {

		GameObject playerContainer = randomPlayers[0];
		randomPlayers.RemoveAt(0);
		playerContainer.transform.Find("Avatar").gameObject.SetActive(true);
		// users.Count is read before AddSELLEREXUserThroughChallenge runs, so
		// UpdatePlayersIndividually waits until the list grows past this index.
		playerContainer.transform.Find("Avatar").gameObject.AddComponent<UserIcon>().SELLEREXUser = SELLEREXUserManager.users.Count;



		// Here I make the Avatar visible
		playerContainer.transform.Find("AvatarOverlay").gameObject.GetComponent<UIWidget>().color 
		= new Color(1f, 1f, 1f, 0f);


		// Setting the 'VS' Graphic Visible!
		playerContainer.transform.parent.transform.Find("VSLabel").gameObject.SetActive(true);

		// Store a reference to the current UserIcon, so we can check on it's progress!
		currentUserIcon
		= playerContainer.transform.Find("Avatar").gameObject.GetComponent<UserIcon>();

		SELLEREXUserManager.AddSELLEREXUserThroughChallenge();
	}

	private void UpdatePlayersIndividually() {
		// Moves on only when the watched user exists and is no longer in progress, so each slot
		// waits for the one before it.
		if (SELLEREXUserManager.users.Count > currentUserIcon.SELLEREXUser) {
			if (!SELLEREXUserManager.users[currentUserIcon.SELLEREXUser].inProgress) {
				if (randomPlayers.Count > 0) {
					GetNextPlayer();
				} else {
					GetPlayersDone();
				}
			}
		}
	}


	// Cleanup the KnockOut presentation and start a Match (Coin Toss)!
	private void GetPlayersDone() {
		// Setting NONE first stops Update from polling or revealing while the toss or the button
		// takes over.
		getState = GETPLAYERS.NONE;
		if(autoContinue) {
			StartCoroutine(CoinTossSequence());
		}
		else {
			SetButtonActive("Play", true);
		}
		ReadyStatusLabels();
	}

	private void AutoContinue() {
		// Sends the play button to the interface's button handler, the same route a press on it
		// would take.
		Scripts.interfaceScript.OnButton(playButton);
	}

	/// <summary>
	/// aRound must be exactly "QuarterFinals", "SemiFinals" or "Finals"; any other value leaves the
	/// list empty and changes nothing. Every Avatar in that round needs a UserIcon, or reading its
	/// user index fails.
	/// </summary>
	public void ShowPreviousWinners(List<int> aWinnerList, string aRound) {
		int userId = -1;
		GameObject avatar;
		List<GameObject> players = new List<GameObject>();
		if(aRound == "QuarterFinals") {
			players = new List<GameObject>(quarterFinalPlayers);
		}
		if(aRound == "SemiFinals") {
			players = new List<GameObject>(semiFinalPlayers);
		}
		if(aRound == "Finals") {
			players = new List<GameObject>(finalPlayers);
		}

		foreach(GameObject playerObject in players) {
			avatar = playerObject.transform.Find("Avatar").gameObject;
			userId = avatar.GetComponent<UserIcon>().SELLEREXUser;
			// A slot whose user is missing from aWinnerList is dimmed with a 0.85 alpha overlay
			// and loses its icon, star and level; winners stay as they are.
			if(!aWinnerList.Contains(userId)) {
				avatar.GetComponent<UserIcon>().enabled = false;
				playerObject.transform.Find("AvatarOverlay").gameObject.GetComponent<UIWidget>().color 
				= new Color(1f, 1f, 1f, 0.85f);
				playerObject.transform.Find("Star").gameObject.SetActive(false);
				playerObject.transform.Find("LevelLabel").gameObject.SetActive(false);


				// Hiding the 'VS' Graphic!

			playerObject.transform.parent.transform.Find("VSLabel").gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// SetWinnerActive reads winnerList from index 0 here. Semi-final slots get winnerList[0..3]
	/// and final slots winnerList[0..1], so winnerList needs at least that many entries.
	/// </summary>
	public void SetSemiFinalsActive() {
		objectHolder = new List<GameObject>(semiFinalPlayers);
		playerCount = -1;
			
		timer = 0.4f;
		getState = GETPLAYERS.FAKETIMER;
	}

	public void SetFinalsActive() {
		// Works like SetSemiFinalsActive but for the two final slots, which read winnerList[0] and
		// winnerList[1].
		objectHolder = new List<GameObject>(finalPlayers);
		playerCount = -1;
			
		timer = 0.4f;
		getState = GETPLAYERS.FAKETIMER;
	}

	public void SetRoundActive(List<GameObject> aList, bool aState) {
		// Reset per call, so the slots of the list passed in get user indices 0, 1, 2 and so on,
		// e.g. the quarter-final list yields 0 to 7.
		playerCount = -1;
		foreach(GameObject container in aList) {
			SetPlayerActive(container, aState);
		}
	}

	/// <summary>
	/// Slots without a UserIcon are skipped; for the others the icon's avatar is destroyed before
	/// the component itself.
	/// </summary>
	public void RemoveUserIcons(List<GameObject> aList) {
		UserIcon userIconScript;
		foreach(GameObject container in aList) {
			userIconScript = container.transform.Find("Avatar").gameObject.GetComponent<UserIcon>();
			if(userIconScript != null) {
				userIconScript.DestroyNorronorAvatar();
				Destroy(userIconScript);
			}
		}
	}

	private void SetPlayerActive(GameObject anObject, bool aState) {
		playerCount++;
		anObject.transform.Find("Avatar").gameObject.SetActive(aState);
		if(aState) {
			// Each call with aState true adds a UserIcon whose user index is the running count;
			// with false the Avatar is only hidden.
			anObject.transform.Find("Avatar").gameObject.AddComponent<UserIcon>().SELLEREXUser = playerCount;
		}
		anObject.transform.Find("AvatarOverlay").gameObject.GetComponent<UIWidget>().color 
		= new Color(1f, 1f, 1f, 0f);
		anObject.transform.Find("LevelLabel").gameObject.SetActive(aState);
		anObject.transform.Find("NameLabel").gameObject.SetActive(aState);
		anObject.transform.Find("Star").gameObject.SetActive(aState);


		// Setting the 'VS' Graphic Visible!

		anObject.transform.parent.transform.Find("VSLabel").gameObject.SetActive(true);
	}

	private void SetWinnerActive(GameObject anObject, bool aState) {
		playerCount++;
		anObject.transform.Find("Avatar").gameObject.SetActive(aState);
		// During the quarter-finals no icon is added, so the icons from the earlier SetRoundActive
		// pass are shown again; later rounds take their user from winnerList at the running count,
		// e.g. Bracket5/Player0 in the semis reads winnerList[2].
		if(aState && TournamentManager.currentTournament.state != TOURNAMENT_STATE.QUARTERFINAL) {
			anObject.transform.Find("Avatar").gameObject.AddComponent<UserIcon>().SELLEREXUser = TournamentManager.currentTournament.winnerList[playerCount];
		}
		anObject.transform.Find("AvatarOverlay").gameObject.GetComponent<UIWidget>().color 
		= new Color(1f, 1f, 1f, 0f);
		anObject.transform.Find("LevelLabel").gameObject.SetActive(aState);
		anObject.transform.Find("NameLabel").gameObject.SetActive(aState);
		anObject.transform.Find("Star").gameObject.SetActive(aState);


		// Setting the 'VS' Graphic Visible!

		anObject.transform.parent.transform.Find("VSLabel").gameObject.SetActive(true);


	}

	public void SetButtonActive(string aButton, bool aState) {
		aState = false;
		// "ALL" covers both buttons; names other than the three handled here change nothing.
		if(aButton == "ALL") {
			backButton.SetActive(aState);
			playButton.SetActive(aState);
		}
		if(aButton == "Back") {
			backButton.SetActive(aState);
		}
		if(aButton == "Play") {
			playButton.SetActive(aState);
			if(aState)
				playButton.GetComponent<Collider>().enabled = true;
		}

	}

	void ShuffleList(List<GameObject> aList) {
		// Fisher–Yates shuffle: Random.Range with ints excludes the upper bound, so each step
		// swaps slot i with a random slot from i to the end, possibly itself.
		for (int i = 0; i < aList.Count; i++) {
			GameObject temp = aList[i];
			int randomIndex = UnityEngine.Random.Range(i, aList.Count);
			aList[i] = aList[randomIndex];
			aList[randomIndex] = temp;
		}
	}

	/// <summary>
	/// Marks the rounds already played as over: nothing in the quarter-finals, the quarter brackets
	/// in the semi-finals, and both earlier rounds in the final.
	/// </summary>
	public void UpdateRoundStatusLabels() {
		TOURNAMENT_STATE tournamentState = TournamentManager.currentTournament.state;

		Debug.Log(tournamentState.ToString());

		switch(tournamentState) {
		case TOURNAMENT_STATE.NONE:
			Debug.Log("Tournamenstate was NONE!");
			break;
		case TOURNAMENT_STATE.QUARTERFINAL:

			break;
		case TOURNAMENT_STATE.SEMIFINAL:
			UpdateStatusLabels("MatchOver", quarterFinal);
			break;
		case TOURNAMENT_STATE.FINAL:
			UpdateStatusLabels("MatchOver", quarterFinal);
			UpdateStatusLabels("MatchOver", semiFinal);
			break;

		default:
			Debug.Log("Tournamenstate was default!");
			break;
		}
	}

	/// <summary>
	/// Marks only the brackets of the round now being played as having their players ready.
	/// </summary>
	public void ReadyStatusLabels() {
		TOURNAMENT_STATE tournamentState = TournamentManager.currentTournament.state;

		Debug.Log(tournamentState.ToString());
		
		switch(tournamentState) {
		case TOURNAMENT_STATE.NONE:
			Debug.Log("Tournamenstate was NONE!");
			break;
		case TOURNAMENT_STATE.QUARTERFINAL:
			UpdateStatusLabels("PlayersReady", quarterFinal);
			break;
		case TOURNAMENT_STATE.SEMIFINAL:
			UpdateStatusLabels("PlayersReady", semiFinal);
			break;
		case TOURNAMENT_STATE.FINAL:
			UpdateStatusLabels("PlayersReady", final);
			break;
		default:
			Debug.Log("Tournamenstate was default!");
			break;
		}

	}

	/// <summary>
	/// Sets every bracket of all three rounds back to awaiting players; the debug key and OnEnable
	/// call this before redrawing.
	/// </summary>
	public void ResetRoundStatusLabels() {
		UpdateStatusLabels("AwaitingPlayers", quarterFinal);
		UpdateStatusLabels("AwaitingPlayers", semiFinal);
		UpdateStatusLabels("AwaitingPlayers", final);
	}

	public void UpdateStatusLabels(string status, GameObject round) {

		Debug.Log("KnockOutPanel UpdateStatusLabels received: " + status + ", " + round.name);
		// Chosen by GameObject name, so the round objects must keep the names QuarterFinal,
		// SemiFinal and Final; any other name updates nothing. The localization key is the status
		// plus "Label", e.g. "MatchOver" becomes "MatchOverLabel".
		switch (round.name)
		{
		case "QuarterFinal":
			for(int i = 0; i < 4; i++) {
			round.transform.Find("Bracket" + i.ToString()).transform.Find("StatusLabel").GetComponent<UILabel>().text = Localization.Get(status + "Label");
			}
			break;
		case "SemiFinal":
			for(int i = 4; i < 6; i++) {
			round.transform.Find("Bracket" + i.ToString()).transform.Find("StatusLabel").GetComponent<UILabel>().text = Localization.Get(status + "Label");
			}
			break;
		case "Final":
			int j = 6;
			round.transform.Find("Bracket" + j.ToString()).transform.Find("StatusLabel").GetComponent<UILabel>().text = Localization.Get(status + "Label");
			break;
		}
	}

	/// <summary>
	/// Plays the toss over timed steps, 0.45 + 1 + 1 + 1.7 = 4.15 s in all, then continues into the
	/// match through AutoContinue.
	/// </summary>
	public IEnumerator CoinTossSequence() {

		Debug.Log("CoinTossSequence started!");

		coinToss.SetActive(true);
		
		statusLabel.text = Localization.Get("PlayersReadyLabel");
		
		yield return new WaitForSeconds(0.45f);
		
		coinParticles.SetActive(true);
		
		statusLabel.text = Localization.Get("CoinTossLabel");
		
		Scripts.audioManager.PlaySFX("Interface/CoinToss");
		
		yield return new WaitForSeconds(1f);
		
		//DO COIN TOSS RESULT
		
		statusLabel.text = Localization.Get("CoinTossLabel");
		
		Scripts.audioManager.PlaySFX("Interface/CoinToss");
		
		coinTossResult.SetActive(true);
		
		// Check for GameData Coin Toss!
		if(UnityEngine.Random.Range(0, 2) == 0)
		{
			coinTossResult.GetComponent<UISprite>().spriteName = "CoinTossCheck";
			statusLabel.text = Localization.Get("CoinTossYouWinLabel");
			Scripts.audioManager.PlaySFX("Interface/Highscore");
			GameData.coinTossUserStart = true;
		} else {
			coinTossResult.GetComponent<UISprite>().spriteName = "CoinTossCross";
			statusLabel.text = Localization.Get("CoinTossYouLoseLabel");
			Scripts.audioManager.PlaySFX("Interface/Disabled");
			GameData.coinTossUserStart = false;
		}
		
		coinParticles.SetActive(false);
		
		yield return new WaitForSeconds(1f);
		
		statusLabel.text = Localization.Get("EnteringMatchLabel");
		
		yield return new WaitForSeconds(1.7f);

		Debug.Log("CoinTossSequence ended!");
		AutoContinue();
	}

	void OnDisable() {
		// Closes the profile panel if it is open, so it does not stay up once this panel goes
		// away.
		if(Scripts.interfaceScript._profilePanel.activeSelf) {
			Scripts.interfaceScript._profilePanel.SetActive(false);
		}
	}

}
