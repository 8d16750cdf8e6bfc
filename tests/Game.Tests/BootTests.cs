/*
 * Boot-level tests that run the game through Host.Boot and then read the static game state it
 * leaves behind: the user file saved and loaded again, the data tables, settings kept across a
 * restart, and pausing. Host.Boot resets the shared state and clears the log before each boot.
 * Calling it twice on one folder therefore acts as a restart that finds the files the first boot
 * wrote.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void TheBootSavesANewUserThenLoadsItAndBuildsTheGameScene()
	{
		// A fresh folder holds no user file, so the first boot has to create and save one, and the
		// second Boot on the same folder takes the load path.
		string folder = Host.NewFolder();
		Host.Boot(folder);

		Assert.Empty(Host.Errors);
		Assert.True(File.Exists(Path.Combine(folder, "User", "ESFUserDetails.dat")));
		Assert.Contains(Host.Log, l => l.Contains("Save(). UserDetails saved!"));
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.NotNull(Data.Shared["Challenges"].d["FreeKick1"]);
		Assert.NotNull(CameraManager.activeCamera.GetComponent<Camera>());
		Assert.Equal(CameraManager.activeCameraScript, CameraManager.activeCamera.GetComponent<CameraScript>());
		Assert.Equal("Stadium_Prefab", StadiumManager.stadium.name);
		Assert.NotNull(StadiumManager.stadium.transform.Find("FootballFieldLow").GetComponent<Renderer>());
		Assert.NotNull(GameObject.Find("StartUp"));

		// Host.Boot clears Log, so the loaded-profile message can only come from this second boot.
		Host.Boot(folder);
		Assert.Empty(Host.Errors);
		Assert.Contains(Host.Log, l => l.Contains("Load(). File exist. Profile loaded!"));
	}

	[Fact]
	public void DataLoadsEachKindOfEntry()
	{
		// Loads the tables directly, without booting the game.
		Data.Load();
		// One numeric entry is read both as int and as float, and both give 50000.
		DicEntry levelSeven = Data.Shared["Levels"].d["7"].d["XP"];
		Assert.Equal(50000, levelSeven.i);
		Assert.Equal(50000f, levelSeven.f);
		Assert.Equal(1f, Data.Shared["Misc"].d["MusicVolume"].f);
		Assert.True(Data.Shared["Rules"].d["FreeKick"].d["Keeper"].b);
		Assert.Equal(DicEntry.EntryType.LIST, Data.Shared["Rules"].d["FreeKick"].d["BoostsAllowed"].type);
		Assert.Contains(Data.Shared["Rules"].d["FreeKick"].d["BoostsAllowed"].l, e => e.s == "PowerShot");
		Assert.Equal(DicEntry.EntryType.STRING, Data.Shared["Tournaments"].d["Tournament99"].d["Challenge"].type);
		Assert.Equal(30f, Data.Shared["AIData"].d["Level1_1"].d["TotalChance"].f);
		Assert.Empty(Data.GetGlobals()["PlayerBoostsEquipped"].l);
	}

	[Fact]
	public void SettingsAndGlobalsSurviveARestart()
	{
		string folder = Host.NewFolder();
		Host.Boot(folder);
		// Both values differ from the defaults Host.Boot sets (Fantastic quality, sound not
		// muted), so after the restart they can only come from the file saved here.
		Data.quality = "Simple";
		Data.muteAllSound = true;
		GameData.firstTimeUser = false;
		UserData.Save();

		Host.Boot(folder);
		Assert.Equal("Simple", Data.quality);
		Assert.True(Data.muteAllSound);
		Assert.False(GameData.firstTimeUser);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PauseFreezesTheGameOnlyWherePausingIsAllowed()
	{
		Host.Boot();
		Assert.True(Data.pausingAllowed);
		Pause.SetState(true);
		Assert.True(Data.pause);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, AudioListener.volume);
		Pause.SetState(false);
		Assert.False(Data.pause);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, AudioListener.volume);

		// With pausing disallowed, SetState(true) changes neither the pause flag nor timeScale.
		Data.pausingAllowed = false;
		Pause.SetState(true);
		Assert.False(Data.pause);
		Assert.Equal(1f, Time.timeScale);
	}
}
