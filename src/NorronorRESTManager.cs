/*
 * Builds signed GET requests for a JSON REST service, sends them through WWW coroutines and passes
 * each parsed reply to a handler chosen by its callback name. Each public request method fills a
 * parameter dictionary and hands it to BuildQuery. BuildQuery merges it with app_id and user_id,
 * signs it with the secret key and leaves the method path, params and URL in shared fields. Call
 * fetches that URL, parses the reply with MiniJSON and switches on the callback string to reach
 * the handler. Debug tools, driven from Update and OnGUI, write custom data, repopulate the server
 * with stored shot files, and harvest match replies into text files under the project's Resources
 * folder.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;

public class NorronorRESTManager : MonoBehaviour 
{
	// The norronor rest services url
	public string url = "http://gameapi.example/json/"; 
	
	// The norronor rest services app id
	public int app_id = 0;
	
	// The norronor rest services app secret key
	public string secret_key = "YOUR_SECRET_KEY";

	// Last method called (can be usefull for debuging)
	public string lastMethodCalled = string.Empty;
	/// <summary>
	/// JSON text of the full parameter dictionary from the last BuildQuery call; the same string is
	/// escaped into the params argument of the URL.
	/// </summary>
	public string lastParamsSent = string.Empty;
	
	// Calculated signature
	private string signature = string.Empty;
	/// <summary>
	/// MD5 of the salt pieces around the game id 4117, recomputed on every BuildQuery; the special
	/// URL form appends it for CUSTOMDATA_GET.
	/// </summary>
	private string hash = string.Empty;
	
	// Builded query
	private string http_query = string.Empty;

	// If true debug logs wille be drawn in the debug Console
	private bool debugLog = true;
	
	// If true there will be no actual call to the server. For debugging purposes.
	public bool noCalls = false;
	
	// If true there will be no actual call to the server to save. For debugging purposes.
	public bool noSave = false;
	/// <summary>
	/// When set, a local save in SetMatch writes to &lt;challenge&gt;Special.txt instead of
	/// &lt;challenge&gt;.txt.
	/// </summary>
	public bool welravanSpecial = false;
	
	// The Json dictionary containing all information in readable form.
	private Dictionary<string, object> jsonDic;
	
	// And a dictionary as a 'memory buffer' for a querry.
	public Dictionary<string, object> queryResult;
	
	/// <summary>
	/// Scenario names already taken by Repopulate during this run; a listed name is skipped, so
	/// each scenario is repopulated at most once until the list is cleared or the component
	/// reloads.
	/// </summary>
	public List<string> alreadyDoneThisSession = new List<string>();

	public bool runningLocally = false;
	
	/// <summary>
	/// Toggled by the X button in OnGUI; keeps the cheat panel open across frames.
	/// </summary>
	private bool debugOn;
	
	// A debug element
	public NorronorResetManagerDebug debug;
	/// <summary>
	/// Flags set from the inspector; Update runs the matching custom-data call once and clears the
	/// flag.
	/// </summary>
	[Serializable]
	public class NorronorResetManagerDebug
	{
		public bool					setCustomData;
		public bool					getCustomData;
		public bool					deleteCustomData;
		/// <summary>
		/// Text that SetCustomData stores under the Message key.
		/// </summary>
		public string 				message = "Welcome! This is a stored message.";
	}
	
	// Another debug element
	public PopulateTechnology populate;
	/// <summary>
	/// Settings for Repopulate: repopulate triggers it from Update, allScenarios takes every
	/// SCENARIOS name instead of currentScenario, and callDelay spaces the queued calls, with zero
	/// or less sending them all at once.
	/// </summary>
	[Serializable]
	public class PopulateTechnology
	{
		public bool					repopulate;
		public SCENARIOS				currentScenario;
		public bool					allScenarios;
		public float				callDelay = 0.01f;	
	}
	
	/// <summary>
	/// Challenge names used by Repopulate; each member's name is sent as the challenge string, so
	/// renaming a member changes what the server receives.
	/// </summary>
	public enum SCENARIOS
	{
		AirTarget1,
		AirTarget3,
		LongBall1,
		LongBall2,
		LongBall3,
		Pass1,
		Pass2,
		Pass3,
		CrossBar1,
		CrossBar2,
		CrossBar3,
		FreeKick1,
		FreeKick2,
		FreeKick3,
		FreeKick4,
		FreeKick5,
		FreeKick6,
		FreeKick7,
		FreeKick8,
		FreeKick9,
		FreeKick10,
		FreeKick11,
		FreeKick12,
		FreeKick13,
		FreeKick14,
		FreeKick15,
		FreeKick16,
		FreeKick17,
		FreeKick18,
		FreeKick19,
		FreeKick20
	}

	/// <summary>
	/// The toggle button is drawn only while Data.debug is true, and the cheat panel only on frames
	/// where debugOn is set.
	/// </summary>
	private void OnGUI()
	{
		if(Data.debug == true)
		{
			if(GUI.Button(new Rect (8,8,64,64), "X"))
			{
				debugOn = !debugOn;
			}
			
			if(debugOn)
				ShowDebugPanel();
		}
	}
	
	private void ShowDebugPanel()
	{
		GUI.Label(new Rect (0,0,Screen.width,Screen.height), string.Empty);
		// Each button asks the current game mode to force a win or a loss for the main user.
		if(GUI.Button(new Rect (8,100,256,32), "Win"))
			GameData.gameMode.CheatMainUserToWin();
		if(GUI.Button(new Rect (8,150,256,32), "Lose"))
			GameData.gameMode.CheatMainUserToLose();
	}

	
	
	#region Initialization and Update
	/// <summary>
	/// Replaces the debug and populate elements with fresh defaults, so inspector values set before
	/// this call are lost.
	/// </summary>
	public void Initialize()
	{
		debug = new NorronorResetManagerDebug();
		populate = new PopulateTechnology();
		localDataBase = ESFDataBase.LoadShotDataBase();
		
		// Check if we are running this build Locally
		runningLocally = Application.absoluteURL.StartsWith("file://");
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Each flag is cleared around its action so a single inspector click runs the action once;
		// all three calls target SELLEREXUserManager.mainUser.
		if(debug.setCustomData)
		{
			debug.setCustomData = false;
			SetCustomData(SELLEREXUserManager.mainUser);
		}
		
		if(debug.getCustomData)
		{
			debug.getCustomData = false;
			GetCustomData(SELLEREXUserManager.mainUser);
		}
		
		if(debug.deleteCustomData)
		{
			debug.deleteCustomData = false;
			DeleteCustomData(SELLEREXUserManager.mainUser);
		}
		
		// The flag is cleared only after Repopulate has queued or sent its calls.
		if(populate.repopulate)
		{
			Repopulate();
			populate.repopulate = false;
		}
	}
	#endregion
	#region Creating queries with MiniJson
	/// <summary>
	/// <para>Creates the query without extra params, using BuildQuery(METHODS aMethod, int anUserID, Dictionary&lt;string, object&gt; aParams).</para>
	/// </summary>
	/// <param name="aMethod">The service method.</param>
	/// <param name="anUserID">User identifier.</param>
	/// <returns>String ready to go.</returns>
	public string BuildQuery(METHODS aMethod, int anUserID)
	{
		return BuildQuery(aMethod, anUserID, new Dictionary<string, object>());
	}
	
	/// <summary>
	/// A key in aParams overwrites a default of the same name, such as user_id. The URL is returned
	/// and also kept in http_query, and jsonDic is replaced on every call, so a later call
	/// overwrites both.
	/// </summary>
	public string BuildQuery(METHODS aMethod, int anUserID, Dictionary<string, object> aParams)
	{
		// First add all the default params
		jsonDic = GetDefaultDictionary(anUserID);
		
		// Then all other params
		foreach(string key in aParams.Keys)
			jsonDic[key] = aParams[key];

		// Of the listed cases only CUSTOMDATA_DELETE sets this to true; every other case keeps the
		// JSON-params form of the URL.
		bool useSpecialQuery = false;
		switch(aMethod)
		{
			case METHODS.PROFILE_GET:
				lastMethodCalled = "WorldSoccer/Player/Profile/Get";
				break;	
			case METHODS.PROFILE_SET:
				lastMethodCalled = "WorldSoccer/Player/Profile/Save";
				break;
			case METHODS.STATISTICS_GET:
				lastMethodCalled = "WorldSoccer/Player/Statistics/Get";
				break;	
			case METHODS.STATISTICS_SET:
				lastMethodCalled = "WorldSoccer/Player/Statistics/Save";
				break;
			case METHODS.ACHIEVEMENTS_GET:
				lastMethodCalled = "Awards/GetByUserId";
				break;	
			case METHODS.MATCH_GET:
				lastMethodCalled = "WorldSoccer/Match/Get";
				break;	
			case METHODS.MATCH_SET:
				lastMethodCalled = "WorldSoccer/Match/Save";
				break;
			case METHODS.TOURNAMENT_GET:
				lastMethodCalled = "WorldSoccer/Match/Tournament";
				break;
			case METHODS.CURRENCY_SET:
				lastMethodCalled = "Currency/User/Balance/Save";
				break;
			case METHODS.CUSTOMDATA_SET:
				lastMethodCalled = "CustomGameUserData/Set";
				useSpecialQuery = false;
				break;
			case METHODS.CUSTOMDATA_GET:
				lastMethodCalled = "CustomGameUserData/Get";
				useSpecialQuery = false;
				break;
			case METHODS.CUSTOMDATA_DELETE:
				lastMethodCalled = "CustomGameUserData/Delete";
				useSpecialQuery = true;
				break;	
		}
		// The JSON form travels in the URL, while the signature below is taken over the &key=value
		// form, so both are built from the same jsonDic.
		lastParamsSent = MiniJSON.Json.Serialize(jsonDic);
		
		string paramString = BuildCorrectParamString(jsonDic);
		
		if(debugLog) 
			Debug.Log(paramString);
		
		// For example, app_id 0, user 5 and level 3 give the MD5 of the secret key followed by
		// &app_id=0&user_id=5&level=3.
		signature =  MD5.Md5Sum(secret_key + paramString);
		hash = MD5.Md5Sum("YOUR_SALT_PREFIX" + 4117 + "YOUR_SALT_SUFFIX");
		
		// The URL carries app_id, signature, the method path and the escaped JSON params; the
		// method path is not escaped, so its slashes pass through unchanged.
		http_query = 
		url +
		"?" +
		"app_id=" + app_id + 
		"&" +
		"signature=" + signature + 
		"&" +
		"method=" + lastMethodCalled +
		"&" +
		"params=" + Uri.EscapeDataString(lastParamsSent);

		// The special form drops the JSON params and appends fixed user_id, game_id and per-method
		// fields, but keeps the signature computed from jsonDic above.
		if(useSpecialQuery)
		{
			string special = url + 
				"?" +
				"app_id=" + app_id + 
				"&" +
				"signature=" + signature + 
				"&" +
				"method=" + lastMethodCalled;
			string specialParams = string.Empty;
			switch(aMethod)
			{
				case METHODS.CUSTOMDATA_SET:
					specialParams = "&user_id=0&game_id=4117&data=[\"Daily Message\"]";
					break;
				case METHODS.CUSTOMDATA_GET:
					specialParams = "&user_id=0&game_id=4117&hash=" + hash;
					break;
				case METHODS.CUSTOMDATA_DELETE:
					specialParams = "&user_id=0&game_id=4117";
					break;
			}
			
			http_query = special + specialParams;
		}
		
		
		
		// Wherever the secret key appears in the query it is masked with *** before logging; an
		// empty key is logged unmasked because string.Replace rejects an empty search string.
		if(debugLog) 
			Debug.Log("Build_Query. Query was: " + (string.IsNullOrEmpty(secret_key) ? http_query : http_query.Replace(secret_key, "***")));
		
		
		if(debugLog) 
			Debug.Log("BuildQuery. Method: " + lastMethodCalled + ". Params: " + lastParamsSent + ".");
		
		return http_query;
	}
	
	/// <summary>
	/// Gets the default dictionary, so all standard params are in there.
	/// </summary>
	/// <returns>The default dictionary.</returns>
	private Dictionary<string, object> GetDefaultDictionary(int anUserID)
	{
		// Every query starts from these two keys, and BuildQuery lets aParams overwrite either of
		// them.
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic["app_id"] = app_id;
		dic["user_id"] = anUserID;
				 			
		return dic;
	}
	
	/// <summary>
	/// Joins each pair as &amp;key=value with the key lower-cased and the value's ToString, in the
	/// dictionary's enumeration order. The result starts with &amp;, an empty dictionary gives an
	/// empty string, and a null value would throw on ToString.
	/// </summary>
	private string BuildCorrectParamString(Dictionary<string, object> aParams)
	{
		string returnString = string.Empty;
		foreach(string key in aParams.Keys)
		{
			returnString = returnString + "&" + key.ToLower() + "=" + aParams[key].ToString();
		}
		return returnString;
	}
	#endregion	
	#region Get / Set Match
	public void GetMatch(SELLEREXUserDetails anUser)
	{
		// Defaults the reply handler to GetMatchCallBack, which only logs the top-level keys of
		// the reply.
		GetMatch(anUser, "GetMatchCallBack");
	}
	
	/// <summary>
	/// aCallBack must be one of the names Call switches on, such as GetMatchCallBackAddUser; any
	/// other name still fetches the reply but runs no handler.
	/// </summary>
	public void GetMatch(SELLEREXUserDetails anUser, string aCallBack)
	{
		Dictionary<string, object> newParams = new Dictionary<string, object>();
		newParams["level"] = anUser.profile.level;
		newParams["challenge"] = GameModeManager.storedGameMode;	
		
		string query = BuildQuery(METHODS.MATCH_GET, anUser.user_id, newParams);
				
		if(noCalls == false)
		{ 
			StartCoroutine(Call(query, aCallBack));
		}
	}
	
	private void GetMatchCallBack(Dictionary<string, object> aParams)
	{
		foreach(string key in aParams.Keys)
		{
			if(debugLog) 
				Debug.Log(key);
		}	
	}
	
	/// <summary>
	/// Expects data to be a dictionary holding challenge and user_id, and passes a copy of the
	/// whole dictionary to AddSELLEREXUser as the new user's details. A data value of false is only
	/// logged, and nothing is added.
	/// </summary>
	private void GetMatchCallBackAddUser(Dictionary<string, object> aParams)
	{
		if(debugLog) 
			Debug.Log("GetMatchCallBackAddUser - 1");
		
		if(aParams.ContainsKey("data"))
		{
			if(debugLog) 
				Debug.Log("GetMatchCallBackAddUser - 2");
			
			
			// The type check runs first so the bool cast is applied only to a bool; a dictionary
			// falls through to the else branch.
			if(aParams["data"].GetType() == typeof(bool) && ((bool)aParams["data"]) == false)
			{	
				Debug.Log("Something terrible happened.");
			}
			else
			{
				if(debugLog) 
					Debug.Log("GetMatchCallBackAddUser - 3");
				
				// A data value that is neither false nor a dictionary makes the cast yield null,
				// and the copy constructor then throws.
				Dictionary<string, object> challengeData = new Dictionary<string, object>(aParams["data"] as Dictionary<string, object>);
				
				string challenge = (string)challengeData["challenge"];
				// Convert.ToInt32 accepts the long or double that MiniJSON produces for numbers,
				// where a direct (int) cast of the boxed value would fail.
				int userID = Convert.ToInt32	(challengeData["user_id"]);
				
				if(debugLog) 
					Debug.Log("GetMatchCallBackAddUser - userID: " + userID); 
				
				SELLEREXUserManager.AddSELLEREXUser(userID, false, challengeData);
			}
		}
		else
		{
			if(SELLEREXUserManager.debug == true) Debug.LogError("SELLEREXUserDetails. GetProfileCallback. We got some serious issues with the incoming aParams.");
			return;
		}
	}
	
	/// <summary>
	/// Sends the same request as GetMatch but with a challenge chosen by the caller; the reply only
	/// registers the returned user_id as a ticker user.
	/// </summary>
	public void GetTickerMatch(SELLEREXUserDetails anUser, string aChallenge, bool aTournament)
	{
		Dictionary<string, object> newParams = new Dictionary<string, object>();
		newParams["level"] = anUser.profile.level;
		newParams["challenge"] = aChallenge;	
		
		string query = BuildQuery(METHODS.MATCH_GET, anUser.user_id, newParams);
				
		if(noCalls == false)
		{ 
			StartCoroutine(Call(query, "GetTickerMatchCallBack"));
		}
	}
	
	private void GetTickerMatchCallBack(Dictionary<string, object> aParams)
	{
				if(aParams.ContainsKey("data"))
		{
			if(aParams["data"].GetType() == typeof(bool) && ((bool)aParams["data"]) == false)
			{	
				Debug.Log("Something terrible happened.");
			}
			else
			{
				Dictionary<string, object> challengeData = new Dictionary<string, object>(aParams["data"] as Dictionary<string, object>);
				
				int userID = Convert.ToInt32	(challengeData["user_id"]);
				SELLEREXUserManager.AddSELLEREXTickerUser(userID);
			}
		}
		else
		{
			if(SELLEREXUserManager.debug == true) Debug.LogError("SELLEREXUserDetails. GetProfileCallback. We got some serious issues with the incoming aParams.");
			return;
		}
	}
	
	public void SetMatch(Player aPlayer)
	{
		SetMatch(aPlayer, false);
	}
	
	/// <summary>
	/// With aSaveLocal the query is still built, which updates lastParamsSent and the other fields,
	/// but it is not sent; the data goes to a text file in the working directory instead. noSave
	/// blocks only the server path.
	/// </summary>
	public void SetMatch(Player aPlayer, bool aSaveLocal)
	{
		if(noSave && aSaveLocal == false)
		{
			Debug.LogError("SAVING HAS BEEN DISABLED!");
			return; 
		}
			
		
		Dictionary<string, object> newParams = new Dictionary<string, object>();
		newParams["level"] = aPlayer.userDetails.profile.level;
		
		// data is the JSON string from ConvertStoredPlayerData, so it is sent as a string value
		// nested inside the JSON params.
		string data = ConvertStoredPlayerData(aPlayer.playerData.storedPlayerData);
		
		newParams["data"] = data;
		newParams["challenge"] = GameData.gameMode.challengeAsString;
		
		string query = BuildQuery(METHODS.MATCH_SET, aPlayer.userDetails.user_id, newParams);
				
		if(noCalls == false && aSaveLocal == false)
		{ 
			StartCoroutine(Call(query, "SetMatchCallBack"));
		}
		
		if(aSaveLocal == true)
		{
			string fileDestination;
			if (welravanSpecial == true)
			{
				fileDestination	= GameData.gameMode.challengeAsString + "Special.txt";
			} 
			else 
			{
				fileDestination	= GameData.gameMode.challengeAsString + ".txt";
			}
					
			// StreamWriter overwrites any existing file of that name.
			TextWriter textWriter = new StreamWriter(fileDestination);
			textWriter.WriteLine(data);
			textWriter.Close();
		}
	}
	
	/// <summary>
	/// Sends a stored shot file as a match for any user id and level, and Repopulate and PostIt
	/// call it once per user, level and challenge. The path is relative, so it resolves against the
	/// working directory, and a missing file throws from StreamReader before any request is made.
	/// </summary>
	public void SetMatchHC(int anUser, int aLevel, string aChallenge)
	{
		if(noSave)
		{
			Debug.LogError("SAVING HAS BEEN DISABLED!");
			return; 
		}
			
		
		Dictionary<string, object> newParams = new Dictionary<string, object>();
		newParams["level"] = aLevel;
		
		string textFile 	= "ShotData\\" + aChallenge + ".txt";

		TextReader textReader = new StreamReader(textFile);

		string data = textReader.ReadToEnd();
		textReader.Close();
		
		newParams["data"] = data;
		newParams["challenge"] = aChallenge;
		
		string query = BuildQuery(METHODS.MATCH_SET, anUser, newParams);

		if(noCalls == false)
			StartCoroutine(Call(query, "SetMatchCallBack"));
	}

	
	
	
	/// <summary>
	/// Empty handler; Call only logs the reply text.
	/// </summary>
	private void SetMatchCallBack(Dictionary<string, object> aParams)
	{
	}
	#endregion
	#region Get / Set Tournament
	
	public void GetTournament(SELLEREXUserDetails anUser)
	{
		GetTournament(anUser, "GetTournamentCallBack");
	}
	
	public void GetTournament(SELLEREXUserDetails anUser, string aCallBack)
	{
		Dictionary<string, object> newParams = new Dictionary<string, object>();
		newParams["level"] = anUser.profile.level;
		newParams["challenge"] = GameModeManager.storedGameMode;	
		// Asks the server for 7 matches for the user's level and stored challenge.
		newParams["matchcount"] = 7;
		
		string query = BuildQuery(METHODS.TOURNAMENT_GET, anUser.user_id, newParams);
				
		if(noCalls == false)
		{ 
			StartCoroutine(Call(query, aCallBack));
		}
	}
	
	/// <summary>
	/// Expects data to be a list of user dictionaries, each with a user_id; each one is added as a
	/// non-main user with its whole dictionary. A data value that is not a list gives null, and the
	/// foreach then throws.
	/// </summary>
	private void GetTournamentCallBack(Dictionary<string, object> aParams)
	{
		if(!aParams.ContainsKey("data")) return;
		List<object> userList = aParams["data"] as List<object>;
		foreach(object userDic in userList)
		{
			Dictionary<string, object> userData= new Dictionary<string, object>(userDic as Dictionary<string, object>);
			int id = Convert.ToInt32(userData["user_id"]);
			SELLEREXUserManager.AddSELLEREXUser(id, false, userData);
		}
	}
	
	public void SaveCurrency(int anUserID, int aCurrencyID, int anAmount)
	{
		SaveCurrency(anUserID, aCurrencyID, anAmount, "SaveCurrencyCallBack");
	}
	
	public void SaveCurrency(int anUserID, int aCurrencyID, int anAmount, string aCallBack)
	{
		// Nothing is sent and no callback runs when the build is loaded from a file URL or
		// GameData.euroVision is set.
		if(runningLocally || GameData.euroVision)
		{
			return;
		}
		
		Dictionary<string, object> newParams = new Dictionary<string, object>();
		newParams["currency_id"] = aCurrencyID;
		newParams["amount"] = anAmount;
		
		string query = BuildQuery(METHODS.CURRENCY_SET, anUserID, newParams);
				
		if(noCalls == false)
		{ 
			StartCoroutine(Call(query, aCallBack));
		}

	}
	
	/// <summary>
	/// Refreshes balances after a save, but only while GameData.userDetails is set.
	/// </summary>
	private void SaveCurrencyCallBack(Dictionary<string, object> aParams)
	{
		if(GameData.userDetails != null)
		{
			GameData.norronorManager.GetBalances();
		}
	}
	
	//Custom Data#############################################################################################

	public void SetCustomData(SELLEREXUserDetails anUser)
	{
		// Sends debug.message as the JSON object {"Message": ...} for user 0 and game 4117.
		Dictionary<string, object> newParams = new Dictionary<string, object>();
		
		newParams["game_id"] = 4117;

		Dictionary<string, object> customDataDic = new Dictionary<string, object>();
		customDataDic["Message"] = debug.message;
		string customDataString = MiniJSON.Json.Serialize(customDataDic);
		
		if(debugLog) 
			Debug.Log(customDataString);
		
		newParams["data"] = customDataString;
		
		// The hash covers the salt pieces, the game id and this exact data string, so any change
		// to customDataString after this line would no longer match it.
		newParams["hash"] = MD5.Md5Sum("YOUR_SALT_PREFIX" + 4117 + "YOUR_SALT_SUFFIX" + customDataString);
		
		// CUSTOMDATA_SET keeps the normal JSON-params URL, so game_id, data and hash all travel
		// inside params.
		string query = BuildQuery(METHODS.CUSTOMDATA_SET, 0, newParams);
		if(noCalls == false)
		{ 
			StartCoroutine(Call(query, "SetCustomDataCallback"));
		}
	}
	
	private void SetCustomDataCallback(Dictionary<string, object> aParams)
	{
		
	}
	
	//-------------------------------------------------------------
	
	public void GetCustomData(SELLEREXUserDetails anUser)
	{
		Dictionary<string, object> newParams = new Dictionary<string, object>();
		
		newParams["game_id"] = 4117;

		// The hash for a read covers only the salt pieces and the game id, with no data.
		newParams["hash"] = MD5.Md5Sum("YOUR_SALT_PREFIX" + 4117 + "YOUR_SALT_SUFFIX");
		
		string query = BuildQuery(METHODS.CUSTOMDATA_GET, 0, newParams);
		if(noCalls == false)
		{ 
			StartCoroutine(Call(query, "GetCustomDataCallback"));
		}
	}
	
	/// <summary>
	/// Copies data.Message into GameData.serverMessage. data must be a dictionary for the key
	/// lookup, and a reply without Message leaves the old server message in place.
	/// </summary>
	private void GetCustomDataCallback(Dictionary<string, object> aParams)
	{
		Debug.Log("GetCustomDataCallback. Where is my 'data' and 'message'?");
		
		if(aParams.ContainsKey("data"))
		{
			Dictionary<string, object> dic = aParams["data"] as Dictionary<string, object>;
			if(dic.ContainsKey("Message"))
			{
				GameData.serverMessage = (string)dic["Message"];
			}
		}
	}
	
	//-------------------------------------------------------------
	
	public void DeleteCustomData(SELLEREXUserDetails anUser)
	{
	}
	
	private void DeleteCustomDataCallback(Dictionary<string, object> aParams)
	{
		
	}
	
	
	// The Call
	private IEnumerator Call(string aQuery, string aCallBack)
	{
		// Entry point for calls without harvest details; every handler except
		// HarvestMatchDataCallBack ignores the details.
		return Call( aQuery, aCallBack, null);
	}
	
	/// <summary>
	/// Each request runs in its own coroutine, so replies to several calls can arrive and be
	/// handled in any order.
	/// </summary>
	private IEnumerator Call(string aQuery, string aCallBack, HarvestCallBackDetails aDetails)
	{
		WWW	call = new WWW(aQuery);
		// Adds frame time while the request is pending and stops polling after 10 seconds;
		// yielding the WWW afterwards hands any further waiting to Unity.
		float elapsedTime = 0.00f;
		while (!call.isDone)
		{
        	elapsedTime += Time.deltaTime;
        	if (elapsedTime >= 10f) 
			{
				break;
			}
   			yield return null;
        }
		
		yield return call;
		
		if(debugLog) 
			Debug.Log("NorronorRESTManager. Result of call: " + call.text + ". aCallBack was: " + aCallBack);
		
		// A failed call or a reply that is no JSON object reaches the callbacks as an empty result,
		// which they take as missing data.
		Dictionary<string, object> tQueryResult = (string.IsNullOrEmpty(call.error) ? MiniJSON.Json.Deserialize(call.text) as Dictionary<string, object> : null) ?? new Dictionary<string, object>();
		// Handlers are picked by string, so a new handler needs a case here and its exact name at
		// the call site; UpdateBalances ignores the reply and refreshes balances.
		switch(aCallBack)
		{
			case "GetMatchCallBack":
				GetMatchCallBack(tQueryResult);
				break;
			case "SetMatchCallBack":
				SetMatchCallBack(tQueryResult);
				break;
			case "GetMatchCallBackAddUser":
				GetMatchCallBackAddUser(tQueryResult);
				break;
			case "GetTournamentCallBack":
				GetTournamentCallBack(tQueryResult);
				break;
			case "SaveCurrencyCallBack":
				SaveCurrencyCallBack(tQueryResult);
				break;
			case "UpdateBalances":
				GameData.norronorManager.GetBalances();
				break;
			case "GetTickerMatchCallBack":
				GetTickerMatchCallBack(tQueryResult);
				break;
			case "SetCustomDataCallback":
				SetCustomDataCallback(tQueryResult);
				break;
			case "GetCustomDataCallback":
				GetCustomDataCallback(tQueryResult);
				break;
			case "DeleteCustomDataCallback":
				DeleteCustomDataCallback(tQueryResult);
				break;
			case "HarvestMatchDataCallBack":
				HarvestMatchDataCallBack(tQueryResult, aDetails);
				break;
		}
		// Releases the WWW only after its handler has returned.
		call.Dispose();
	}
	#endregion
	#region Converters
	
	/// <summary>
	/// Turns stored shots into a JSON object keyed shot1, shot2 and onward, in list order; two
	/// shots, for example, give {"shot1":{...},"shot2":{...}}. Each entry holds boosts, shot as
	/// [xOffset, yOffset, effect, shotTime, totalTime], grid as the keeper grid ints and result as
	/// [score, keeperCaught]. GetMeMyDetails reads this layout back.
	/// </summary>
	public string ConvertStoredPlayerData(List<StoredPlayerData> aStoredData)
	{
		Dictionary<string, object> newDic = new Dictionary<string, object>();
		
		int i = 0;
		foreach(var data in aStoredData)
		{
			Dictionary<string, object> dataDic = new Dictionary<string, object>();
			
			dataDic["boosts"]	=	data.boosts;
			dataDic["shot"]	=	new List<float>(new float[]{data.xOffset, data.yOffset, data.effect, data.shotTime, data.totalTime});
			dataDic["grid"]		=	new List<int>(data.keeperGrid);
			dataDic["result"]	=	new List<int>(new int[]{data.score, data.keeperCaught});
			
			// Incremented before use, so numbering starts at shot1.
			i++;
			
			newDic["shot" + i] = dataDic;
		}
		
		string dataString = MiniJSON.Json.Serialize(newDic);
		
		if(debugLog) 
			Debug.Log(dataString);
		
		return dataString;
	}
	#endregion
	#region for Repopulating
	
	/// <summary>
	/// Sends SetMatchHC for every chosen challenge, every level and 11 randomly drawn users, either
	/// at once or queued for PostIt.
	/// </summary>
	void Repopulate()
	{
		// 33 levels, from 2 to 98 in steps of 3.
		List<int> levels = new List<int> {2,5,8,11,14,17,20,23,26,29,32,35,38,41,44,47,50,53,56,59,62,65,68,71,74,77,80,83,86,89,92,95,98};
		List<int> userIds = new List<int> {29233694, 8, 1249955726, 1261463832, 1043403381, 1263870881, 25, 21, 1178353947, 1234322437, 1034190632, 1100068382, 5, 31262465, 1188718823, 24688614, 1132441396, 1049275577, 36742915, 33757962, 1040379980, 28020469, 1219100221, 25836122, 1235798133, 1082850884, 1080463933, 1032288774, 513, 1173864599, 1129681447, 1077649275, 2136105, 1104596150, 17, 1007776259, 1131056425, 1255946983, 23, 585, 618, 27296755, 600, 602, 603, 604, 606, 607, 608, 609, 610, 611, 612, 613, 1256470486, 33469269, 33398582, 1146148082, 1225914475};
		List<int> userIdsPool = new List<int>(userIds);
		
		// Randomize
		List<int> userIdsRandom = new List<int>();
		
		// count+1 draws 11 ids, and each drawn value is removed from the pool, so the pool must
		// hold at least 11 ids.
		int count = 10;
		for(int i = 0; i < count+1; i++)
		{
			int randomID = UnityEngine.Random.Range(0, userIdsPool.Count);
			int randomIDValue = userIdsPool[randomID];
			userIdsPool.Remove(randomIDValue);
			userIdsRandom.Add(randomIDValue);
		}
		
		foreach(int id in userIdsRandom)
		{
			Debug.Log(id);	
		}
		
		int callsMade = 0;
		
		List<string> challenges = new List<string>();
		
		// Every scenario name not yet done is taken and marked done at once, before any call is
		// sent.
		if(populate.allScenarios)
		{
			foreach(var i in Enum.GetValues(typeof(SCENARIOS)))
			{
				if(alreadyDoneThisSession.Contains(i.ToString()) == false)
				{
					challenges.Add(i.ToString());
					alreadyDoneThisSession.Add(i.ToString());
				}
			}
		}
		else
		{
			if(alreadyDoneThisSession.Contains(populate.currentScenario.ToString()) == false)
			{
				challenges = new List<string>{populate.currentScenario.ToString()};
				alreadyDoneThisSession.Add(populate.currentScenario.ToString());
			}
		}
		
		// Empty when every chosen scenario was already done in this session.
		if(challenges.Count == 0)
		{
			Debug.Log("We already did all or the current scenario!");
			return;
		}
		
		Debug.Log("----------------------------------------------------------------------------------");
		Debug.Log("-- REPOPULATING");
		Debug.Log("----------------------------------------------------------------------------------");
		Debug.Log("Total challenges: " + challenges.Count);
		Debug.Log("Total levels: " + levels.Count);
		Debug.Log("Total userIds: " + userIds.Count);
		
		// Cues for delayed calls
		callList = new List<CallData>();

		// Total calls are challenges × 33 levels × 11 users; one scenario, for example, gives 363
		// SetMatchHC calls.
		foreach(string chal in challenges)
		foreach(int level in levels)
		foreach(int id in userIdsRandom)
		{
			if(populate.callDelay > 0)
			{
				CallData newCall = new CallData();
				newCall.userID = id;
				newCall.level = level;
				newCall.challenge = chal;
				callList.Add(newCall);
			}
			else
			{
				callsMade++;
				GameData.norronorRESTManager.SetMatchHC(id, level, chal);
			}
		}
		
		if(populate.callDelay > 0)
		{
			StartCoroutine(PostIt());
		}
		else
		{
			Debug.Log("Total calls made: " + callsMade);
		}
	}
	
	/// <summary>
	/// Filled by Repopulate and worked through in order by PostIt.
	/// </summary>
	List<CallData> callList;
	[Serializable]
	public class CallData
	{
		public int 			userID;
		public int			level;
		public string			challenge;
	}

	/// <summary>
	/// Sends one queued call, then waits callDelay seconds, so 363 calls at 0.01 s take at least
	/// about 3.6 seconds.
	/// </summary>
	IEnumerator PostIt()
	{
		int callsMade = 0;
		int count = callList.Count;
		int i = 0;
		
		while(i < count)
		{
			CallData newCall = callList[i];
			
			callsMade++;
			GameData.norronorRESTManager.SetMatchHC(newCall.userID, newCall.level, newCall.challenge);
			yield return new WaitForSeconds(populate.callDelay);

			i++;
		}
		
		Debug.Log("Total calls made: " + callsMade);
	}
	
	#endregion
	#region Database Harvesting.
	
	/// <summary>
	/// Loaded in Initialize and rebuilt from scratch by HarvestDataBase.
	/// </summary>
	public List<ESFDataBase.LocalChallengeData> localDataBase;
	
	/// <summary>
	/// Starts 10 match requests, all at once, for each of FreeKick1 to FreeKick20 at levels 1, 4
	/// and 9 as user -1, which makes 600 requests. Each reply is written to a file and added to the
	/// easy, medium or hard list of its challenge.
	/// </summary>
	public void HarvestDataBase()
	{
		Debug.Log("[NorronorRESTManager] HarvestDataBase()");
		
		// first we check all the (mostly empty) folders.
		CheckFolderAndSubFolders();
		
		int challengeCount = 20;
		int difficultyCount = 3;
		int totalCollectCount = 10;
		
		localDataBase = new List<ESFDataBase.LocalChallengeData>();
		
		
		// Reusing one params dictionary works because BuildQuery copies its values into a new
		// dictionary and builds the URL before the next change.
		Dictionary<string, object> newParams = new Dictionary<string, object>();
		
		ESFDataBase.LocalChallengeData localChallenge;
		
		int[] levels = new int[3]{1, 4, 9}; 
		for(int challCount = 1; challCount <= challengeCount; challCount++)
		{ 
			// First the challenge
			string challenge = "FreeKick" + challCount;
			newParams["challenge"] = challenge;
			localChallenge = new ESFDataBase.LocalChallengeData();
			localChallenge.challenge  = challenge;
			localDataBase.Add(localChallenge);
			localChallenge.easy = new List<ESFDataBase.LocalShotDetails>();
			localChallenge.medium = new List<ESFDataBase.LocalShotDetails>();
			localChallenge.hard = new List<ESFDataBase.LocalShotDetails>();
			
			
			// The difficulty level
			for(int diffCount = 1; diffCount <= difficultyCount; diffCount++)
			{
				// diffCount 1, 2 and 3 map to server levels 1, 4 and 9.
				newParams["level"] = levels[diffCount-1];
				
				// the localDetails story
				List<ESFDataBase.LocalShotDetails> localDetailsStorage;
				
				// now what to do with the data that we get back.
				if(diffCount == 1)
					localDetailsStorage = localChallenge.easy;
				else if(diffCount == 2)
					localDetailsStorage = localChallenge.medium;
				else
					localDetailsStorage = localChallenge.hard;
				
				// create a callback
				HarvestCallBackDetails harvestCallBackDetails = new HarvestCallBackDetails();
				// One details object per challenge and difficulty is shared by its 10 requests, so
				// every reply appends to the same list.
				harvestCallBackDetails.difficulty = diffCount;
				harvestCallBackDetails.details = localDetailsStorage;
			
				for(int totalCollect = 1; totalCollect <= totalCollectCount; totalCollect++)
				{	
					string query = BuildQuery(METHODS.MATCH_GET, -1, newParams);
					if(noCalls == false)
					{ 
						StartCoroutine( Call(query, "HarvestMatchDataCallBack", harvestCallBackDetails) );
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Carries the 1-based difficulty and the list that a harvested reply is appended to.
	/// </summary>
	public class HarvestCallBackDetails
	{
		public int difficulty;
		public List<ESFDataBase.LocalShotDetails> details;
	}
	
	/// <summary>
	/// Expects data to hold challenge and a data string in the ConvertStoredPlayerData layout.
	/// Files are numbered in arrival order, not request order; the third medium reply for
	/// FreeKick4, for example, goes to FreeKick4/Medium/ShotData3.txt. The folders must already
	/// exist, which HarvestDataBase ensures first.
	/// </summary>
	private void HarvestMatchDataCallBack(Dictionary<string, object> aParams, HarvestCallBackDetails aDetails)
	{
		if(aParams.ContainsKey("data"))
		{
			if(aParams["data"].GetType() == typeof(bool) && ((bool)aParams["data"]) == false)
			{	
				Debug.Log("[NorronorRESTManager] HarvestMatchDataCallBack(). Something terrible happened.");
			}
			else
			{
				Dictionary<string, object> challengeData = new Dictionary<string, object>(aParams["data"] as Dictionary<string, object>);
				// The inner data is itself a JSON string, so it is parsed a second time to get the
				// shot dictionary.
				Dictionary<string, object> userdata = MiniJSON.Json.Deserialize(Convert.ToString(challengeData["data"])) as Dictionary<string, object>;
				
				string challenge = (string)challengeData["challenge"];
				
				// The list size plus one gives 1 for the first reply to arrive, 2 for the second,
				// and so on.
				int id = aDetails.details.Count + 1;
				string[] levels = new string[]{"Easy", "Medium", "Hard"};
				string level = levels[aDetails.difficulty - 1];
				
				string targetPath = Application.dataPath + "/Project Assets/Resources/ShotData/";
				
				string fileDestination	= targetPath + challenge + "/" + level + "/ShotData" + id.ToString() + ".txt";
				TextWriter textWriter 	= new StreamWriter(fileDestination);
				
				string datos = MiniJSON.Json.Serialize(userdata);
				
				textWriter.WriteLine(datos);
				textWriter.Close();
				
				
				ESFDataBase.LocalShotDetails details = new ESFDataBase.LocalShotDetails();
				details.id = id;
				// The path has no extension and is relative to Resources, matching the file
				// written above.
				details.path = "ShotData/" + challenge + "/" + level + "/ShotData" + id.ToString();
		
				Dictionary<string, object> meInfo = GetMeMyDetails(userdata);
				// meInfo holds boxed ints and a List<string>, so these direct casts match what
				// GetMeMyDetails stores.
				details.score = (int)meInfo["score"];
				details.goals = (int)meInfo["goals"];
				details.boostTypes = (List<string>)meInfo["boosts"];
				if(details.boostTypes.Count > 0)
					details.boosts = true;
				
				aDetails.details.Add(details);
			}
		}
		else
		{
			if(SELLEREXUserManager.debug == true) 
				Debug.LogError("[NorronorRESTManager] HarvestMatchDataCallBack(). We got some serious issues with the incoming aParams.");
			return;
		}
	}
	
	/// <summary>
	/// Each shot must have boosts and result keys. A shot whose result[0] is above zero counts as a
	/// goal and adds that value to score, and boost names are collected from all shots. Results
	/// [3,0], [0,1] and [2,0], for example, give goals 2 and score 5.
	/// </summary>
	private Dictionary<string, object> GetMeMyDetails(Dictionary<string, object> aShotData)
	{
        Dictionary<string, object> moreInfo = new Dictionary<string, object>();
		
		SELLEREXUserDetails.MatchData matchData = new SELLEREXUserDetails.MatchData();
		matchData.challenge = "Not nessary";
		matchData.range = 0;
		matchData.replay_id = 0;
		
		int goals = 0;
		int score = 0;
		List<string> boosts = new List<string>();
		
		Dictionary<string, object> shot;
		foreach(string key in aShotData.Keys)
		{
			shot = aShotData[key] as Dictionary<string,object>;
			
			List<object> shotBoosts = shot["boosts"] as List<object>;
			foreach(object o in shotBoosts)
				boosts.Add(Convert.ToString(o));
			
			List<object> shotResult = shot["result"] as List<object>;
			List<int> intArray = new List<int>();
			foreach(object o in shotResult)
				intArray.Add(Convert.ToInt32(o));
			
			if(intArray[0] > 0)
			{
				goals++;
				score = score + intArray[0];
			}
		}
		
		moreInfo["goals"] = goals;
		moreInfo["score"] = score;
		moreInfo["boosts"] = boosts;
		
        return moreInfo;
	}
	
	/// <summary>
	/// Creates FreeKick1 to FreeKick20 under the project's ShotData path, each with Easy, Medium
	/// and Hard subfolders; folders that already exist are left as they are.
	/// </summary>
	void CheckFolderAndSubFolders()
	{
		Debug.Log("[NorronorRESTManager] CheckFolderAndSubFolders()");
		
		string targetPath = Application.dataPath + "/Project Assets/Resources/ShotData/";
		string newDirectory;
		
		string[] levels = new string[]{"Easy", "Medium", "Hard"};
		
		// first we check all the (mostly empty) folders.
		for(int i = 1; i < 21; i++)
		{
			newDirectory = targetPath + "FreeKick" + i;
			
			if (!Directory.Exists(newDirectory)) 
			{
				Directory.CreateDirectory(newDirectory);
			}

			foreach(string level in levels) 
			{
				newDirectory = targetPath + "FreeKick" + i + "/" + level;

				if (!Directory.Exists(newDirectory)) 
				{
					Directory.CreateDirectory(newDirectory);
				}
			}
		}
	}
	#endregion
}
