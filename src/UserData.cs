using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Keeps the settings in Data and the globals in PlayerPrefs between runs.
/// </summary>
public static class UserData
{
	public static void Save()
	{
		GameData.CopyFromGameDataToGlobals();

		PlayerPrefs.SetInt("MuteAllSound", Data.muteAllSound ? 1 : 0);
		PlayerPrefs.SetInt("SFX", Data.sfx ? 1 : 0);
		PlayerPrefs.SetInt("Music", Data.music ? 1 : 0);
		PlayerPrefs.SetString("Quality", Data.quality);
		PlayerPrefs.SetString("Globals", Json.Serialize(GlobalsAsObject()));
		PlayerPrefs.Save();
		Debug.Log("[UserData] Save(). Settings and globals saved.");
	}

	/// <summary>
	/// Puts the saved settings into Data and the saved globals over those of Globals.txt. Runs
	/// after Data.Load and before GameData.Init.
	/// </summary>
	public static void Load()
	{
		if (!PlayerPrefs.HasKey("Globals"))
		{
			Debug.Log("[UserData] Load(). Nothing saved yet.");
			return;
		}

		Data.muteAllSound = PlayerPrefs.GetInt("MuteAllSound") == 1;
		Data.sfx = PlayerPrefs.GetInt("SFX") == 1;
		Data.music = PlayerPrefs.GetInt("Music") == 1;
		Data.quality = PlayerPrefs.GetString("Quality");

		Dictionary<string, DicEntry> saved = DicEntry.FromObject(Json.Deserialize(PlayerPrefs.GetString("Globals"))).d;
		Dictionary<string, DicEntry> globals = Data.GetGlobals();
		foreach (KeyValuePair<string, DicEntry> pair in saved)
		{
			if (globals.ContainsKey(pair.Key)) globals[pair.Key] = pair.Value;
		}
		Debug.Log("[UserData] Load(). Settings and globals loaded.");
	}

	private static object GlobalsAsObject()
	{
		DicEntry globals = new DicEntry();
		globals.type = DicEntry.EntryType.DICTIONARY;
		globals.d = Data.GetGlobals();
		return globals.ToObject();
	}
}
