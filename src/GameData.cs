/*
 * Holds the game's global settings and shared state in static fields. Init loads the Globals
 * dictionary from Data, and Start and both copy methods need that first, because Globals starts
 * null. Start sets up persistent service objects for two brandings, reads medal progression, may
 * turn off logging and then loads the Loading scene. CopyFromGlobalsToGameData and
 * CopyFromGameDataToGlobals move a fixed set of keys between Globals and the static fields, one in
 * each direction.
 */
using UnityEngine;
using System.Collections.Generic;
using com.norronor;
using com.norronor.currencies;


public class GameData
{
	/// <summary>
	/// Each DicEntry value is read through .d, .l, .s, .b or .i to match the kind of data stored
	/// under its key. A missing key makes the indexer throw KeyNotFoundException.
	/// </summary>
	private static Dictionary<string, DicEntry> Globals = null;
        
    public static string difficulty = "Easy";
    public static Dictionary<string, DicEntry> medalProgression = null;

    public static NorronorManager norronorManager = null;
    public static NorronorRESTManager norronorRESTManager = null;
    public static UserDetails userDetails = null;
    
    public static Dictionary<string, CurrencyCurrency> currencies;
    public static Dictionary<string, CurrencyItem> items;
    public static Dictionary<string, CurrencyBalance> balances;
    public static Dictionary<string, CurrencyUserQuantity> userItemQuantities;
    public static Dictionary<string, CurrencyBundle> bundles;
    public static Dictionary<string, CurrencyBundle> cashBundles;
    public static Dictionary<string, CurrencyBundle> coinBundles;
    
    public static bool invertMouse = false;
    public static float mouseSensitivity = 5.0f;
    
    public static bool disableInput = false;
    
    public static GameMode gameMode = null; 

    public static Dictionary<string, DicEntry> playerDetails;    
    
    /// <summary>
    /// Starts empty, but CopyFromGlobalsToGameData replaces it with the dictionary held in Globals.
    /// </summary>
    public static Dictionary<string, DicEntry> playerBoostsInventory = new Dictionary<string, DicEntry>();
    /// <summary>
    /// Null until CopyFromGlobalsToGameData runs; CopyFromGameDataToGlobals iterates it, so that
    /// copy must come first.
    /// </summary>
    public static List<string> playerBoostsEquipped = null;
    public static string playerKitBallEquipped;
    public static string playerUpgradePitchEquipped;
    
    public static Dictionary<string, DicEntry> opponentDetails;
    
    public static Dictionary<string, DicEntry> opponentBoostsInventory = new Dictionary<string, DicEntry>();
    public static List<string> opponentBoostsEquipped = null;    
    public static string opponentKitBallEquipped;
    public static string opponentUpgradePitchEquipped;
    
    public static bool firstTimeUser = false;    

    public static bool coinTossUserStart = true;
    
    public static Dictionary<string, DicEntry> keeperDetails;
    public static Dictionary<string, DicEntry> defenderDetails;
    public static int freeKickScenarios = 10;
    public static bool soundDebug = false;
    public static bool ballDebugLines = false;
    public static bool ballArrow = false;
    
    //Smartfox Manager//
    public static bool smartFoxEnabled = false;
    
    //Force game mode//
    public static bool forceGameMode = false;
    public static string forcedGameMode = string.Empty;
    public static int forcedGameModeNumber = 1;
    public static bool noSoundOverride = false;
	
	public static string serverMessage = null;

    public static bool enableLogging = true;
    private static bool overrideEnableLogging = true;
    public static bool euroVision = true;
    /// <summary>The offline edition's economy: menus without login, local coins, Tournament99.</summary>
    public static bool dorteDor = true;
    
    public static bool saveUserDetails = true;
    public static bool loadUserDetails = true;
    public static bool deleteUserDetails = false;

    /// <summary>
    /// 600 seconds, that is ten minutes.
    /// </summary>
    public static float coinsTimerSecs = 600.0f;
    
    public static void Init()
    {  
		Globals = Data.GetGlobals();
    }
    
    public static void Start()
    {
        if (Data.branding == "Norronor" || Data.branding == "Zennodor")
        {
            // DontDestroyOnLoad keeps this object and the managers on it alive through the scene
            // change that Start ends with.
            GameObject norronorAPI = new GameObject("NorronorAPI");
            Object.DontDestroyOnLoad(norronorAPI);
            
            // WebGL and Android builds get one manager type; every other platform gets the other.
            if (Data.platform == "WebGL" || Data.platform == "Android")
            {
                // The manager type is looked up by name, so these class names must match the real
                // types, and the as-cast gives null if the type is not a NorronorManager.
                norronorManager = norronorAPI.AddComponent(GenericFunctions.GetType("NorronorManagerWebGL")) as NorronorManager;
            }
            else
            {
                norronorManager = norronorAPI.AddComponent(GenericFunctions.GetType("NorronorManagerUnity")) as NorronorManager;
            }
            
            // The REST manager lives on its own persistent object and is initialized right after
            // being added.
            GameObject userManager = new GameObject("_SELLEREXUserManager");
            Object.DontDestroyOnLoad(userManager);
            norronorRESTManager = userManager.AddComponent<NorronorRESTManager>(); 
			norronorRESTManager.Initialize();
            
            if (euroVision)
            {
                norronorManager.allowSpecialSELLEREXCalls = false;
                SELLEREXUserManager.LoadMainUser();
            }
        }
        
		// Runs for every branding, so Init must have run even when no service objects are created.
		medalProgression = Globals["MedalProgression"].d;

        // overrideEnableLogging is private and only set here, as true, so on a WebGL player
        // logging is turned off.
        if (Application.platform == RuntimePlatform.WebGLPlayer && overrideEnableLogging)
        {
            enableLogging = false;
        }

        // The scene change is the last step, after all statics above are set.
        Application.LoadLevel ("Loading");
    }
    
    public static void CopyFromGlobalsToGameData()
    {
		// Dictionaries are assigned by reference, so afterwards these fields and the Globals
		// entries share the same objects, and edits through either show in both.
		playerDetails = Globals["PlayerDetails"].d;
		opponentDetails = Globals["OpponentDetails"].d;
		keeperDetails = Globals["KeeperDetails"].d;
		defenderDetails = Globals["DefenderDetails"].d;
		
		playerBoostsInventory = Globals["PlayerBoostsInventory"].d;
		// The equipped lists are copied into new string lists, so changes to them reach Globals
		// only through CopyFromGameDataToGlobals.
		playerBoostsEquipped = new List<string>();
		foreach (DicEntry e in Globals["PlayerBoostsEquipped"].l)
		{
			playerBoostsEquipped.Add(e.s);
		}
		opponentBoostsInventory = Globals["OpponentBoostsInventory"].d;
		opponentBoostsEquipped = new List<string>();
		foreach (DicEntry e in Globals["OpponentBoostsEquipped"].l)
		{
			opponentBoostsEquipped.Add(e.s);
		}
		
		playerKitBallEquipped = Globals["PlayerKitBallEquipped"].s;
		opponentKitBallEquipped = Globals["OpponentKitBallEquipped"].s;
		
		playerUpgradePitchEquipped = Globals["PlayerUpgradePitchEquipped"].s;
		opponentUpgradePitchEquipped = Globals["OpponentUpgradePitchEquipped"].s;
		
		firstTimeUser = Globals["FirstTimeUser"].b;
		
		freeKickScenarios = Globals["FreeKickScenarios"].i;
		soundDebug = Globals["SoundDebug"].b;
		ballDebugLines = Globals["BallDebugLines"].b;
		ballArrow = Globals["BallArrow"].b;
 		forceGameMode = Globals["ForceGameMode"].b;
		forcedGameMode = Globals["ForcedGameMode"].s;
		forcedGameModeNumber = Globals["ForcedGameModeNumber"].i;
		noSoundOverride = Globals["NoSoundOverride"].b;
		
		saveUserDetails = Globals["SaveUserDetails"].b;
		loadUserDetails = Globals["LoadUserDetails"].b;
		deleteUserDetails = Globals["DeleteUserDetails"].b;
    }
	
    public static void CopyFromGameDataToGlobals()
    {
		// Reassigning a dictionary matters only if a field was pointed at a different dictionary.
		// The equipped lists are rebuilt below by wrapping each string in a new DicEntry.
		Globals["PlayerDetails"].d = playerDetails;
		Globals["OpponentDetails"].d = opponentDetails;
		Globals["KeeperDetails"].d = keeperDetails;
		Globals["DefenderDetails"].d = defenderDetails;
		
		Globals["PlayerBoostsInventory"].d = playerBoostsInventory;
		// Clearing first keeps the stored list an exact copy, with no old entries left and none
		// doubled.
		Globals["PlayerBoostsEquipped"].l.Clear();
		foreach (string e in playerBoostsEquipped)
		{
			Globals["PlayerBoostsEquipped"].l.Add(new DicEntry(e));
		}
		Globals["OpponentBoostsInventory"].d = opponentBoostsInventory;
		Globals["OpponentBoostsEquipped"].l.Clear();
		foreach (string e in opponentBoostsEquipped)
		{
			Globals["OpponentBoostsEquipped"].l.Add(new DicEntry(e));
		}
		
		Globals["PlayerKitBallEquipped"].s = playerKitBallEquipped;
		Globals["OpponentKitBallEquipped"].s = opponentKitBallEquipped;
		
		Globals["PlayerUpgradePitchEquipped"].s = playerUpgradePitchEquipped;
		Globals["OpponentUpgradePitchEquipped"].s = opponentUpgradePitchEquipped;
		
		Globals["FirstTimeUser"].b = firstTimeUser;
		Globals["FreeKickScenarios"].i = freeKickScenarios;
		Globals["SoundDebug"].b = soundDebug;
		Globals["BallDebugLines"].b = ballDebugLines;
		Globals["BallArrow"].b = ballArrow;
 		Globals["ForceGameMode"].b = forceGameMode;
		Globals["ForcedGameMode"].s = forcedGameMode;
		Globals["ForcedGameModeNumber"].i = forcedGameModeNumber;
		Globals["NoSoundOverride"].b = noSoundOverride;
		
		Globals["SaveUserDetails"].b = saveUserDetails;
		Globals["LoadUserDetails"].b = loadUserDetails;
		Globals["DeleteUserDetails"].b = deleteUserDetails;
    }
}
