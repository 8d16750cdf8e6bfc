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

	/// <summary>A practice or match of aChallenge, as the game creates it, with the interface it needs.</summary>
	public static GameMode Match(string aChallenge, bool aPractice)
	{
		Interface();
		GameModeManager.StoreGameMode(aChallenge, aPractice);
		return GameModeManager.CreateGameMode();
	}
}
