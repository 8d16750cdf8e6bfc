using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the host example does, in a fresh temporary folder, and builds the smallest
/// interface the tested paths touch. The engine and the game keep static state, so tests run one
/// at a time and each starts from Boot.
/// </summary>
public static class Host
{
	public static readonly List<string> Log = new List<string>();
	public static readonly List<string> Errors = new List<string>();

	static Host()
	{
		Application.logMessageReceived += (message, stack, type) =>
		{
			Log.Add(message);
			if (type == LogType.Exception || type == LogType.Error) Errors.Add(message + "\n" + stack);
		};
	}

	public static string NewFolder()
	{
		return Directory.CreateTempSubdirectory("game").FullName;
	}

	/// <summary>The boot of the host example, for a second of game time.</summary>
	public static void Boot(string aFolder)
	{
		Engine.Reset();
		Log.Clear();
		Errors.Clear();
		CameraManager.cameraList.Clear();
		SELLEREXUserManager.isInitialized = false;
		TournamentManager.currentTournament = null;
		TournamentManager.isTournamentActive = false;
		GameData.gameMode = null;
		Data.quality = "Fantastic";
		Data.muteAllSound = false;
		Data.sfx = Data.music = true;
		Program.Main(new[] { "1", aFolder });
	}

	public static string Boot()
	{
		string folder = NewFolder();
		Boot(folder);
		return folder;
	}

	/// <summary>
	/// The "Interface" object with its camera, and a blank inactive object for each panel field.
	/// aSetup adds what a test needs to the panels before the interface wakes; the script itself
	/// stays disabled, so it does not start the menus.
	/// </summary>
	public static InterfaceScript Interface(Action<InterfaceScript> aSetup = null)
	{
		GameObject root = new GameObject("Interface");
		root.SetActive(false);
		GameObject camera = new GameObject("Camera");
		camera.transform.parent = root.transform;
		camera.AddComponent<Camera>();
		InterfaceScript ui = root.AddComponent<InterfaceScript>();
		ui.enabled = false;
		foreach (FieldInfo field in typeof(InterfaceScript).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (field.FieldType != typeof(GameObject)) continue;
			GameObject panel = new GameObject(field.Name);
			panel.SetActive(false);
			field.SetValue(ui, panel);
		}
		if (aSetup != null) aSetup(ui);
		root.SetActive(true);
		return ui;
	}

	/// <summary>
	/// Builds under aParent the blank children that aParts name, one a line as in a .prefab
	/// placeholder: a path, then its component types (UnityEngine's, NGUI's or the game's).
	/// </summary>
	public static void Parts(GameObject aParent, params string[] aParts)
	{
		foreach (string line in aParts)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			Transform t = aParent.transform;
			foreach (string name in words[0] == "." ? new string[0] : words[0].Split('/'))
			{
				Transform next = t.Find(name);
				if (next == null) { next = new GameObject(name).transform; next.parent = t; }
				t = next;
			}
			for (int i = 1; i < words.Length; i++)
			{
				Type type = typeof(GameObject).Assembly.GetType("UnityEngine." + words[i]) ?? typeof(GameObject).Assembly.GetType(words[i]) ?? typeof(InterfaceScript).Assembly.GetType(words[i]);
				if (t.gameObject.GetComponent(type) == null) t.gameObject.AddComponent(type);
			}
		}
	}

	/// <summary>
	/// Adds T to a blank panel with the parts named, and for each of its public GameObject or
	/// engine and NGUI component fields that the scene would set, the child named after the field.
	/// </summary>
	public static T Panel<T>(GameObject aPanel, params string[] aParts) where T : Component
	{
		Parts(aPanel, aParts);
		T script = aPanel.GetComponent<T>() ?? aPanel.AddComponent<T>();
		foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			bool isObject = field.FieldType == typeof(GameObject);
			bool isWidget = typeof(Component).IsAssignableFrom(field.FieldType) && field.FieldType.Assembly == typeof(GameObject).Assembly && !field.FieldType.IsAbstract;
			if (field.GetValue(script) != null || !(isObject || isWidget)) continue;
			Parts(aPanel, field.Name);
			GameObject child = aPanel.transform.Find(field.Name).gameObject;
			field.SetValue(script, isObject ? child : (object)(child.GetComponent(field.FieldType) ?? child.AddComponent(field.FieldType)));
		}
		return script;
	}

	/// <summary>
	/// A prefab that the scene would reference: a blank template with aParts, kept under an
	/// inactive holder so that only its copies run.
	/// </summary>
	public static GameObject Prefab(string aName, params string[] aParts)
	{
		GameObject holder = new GameObject("Prefabs");
		holder.SetActive(false);
		GameObject prefab = new GameObject(aName);
		prefab.transform.parent = holder.transform;
		Parts(prefab, aParts);
		return prefab;
	}

	/// <summary>The news ticker with its item prefab.</summary>
	public static NewsTickerPanel News(InterfaceScript anUI)
	{
		NewsTickerPanel news = Panel<NewsTickerPanel>(anUI._newsTickerPanel, "news/Background");
		news.newsItem = Prefab("NewsItem", ". DestroyAfterTime", "Icon UISprite TweenColor", "IconAvatar UITexture TweenColor", "Border",
			"Label UILabel TweenAlpha TypewriterEffect Blink", "Background BoxCollider UIButtonMessage UIButton");
		return news;
	}

	/// <summary>
	/// The interface with the panels that every menu screen reaches: the news ticker, the top bar
	/// and the menu, and the camera dummies of the menu scene. aSetup adds a screen's own.
	/// </summary>
	public static InterfaceScript Screens(Action<InterfaceScript> aSetup = null)
	{
		foreach (string dummy in new[] { "MenuCamera_Dummy", "TitleCamera_Dummy", "CustomizePlayerCamera_Dummy" })
			new GameObject(dummy).AddComponent<TweenPosition>();
		return Interface(ui => {
			News(ui);
			ui._informationPanel.name = "InformationPanel";
			Panel<InformationPanel>(ui._informationPanel, "TopBar/ProfileButton/NameLabel UILabel", "TopBar/Menu/Cash/CashButton UILabel",
				"TopBar/Menu/Coins/CoinsButton UILabel", "TopBar/Header/HeaderLabel UILabel");
			Panel<MenuPanel>(ui._menuPanel, "VersionLabel UILabel", "LogoContainer", "menuButtons/MenuAchievementsButton/TrophyIcon UISprite",
				"collectCoinsButton BoxCollider UIButton", "collectCoinsLabel UILabel");
			Parts(ui._dialoguePanel, "DialogueFreeBundle TweenScale", "DialoguePractice TweenScale", "DialogueNotEnoughEuroCoins TweenScale");
			if (aSetup != null) aSetup(ui);
		});
	}

	/// <summary>Five shot icons under aParent, Ball1 to Ball5 with their HitIcon.</summary>
	public static string[] Balls(string aParent)
	{
		List<string> parts = new List<string>();
		for (int i = 1; i <= 5; i++) parts.AddRange(new[] { aParent + "/Ball" + i + " UISprite", aParent + "/Ball" + i + "/HitIcon UISprite" });
		return parts.ToArray();
	}

	/// <summary>The interface with what a match's overlay, comments and practice overlay look up.</summary>
	public static InterfaceScript MatchInterface(Action<InterfaceScript> aSetup = null)
	{
		return Interface(ui => {
			InterfacePanel panel = Panel<InterfacePanel>(ui._interfacePanel, "playerTimer/FillSprite UISprite", "opponentTimer/FillSprite UISprite",
				"playerTimer Blink UISprite", "opponentTimer Blink UISprite", "roundLabel UILabel Blink", "Score/ScoreValue UILabel",
				"OpponentScore/ScoreValue UILabel", "PlayerBoostContainer", "OpponentBoostContainer", "Hits",
				"TopBar/ProfileButton/PlayerAvatar UIButton UIButtonMessage", "TopBar/Interface/OpponentButton/OpponentAvatar UIButton UIButtonMessage");
			Parts(ui._interfacePanel, Balls("Balls"));
			Parts(ui._interfacePanel, Balls("EnemyBalls"));
			panel.boostPrefab = Prefab("Boost", ". UISprite", "Icon UISprite", "Value UILabel");
			Panel<CommentsPanel>(ui._commentsPanel, "bonusContainer TweenPosition TweenAlpha UISprite", "bonusHeader TweenScale",
				"bonusBall/Value UILabel", "bonusTime/Value UILabel", "bonusStrength/Value UILabel", "bonusCurve/Value UILabel",
				"bonusBall TweenAlpha", "bonusTime TweenAlpha", "bonusStrength TweenAlpha", "bonusCurve TweenAlpha");
			Panel<PracticeInterfacePanel>(ui._practiceInterfacePanel, Balls("Balls"));
			if (aSetup != null) aSetup(ui);
		});
	}

	/// <summary>A practice or match of aChallenge, as the game creates it, with the interface it needs.</summary>
	public static GameMode Match(string aChallenge, bool aPractice)
	{
		Interface();
		GameModeManager.StoreGameMode(aChallenge, aPractice);
		return GameModeManager.CreateGameMode();
	}
}
