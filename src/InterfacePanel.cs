/*
 * Drives the in-match HUD for a turn-based shooting game. Awake caches child widgets. OnEnable
 * picks the player and opponent from GameData.gameMode. Update redraws the timers, scores and
 * five-ball hit/miss rows every frame from each player's playerData. Update also reads the
 * game-mode time percentage to trigger TimeWarning and TimeOut; the timeWarning and timeOut flags
 * keep each from firing again while they stay set. NextShot, Hit, Miss and Caught drive the round
 * label. The ShowScore coroutine, started and stopped by name, swaps that label for the score
 * after two seconds. Boost icons are rebuilt from the inventory dictionaries each turn, and
 * OnButton spends one boost.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InterfacePanel : MonoBehaviour {
	/// <summary>
	/// Hit uses this transform's world position as the local position of each score popup under
	/// Hits.
	/// </summary>
	public Transform floater;
	/// <summary>
	/// Opponent boost icon (display only); the player gets boostButtonPrefab, which is clickable.
	/// </summary>
	public GameObject boostPrefab;
	public GameObject boostButtonPrefab;
	private GameObject score;
	private GameObject balls;
	private GameObject playerBoostContainer;
	private GameObject enemyBalls;
	private GameObject opponentScore;
	private GameObject opponentBoostContainer;
	private GameObject hits;
	/// <summary>
	/// hitPrefab is not used below; Hit chooses among the score prefabs that follow by score band
	/// and boost.
	/// </summary>
	public GameObject hitPrefab;
	public GameObject score1Prefab;
	public GameObject score2Prefab;
	public GameObject score3Prefab;
	public GameObject scoreBetPrefab;
	public GameObject scoreBoostPrefab;
	
	Player player;
	public GameObject playerTimer;
	/// <summary>
	/// Fill sprite under playerTimer, found in Awake; Update sets its fillAmount while it is your
	/// turn.
	/// </summary>
	UISprite playerTimerFill;
	
	Player opponent;
	public GameObject opponentTimer;
	UISprite opponentTimerFill;
	
	/// <summary>
	/// Set by NextShot; decides which timer fills in Update and which one blinks in TimeWarning and
	/// ResetTimers.
	/// </summary>
	public bool yourTurn = false;
	
	public UILabel roundLabel;
	
	
	public bool checkForEndurance = false;
	/// <summary>
	/// Seconds left before the endurance award is granted; counted down by Time.deltaTime only
	/// while Update runs.
	/// </summary>
	public float timeLeftForEndurance = 60 * 60; //1 hour limit for the Endurance award 
	/// <summary>
	/// Copy of the current ball script's flag; when true, the player's boost container is hidden
	/// and the player's warning and timeout checks are skipped.
	/// </summary>
	bool isStoredData = false;
	
	
	public bool timeWarning = false;
	public bool timeOut = false;
	
	/// <summary>
	/// Rebuilt every frame from both hit counts, e.g. 3 and 2 give "3 - 2"; ShowScore puts it on
	/// the round label.
	/// </summary>
	public string scoreAsString;
	
	public int oldLevel = 0;
	
	// Use this for initialization
	void Awake () {
		
		// Each named child must exist under this panel; Transform.Find returns null otherwise and
		// the .gameObject access throws.
		score = transform.Find("Score").gameObject;
		balls = transform.Find("Balls").gameObject;
		enemyBalls = transform.Find("EnemyBalls").gameObject; 	
		opponentScore = transform.Find("OpponentScore").gameObject;
		playerBoostContainer = transform.Find("PlayerBoostContainer").gameObject;
		opponentBoostContainer = transform.Find("OpponentBoostContainer").gameObject;
		hits = transform.Find("Hits").gameObject;
		
		// playerTimer and opponentTimer must be assigned before Awake, and each needs a FillSprite
		// child with a UISprite.
		playerTimerFill = playerTimer.transform.Find("FillSprite").GetComponent<UISprite>();
		opponentTimerFill = opponentTimer.transform.Find("FillSprite").GetComponent<UISprite>();
		
		//Init endurance award
		checkForEndurance = !SELLEREXUserManager.mainUser.achievements.Contains("Bidon");
		
		timeLeftForEndurance = 60*60;
		
		isStoredData = false;
		
		timeWarning = false;
		
		// With the euroVision flag set, every UIButton and the UIButtonMessage on both avatars are
		// disabled, so tapping an avatar does nothing.
		if (GameData.euroVision){
			GameObject topBar = transform.Find("TopBar").gameObject;
			GameObject playerAvatar = topBar.transform.Find("ProfileButton").transform.Find("PlayerAvatar").gameObject;
			UIButton[] buttons = (UIButton[])playerAvatar.GetComponents<UIButton>();
			foreach (UIButton item in buttons){
				item.enabled = false;
			}
			playerAvatar.GetComponent<UIButtonMessage>().enabled = false;
			//Player2 Avatar
			GameObject opponentAvatar = topBar.transform.Find("Interface").transform.Find("OpponentButton").transform.Find("OpponentAvatar").gameObject;
			buttons = (UIButton[])opponentAvatar.GetComponents<UIButton>();
			foreach (UIButton item in buttons){
				item.enabled = false;
			}
			opponentAvatar.GetComponent<UIButtonMessage>().enabled = false;

		}
		
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	void OnEnable(){
		InterfaceScript._panel = InterfaceScript.curPanel.INTERFACE;
		
		// Code before the coroutine's first yield runs inside StartCoroutine itself, so player and
		// opponent are set before the first Update.
		StartCoroutine(OnInterfacePanel());
	}
	
	IEnumerator OnInterfacePanel(){
		Debug.Log("OnInterfacePanel Sequence started");
		
		
		// Index 0 is the local player; Update and Hit read its data the same way.
		player = GameData.gameMode.players[0];
		
		
		// In a single-player mode the opponent is the player himself.
		opponent = GameData.gameMode.players[GameData.gameMode.players.Count - 1];
		
		// Level as it stands when the panel opens, kept in oldLevel.
		oldLevel = SELLEREXUserManager.GetLevel(SELLEREXUserManager.mainUser);
		
		// The options panel is shown 0.2 seconds after this panel is enabled.
		yield return new WaitForSeconds(0.2f);
		
		Scripts.interfaceScript._optionsPanel.SetActive(true);
		
		Debug.Log("OnInterfacePanel Sequence ended");
	}

	// Update is called once per frame
	void Update () {
		
		scoreAsString = player.playerData.hits.ToString() + " - " + opponent.playerData.hits.ToString();
		
		
		// isStoredData is refreshed only while a current ball exists; otherwise it keeps its last
		// value.
		if (GameModeFunctions.currentBall != null){
			
			isStoredData = GameModeFunctions.currentBallScript.isStoredData;
			
			if (isStoredData){
				playerBoostContainer.SetActive(false);
				
			}
		}
		
		
		// Once the countdown reaches zero, the award check runs and checkForEndurance goes false,
		// so it runs once per Awake.
		if (checkForEndurance){
			timeLeftForEndurance -= Time.deltaTime;
			
			if (timeLeftForEndurance <= 0){
				AchievementManager.CheckSpecificAward(SELLEREXUserManager.mainUser,"Bidon");
				checkForEndurance = false;
			}
			
		}
		
		// The active side's timer follows timeAsPercentage and the other side's is emptied. Below
		// 0.4 the warning fires once (e.g. 0.35), and below 0.01 the timeout fires once. On the
		// opponent's turn isStoredData is ignored.
		if (yourTurn){
			
			playerTimerFill.fillAmount = GameData.gameMode.gameModeScript.timeAsPercentage;
			opponentTimerFill.fillAmount = 0;
			
			if (GameData.gameMode.gameModeScript.timeAsPercentage < 0.4f && !isStoredData && !timeWarning){
				TimeWarning();
				
			}
			
			if (GameData.gameMode.gameModeScript.timeAsPercentage < 0.01f && !isStoredData && !timeOut){
				
				TimeOut();
			}
		}
		else {
			
			opponentTimerFill.fillAmount = GameData.gameMode.gameModeScript.timeAsPercentage;
			playerTimerFill.fillAmount = 0;
			
			if (GameData.gameMode.gameModeScript.timeAsPercentage < 0.4f && !timeWarning){
				TimeWarning();
				
			}

			if (GameData.gameMode.gameModeScript.timeAsPercentage < 0.01f && !timeOut){

				TimeOut();
			}
		}
		
		// Score and ball rows are looked up by child name every frame rather than cached.
		score.transform.Find("ScoreValue").GetComponent<UILabel>().text = GameData.gameMode.players[0].playerData.score.ToString();
		
		List<int> results = GameData.gameMode.players[0].playerData.results;
		
		GameObject curBall;
		GameObject curBallIcon;
		
		// Five slots: a result of 1 shows HitIcon, any other value MissIcon, and slots past the
		// list's end are dimmed to alpha 0.5 with no icon. For example, [1,0] gives Ball1 hit,
		// Ball2 miss, and Ball3–Ball5 dimmed; results past five are not drawn.
		for (int i = 1; i <= 5;i++){
			curBall = balls.transform.Find("Ball"+i).gameObject;
			curBallIcon = balls.transform.Find("Ball"+i+"/HitIcon").gameObject;
			
			
			if (i > results.Count){
				
				curBall.GetComponent<UISprite>().alpha = 0.5f;
				
				curBallIcon.GetComponent<UISprite>().enabled = false;
				
			} else {
				
				curBall.GetComponent<UISprite>().alpha = 1.0f;
				curBallIcon.GetComponent<UISprite>().enabled = true;
				
				if (results[i-1] == 1){
					curBallIcon.GetComponent<UISprite>().spriteName = "HitIcon";
				}
				else {
					curBallIcon.GetComponent<UISprite>().spriteName = "MissIcon";
				}
				
			}
		}
		
		// With one player, players[0] is also the opponent, so the opponent row is skipped and
		// Update ends here.
		if (GameData.gameMode.players.Count == 1){
			return;
		}
		
		opponentScore.transform.Find("ScoreValue").GetComponent<UILabel>().text = GameData.gameMode.players[1].playerData.score.ToString();
		
		results = GameData.gameMode.players[1].playerData.results;
		
		for (int i = 1; i <= 5;i++){
			curBall = enemyBalls.transform.Find("Ball"+i).gameObject;
			curBallIcon = enemyBalls.transform.Find("Ball"+i+"/HitIcon").gameObject;
			
			if (i > results.Count){
								
				curBall.GetComponent<UISprite>().alpha = 0.5f;
				curBallIcon.GetComponent<UISprite>().enabled = false;
				
			} else {
				
				curBall.GetComponent<UISprite>().alpha = 1.0f;
				
				curBallIcon.GetComponent<UISprite>().enabled = true;
				
				if (results[i-1] == 1){
					curBallIcon.GetComponent<UISprite>().spriteName = "HitIcon";
				}
				else {
					curBallIcon.GetComponent<UISprite>().spriteName = "MissIcon";
				}
				
			}
		}
		
		isStoredData = GameModeFunctions.currentBallScript.isStoredData;
		
	}
	
	/// <summary>
	/// Reached through the UIButtonMessage that BuildBoostsPlayer points at this panel. The boost
	/// name comes from the button's Label text and the count from its Value text; int.Parse throws
	/// if Value is not an integer.
	/// </summary>
	public void OnButton(GameObject _btn){
		
		UIButton tmpButton = _btn.GetComponent<UIButton>();	
		UISprite tmpSprite = _btn.GetComponent<UISprite>();
		
		UILabel tmpQuantity = _btn.transform.Find("Value").GetComponent<UILabel>();
		
		int i = int.Parse(tmpQuantity.text);

		
		string tmpBoostName = _btn.transform.Find("Label").GetComponent<UILabel>().text;
		
		Debug.Log("InterfacePanel OnButton received with boost: " + tmpBoostName);
		
		bool success = false;
		// A false result takes the warning path below and leaves counts and the button unchanged.
		success = GameData.gameMode.currentPlayer.AddBoost(tmpBoostName);
		
		if (success){
			// The count drops in three places. For example, Value "3" becomes "2", the inventory
			// entry becomes 2, and the name is appended to playerBoostsEquipped.
			tmpQuantity.text = (i - 1).ToString();
			GameData.playerBoostsInventory[tmpBoostName].i = i - 1;
			GameData.playerBoostsEquipped.Add(tmpBoostName);
			
			// The collider and the button are disabled and the sprite turned grey, so this boost
			// cannot be pressed again until the buttons are rebuilt or reset.
			_btn.GetComponent<BoxCollider>().enabled = false;
			tmpButton.enabled = false;
			tmpSprite.color = Color.gray;
			
			Scripts.audioManager.PlaySFX("Interface/Boost" + tmpBoostName, 1.0f);
			Debug.Log("New inventory for " + tmpBoostName + " is: " + GameData.playerBoostsInventory[tmpBoostName].i.ToString());
			
			// The euroVision flag adjusts the user inventory by -1. Otherwise, only when
			// userDetails exists, the balance is decremented by 1 using the id from GetItemId,
			// which can be 0 when no item matches.
			if (GameData.euroVision){
				SELLEREXUserManager.mainUser.inventory.SetItemQuantity(tmpBoostName, -1);
			}
			else if (GameData.userDetails != null){
				GameData.norronorManager.DecrementItemBalance(GetItemId(tmpBoostName),1);
			}

		}
		else {
			
			// The warning tween is enabled and rewound, so it replays from the start on every
			// failed press.
			_btn.transform.Find("Warning").GetComponent<TweenColor>().enabled = true;
			_btn.transform.Find("Warning").GetComponent<TweenColor>().ResetToBeginning();
			_btn.transform.Find("Warning").GetComponent<TweenColor>().PlayForward();

			Scripts.audioManager.PlaySFX("Interface/Disabled",0.4f);
			
			Debug.Log(" InterfacePanel: This boost was already equipped on this ball!");
		}
		
	}
	
	/// <summary>
	/// aPlayer true means the local player's turn. In practice mode the player's turn leaves the
	/// label and boosts as they are. The opponent's turn still sets the label and starts ShowScore,
	/// but skips building boosts.
	/// </summary>
	public void NextShot(bool aPlayer){
		
		yourTurn = aPlayer;
		
		
		if (yourTurn){
			
			if (!Scripts.interfaceScript.practiceMode){
				roundLabel.text = Localization.Get("HeaderYourTurnLabel");
				
				
				roundLabel.GetComponent<Blink>().enabled = false;
				// Started by name so that UpdateRoundLabel, Miss, Caught and TimeWarning can
				// cancel it with StopCoroutine("ShowScore").
				StartCoroutine("ShowScore");
				
				
				BuildBoostsPlayer();
			}
			
			Scripts.interfaceScript._commentsPanel.GetComponent<CommentsPanel>().shot.SetActive(false);
		}
		else {
			
			roundLabel.text = Localization.Get("HeaderOpponentsTurnLabel");
			
			roundLabel.GetComponent<Blink>().enabled = false;
			StartCoroutine("ShowScore");
			
			if (!Scripts.interfaceScript.practiceMode){
				BuildBoostsOpponent();
			}
			
			Scripts.interfaceScript._commentsPanel.GetComponent<CommentsPanel>().shot.SetActive(false);
			
		}
		
		Scripts.interfaceScript._commentsPanel.GetComponent<CommentsPanel>().bonus.SetActive(false);  
		
	}
	
	/// <summary>
	/// Destroys every object in the scene tagged BoostDynamic, then adds one button per inventory
	/// entry whose count is above zero and which passes CheckBoost.
	/// </summary>
	public void BuildBoostsPlayer(){
		
		Debug.Log("InterfacePanel BuildBoostsPlayer called.");
		
		playerBoostContainer.SetActive(true);
		
		// Old buttons go first so repeated turns do not stack duplicates.
		GameObject[] boostsDynamic = GameObject.FindGameObjectsWithTag("BoostDynamic");
		
		foreach (GameObject boostDynamic in boostsDynamic) {
			Destroy(boostDynamic);
		}
		
		
		
		string tmpBoostSpriteName = string.Empty;
		string tmpBoostInventoryCount = string.Empty;
		string nextBoostSound = "None";
	
		
		GameObject curBoost;
		Transform tCurBoost;
		Vector3 vecCurBoost = new Vector3(88.5f,0,0);
		int i = 0;
		// Buttons stack downward at x 88.5: the first is at y 0, the second at -66, the third at
		// -132.
		float boostStackValue = -66.0f;
		
		foreach(string boostName in GameData.playerBoostsInventory.Keys){
			
			if (GameData.playerBoostsInventory[boostName].i > 0 && Scripts.interfaceScript.CheckBoost(boostName)){
				
				Debug.Log("BuilsBoostsPlayer building item: "+ boostName);
				
				curBoost = (GameObject)Instantiate(boostButtonPrefab, this.transform.position, this.transform.rotation);
				
				tCurBoost = curBoost.GetComponent<Transform>();
				tCurBoost.parent = playerBoostContainer.transform;
				vecCurBoost.y = i * boostStackValue;
				
				curBoost.transform.localPosition = vecCurBoost;
				
				curBoost.transform.localScale = Vector3.one;
				
				// Clicks are sent to this panel's object, where OnButton handles them.
				curBoost.GetComponent<UIButtonMessage>().target = this.gameObject;
				
				tmpBoostSpriteName = "Boost"+boostName+"Icon";
				curBoost.transform.Find("Icon").GetComponent<UISprite>().spriteName = tmpBoostSpriteName;
				
				tmpBoostInventoryCount = GameData.playerBoostsInventory[boostName].i.ToString();
				
				curBoost.transform.Find("Value").GetComponent<UILabel>().text = tmpBoostInventoryCount;
				
				// The Label holds the raw boost name, which OnButton reads back as the inventory
				// key.
				curBoost.transform.Find("Label").GetComponent<UILabel>().text = boostName;
				
				if (nextBoostSound != "None"){
					Scripts.audioManager.PlaySFX(nextBoostSound);
				}
				
				i++;
				
			}
		}
		
	}
	
	/// <summary>
	/// Same BoostDynamic clean-up as for the player, then display-only icons at x 10 stepping 50
	/// units down.
	/// </summary>
	public void BuildBoostsOpponent(){

		Debug.Log("InterfacePanel BuildBoostsOpponent called.");
		GameObject[] boostsDynamic = GameObject.FindGameObjectsWithTag("BoostDynamic");
		
		foreach (GameObject boostDynamic in boostsDynamic) {
			Destroy(boostDynamic);
		}
		
		
		
		string tmpBoostSpriteName = string.Empty;
		
		string nextBoostSound = "None";
	
		
		GameObject curBoost;
		Transform tCurBoost;
		Vector3 vecCurBoost = new Vector3(10,0,0);
		int i = 0;
		float boostStackValue = -50.0f;
		
		foreach(string boostName in GameData.opponentBoostsInventory.Keys){
			
			if (GameData.opponentBoostsInventory[boostName].i > 0 && Scripts.interfaceScript.CheckBoost(boostName)){
				
				Debug.Log("BuilsBoostsOpponent building item: "+ boostName);
				curBoost = (GameObject)Instantiate(boostPrefab, this.transform.position, this.transform.rotation);
				
				// Each icon is named after its boost so UpdateOpponentBoost can find it by name.
				curBoost.name =  boostName;
				tCurBoost = curBoost.GetComponent<Transform>();
				tCurBoost.parent = opponentBoostContainer.transform;
				
				vecCurBoost.y = i * boostStackValue;
				
				curBoost.transform.localPosition = vecCurBoost;
				
				curBoost.transform.localScale = Vector3.one;
				
				tmpBoostSpriteName = "Boost"+boostName+"Icon";
				curBoost.transform.Find("Icon").GetComponent<UISprite>().spriteName = tmpBoostSpriteName;
				
				string tmpBoostInventoryCount = GameData.opponentBoostsInventory[boostName].i.ToString();
				
				curBoost.transform.Find("Value").GetComponent<UILabel>().text = tmpBoostInventoryCount;
				
				if (nextBoostSound != "None"){
					Scripts.audioManager.PlaySFX(nextBoostSound);
				}

				i++;
				
			}
		}
		
	}
	
	/// <summary>
	/// aBoost must match an icon built by BuildBoostsOpponent; otherwise Find returns null and
	/// .gameObject throws. The icon is greyed, and the count is refreshed only when the euroVision
	/// flag is set.
	/// </summary>
	public void UpdateOpponentBoost(string aBoost){
		
		
		GameObject goBoost = opponentBoostContainer.transform.Find(aBoost).gameObject;
		UISprite tmpSprite = goBoost.GetComponent<UISprite>();
		
		tmpSprite.color = new Color(0.5f,0.5f,0.5f);
		
		if (GameData.euroVision){
			string tmpBoostInventoryCount = GameData.opponentBoostsInventory[aBoost].i.ToString();
			goBoost.transform.Find("Value").GetComponent<UILabel>().text = tmpBoostInventoryCount;
		}

	}
	
	/// <summary>
	/// Clears earlier popups tagged HitsDynamic, then picks prefab, sound, comment key and scale.
	/// Later checks override earlier ones: above 39 blue at 0.85, above 89 red at 1.0, then
	/// PowerShot, then Bet. Score 39 stays white at 0.75; 95 with both boosts ends on the bet
	/// prefab.
	/// </summary>
	public void Hit(int score, Vector3 ballPosition){
		
		
		
		GameObject[] hitsDynamic = GameObject.FindGameObjectsWithTag("HitsDynamic");
		
		foreach (GameObject hitDynamic in hitsDynamic) {
			Destroy(hitDynamic);
		}
		
		
		
		bool bet = GameData.gameMode.currentPlayer.storedPlayerData.boosts.Contains("Bet");
		
		bool powershot = GameData.gameMode.currentPlayer.storedPlayerData.boosts.Contains("PowerShot");
		
		GameObject tmpPrefabModel = score1Prefab;
		
		// The comment key combines the game-mode name and a band digit from 1 to 3.
		string levelScore = GameModeManager.currentGameMode.gameModeAsString;
		
		string comment = "CommentHit" + levelScore + "1";
		
		string sound = "Interface/HitTargetWhite";
		
		float popupScale = 0.75f;
		
		if (score > 39){		
			tmpPrefabModel = score2Prefab;
			sound = "Interface/HitTargetBlue";
			comment = "CommentHit"+levelScore+"2";
			popupScale = 0.85f;
		}
		
		if (score > 89){
			tmpPrefabModel = score3Prefab;
			sound = "Interface/HitTargetRed";
			comment = "CommentHit"+levelScore+"3";
			popupScale = 1.0f;
		}
		
		if (powershot){
			tmpPrefabModel = scoreBoostPrefab;
			sound = "Interface/SpecialBonus";
			comment = "CommentHitBoost";
			popupScale = 1.0f;
		}
		
		if (bet){
			tmpPrefabModel = scoreBetPrefab;
			sound = "Interface/BoostBet";
			comment = "CommentHitBet";
			popupScale = 1.0f;
		}
		
		
		
		GameObject hit = (GameObject)Instantiate(tmpPrefabModel, this.transform.position, this.transform.rotation);
		Transform tscorePopup = hit.GetComponent<Transform>();
		tscorePopup.parent = hits.transform;
		hit.transform.localPosition = floater.position;
		hit.transform.localScale = new Vector3(popupScale,popupScale,popupScale);
		
		UILabel tmpScore = hit.transform.Find("ScoreWindowContainer/ScoreLabel").GetComponent<UILabel>();
		// A Bet doubles only the shown number, e.g. 45 displays "90".
		tmpScore.text = bet ? (2 * score).ToString() : score.ToString();
		
		if (sound != "None"){
			Scripts.audioManager.PlaySFX(sound);
		}
		
		// Commentary is given only for the local player's hits.
		if (yourTurn){
			Scripts.interfaceScript._commentsPanel.GetComponent<CommentsPanel>().Comment(comment);
		}
		
		// This also stops a pending ShowScore, so the hit label is not replaced two seconds later.
		UpdateRoundLabel();
		
		Scripts.interfaceScript.SetCrowdSpeed(0.05f);
		
	}
	
	/// <summary>
	/// The header depends on the mode: "FreeKick" gives the goal label, "Pass" the assist label,
	/// and anything else the hit label; each of these makes it blink.
	/// </summary>
	public void UpdateRoundLabel(){
		
		StopCoroutine("ShowScore");
		
		if (GameModeManager.currentGameMode.gameModeAsString == "FreeKick"){
			roundLabel.text = Localization.Get("HeaderGoalLabel");
		}
		else if (GameModeManager.currentGameMode.gameModeAsString == "Pass"){
			roundLabel.text = Localization.Get("HeaderAssistLabel");
		}
		else {
			roundLabel.text = Localization.Get("HeaderHitLabel");
		}
		
		roundLabel.GetComponent<Blink>().enabled = true;
		
	}
	
	/// <summary>
	/// Uses scoreAsString as it stands after the two-second wait, not as it was at the start.
	/// </summary>
	IEnumerator ShowScore(){
		
		yield return new WaitForSeconds(2);
		
		roundLabel.text = scoreAsString;
		
	}
	
	/// <summary>
	/// Sets every button state colour and every sprite in the player container to white, undoing
	/// the grey that OnButton applies.
	/// </summary>
	public void ResetBoostButtons(){
		
		foreach (UIButton button in playerBoostContainer.GetComponentsInChildren<UIButton>()) {
			button.defaultColor = Color.white;
			button.hover = Color.white;
			button.pressed = Color.white;
			
		}
		
		
		foreach (UISprite child in playerBoostContainer.GetComponentsInChildren<UISprite>()) {
			
			child.color = Color.white;
		}
		
	}
	
	
	public void CallResultsPanel(){
		Scripts.interfaceScript.ClosePanel(Scripts.interfaceScript._interfacePanel);
		Scripts.interfaceScript.OpenPanel(Scripts.interfaceScript._resultsPanel);
	}
	
	
	/// <summary>
	/// Scans every entry and keeps the last whose item name matches; it returns 0 when none
	/// matches.
	/// </summary>
	public int GetItemId(string itemName){
		int i = 0;
		
		foreach (string k in GameData.userItemQuantities.Keys){
			if (GameData.userItemQuantities[k].item.name == itemName){
				i = GameData.userItemQuantities[k].itemId;
			}
		}
		
		Debug.Log("GetItemId called for " + itemName +". Id: " + i);
		
		return i;
	}
	
	/// <summary>
	/// Miss and Caught differ only in the label text: each cancels ShowScore, stops the blink, sets
	/// crowd speed 0.5 and turns the bonus comment off.
	/// </summary>
	public void Miss(){
		
		StopCoroutine("ShowScore");
		
		roundLabel.text = Localization.Get("HeaderMissLabel");
		
		roundLabel.GetComponent<Blink>().enabled = false;
		
		Scripts.interfaceScript.SetCrowdSpeed(0.5f);
		// Comments
		Scripts.interfaceScript._commentsPanel.GetComponent<CommentsPanel>().BonusOff();	
		
	}
	
	public void Caught(){
		
		StopCoroutine("ShowScore");
		
		roundLabel.text = Localization.Get("HeaderSaveLabel");
		
		roundLabel.GetComponent<Blink>().enabled = false;
		
		Scripts.interfaceScript.SetCrowdSpeed(0.5f);
		// Comments
		Scripts.interfaceScript._commentsPanel.GetComponent<CommentsPanel>().BonusOff();	
		
	}
	
	/// <summary>
	/// Sets timeWarning first so Update does not call this again, then blinks the active side's
	/// timer and the round label.
	/// </summary>
	public void TimeWarning(){
		
		StopCoroutine("ShowScore");
		timeWarning = true;
		
		if (yourTurn){
			((Blink)playerTimer.GetComponent<Blink>()).enabled = true;
		}
		else {
			((Blink)opponentTimer.GetComponent<Blink>()).enabled = true;	
		}
		
		roundLabel.text = Localization.Get("HeaderHurryLabel");
		Scripts.audioManager.PlaySFX("Interface/TimeBeep");
		Scripts.audioManager.PlaySFX("Interface/Time2");
		roundLabel.GetComponent<Blink>().enabled = true;
		
	}
	
	/// <summary>
	/// Sets timeOut first so Update calls this only once, then stops the timer blink via
	/// ResetTimers.
	/// </summary>
	public void TimeOut(){
		timeOut = true;
		
		ResetTimers();
		
		Scripts.interfaceScript.SetCrowdSpeed(0.5f);
		
		roundLabel.text = Localization.Get("HeaderTimeUpLabel");
		
		Scripts.audioManager.PlaySFX("Interface/BallMiss");
		
	}
	
	/// <summary>
	/// Only the side whose turn it is gets reset: its Blink is turned off and its alpha restored to
	/// 1.
	/// </summary>
	public void ResetTimers(){
		
		if (yourTurn){
			((Blink)playerTimer.GetComponent<Blink>()).enabled = false;
			playerTimer.GetComponent<UIWidget>().alpha = 1.0f;
		}
		else{
			((Blink)opponentTimer.GetComponent<Blink>()).enabled = false;
			opponentTimer.GetComponent<UIWidget>().alpha = 1.0f;
		}
		
	}
}
