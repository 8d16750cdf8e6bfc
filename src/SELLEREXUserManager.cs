/*
 * Keeps static track of the users in a match: the main user, one opponent, further match users and
 * a separate set of ticker users, each a SELLEREXUserDetails component added to a shared
 * GameObject. Initialize must run first; the add and load methods call it lazily while
 * isInitialized is false. It also builds offline opponents from fixed country groups, turns level
 * XP into ranks and progress values, compares scores, and saves or loads the main user's data in a
 * binary file whose folder depends on the platform. LoadMainUser ties these together: it creates
 * the main user, builds a fixed UserDetails dictionary, then loads the local save.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Main handler for User logic - you will primarily use SELLEREXUserDetails from this class.
/// So if you need to get the XP of an User - there should be references to the User via SELLEREXUserDetails.
/// </summary>
public static class SELLEREXUserManager
{
	/// <summary>
	/// Chooses how GetGender picks a gender for generated opponents; UserDefined copies the main
	/// user's gender.
	/// </summary>
	public enum Genders {
		Mixed,
		MaleOnly,
		FemaleOnly,
		UserDefined
	}
	
	/// <summary>
	/// In the code shown only DataPath changes behaviour: it makes Initialize create the User
	/// folder on platforms other than Android and WebGL.
	/// </summary>
	public enum SaveLocations {
		PersistantPath,
		DataPath,
		PlayerPrefs
	}
	
	/// <summary>
	/// Looked up by name in Initialize; if no object has that name it stays null and adding match
	/// users fails on AddComponent.
	/// </summary>
	public static GameObject 		SELLEREXObject;
	/// <summary>
	/// Created anew on every Initialize call rather than looked up, and holds the ticker users
	/// apart from the match users.
	/// </summary>
	public static GameObject 		SELLEREXTickerObject;
	
	/// <summary>
	/// Set by UpdateMainUser and AddGuestSELLEREXUser; Save, Load, GiveFreebie and the poule
	/// builders all read it.
	/// </summary>
	public static SELLEREXUserDetails 	mainUser;
	/// <summary>
	/// Set only by SetMainOpponent, which AddSELLEREXUser calls when a non-main user becomes the
	/// second entry in users.
	/// </summary>
	public static SELLEREXUserDetails	mainOpponent;
	
	/// <summary>
	/// Match users in insertion order; CompareTotalScoreSELLEREXUsers and
	/// UpdateESFTournamentMatchData take indices into this list.
	/// </summary>
	public static List<SELLEREXUserDetails>	users;
	public static List<SELLEREXUserDetails>	tickerUsers;

	/// <summary>
	/// Scratch reference to the last added component; the guest and ticker adds clear it
	/// afterwards, while AddSELLEREXUser leaves it set.
	/// </summary>
	private static SELLEREXUserDetails 							holder;
	/// <summary>
	/// Created empty in Initialize and passed as the same instance to every user added without
	/// explicit match data.
	/// </summary>
	private static Dictionary<string, object> 				matchData;
	
	public static bool 										debug = false;
	public static bool										isInitialized = false;
	
	public static SaveLocations								saveLocation = SaveLocations.DataPath;
	private static string 									dataPath = string.Empty;
	private static string 									userDataFolderName = "User"; /* This folder sits in the Assets/ folder */
	private static string 									userDataFileName = "ESFUserDetails.dat";
	
	/// <summary>
	/// The strings must match those compared in GetMyOpponents; AddSELLEREXUsersFromPoules copies
	/// this list and removes groups as it draws from them.
	/// </summary>
	private static List<string> Poules = new List<string>	{ "PouleA", "PouleB", "PouleC", "PouleD", "PouleE", "PouleF" };
	/// <summary>
	/// Each group holds four countries, enough for the poule builder to draw two distinct countries
	/// from any group.
	/// </summary>
	private static List<string> PouleA = new List<string>	{ "France", "Romania", "Albania", "Switzerland" };
	private static List<string> PouleB = new List<string>	{ "England", "Russia", "Wales", "Slovakia" };
	private static List<string> PouleC = new List<string>	{ "Germany", "Ukraine", "Poland", "NorthernIreland" };
	private static List<string> PouleD = new List<string>	{ "Spain", "CzechRepublic", "Turkey", "Croatia" };
	private static List<string> PouleE = new List<string>	{ "Belgium", "Italy", "RepublicOfIreland", "Sweden" };
	private static List<string> PouleF = new List<string>	{ "Portugal", "Iceland", "Austria", "Hungary" };
	
	/// <summary>
	/// Gets called from: SELLEREXController.Awake
	/// </summary>
	public static void Initialize()
	{
		if (debug) Debug.Log("Initializing SELLEREX User Manager.");
		
		// Clears both references and both lists, so a repeated Initialize starts with no
		// registered users.
		mainUser		= null;
		mainOpponent	= null;
		
		users 			= new List<SELLEREXUserDetails>();
		tickerUsers		= new List<SELLEREXUserDetails>();
		
		// find the user managers object
		SELLEREXObject		= GameObject.Find("_SELLEREXUserManager");
		SELLEREXTickerObject = new GameObject("_SELLEREXUsersForTicker");
		
		// create a new dic of match data
		matchData		= new Dictionary<string, object>();
		
		// Example: with Application.dataPath "/Game/Assets" this gives "/Game/Assets/User".
		dataPath = Application.dataPath + "/" + userDataFolderName;
		// The folder is created only for the DataPath setting and never on Android or WebGL, where
		// the next step replaces the path.
		if (saveLocation == SaveLocations.DataPath && !Directory.Exists(dataPath) && Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.WebGLPlayer)
		{
			Directory.CreateDirectory(dataPath);
		}

		// On these two platforms the file lives directly in persistentDataPath, without the User
		// subfolder, whatever saveLocation says.
		if (Application.platform == RuntimePlatform.WebGLPlayer || Application.platform == RuntimePlatform.Android)
		{
			dataPath = Application.persistentDataPath;
		}

		ESFDataBase.Initialize ();

		// Set last, so the lazy checks elsewhere keep re-running the whole setup until a call gets
		// this far.
		isInitialized = true;
	}
	
	/// <summary>
	/// Drops only the opponent and the users list; mainUser, the ticker users and the components on
	/// SELLEREXObject remain, so the main user is no longer in users afterwards.
	/// </summary>
	public static void Reset() 
	{
		mainOpponent	= null;
		users 			= new List<SELLEREXUserDetails>();
	}
	
	/// <summary>
	/// Destroys the host object with every match user component on it; the static references stay
	/// set and isInitialized stays true.
	/// </summary>
	public static void Destroy() 
	{
		UnityEngine.Object.Destroy(SELLEREXObject);
	}
	
	/// <summary>
	/// The overloads chain to the three-argument version, which defaults to a non-main user and the
	/// shared matchData.
	/// </summary>
	public static SELLEREXUserDetails AddSELLEREXUser(int anUserID)
	{
		return AddSELLEREXUser(anUserID, false);
	}
	
	public static SELLEREXUserDetails AddSELLEREXUser(int anUserID, bool aMainUser)
	{
		return AddSELLEREXUser(anUserID, aMainUser, matchData);
	}
	
	/// <summary>
	/// Adds a component, registers it and picks its role: a main user replaces mainUser, otherwise
	/// the user that makes users two long becomes mainOpponent. Example: main user added (Count 1),
	/// then a bot (Count 2) becomes the opponent; a third add assigns no role.
	/// </summary>
	public static SELLEREXUserDetails AddSELLEREXUser(int anUserID, bool aMainUser, Dictionary<string, object> aMatchData)
	{
		if (!isInitialized)
			Initialize();
		
		// attach a new user
		holder = SELLEREXObject.AddComponent<SELLEREXUserDetails>().Initialize(anUserID, aMainUser, aMatchData);
		users.Add(holder);
		
		if (aMainUser) {
			UpdateMainUser(holder);
		} else if (users.Count == 2) {
			SetMainOpponent(holder);
		}

		return holder;
	}
	
	private static void UpdateMainUser(SELLEREXUserDetails anUserDetails) {
		mainUser = anUserDetails;
		
		// ESF ONLY
		if (GameData.euroVision) {
			// In euroVision mode the main user always gets an avatar, an uncollected freebie and a
			// nickname equal to its team.
			mainUser.norronorAvatarAvailable = true;
			mainUser.profile.misc.freebieCollected = false;
			mainUser.profile.nick_name = mainUser.profile.team;
		}
	}
	
	/// <summary>
	/// Adds a guest user.
	/// </summary>
	public static void AddGuestSELLEREXUser()
	{
		if (!isInitialized)
			Initialize();
		
		if (debug)
			Debug.Log ("Adding a GUEST SELLEREX User with user_id: " + 0 + " Is this the main user: " + false);
		
		// attach a new guest user
		holder = SELLEREXObject.AddComponent<SELLEREXUserDetails>().Initialize(0, true, matchData);	
		// This path skips UpdateMainUser, so the euroVision profile changes are not applied to a
		// guest.
		users.Add(holder);
		
		// Assume that this guest is the main user.
		mainUser = holder;
		
		holder = null;
	}


	public static void AddSELLEREXTickerUser(int anUserID)
	{
		// In euroVision mode ticker users are never added.
		if (GameData.euroVision)
			return;

		if (!isInitialized)
			Initialize();

		if (debug)
			Debug.Log ("Adding a 'TICKER' SELLEREX User with user_id: " + anUserID);

		// attach a new ticker user
		holder = SELLEREXTickerObject.AddComponent<SELLEREXUserDetails>().Initialize(anUserID, false, matchData);
		// Ticker users live on their own host object and list, so they never count toward the
		// opponent rule in AddSELLEREXUser.
		tickerUsers.Add(holder);

		holder = null;
	}

	/// <summary>
	/// Removes a SELLEREX user by array position.
	/// </summary>
	/// <param name="anUserByPos">User by position.</param>
	public static void RemoveSELLEREXUser(int anUserByPos)
	{
		// An index outside users throws ArgumentOutOfRangeException from the list indexer.
		RemoveSELLEREXUser (users[anUserByPos]);
	}
	
	/// <summary>
	/// Removes a specific SELLEREX user.
	/// </summary>
	public static void RemoveSELLEREXUser(SELLEREXUserDetails anUser) 
	{
		// A null user is ignored. mainUser and mainOpponent are not cleared if they point at the
		// removed user.
		if (anUser == null) return;

		users.Remove(anUser);
		UnityEngine.Object.Destroy(anUser.norronorAvatar);
		UnityEngine.Object.Destroy(anUser);
	}
	
	/// <summary>
	/// Adds a SELLEREX user through challenge.
	/// </summary>
	public static void AddSELLEREXUserThroughChallenge()
	{
		AddSELLEREXUserThroughChallenge(mainUser);
	}
	
	public static void AddSELLEREXUserThroughChallenge(SELLEREXUserDetails anUser)
	{
		// Only starts the request, passing a callback name as a string; no user is added within
		// this method.
		GameData.norronorRESTManager.GetMatch(anUser, "GetMatchCallBackAddUser");
	}
	
	public static void AddSELLEREXUsersThroughTournament()
	{
		AddSELLEREXUsersThroughTournament(mainUser);
	}
	
	public static void AddSELLEREXUsersThroughTournament(SELLEREXUserDetails anUser)
	{
		GameData.norronorRESTManager.GetTournament(anUser);
	}

	public static void AddTickerUsers ()
	{
		AddTickerUsers (false);
	}

	public static void AddTickerUsers (bool aDelete)
	{
		// Existing ticker users are removed back to front, so each removal from tickerUsers does
		// not shift entries still to be visited.
		if (aDelete && tickerUsers.Count > 0) {
			for (int i = tickerUsers.Count-1; i >= 0; i--) {
				SELLEREXUserDetails user = tickerUsers[i];
				RemoveTickerUser(user);
			}
		}

		// The int overload of Random.Range excludes its upper bound; with freeKickScenarios of 4
		// the challenge is FreeKick1 to FreeKick4. The second request is a fixed tournament
		// challenge.
		AddSELLEREXTickerUserThroughChallenge(mainUser, "FreeKick" + UnityEngine.Random.Range(1, GameData.freeKickScenarios+1), false); // regular
		AddSELLEREXTickerUserThroughChallenge(mainUser, "AirTarget3", true); // tournament
	}

	public static void RemoveTickerUser(SELLEREXUserDetails anUser) 
	{
		// A null argument reaches anUser.norronorAvatar and throws NullReferenceException.
		tickerUsers.Remove (anUser);
		UnityEngine.Object.Destroy(anUser.norronorAvatar);
		UnityEngine.Object.Destroy(anUser);
	}


	public static void AddSELLEREXTickerUserThroughChallenge(SELLEREXUserDetails anUser, string aChallenge, bool aTournament)
	{
		GameData.norronorRESTManager.GetTickerMatch(anUser, aChallenge, aTournament);
	}
	
	public static void SetMainOpponent(SELLEREXUserDetails anUser) 
	{
		Debug.Log("SetMainOpponent");
		mainOpponent = anUser;
		// A null user throws on this assignment after mainOpponent has already been set.
		anUser.isOpponent = true;
	}
	
	/// <summary>
	/// Takes two indices into users and returns the index of the winner, comparing element 0 of
	/// GetTotalScore first and element 1 only on a tie; a full tie returns anUser1. Example:
	/// [3,120] against [3,150] returns anUser2.
	/// </summary>
	public static int CompareTotalScoreSELLEREXUsers(int anUser1, int anUser2) 
	{
		List<int> user1score = users[anUser1].GetTotalScore();
		List<int> user2score = users[anUser2].GetTotalScore();
		
		if (user1score[0] == user2score[0]) {
			if (user1score[1] == user2score[1]) {
				return anUser1; // mark it as a tie
			} else if (user1score[1] > user2score[1]) {
				return anUser1;
			} else {
				return anUser2;
			}
		} else if (user1score[0] > user2score[0]) {
			return anUser1;
		} else {
			return anUser2;
		}
	}
	
	/// <summary>
	/// Same ordering for live players: hits first, then score. A tie counts as ahead, so with equal
	/// hits and score both argument orders return true.
	/// </summary>
	public static bool AmIAhead(Player aPlayer, Player anOpponent)
	{
		List<int> aPlayerScore =  new List<int>	{ aPlayer.playerData.hits,    aPlayer.playerData.score    };
		List<int> anOpponentScore =  new List<int>	{ anOpponent.playerData.hits, anOpponent.playerData.score };

		if (aPlayerScore[0] == anOpponentScore[0]) {
			if (aPlayerScore[1] == anOpponentScore[1]) {
				return true; // mark it as a tie
			} else if (aPlayerScore[1] > anOpponentScore[1]) {
				return true;
			} else {
				return false;
			}
		} else if (aPlayerScore[0] > anOpponentScore[0]) {
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Maps the level from GetLevel to a localization key. In euroVision mode levels up to 10 use
	/// their own key (level 0 gives Rank0LabelESF) and higher ones share Rank11LabelESF. Otherwise
	/// levels are grouped by tens: 0-9 give Rank1Label, 25 gives Rank3Label, and 99 returns
	/// Rank11Label directly.
	/// </summary>
	public static string GetRank(SELLEREXUserDetails anUser)
	{		
		int level 			= GetLevel(anUser);
		string level_string	= string.Empty;
		
		if (GameData.euroVision) {
			if (level > 10) {
				level_string = Localization.Get ("Rank11LabelESF");;
			} else {
				level_string	= Localization.Get ("Rank" + level + "LabelESF");
			}
		} else {
			if (level == 99) {
				return Localization.Get ("Rank11Label");
			}
			
			level			= Mathf.FloorToInt(level * 0.1f) + 1;
			level_string  	= Localization.Get ("Rank" + level + "Label");
		}
		
		return level_string;
	}
	
	/// <summary>
	/// Gets the level depending on the level progress XP of the User.
	/// </summary>
	public static int GetLevel(SELLEREXUserDetails anUser)
	{
		// Walks Levels entries "1" to N and counts thresholds reached, returning at the first
		// entry whose XP exceeds the progress. Example: thresholds 0, 100, 250 with 120 XP pass
		// entries 1 and 2 and fail on 3, giving 2; progress under the first threshold gives 0, and
		// passing all gives N.
		int level_progress 	= anUser.profile.level_progress;
		int array_pos		= 0;
		
		// Relies on Levels keys being the consecutive strings "1" to Count; a missing key throws
		// from the dictionary lookup.
		int total_levels	= Data.Shared["Levels"].d.Count;
		for (int i = 1; i <= total_levels; i++) {
			Dictionary<string, DicEntry>	level_data = Data.Shared["Levels"].d[i.ToString()].d;
			if (level_data["XP"].i > level_progress) {
				return array_pos;
			}
			array_pos++;
		}
		
		// if we get this far we're at the max Level available
		return total_levels;
	}
	
	/// <summary>
	/// Gets a string of the progress of the XP between the current level and the next level.
	/// ex. "50 of 200"
	/// </summary>
	public static string GetLevelProgressString(SELLEREXUserDetails anUser)
	{
		int level			= GetLevel(anUser);
		int level_progress	= anUser.profile.level_progress;
		
		// Level 99 returns bare XP; every other level needs Levels entries for both level and
		// level+1.
		if (level == 99) {
			return "XP: " + level_progress;
		}
		
		int level_progress_up			= Data.Shared["Levels"].d[(level+1).ToString()].d["XP"].i;
		
		// Both values are made relative to the current threshold. Example: thresholds 100 and 250
		// with 120 XP give "20 of 150".
		level_progress					= level_progress - Data.Shared["Levels"].d[level.ToString()].d["XP"].i;
		level_progress_up				= level_progress_up - Data.Shared["Levels"].d[level.ToString()].d["XP"].i;

		string progress					= level_progress + " of " + level_progress_up;
		
		return progress;
	}
	
	/// <summary>
	/// Gets a float of the progress of the XP between the current level and the next level.
	/// ex. 0.25f
	/// </summary>
	public static float GetLevelProgressFloat(SELLEREXUserDetails anUser)
	{
		int level			= GetLevel(anUser);
		if (level == 99) return 1f;
		
		int level_progress	= anUser.profile.level_progress;
		int level_down		= Data.Shared["Levels"].d[level.ToString()].d["XP"].i;
		int level_up		= Data.Shared["Levels"].d[(level+1).ToString()].d["XP"].i;
	
		// Fraction of the way from this level's threshold to the next; with thresholds 100 and 250
		// and 120 XP this is 20/150, about 0.133.
		float progress 		= ((float)level_progress - (float)level_down) / ((float)level_up - (float)level_down);
		
		return progress;
	}
	
	public static bool UsersInProgress()
	{
		bool in_progress 	= false;
		
		// Returns true at the first match user marked inProgress; an empty list gives false, and
		// ticker users are not checked.
		foreach (SELLEREXUserDetails any_user in users) {
			if (any_user.inProgress) {
				in_progress 	= true;
				return in_progress;
			}
		}
		
		return in_progress;
	}
	
	/// <summary>
	/// Gives the User a freebie, i.e. a freebie item upon reaching the first level for the time.
	/// </summary>
	public static void GiveFreebie()
	{
		// Sets each boost to 3 rather than adding, so any earlier quantity of these items is
		// overwritten.
		mainUser.inventory.SetItemQuantity("PowerShot", 	3);
		mainUser.inventory.SetItemQuantity("WetGloves", 	3);
		mainUser.inventory.SetItemQuantity("TargetMagnet",	3);
	}
	
	/// <summary>
	/// Builds seven generated opponents: one other country from the main user's group, then two
	/// distinct countries from each of three other groups drawn at random without repeats.
	/// </summary>
	public static void AddSELLEREXUsersFromPoules()
	{
		string myCountry 			= mainUser.profile.team;
		string aCountry;
		
		List<string> leftPoules 	= new List<string>(Poules);
		// A team in no group yields "Unknown"; removing it changes nothing and GetMyOpponents
		// returns an empty list, so the draw below throws on index 0.
		string myPoule 				= GetMyPoule(myCountry);
		leftPoules.Remove(myPoule);
		
		List<string> myOpponents	 	= new List<string>();
		List<string> opponentsOpponents = GetMyOpponents(myPoule);
		// With the player's own country removed three candidates remain, so the first opponent is
		// never the player's team.
		opponentsOpponents.Remove(myCountry);
		
		aCountry	= opponentsOpponents[UnityEngine.Random.Range(0,opponentsOpponents.Count)];
		myOpponents.Add (aCountry);

		// Three rounds of two add six countries, bringing myOpponents to exactly the seven used
		// below; myCountry is reused here as a scratch variable.
		for (int i = 0; i < 3; i++) {
			myPoule 			= leftPoules[UnityEngine.Random.Range(0,leftPoules.Count)];
			leftPoules.Remove(myPoule);
			opponentsOpponents 	= GetMyOpponents(myPoule);
			
			myCountry		= opponentsOpponents[UnityEngine.Random.Range(0,opponentsOpponents.Count)];
			myOpponents.Add (myCountry);
			// Removing the first pick before the second draw keeps the two countries from one
			// group distinct.
			opponentsOpponents.Remove(myCountry);
			
			aCountry	= opponentsOpponents[UnityEngine.Random.Range(0,opponentsOpponents.Count)];
			myOpponents.Add (aCountry);
		}

		List<string> skins = new List<string>(new [] {
			"African1",
			"African2",
			"African3",
			"Asian1",
			"Asian2",
			"Asian3",
			"Caucasian1",
			"Caucasian2",
			"Caucasian3",
			"Latin1",
			"Latin2",
		});

		Genders theseGenders = Genders.UserDefined;
		
		for (int i = 0; i < 7; i++)
		{
			// Ids run from -2 to -8, apart from the main user's -1 and the guest's 0. If only the
			// main user is registered, the first of these becomes mainOpponent.
			SELLEREXUserDetails user = AddSELLEREXUser(-2 - i, false);
			
			user.norronorAvatarAvailable	= true;
			user.profile.level				= mainUser != null ? mainUser.profile.level : 1;
			user.profile.team				= user.profile.nick_name = myOpponents[i];
			user.profile.gender				= GetGender(theseGenders);
			user.profile.skin				= skins[UnityEngine.Random.Range(0, skins.Count)];
			// The int overload excludes the upper bound, so shirt numbers fall between 1 and 24.
			user.profile.number				= UnityEngine.Random.Range(1, 25);
		}
	}
	
	public static void AddSELLEREXUserFromPoules()
	{
		Genders theseGenders = Genders.UserDefined;
		
		List<string> skins = new List<string>(new [] {
			"African1",
			"African2",
			"African3",
			"Asian1",
			"Asian2",
			"Asian3",
			"Caucasian1",
			"Caucasian2",
			"Caucasian3",
			"Latin1",
			"Latin2",
		});
		
		// Single-opponent variant: always Albania, with match data built locally from the stored
		// game mode at Easy.
		SELLEREXUserDetails user = AddSELLEREXUser(-2, false);
		
		user.norronorAvatarAvailable	= true;
		user.BuildLocalMatchData(GameModeManager.storedGameMode, "Easy");
		user.profile.team				= user.profile.nick_name = "Albania";
		user.profile.gender				= GetGender(theseGenders);
		user.profile.skin				= skins[UnityEngine.Random.Range(0, skins.Count)];
		user.profile.number				= UnityEngine.Random.Range(1, 25);
	}
	
	private static string GetGender(Genders aGender)
	{
		switch (aGender) {
			case Genders.Mixed:
				// Range(0,2) yields 0 or 1, giving Male or Female with equal chance.
				bool gender = UnityEngine.Random.Range(0,2) == 0 ? true : false;
				if (gender) return "Male";
				else 		return "Female";
			case Genders.MaleOnly:
				return "Male";
			case Genders.FemaleOnly:
				return "Female";
			case Genders.UserDefined:
				// Needs a non-null mainUser.
				return mainUser.profile.gender;
			default:
				return "Male";
		}
	}
	
	private static string GetMyPoule(string aCountry)
	{
		// Checks groups A to F in order with case-sensitive string matching and returns "Unknown"
		// when none holds the country.
		if (PouleA.Contains(aCountry)) {
			return "PouleA";
		} else if (PouleB.Contains(aCountry)) {
			return "PouleB";
		} else if (PouleC.Contains(aCountry)) {
			return "PouleC";
		} else if (PouleD.Contains(aCountry)) {
			return "PouleD";
		} else if (PouleE.Contains(aCountry)) {
			return "PouleE";
		} else if (PouleF.Contains(aCountry)) {
			return "PouleF";
		}
		
		return "Unknown";
	}
	
	private static List<string> GetMyOpponents(string aPoule)
	{
		if (aPoule == "PouleA") {
			// Returns a copy, so callers can remove entries without changing the static groups; an
			// unknown name yields an empty list.
			return new List<string>(PouleA);
		} else if (aPoule == "PouleB"){
			return new List<string>(PouleB);
		} else if (aPoule == "PouleC"){
			return new List<string>(PouleC);
		} else if (aPoule == "PouleD"){
			return new List<string>(PouleD);
		} else if (aPoule == "PouleE"){
			return new List<string>(PouleE);
		} else if (aPoule == "PouleF"){
			return new List<string>(PouleF);
		} else {
			return new List<string>();
		}
	}
	
	/// <summary>
	/// Rebuilds match data for tournament winners given as indices into users. Index 0 is skipped,
	/// and shot data is handed out in order to the remaining winners. Example: winners [0, 3, 5]
	/// request three entries, and users 3 and 5 receive entries 0 and 1.
	/// </summary>
	public static void UpdateESFTournamentMatchData(List<int> aWinnerList, string aChallenge, string aDifficulty)
	{
		Debug.Log ("<color=red>[SELLEREXUserManager] UpdateESFTournamentData(). New challenge is: " + aChallenge + ". We're updating the MatchData. The difficulty is: " + aDifficulty + ".</color>");

		List<string> aListOfMatchData = ESFDataBase.GetMultipleShotData (aChallenge, aDifficulty, aWinnerList.Count);

		int newMatchDataCounter = -1;
		foreach (int aWinner in aWinnerList) {
			if (aWinner == 0) {
				continue;
			}

			newMatchDataCounter++;
			
			users[aWinner].BuildLocalMatchData(aListOfMatchData[newMatchDataCounter]);
			// profile.level is read after UpdateFakeLevel has run, so the inventory uses whatever
			// level that call leaves.
			users[aWinner].UpdateFakeLevel(aDifficulty);
			users[aWinner].UpdateFakeInventory(users[aWinner].profile.level);
		}
	}
	
	// Load local save (via Serialization) on first startup of game
	public static void LoadMainUser() {
		if (!isInitialized)
			Initialize();
		
		// ESF ONLY
		if (GameData.deleteUserDetails)
			Delete();
		
		// Id -1 with aMainUser true goes through UpdateMainUser. When deleteUserDetails is set,
		// the file was removed just before, so Load below finds none and writes a fresh save.
		AddSELLEREXUser(-1, true);
		
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary["id"] = 0;
		dictionary["sid"] = "fakeSession";
		dictionary["email"] = "fake@mail.esf";
		// The nickname is taken from the new main user before Load replaces its profile, so a
		// saved nickname is not reflected here.
		dictionary["nickname"] = mainUser.profile.nick_name;
		dictionary["location"] = "Home";
		dictionary["worldRank"] = -1;
		dictionary["starRank"] = -1;
		dictionary["challenges"] = 0;
		dictionary["friends"] = 0;
		dictionary["playerPageURL"] = "someURL";
		dictionary["playerAvatarURL"] = "someURL";
		GameData.userDetails = new com.norronor.UserDetails(dictionary);

		// We load the SavedGame here BEFORE adding SELLEREX and ESF profile/statistics to UserDetails
		// to prevent the score to be overwritten by local save after already being added
		// from SELLEREX/ESF server
		Load();
	}
	
	public static bool Save()
	{
		return Save(mainUser);
	}
	
	public static bool Save(SELLEREXUserDetails anUser)
	{
		// When saving is disabled, nothing is written and false is returned.
		if (!GameData.saveUserDetails) {
			Debug.LogWarning ("[SELLEREXUserManager] Save(). Saving of UserDetails is not allowed. Check your UserData globals if necessary.");
			return false;
		}

		BinaryFormatter	bf			= new BinaryFormatter();
		// FileMode.Create replaces any existing file; Save, Load and Delete all use the path
		// dataPath plus the file name.
		FileStream		file		= File.Open(dataPath + "/" + userDataFileName, FileMode.Create);
		
		SELLEREXUserSaveDetails saveData = new SELLEREXUserSaveDetails();
		saveData.versionNumber		= Data.versionNumber;
		saveData.timeStampReferral	= anUser.timeStampReferral;
		saveData.profile			= anUser.profile;
		// misc is stored both inside profile and separately; Load applies the separate copy after
		// the profile.
		saveData.misc				= anUser.profile.misc;
		saveData.statistics			= anUser.statistics;
		saveData.inventory			= anUser.inventory;
		saveData.achievements		= anUser.achievements;
		
		bf.Serialize(file, saveData);
		file.Close();

		Debug.LogWarning ("[SELLEREXUserManager] Save(). UserDetails saved!");
		
		return true;
	}
	
	public static bool Load()
	{
		// Four outcomes: disabled returns false; a missing file, an unreadable file or a version
		// mismatch each write a fresh save of the current mainUser and return false; only a
		// matching version copies the data into mainUser and returns true.
		if (!GameData.loadUserDetails) {
			Debug.LogWarning ("[SELLEREXUserManager] Load(). Loading of UserDetails is not allowed. Check your globals if necessary.");
			return false;
		}

		if (!File.Exists(dataPath + "/" + userDataFileName)) {
			Debug.LogWarning ("[SELLEREXUserManager] Load(). There is no " + userDataFileName + ". We will save a new/first one.");
			Save();
			return false;
		}

		BinaryFormatter	bf				= new BinaryFormatter();
		FileStream		file			= File.Open(dataPath + "/" + userDataFileName, FileMode.Open);
		SELLEREXUserSaveDetails saveData		= null;
		bool deserializationProblem 	= false;
		
		try
		{
			saveData					= (SELLEREXUserSaveDetails) bf.Deserialize(file);
		}
		catch (SerializationException)
		{
			// Only SerializationException is caught; other exceptions propagate once finally has
			// closed the file.
			deserializationProblem 	= true;
			Debug.LogWarning("[SELLEREXUserManager] Load(). Error loading profile file. Could be related to newer/updated profile file.");
		}
		finally
		{
			// we are done with the file
			file.Close();
		}
		
		if (deserializationProblem)
		{
			Debug.LogWarning("[SELLEREXUserManager] Load(). There was an error when deserializing the profile file. We save a clean one.");
			
			Save();
			return false;
		}
		
		// Exact string comparison with Data.versionNumber, so any version change overwrites the
		// old profile.
		if (saveData.versionNumber != Data.versionNumber) {
			Debug.LogWarning ("[SELLEREXUserManager] Load(). File exist. Version didn't match up so we're saving a clean profile!");
			Save ();
			return false;
		} else {
			Debug.LogWarning ("[SELLEREXUserManager] Load(). File exist. Profile loaded!");

			mainUser.timeStampReferral	= saveData.timeStampReferral;
			mainUser.profile			= saveData.profile;
			// Applied after profile, so the separately saved misc wins over the copy inside the
			// loaded profile.
			mainUser.profile.misc		= saveData.misc;
			mainUser.statistics			= saveData.statistics;
			mainUser.inventory			= saveData.inventory;
			mainUser.achievements		= saveData.achievements;
		
			// Syncs the GameData boost counters from the loaded inventory; only items already
			// keyed in playerBoostsInventory are updated.
			foreach (string item_name in GameData.playerBoostsInventory.Keys) {
				GameData.playerBoostsInventory[item_name].i = mainUser.inventory.GetItemQuantity(item_name);
			}
			
			GameData.playerKitBallEquipped		= mainUser.profile.misc.ball;
			GameData.playerUpgradePitchEquipped	= mainUser.profile.misc.pitch;
		}
		
		return true;
	}

	public static void Delete()
	{
		// A missing file only logs a warning; no exception is raised.
		if (!File.Exists(dataPath + "/" + userDataFileName)) {
			Debug.LogWarning ("[SELLEREXUserManager] Delete(). No such file to delete. File was: " + dataPath + "/" + userDataFileName);
		} else {
			File.Delete(dataPath + "/" + userDataFileName);
			Debug.LogWarning ("[SELLEREXUserManager] Delete(). User data deleted.");
		}
	}
}
