/*
 * Holds one player's profile, statistics, achievements, inventory and replayed shot data, and
 * keeps them in step with a REST service. Initialize resets the nested records, and for a positive
 * id starts the profile, statistics and achievement requests. Each request goes through the Call
 * coroutine, which passes the parsed reply to CallResult and from there to a callback chosen by
 * name. Each request kind has its own in-progress flag, and Update folds them into inProgress
 * every frame, so callers can wait for it to turn false. After a match UpdateWinnings changes the
 * profile and statistics and sends both back. Reflection copies the nested records to and from
 * dictionaries for the wire.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System;
using System.Text;
using System.Linq;

public class SELLEREXUserDetails : MonoBehaviour {

	/// <summary>
	/// Update recomputes this every frame from the three request flags below; Initialize sets it
	/// right after starting requests, but only for a positive user id.
	/// </summary>
	public bool inProgress;
	/// <summary>
	/// Each flag blocks a second request of its kind until the matching callback clears it.
	/// </summary>
	private bool profileInProgress;
	private bool statisticsInProgress;
	private bool achievementsInProgress;

	public int user_id;
	public bool isMainUser;
	public bool isOpponent;

	/// <summary>
	/// Set only once the avatar download succeeds; until then norronorAvatar holds the empty
	/// texture created in GetNorronorAvatar.
	/// </summary>
	public bool norronorAvatarAvailable;
	public Texture2D norronorAvatar;
	/// <summary>
	/// Inspector switches: when one is ticked, Update runs the matching get or set once and then
	/// clears it.
	/// </summary>
	[System.Serializable]
	public class SELLEREXUserDebug {
		public bool setProfile;
		public bool setStatistics;
		public bool getProfile;
		public bool getStatistics;
	}
	public SELLEREXUserDebug detailsDebug;
	/// <summary>
	/// Sent to the server as a dictionary of its public fields, with misc first turned into a JSON
	/// string; the defaults here are what a user has before any reply arrives.
	/// </summary>
	[System.Serializable]
	public class Profile {
		public int total_winnings;
		public int level_progress;
		public string nick_name = "Guest";
		public int level = 1;
		public string gender = "Male";
		public string team = "England";
		public string skin = "Caucasian1";
		public int number = 1;
		public Misc misc = new Misc();
	}
	public Profile profile;
	/// <summary>
	/// Travels inside the profile as one JSON string rather than as separate fields.
	/// </summary>
	[System.Serializable]
	public class Misc {
		public int shotsTaken;
		public int shotsMissed;
		public int boostsUsed;
		public string pitch = "Pitch1"; 
		public string ball = "KitBall1";
		public bool freebieCollected = false;
		/// <summary>
		/// One win counter per tournament round, as UpdateProfile increments them: index 0 is the
		/// quarterfinal, 1 the semifinal and 2 the final.
		/// </summary>
		public List<int> tournamentMatches = new List<int>{0,0,0};
		/// <summary>
		/// Local time text with spaces turned into underscores; timeStampReferral is derived from
		/// it and must be rebuilt whenever this changes.
		/// </summary>
		public string coinTimeStamp = "None";
	}
	[System.Serializable]
	public class Statistics {
		public int games_won;
		public int games_played;
		public float win_percentage;
		public int tournaments_won;
		public int tournaments_played;
		public int win_streak;
		public int goals_scored;
	}
	public Statistics statistics;
	/// <summary>
	/// Item counts are public int fields looked up by name through reflection, so a name passed to
	/// the methods below must match a field name exactly, case included.
	/// </summary>
	[System.Serializable]
	public class Inventory {
		public int coins = 75;
		public List<string> unlockedKitBalls = new List<string>{"KitBall1", "KitBall2", "KitBall3"};
		public List<string> unlockedPitches = new List<string>{"Pitch1", "Pitch2", "Pitch3"};
		public int cash;
		public int KitBall1;
		public int KitBall2;
		public int KitBall3;
		public int KitBall4;
		public int KitBall5;
		public int KitBall6;
		public int Pitch1;
		public int Pitch2;
		public int Pitch3;
		public int Pitch4;
		public int Pitch5;
		public int Pitch6;
		public int Bet;
		public int PowerShot;
		public int WetGloves;
		public int SlowMotion;
		public int WallMinus;
		public int TargetMagnet;
		public int FakeBoost;
		/// <summary>
		/// Hidden in the inspector; UpdateFakeInventory fills these from AI data.
		/// </summary>
		[HideInInspector] public float baseChance;
		[HideInInspector] public float totalChance;

		/// <summary>
		/// Scans the public fields for an exact name match and returns that field's value as an
		/// int; an unknown name is logged and gives 0 instead of throwing.
		/// </summary>
		public int GetItemQuantity(string anItemName) {
			FieldInfo[] tFields = this.GetType().GetFields();
			foreach (FieldInfo tFieldInfo in tFields) {
				if(tFieldInfo.Name == anItemName) {
					return Convert.ToInt32(tFieldInfo.GetValue(this));
				}
			}
			Debug.Log ("SELLEREXUserDetails] [Inventory] GetItemQuantity(). No such item in this inventory. anItemName was: " + anItemName);
			return 0;
		}
		/// <summary>
		/// Overwrites the count, unlike SetItemQuantity, which adds to it; this two-argument form
		/// also refreshes the interface inventory.
		/// </summary>
		public void ResetItemQuantity(string anItemName, int anAmount) {
			ResetItemQuantity(anItemName, anAmount, true);
		}
		public void ResetItemQuantity(string anItemName, int anAmount, bool anPlayerUpdate) {
			FieldInfo[] tFields = this.GetType().GetFields();
			foreach (FieldInfo tFieldInfo in tFields) {
				if(tFieldInfo.Name == anItemName) {
					tFieldInfo.SetValue(this, anAmount);
					// Passing false skips the interface refresh, as UpdateFakeInventory does for
					// an AI player.
					if(anPlayerUpdate) {
						Scripts.interfaceScript.UpdateUserItemsToInventory();
					}
					return;
				}
			}
			Debug.Log ("SELLEREXUserDetails] [Inventory] SetItemQuantity(). No such item in this inventory. anItemName was: " + anItemName);
		}

		/// <summary>
		/// Adds anAmount to the current count rather than replacing it, so a negative amount spends
		/// items: with 3 PowerShot, SetItemQuantity("PowerShot", -1) leaves 2.
		/// </summary>
		public void SetItemQuantity(string anItemName, int anAmount) {
			SetItemQuantity(anItemName, anAmount, true);
		}
		public void SetItemQuantity(string anItemName, int anAmount, bool anPlayerUpdate) {
			FieldInfo[] tFields = this.GetType().GetFields();
			foreach (FieldInfo tFieldInfo in tFields) {
				if(tFieldInfo.Name == anItemName) {
					tFieldInfo.SetValue(this, Convert.ToInt32(tFieldInfo.GetValue(this)) + anAmount);
					if(anPlayerUpdate) {
						Scripts.interfaceScript.UpdateUserItemsToInventory();
					}
					return;
				}
			}
			Debug.Log ("SELLEREXUserDetails] [Inventory] SetItemQuantity(). No such item in this inventory. anItemName was: " + anItemName);
		}
	}
	public Inventory inventory;
	/// <summary>
	/// Base64 of the coin timestamp followed by a fixed string; it is rebuilt in Initialize,
	/// SetCoinTimeStamp and GetProfileCallback.
	/// </summary>
	public string timeStampReferral = string.Empty;

	/// <summary>
	/// Recorded shots that an opponent replays; after either builder runs, shotData holds exactly
	/// five entries.
	/// </summary>
	[System.Serializable]
	public class MatchData {
		public string challenge = "None";
		public int range;
		public int replay_id;
		public List<ShotData> shotData = new List<ShotData>();
	}
	/// <summary>
	/// Each list is parsed in order from one JSON entry; GetTotalScore reads result[0] as the
	/// shot's score.
	/// </summary>
	[System.Serializable]
	public class ShotData {
		public List<string> boosts;
		public List<float> shot;
		public List<int> grid;
		public List<int> result;
	}
	public MatchData matchData;
	private Dictionary <string, object> queryResult;

	/// <summary>
	/// Returns this so the call can be chained. The nested records are replaced first, so the
	/// callbacks started below write into fresh objects.
	/// </summary>
	public SELLEREXUserDetails Initialize(int anUserID, bool aMainUser, Dictionary<string, object> aMatchData){
		user_id = anUserID;
		isMainUser = aMainUser;

		detailsDebug = new SELLEREXUserDebug();
		profile = new Profile();
		profile.misc = new Misc();
		statistics = new Statistics();
		achievements = new List <string>();
		inventory = new Inventory();

		// The coin timestamp starts one day in the past: a current local time of 2 pm gives 2 pm
		// on the previous day, with its spaces replaced by underscores.
		DateTime tTime = DateTime.Now;
		tTime = tTime.AddDays (-1);
		string tStamp = tTime.ToString();
		profile.misc.coinTimeStamp = tStamp.Replace (" ", "_");

		var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(profile.misc.coinTimeStamp + "SALT_PLACEHOLDER");
		timeStampReferral = System.Convert.ToBase64String(plainTextBytes);

		// Only opponents get replay data from the server record; for the main user aMatchData is
		// not read.
		if(!isMainUser) {
			BuildMatchData(aMatchData);
		}

		// A user id of zero or less makes no requests, which leaves the defaults in place and
		// inProgress false. Only the main user also asks for custom data.
		if(anUserID > 0){
			GetProfile();
			GetStatistics();
			GetAchievements();
			GetNorronorAvatar();

			if(aMainUser) {
				GameData.norronorRESTManager.GetCustomData(this);
			}
			inProgress = true;
		}

		return this;
	}

	public void Update() {

		// inProgress turns false only after the profile, statistics and achievement callbacks have
		// all cleared their flags.
		if(!profileInProgress && !statisticsInProgress && !achievementsInProgress){
			inProgress = false;
		}
		else {
			inProgress = true;
		}

		if(detailsDebug.setProfile){
			SetProfile();
		}
		// Each debug switch is cleared whether or not it fired, so one tick triggers one call
		// rather than one call per frame.
		detailsDebug.setProfile = false;
		if(detailsDebug.setStatistics){
			SetStatistics();
		}
		detailsDebug.setStatistics = false;
		if(detailsDebug.getProfile){
			GetProfile();
		}
		detailsDebug.getProfile = false;	
		if(detailsDebug.getStatistics){
			GetStatistics();
		}
		detailsDebug.getStatistics = false;
	}

	/// <summary>
	/// Turns the server's replay record into MatchData; an empty dictionary leaves matchData as it
	/// was. The data entry is itself a JSON string, parsed separately, with one object per shot.
	/// </summary>
	void BuildMatchData(Dictionary<string, object> aMatchData){

		if(aMatchData.Count == 0) {
			return;
		}

		matchData = new MatchData();

		matchData.challenge = Convert.ToString(aMatchData["challenge"]);
		matchData.range = Convert.ToInt32(aMatchData["range"]);
		matchData.replay_id = Convert.ToInt32(aMatchData["replay_id"]);

		Dictionary<string, object> tData = MiniJSON.Json.Deserialize(Convert.ToString(aMatchData["data"])) as Dictionary<string, object>;

		// A first-time user outside a tournament replays the bundled DefaultShotData resource
		// instead of the server's shots; challenge, range and replay_id still come from the
		// record.
		if(GameData.firstTimeUser && !TournamentManager.isTournamentActive){
			Debug.Log("This is a first time QUICKMATCH. We're using the DefaultShotData");
			TextAsset tFirstTimeDataFile = (TextAsset) Resources.Load("DefaultShotData", typeof(TextAsset));
			string tText = tFirstTimeDataFile.text;
			tData = MiniJSON.Json.Deserialize(tText) as Dictionary<string, object>;
		}

		foreach(string tKey in tData.Keys){
			Dictionary<string, object> tDataBody = tData[tKey] as Dictionary<string, object>;
			ShotData tShotData = new ShotData();
			tShotData.boosts = new List<string>();
			tShotData.shot = new List<float>();
			tShotData.grid = new List<int>();
			tShotData.result = new List<int>();
			List<object> tBoosts = tDataBody["boosts"] as List<object>;
			foreach(object tBoost in tBoosts){
				tShotData.boosts.Add(Convert.ToString(tBoost));
			}
			List<object> tShot = tDataBody["shot"] as List<object>;
			foreach(object tShotPart in tShot){
				tShotData.shot.Add(Convert.ToSingle(tShotPart));
			}
			List<object> tGrid;
			// A missing grid becomes the pair 0,0.
			if(!tDataBody.ContainsKey("grid")) {
				tGrid = new List<object>{0,0};
			}
			else {
				tGrid = tDataBody["grid"] as List<object>;
			}

			foreach(object Grid in tGrid){
				tShotData.grid.Add(Convert.ToInt32(Grid));
			}
			List<object> tResult = tDataBody["result"] as List<object>;
			foreach(object tResultPart in tResult){
				tShotData.result.Add(Convert.ToInt32(tResultPart));
			}
			matchData.shotData.Add(tShotData);
		}

		// Pads to five by repeating the first shot, which adds the same instance rather than a
		// copy, then trims from the front: 3 parsed shots become 5 with the first appearing three
		// times, while 7 shots lose their first two.
		while(matchData.shotData.Count < 5){
			ShotData tShotData = matchData.shotData[0];
			matchData.shotData.Add(tShotData);
		}

		while(matchData.shotData.Count > 5){
			matchData.shotData.RemoveAt(0);
		}
	}

	/// <summary>
	/// Picks one of ten local files at random: the int Random.Range excludes its upper bound, so
	/// the path ends in ShotData1 to ShotData10, for example
	/// ShotData/&lt;challenge&gt;/&lt;difficulty&gt;/ShotData7.
	/// </summary>
	public void BuildLocalMatchData(string aChallenge, string aDifficulty) {
		BuildLocalMatchData("ShotData/" + aChallenge + "/"+ aDifficulty +"/" + "ShotData" + UnityEngine.Random.Range(1,11).ToString());
	}

	/// <summary>
	/// Parses the same way as BuildMatchData but reads a Resources text asset. The challenge comes
	/// from the stored game mode, range and replay_id are zeroed, and the result is likewise forced
	/// to five shots.
	/// </summary>
	public void BuildLocalMatchData(string aPath) {
		matchData = new MatchData();
		matchData.challenge = GameModeManager.storedGameMode;
		matchData.range = 0;
		matchData.replay_id = 0;

		TextAsset bTextFile = (TextAsset) Resources.Load(aPath, typeof(TextAsset));
		string bText = bTextFile.text;
		Dictionary<string, object> boData = MiniJSON.Json.Deserialize(bText) as Dictionary<string, object>;

		List<string> boSpecials = new List<string>();
		foreach(string boKey in boData.Keys){
			Dictionary<string, object> boDataBody = boData[boKey] as Dictionary<string, object>;
			ShotData boShotData = new ShotData();
			boShotData.boosts = new List<string>();
			boShotData.shot = new List<float>();
			boShotData.grid = new List<int>();
			boShotData.result = new List<int>();
			List<object> boBoosts = boDataBody["boosts"] as List<object>;
			foreach(object boBoost in boBoosts){
				boShotData.boosts.Add(Convert.ToString(boBoost));
				boSpecials.Add(Convert.ToString(boBoost));
			}
			List<object> boShot = boDataBody["shot"] as List<object>;
			foreach(object boShotPart in boShot){
				boShotData.shot.Add(Convert.ToSingle(boShotPart));
			}
			List<object> boGrid;
			if(!boDataBody.ContainsKey("grid")) {
				boGrid = new List<object>{0,0};
			}
			else {
				boGrid = boDataBody["grid"] as List<object>;
			}
			foreach(object Grid in boGrid){
				boShotData.grid.Add(Convert.ToInt32(Grid));
			}
			List<object> boResult = boDataBody["result"] as List<object>;
			foreach(object boResultPart in boResult){
				boShotData.result.Add(Convert.ToInt32(boResultPart));
			}
			matchData.shotData.Add(boShotData);
		}
		while(matchData.shotData.Count < 5){
			ShotData boShotData = matchData.shotData[0];
			matchData.shotData.Add(boShotData);
		}

		while(matchData.shotData.Count > 5){
			matchData.shotData.RemoveAt(0);
		}
	}

	/// <summary>
	/// Gives an AI opponent a ball, pitch, chance values and boost counts from the shared AIData.
	/// The data level is one below aLevel, clamped to 1..8, and one of three variants is picked:
	/// levels 1 and 2 read Level1_1 to Level1_3, level 5 reads Level4_n, and level 12 reads
	/// Level8_n.
	/// </summary>
	public void UpdateFakeInventory(int aLevel){

		int tInventoryLevel = Mathf.Max(1, aLevel-1);
		tInventoryLevel = Mathf.Min(tInventoryLevel, 8);

		string tDataPath = "Level" + tInventoryLevel+ "_" + UnityEngine.Random.Range(1,4);
		Dictionary<string, DicEntry> tDataBody = Data.Shared["AIData"].d[tDataPath].d;
		Debug.Log("<color=yellow>[SELLEREXUserDetails] UpdateFakeInventory(). AI inventory updated to: " + tDataPath +"</color>");

		profile.misc.ball = tDataBody["Ball"].s;
		profile.misc.pitch = tDataBody["Pitch"].s;

		inventory.baseChance = tDataBody["BaseChance"].f;
		inventory.totalChance = tDataBody["TotalChance"].f;

		string[] tFakeItems = {
			"Bet", 
			"PowerShot", 
			"WetGloves", 
			"SlowMotion", 
			"WallMinus", 
			"TargetMagnet"
		};

		// Resetting and then adding sets each count to exactly the table value; passing false
		// keeps the user's inventory panel from refreshing for the AI.
		foreach(string tItem in tFakeItems) {
			inventory.ResetItemQuantity(tItem, 0, false);
			inventory.SetItemQuantity(tItem, tDataBody[tItem].i, false);
		}
	}

	/// <summary>
	/// Shifts an opponent's level at random, then gives it matching XP. Easy moves the level by -1,
	/// 0 or +1 and never below 1; Medium and Hard move it by 0 or +1; any other string changes
	/// nothing.
	/// </summary>
	public void UpdateFakeLevel(string aDifficulty) {
		switch(aDifficulty){
		case "Easy":
			int tLevelFactor = UnityEngine.Random.Range(-1,2);
			profile.level += tLevelFactor;
			profile.level = Mathf.Max(1, profile.level);
			GetFakeXP(profile.level);
			break;
		case "Medium":
			profile.level += UnityEngine.Random.Range(0,2);
			GetFakeXP(profile.level);
			break;
		case "Hard":
			profile.level += UnityEngine.Random.Range(0,2);
			GetFakeXP(profile.level);
			break;
		}
	}


	/// <summary>
	/// Picks progress between the XP listed for the level below (at least level 1) and the level
	/// above (at most 99). For level 5 that is from Levels 4 XP up to, but not including, Levels 6
	/// XP, because the int Random.Range excludes its maximum.
	/// </summary>
	private void GetFakeXP(int aLevel){
		int tBase = (Data.Shared["Levels"].d[Mathf.Max(1,aLevel-1).ToString()].d["XP"].i);
		int tMax = (Data.Shared["Levels"].d[Mathf.Min(aLevel+1,99).ToString()].d["XP"].i);

		profile.level_progress = UnityEngine.Random.Range(tBase, tMax);
	}

	/// <summary>
	/// Adds every ball and pitch numbered 1 to 6 whose unlock level is at or below the player's
	/// level and which isn't owned yet. Already owned items are skipped, so repeated calls add no
	/// duplicates. Returns true and saves only if something was added.
	/// </summary>
	public bool CheckUnlocks(){
		int tPlayerLevel = profile.level;
		bool tUnlocked = false;

		for(int i = 1 ; i < 7 ; i++){
			string tReward = "KitBall"+i;
			if((Data.Shared["Unlocks"].d[tReward].d["Level"].i <= tPlayerLevel) && !inventory.unlockedKitBalls.Contains(tReward)){
				Debug.Log("[SELLEREXUserDetails] CheckUnlocks(). Unlocked " +tReward);
				inventory.unlockedKitBalls.Add(tReward);
				tUnlocked = true;
			}
		}
		for(int i = 1 ; i < 7 ; i++){
			string tReward = "Pitch"+i;
			if((Data.Shared["Unlocks"].d[tReward].d["Level"].i <= tPlayerLevel) && !inventory.unlockedPitches.Contains(tReward)){
				Debug.Log("[SELLEREXUserDetails] CheckUnlocks(). Unlocked " +tReward);
				inventory.unlockedPitches.Add(tReward);
				tUnlocked = true;
			}
		}


		//Might as well always save in this occasion
		if(tUnlocked) {
			SELLEREXUserManager.Save();
		}

		return tUnlocked;
	}








	/// <summary>
	/// Stamps the current time for coins, rebuilds timeStampReferral from it and sends the profile,
	/// so the stamp and the profile stored on the server stay matched.
	/// </summary>
	public void SetCoinTimeStamp() {
		DateTime tTime = DateTime.Now;
		string tStamp = tTime.ToString();
		profile.misc.coinTimeStamp = tStamp.Replace (" ", "_");

		var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(profile.misc.coinTimeStamp + "SALT_PLACEHOLDER");
		timeStampReferral = System.Convert.ToBase64String(plainTextBytes);
		SetProfile();
	}

	#region Details
	/// <summary>
	/// Returns [wins, total] over the replayed shots; a shot with result[0] above 0 counts as a
	/// win, so results 2, 0, 1, 0, 3 give [3, 6].
	/// </summary>
	public List<int> GetTotalScore() {
		int tTotalScore = 0;
		int tWins = 0;
		foreach (ShotData tShot in matchData.shotData) {
			if (tShot.result [0] > 0) {
				tWins ++;
			}
			tTotalScore += tShot.result [0];
		}
		return new List<int>{tWins,tTotalScore};
	}
	#endregion	

	#region Profile
	/// <summary>
	/// Ignored while a profile request is open. The flag is cleared by GetProfileCallback, or by
	/// SetProfileCallback when a new profile had to be created.
	/// </summary>
	public void GetProfile() {
		if(profileInProgress){
			return;
		}
		profileInProgress = true;

		string tQuery = GameData.norronorRESTManager.BuildQuery(METHODS.PROFILE_GET, user_id);

		StartCoroutine(Call(tQuery, "GetProfileCallback"));
	}
	private void GetProfileCallback(Dictionary<string, object> aParams) {
		if(aParams.ContainsKey("data")){ 
			// A data value of false means the server has no profile for this user;
			// profileInProgress stays set until the SetProfile request answers.
			if(aParams["data"].GetType() == typeof(bool) && !(bool)aParams["data"]) {
				//Register a new profile, as this call happend the very first time this user logged in to SELLEREX Platform
				SetProfile(true);
			}
			else {
				// Only fields present in the reply are overwritten; absent ones keep their current
				// values.
				UpdateClassFromDictionary(aParams["data"] as Dictionary<string, object>, profile);
				// The main user's nickname comes from the local user details rather than from the
				// server copy.
				if(GameData.userDetails != null && isMainUser) {
					profile.nick_name = GameData.userDetails.Nickname;
				}
				if(isMainUser) {
					StadiumManager.UpdatePitch(profile.misc.pitch);
				}
				// These globals are set for every user loaded here, opponents included, so the
				// profile that arrives last decides them.
				GameData.playerKitBallEquipped = profile.misc.ball;
				GameData.playerUpgradePitchEquipped = profile.misc.pitch;

				//It's our first call, server has stored a new profile and is returning it. Let's store the coin timestamp
				var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(profile.misc.coinTimeStamp + "SALT_PLACEHOLDER");
				timeStampReferral = System.Convert.ToBase64String(plainTextBytes);

				profileInProgress = false;
			}
		}
		else {
			if(SELLEREXUserManager.debug) {
				Debug.LogError("SELLEREXUserDetails. GetProfileCallback. We got some serious issues with the incoming aParams.");
			}
			// Without data the call failed; the profile may be asked for again.
			profileInProgress = false;
		}
	}
	#endregion

	#region Statistics
	/// <summary>
	/// Works like GetProfile, with one request at a time. A reply of false sends the current
	/// statistics, and the flag is then cleared by SetStatisticsCallback.
	/// </summary>
	public void GetStatistics() {
		if(statisticsInProgress) {
			return;
		}
		statisticsInProgress = true;

		string tQuery = GameData.norronorRESTManager.BuildQuery(METHODS.STATISTICS_GET, user_id);

		StartCoroutine(Call(tQuery, "GetStatisticsCallback"));
	}	
	private void GetStatisticsCallback(Dictionary<string, object> aParams) {
		if(aParams.ContainsKey("data")){ 
			if(aParams["data"].GetType() == typeof(bool) && !(bool)aParams["data"]) {
				SetStatistics();
			}
			else {
				UpdateClassFromDictionary(aParams["data"] as Dictionary<string, object>, statistics);
				statisticsInProgress = false;
			}
		} 
		else {
			if(SELLEREXUserManager.debug) Debug.LogError("SELLEREXUserDetails. GetStatisticsCallback. We got some serious issues with the incoming aParams.");
			statisticsInProgress = false;
		}
	}
	#endregion	

	#region Achievements
	/// <summary>
	/// Award names, newest first once a reply has been processed; empty until then.
	/// </summary>
	public List<string> achievements;

	public void GetAchievements() {

		if(achievementsInProgress){
			return;
		}
		achievementsInProgress = true;

		string tQuery = GameData.norronorRESTManager.BuildQuery(METHODS.ACHIEVEMENTS_GET, user_id);

		StartCoroutine(Call(tQuery, "GetAchievementsCallback"));
	}	
	/// <summary>
	/// Clears its flag before any check, so even a failed or empty reply ends the request. The
	/// awards value is a dictionary of entries, each holding dateawarded and an award id, which are
	/// copied into a list for sorting.
	/// </summary>
	private void GetAchievementsCallback(Dictionary<string, object> aParams) {
		achievementsInProgress = false;
		if(!aParams.ContainsKey("data")){ 
			return;
		}

		Dictionary<string, object> tResponseAchievements = new Dictionary<string, object>(aParams["data"] as Dictionary<string, object>);

		if(tResponseAchievements["awards"] == null) {
			return;
		}

		Dictionary<string, object> tAwards = new Dictionary<string, object>(tResponseAchievements["awards"] as Dictionary<string,object>);

		List<object> tAwardListDictionary = new List<object>();
		foreach (string tKey in tAwards.Keys) {

			Dictionary<string, object> tAward = new Dictionary<string, object>(tAwards[tKey] as Dictionary<string,object>);
			tAwardListDictionary.Add(tAward);
		}
		BuildProperAchievementList(tAwardListDictionary);
	}

	//We want to make sure the last earned achievement is the first one in the list.
	private class Award
	{
		/// <summary>
		/// dateTime is the sort key; name is looked up from the award id.
		/// </summary>
		public DateTime dateTime;
		public string name;
	}
	/// <summary>
	/// Sorts by award date, newest first. OrderByDescending is stable, so awards with the same date
	/// keep the server's order. achievements is replaced, not merged.
	/// </summary>
	private void BuildProperAchievementList(List<object> aList) {
		List<Award> tAwardList = new List<Award>();
		foreach(object tPrettyAward in aList) {
			Dictionary<string, object> tDic = tPrettyAward as Dictionary<string, object>;
			Award tAward = new Award();
			tAward.dateTime = Convert.ToDateTime(tDic["dateawarded"]);
			tAward.name = AchievementManager.GetAwardNameByID(Convert.ToInt32(tDic["award"]));
			tAwardList.Add (tAward);
		}
		List<Award> tSortedList = tAwardList.OrderByDescending(o => o.dateTime).ToList();
		achievements = new List<string>();
		foreach(Award tAward in tSortedList) {
			achievements.Add (tAward.name);
		}
	}

	/// <summary>
	/// Sends each stored name to the achievement service; if achievements were never fetched, the
	/// list is empty and nothing is sent.
	/// </summary>
	public void SendAllAchievements() {
		foreach(string tAwardName in achievements) {
			ZennodorGooglePlayGames.instance.UnlockAchievement (tAwardName);
		}
	}

	#endregion

	#region MISC

	/// <summary>
	/// Creates the target texture before the download starts, so norronorAvatar is not null after
	/// this call even if loading fails.
	/// </summary>
	private void GetNorronorAvatar() {
		norronorAvatar = new Texture2D(128, 128, TextureFormat.ARGB32, true);
		norronorAvatar.filterMode = FilterMode.Trilinear;
		norronorAvatar.wrapMode = TextureWrapMode.Clamp;
		norronorAvatar.name = "avatar"+user_id.ToString();

		string tAvatarURL = ("http://www.avatarhost.example/players/en/resize.php?uid="+user_id.ToString()+"&w=128&h=128&type=2");
		StartCoroutine(LoadImage(tAvatarURL));
	}

	/// <summary>
	/// On error the texture stays as created and norronorAvatarAvailable stays false; the loader is
	/// disposed either way.
	/// </summary>
	IEnumerator LoadImage(string imageUrl){
		WWW loader = new WWW(imageUrl);
		yield return loader;
		if(string.IsNullOrEmpty(loader.error)) {
			loader.LoadImageIntoTexture(norronorAvatar);
			norronorAvatarAvailable = true;
		}
		loader.Dispose();
	}

	#endregion

	#region Update Player

	public void SetProfile() {
		SetProfile(false);
	}

	/// <summary>
	/// With euroVision set, the profile goes to SELLEREXUserManager.Save and nothing is sent, so
	/// neither the request nor the new-user coins below happen.
	/// </summary>
	public void SetProfile(bool aNew) {
		
		if(GameData.euroVision) {
			Debug.LogWarning("[SELLEREXUserDetails] SetProfile(). HIGHJACK to SELLEREXUserManager.Save().");
			SELLEREXUserManager.Save();
			return;
		}

		Debug.Log("SetProfile of user: " + user_id);
		// Refreshes the nickname before serialising, so the server copy matches the local user
		// details.
		if(GameData.userDetails != null && isMainUser) {
			profile.nick_name = GameData.userDetails.Nickname;
		}

		// The misc record travels inside this dictionary as one nested JSON string.
		Dictionary<string, object> tProfileDictionary = GetDictionaryFromClass(profile);

		string tQuery = GameData.norronorRESTManager.BuildQuery(METHODS.PROFILE_SET, user_id, tProfileDictionary);

		StartCoroutine(Call(tQuery, "SetProfileCallback"));

		// A new profile brings its own user the welcome coins; only the main user is a first-time user.
		if(aNew) {
			GameData.norronorRESTManager.SaveCurrency(user_id, 774, 250);
			if(isMainUser) GameData.firstTimeUser = true;
		}

	}
	/// <summary>
	/// Clears profileInProgress whatever the reply, which also ends a GetProfile that had to create
	/// the profile.
	/// </summary>
	private void SetProfileCallback(Dictionary<string, object> aParams) {
		if(SELLEREXUserManager.debug) Debug.LogWarning("SetProfileCallback");
		profileInProgress = false;
	}
	/// <summary>
	/// With euroVision set, nothing is sent and statisticsInProgress is left as it was.
	/// </summary>
	public void SetStatistics() {
		if(GameData.euroVision) {
			Debug.LogWarning("[SELLEREXUserDetails] SetProfile(). HIGHJACK to SELLEREXUserManager.Save().");
			SELLEREXUserManager.Save();
			return;
		}
		if(SELLEREXUserManager.debug) Debug.Log("SetStatistics of user: " + user_id);

		Dictionary<string, object> tStatisticsDictionary = GetDictionaryFromClass(statistics);

		string tQuery = GameData.norronorRESTManager.BuildQuery(METHODS.STATISTICS_SET, user_id, tStatisticsDictionary);

		StartCoroutine(Call(tQuery, "SetStatisticsCallback"));

	}
	/// <summary>
	/// Clears statisticsInProgress regardless of the outcome, which ends a GetStatistics that had
	/// to send defaults.
	/// </summary>
	private void SetStatisticsCallback(Dictionary<string, object> aParams) {
		if(SELLEREXUserManager.debug) Debug.LogWarning("SetStatisticsCallback");
		statisticsInProgress = false;
	}
	#endregion

	#region Update After Matches
	/// <summary>
	/// Updates the profile first, then the statistics; each sends its own record once it is
	/// updated.
	/// </summary>
	public void UpdateWinnings(bool aWinner, Player aPlayer) {
		UpdateProfile(aWinner, aPlayer);
		UpdateStatistics(aWinner, aPlayer);
	}
	/// <summary>
	/// A win in a tournament round bumps that round's counter before the payout is decided.
	/// </summary>
	public void UpdateProfile(bool aWinner, Player aPlayer) {
		if(TournamentManager.isTournamentActive) {
			switch(TournamentManager.currentTournament.state) {
			case TOURNAMENT_STATE.QUARTERFINAL:
				if(aWinner) profile.misc.tournamentMatches[0] ++;
				break;
			case TOURNAMENT_STATE.SEMIFINAL:
                if(aWinner) profile.misc.tournamentMatches[1] ++;
				break;
			case TOURNAMENT_STATE.FINAL:
				if(aWinner) profile.misc.tournamentMatches[2] ++;
				break;
			}
		}
		// Inside a tournament only the final pays out unless euroVision is set. Earlier rounds are
		// then treated as losses for coins and for the reward checks below, though the round
		// counter above has already counted the win.
		if(TournamentManager.isTournamentActive && TournamentManager.currentTournament.state != TOURNAMENT_STATE.FINAL && !GameData.euroVision) {
			aWinner = false;
		}
		if(aWinner) {

			if(isMainUser) Scripts.interfaceScript._currenciesPanel.GetComponent<CurrenciesPanel>().GetCoinsBalance();

			int tAwardedAmount = GameData.gameMode.challenge["Prize"].i;
			// Under euroVision, a quarterfinal win pays 50 and a semifinal win 100 instead of the
			// challenge prize; the final keeps the challenge prize.
			if(GameData.euroVision && TournamentManager.currentTournament.state != TOURNAMENT_STATE.FINAL) {
				if(TournamentManager.currentTournament.state == TOURNAMENT_STATE.QUARTERFINAL) {
					tAwardedAmount = 50;
				}
				if(TournamentManager.currentTournament.state == TOURNAMENT_STATE.SEMIFINAL) {
					tAwardedAmount = 100;
				}
			}

			Debug.Log("<color=yellow>UpdateProfile. YOU ARE AWARDED PRIZE MONEY! At total of " + tAwardedAmount.ToString() + " coins!</color>");
			profile.total_winnings += tAwardedAmount;
			inventory.coins += tAwardedAmount;
			// The prize is added locally and also sent with SaveCurrency; a non-winner instead
			// refreshes balances from the server.
			GameData.norronorRESTManager.SaveCurrency(user_id, 774, tAwardedAmount, "UpdateBalances");
		}
		else {
			GameData.norronorManager.GetBalances();
		}

		// XP is the match score plus the challenge's fixed XP. The level is recomputed from the
		// new total before the reward checks, so they see the updated level, and SetProfile runs
		// last to send all the changes at once.
		profile.level_progress += GameModeFunctions.GetTotalScore(aPlayer);

		profile.level_progress += GameData.gameMode.challenge["XP"].i;

		profile.level = SELLEREXUserManager.GetLevel(this);

		AchievementManager.CheckProfileForRewards(this, aWinner);

		AchievementManager.CheckSpecificAward(this, "StopWatch", (int)GameModeFunctions.GetTotalTime(aPlayer));

		SetProfile();
	}
	public void UpdateStatistics(bool aWinner, Player aPlayer) {
		if(aWinner) {
			statistics.games_won ++;
		}
		statistics.games_played ++;

		// The ratio is rounded to five decimals: 2 won of 3 played gives 0.666666…, times 100000
		// plus 0.5 floors to 66667, which is stored as 0.66667.
		float tPercentage = (float)statistics.games_won / (float)statistics.games_played;
		tPercentage = Mathf.Floor(tPercentage * 100000f + 0.5f) / 100000f;
		statistics.win_percentage = tPercentage;

		if(aWinner && TournamentManager.isTournamentActive && TournamentManager.currentTournament.state == TOURNAMENT_STATE.FINAL) {
			statistics.tournaments_won ++;
		}
		// tournaments_played is raised to at least tournaments_won before a new tournament is
		// counted at its quarterfinal, so a record of 0 played and 1 won becomes 1 played.
		if(statistics.tournaments_played < statistics.tournaments_won){
			statistics.tournaments_played = statistics.tournaments_won;
		}
		if(TournamentManager.isTournamentActive && TournamentManager.currentTournament.state == TOURNAMENT_STATE.QUARTERFINAL) {
			statistics.tournaments_played ++;
		}
		if(aWinner) {
			statistics.win_streak ++;
		}else{
			statistics.win_streak = 0;
		}
		// Adds the player's hits from this match.
		statistics.goals_scored += aPlayer.playerData.hits;

		AchievementManager.CheckStatisticsForRewards(this, aWinner);

		SetStatistics();
	}

	#endregion

	#region Utils

	/// <summary>
	/// Copies every public instance field into a dictionary by name. The field named misc is
	/// serialised to a JSON string through a recursive call, so Profile reaches the server with
	/// misc as one string; other values, lists included, go in as they are.
	/// </summary>
	private Dictionary<string, object> GetDictionaryFromClass(object anObject) {

		Dictionary<string, object> tDictionary = new Dictionary<string, object>();

		FieldInfo[] tFields = anObject.GetType().GetFields();
		foreach (var tFieldInfo in tFields) {
			if(tFieldInfo.Name == "misc") {
				tDictionary[tFieldInfo.Name] = MiniJSON.Json.Serialize(GetDictionaryFromClass(tFieldInfo.GetValue(anObject)));
			}
			else {
				tDictionary[tFieldInfo.Name] = tFieldInfo.GetValue(anObject);
			}
		}
		return tDictionary;
	}

	/// <summary>
	/// Reverses GetDictionaryFromClass by filling bool, string, int, float, List&lt;int&gt; and
	/// Misc fields from the dictionary. Fields of other types, such as List&lt;string&gt;, are left
	/// unchanged, and missing keys are skipped.
	/// </summary>
	private void UpdateClassFromDictionary(Dictionary<string, object> aParams, object anObject) {
		FieldInfo[] tFields = anObject.GetType().GetFields();
		foreach (var tFieldInfo in tFields) {

			if(!aParams.ContainsKey(tFieldInfo.Name)) {
				Debug.Log("Couldn't find: " + tFieldInfo.Name + " in aParams. Old profile data. Do not worry will be saved next time.");
				continue;
			}

			if(tFieldInfo.FieldType == typeof(bool)) {
				tFieldInfo.SetValue(anObject, Convert.ToBoolean(aParams[tFieldInfo.Name]));
			}
			if(tFieldInfo.FieldType == typeof(string)) {
				tFieldInfo.SetValue(anObject, aParams[tFieldInfo.Name]);
			}
			if(tFieldInfo.FieldType == typeof(int)) {
				tFieldInfo.SetValue(anObject, Convert.ToInt32(aParams[tFieldInfo.Name]));
			}
			if(tFieldInfo.FieldType == typeof(float)) {
				tFieldInfo.SetValue(anObject, Convert.ToSingle(aParams[tFieldInfo.Name]));
			}	
			if(tFieldInfo.FieldType == typeof(List<int>)) {
				List<int> tIntList = new List<int>();
				List<object> tList = aParams[tFieldInfo.Name] as List<object>;
				foreach(object tObject in tList) {
					tIntList.Add(Convert.ToInt32(tObject));
				}
				tFieldInfo.SetValue(anObject, tIntList);
			}	
			// Misc arrives as JSON text. An empty or null value leaves the current misc as it is,
			// since Convert.ToString gives an empty string for null. The parsed values always go
			// into profile.misc, whatever object is being filled.
			if(tFieldInfo.FieldType == typeof(Misc)) {
				
				string tMaybeIsNull = Convert.ToString(aParams[tFieldInfo.Name]);
				if(tMaybeIsNull.Length == 0) {
					continue;
				}

				Dictionary<string, object> tMisc = MiniJSON.Json.Deserialize(Convert.ToString(aParams[tFieldInfo.Name])) as Dictionary<string, object>;
				UpdateClassFromDictionary(tMisc, profile.misc);
			}	
		}
	}

	#endregion

	#region Service

	/// <summary>
	/// Polls the request each frame for up to ten seconds; on timeout the callback gets an empty
	/// dictionary, the same as for a failed request. Time.deltaTime is scaled time, so a lower
	/// Time.timeScale stretches the wait in real seconds.
	/// </summary>
	private IEnumerator Call(string aQuery, string aCallBack) {
		
		WWW call = new WWW(aQuery);

		float elapsedTime = 0.0f;

		while(!call.isDone) {

			elapsedTime += Time.deltaTime;

			if (elapsedTime >= 10f) {
				Dictionary <string, object> tTimedOutResult = new Dictionary<string, object>();
				CallResult(aCallBack, tTimedOutResult);
				call.Dispose();
				yield break;
			}
			yield return null;
		}
		yield return call;	

		if(SELLEREXUserManager.debug) Debug.Log("SELLEREXUser with id: " + user_id + " got the following query result: " + call.text + ". aCallBack was: " + aCallBack);
		// A failed call or a reply that is no JSON object reaches the callback as an empty result.
		Dictionary <string, object> tQueryResult = (string.IsNullOrEmpty(call.error) ? MiniJSON.Json.Deserialize(call.text) as Dictionary<string, object> : null) ?? new Dictionary<string, object>();

		CallResult(aCallBack, tQueryResult);
		call.Dispose();
	}

	/// <summary>
	/// Maps the callback name to its method; an unknown name calls nothing.
	/// </summary>
	private void CallResult(string aCallBack, Dictionary<string, object> aParams) {
		switch(aCallBack) {
		//Profile
		case "GetProfileCallback":
			GetProfileCallback(aParams);
			break;
		case "SetProfileCallback":
			SetProfileCallback(aParams);
			break;
		//Statistics
		case "GetStatisticsCallback":
			GetStatisticsCallback(aParams);
			break;
		case "SetStatisticsCallback":
			SetStatisticsCallback(aParams);
			break;
		//Achievements
		case "GetAchievementsCallback":
			GetAchievementsCallback(aParams);
			break;
		}
	}

	#endregion
}
