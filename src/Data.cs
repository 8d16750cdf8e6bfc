using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// The shared tables (SharedData.txt), the globals (Globals.txt) and the settings of this build.
/// Both files are JSON, read with MiniJSON into DicEntry trees.
/// </summary>
public static class Data
{
	public static Dictionary<string, DicEntry> Shared;
	private static Dictionary<string, DicEntry> globals;

	public static string branding = "Zennodor";
	public static string platform = "Standalone";
	public static string scene = "Game";
	public static string versionNumber = "1.0.0";
	public static string quality = "Fantastic";

	public static bool debug = false;
	public static bool cheats = false;
	public static bool pause = false;
	public static bool pausingAllowed = false;
	public static bool music = true;
	public static bool sfx = true;
	public static bool muteAllSound = false;

	public static void Load()
	{
		Shared = Read("SharedData");
		globals = Read("Globals");
		Debug.Log("[Data] Load(). Shared tables loaded: " + string.Join(", ", Shared.Keys));
	}

	public static Dictionary<string, DicEntry> GetGlobals()
	{
		return globals;
	}

	private static Dictionary<string, DicEntry> Read(string aName)
	{
		TextAsset asset = Resources.Load<TextAsset>(aName);
		return DicEntry.FromObject(Json.Deserialize(asset.text)).d;
	}
}
