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
		UnityEngine.Random.InitState(0);
		Program.Main(new[] { "1", aFolder });
	}

	public static string Boot()
	{
		string folder = NewFolder();
		Boot(folder);
		return folder;
	}

	/// <summary>
	/// The "Interface" object with its camera, and a blank inactive object for each panel field,
	/// with the tween that opens and closes it.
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
			panel.AddComponent<TweenAlpha>().enabled = false;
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

	/// <summary>The news ticker with its item prefab, whose effects the ticker switches on.</summary>
	public static NewsTickerPanel News(InterfaceScript anUI)
	{
		NewsTickerPanel news = Panel<NewsTickerPanel>(anUI._newsTickerPanel, "news/Background");
		news.newsItem = Prefab("NewsItem", ". DestroyAfterTime", "Icon UISprite TweenColor", "IconAvatar UITexture TweenColor", "Border",
			"Label UILabel TweenAlpha TypewriterEffect Blink", "Background BoxCollider UIButtonMessage UIButton");
		news.newsItem.tag = "NewsDynamic";
		foreach (Behaviour effect in news.newsItem.GetComponentsInChildren<Behaviour>(true)) effect.enabled = effect is UIWidget || effect is UIButton || effect is UIButtonMessage;
		news.newsItem.transform.Find("Background").GetComponent<UIButtonMessage>().functionName = "OnButton";
		return news;
	}

	/// <summary>The news item on show, or null.</summary>
	public static Transform NewsItem()
	{
		Transform news = Scripts.interfaceScript.newsTickerPanelScript.news.transform;
		for (int i = news.childCount - 1; i >= 0; i--)
			if (news.GetChild(i).gameObject.tag == "NewsDynamic") return news.GetChild(i);
		return null;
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

	/// <summary>The tournament cards with their prefab, the how-to and the knock-out brackets.</summary>
	public static TournamentPanel Tournaments(InterfaceScript ui)
	{
		ui._tournamentPanel.name = "TournamentPanel";
		TournamentPanel panel = Panel<TournamentPanel>(ui._tournamentPanel, "LeftButton BoxCollider", "LeftTournamentButton BoxCollider", "RightButton BoxCollider",
			"RightTournamentButton BoxCollider", "ClippedPanel", "PlayTournamentButton UIButton BoxCollider", "PlayTournamentButton/CostLabel UILabel");
		panel.TournamentButtonPrefab = Prefab("TournamentButton", ". TweenPosition TweenScale TweenRotation UIPanel", "EventNameLabel UILabel UILocalize",
			"FeeAmntLabel UILabel", "RewardLabel UILabel", "Icon UISprite", "Icon/LockedLabel UILabel", "GameModeIcon UISprite", "ShieldFront UITexture", "ShieldBack UITexture");
		ui._howToPlayPanel.name = "HowToPlayPanel";
		Panel<HowToPlayPanel>(ui._howToPlayPanel, ". TweenRotation", "PanelContainer/HowToBG/DescriptionLabel UILabel UILocalize", "PanelContainer/HowToBG/EventNameLabel UILabel UILocalize");
		List<string> parts = new List<string> { "TournamentInfo/TournamentLabel UILabel", "TournamentInfo/TrophySprite UISprite", "KnockOutBackButton",
			"KnockOutPlayButton BoxCollider", "CoinToss/CoinParticles", "CoinToss/CoinTossResult UISprite", "CoinToss/StatusLabel UILabel" };
		string[] rounds = { "QuarterFinal", "QuarterFinal", "QuarterFinal", "QuarterFinal", "SemiFinal", "SemiFinal", "Final" };
		for (int bracket = 0; bracket < 7; bracket++)
		{
			string path = rounds[bracket] + "/Bracket" + bracket;
			parts.AddRange(new[] { path + "/VSLabel", path + "/StatusLabel UILabel" });
			foreach (string player in new[] { path + "/Player0", path + "/Player1" })
				parts.AddRange(new[] { player + "/Avatar/Background UISprite", player + "/Avatar/Face UISprite", player + "/Avatar/Number UILabel",
					player + "/AvatarOverlay UISprite", player + "/LevelLabel UILabel", player + "/NameLabel UILabel", player + "/Star" });
		}
		Panel<KnockOutPanel>(ui._knockOutPanel, parts.ToArray());
		return panel;
	}

	/// <summary>Five shot icons under aParent, Ball1 to Ball5 with their HitIcon.</summary>
	public static string[] Balls(string aParent)
	{
		List<string> parts = new List<string>();
		for (int i = 1; i <= 5; i++) parts.AddRange(new[] { aParent + "/Ball" + i + " UISprite", aParent + "/Ball" + i + "/HitIcon UISprite" });
		return parts.ToArray();
	}

	/// <summary>
	/// The menu screens, with what a match's overlay, comments, results and the practice overlay
	/// and results look up.
	/// </summary>
	public static InterfaceScript MatchInterface(Action<InterfaceScript> aSetup = null)
	{
		return Screens(ui => {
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
			Panel<PracticeResultsPanel>(ui._practiceResultsPanel, "playForRealUpsellButton TweenScale");
			Parts(ui._practiceResultsPanel, Balls("balls"));
			Panel<CurrenciesPanel>(ui._currenciesPanel);
			List<string> results = new List<string> { "PanelContainer/QuickMatchButtons/NewMatchContainer", "PanelContainer/TournamentLoseButtons", "PanelContainer/TournamentWinButtons",
				"PanelContainer/SubmitScoreButtons", "PanelContainer/TournamentNextRoundButtons/NextRoundContainer/NextRoundButton/Label UILabel",
				"PanelContainer/Bet/CoinSprite", "PanelContainer/Bet/CoinAmntLabel UILabel", "PanelContainer/ScoreComment UILabel",
				"pitchBonus/Icon UISprite", "pitchBonus/ScoreValue UILabel", "AIpitchBonus/Icon UISprite", "AIpitchBonus/ScoreValue UILabel",
				"coinParticlesLeft ParticleSystem", "coinParticlesRight ParticleSystem", "tournamentCupSprite UISprite" };
			foreach (string side in new[] { "PanelContainer/PlayerPanel", "PanelContainer/OpponentPanel" })
			{
				results.AddRange(new[] { side + "/Score/ScoreValue UILabel", side + "/Score Blink", side + "/Balls Blink", side + "/Won" });
				results.AddRange(Balls(side + "/Balls"));
			}
			Panel<ResultsPanel>(ui._resultsPanel, results.ToArray());
			Tournaments(ui);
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
