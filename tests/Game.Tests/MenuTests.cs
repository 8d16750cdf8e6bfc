using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The menu and the screens it opens, as the offline edition starts them.</summary>
public class MenuTests
{
	private static InterfaceScript Menu(System.Action<InterfaceScript> aSetup = null)
	{
		Host.Boot();
		InterfaceScript ui = Host.Screens(aSetup);
		ui.enabled = true;
		Engine.Run(4f);
		return ui;
	}

	[Fact]
	public void TheOfflineStartGoesStraightToTheMenu()
	{
		InterfaceScript ui = Menu();
		Assert.True(ui._menuPanel.activeSelf);
		Assert.True(ui._informationPanel.activeSelf);
		Assert.True(ui._optionsPanel.activeSelf);
		Assert.Equal("Version: " + Data.versionNumber, ui._menuPanel.transform.Find("VersionLabel").GetComponent<UILabel>().text);
		Assert.Equal(InterfaceScript.curPanel.MENU, InterfaceScript._panel);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FreeCoinsAreCollectedOnceThenTheCountdownRuns()
	{
		InterfaceScript ui = Menu();
		MenuPanel menu = ui._menuPanel.GetComponent<MenuPanel>();
		int coins = SELLEREXUserManager.mainUser.inventory.coins;
		ui.OnButton("CollectCoinsButton");
		Assert.Equal(coins + 100, SELLEREXUserManager.mainUser.inventory.coins);
		Assert.True(menu.updateCoinTimer);
		Assert.False(menu.collectCoinsButton.GetComponent<BoxCollider>().enabled);
		Assert.Equal((coins + 100) + " :coin:", ui._informationPanel.transform.Find("TopBar/Menu/Coins/CoinsButton").GetComponent<UILabel>().text);

		float secondsLeft = menu.secondsLeft;
		Engine.Run(1f);
		Assert.InRange(menu.secondsLeft, secondsLeft - 1.1f, secondsLeft - 0.9f);
		ui.OnButton("CollectCoinsButton");
		Assert.Equal(coins + 100, SELLEREXUserManager.mainUser.inventory.coins);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AFirstTimeUserIsOfferedTheFreeBundleAndThanksGivesItsBoosts()
	{
		InterfaceScript ui = Menu();
		Engine.Run(3f);
		Assert.True(ui._dialoguePanel.transform.Find("DialogueFreeBundle").gameObject.activeSelf);

		ui.OnButton("DialogueFreeBundleThanksButton");
		Engine.Run(1f);
		SELLEREXUserDetails.Inventory inventory = SELLEREXUserManager.mainUser.inventory;
		Assert.Equal(3, inventory.GetItemQuantity("PowerShot"));
		Assert.Equal(3, inventory.GetItemQuantity("WetGloves"));
		Assert.Equal(3, inventory.GetItemQuantity("TargetMagnet"));
		Assert.True(SELLEREXUserManager.mainUser.profile.misc.freebieCollected);
		Assert.True(ui._dialoguePanel.transform.Find("DialoguePractice").gameObject.activeSelf);
		Assert.False(GameData.firstTimeUser);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheSoundAndQualityOptionsToggleAndSurviveARestart()
	{
		string folder = Host.NewFolder();
		Host.Boot(folder);
		InterfaceScript ui = Host.Screens();
		ui.enabled = true;
		Engine.Run(4f);
		ui.OnButton("AudioToggleButton");
		Assert.True(Data.muteAllSound);
		Assert.True(Scripts.audioManager.GetMusic("MainTheme").mute);
		ui.OnButton("EffectsQualityToggleButton");
		Assert.Equal("Fastest", Data.quality);

		Host.Boot(folder);
		Assert.True(Data.muteAllSound);
		Assert.Equal("Fastest", Data.quality);
		ui = Host.Screens();
		ui.OnButton("AudioToggleButton");
		ui.OnButton("EffectsQualityToggleButton");
		Assert.False(Data.muteAllSound);
		Assert.Equal("Simple", Data.quality);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EscapeInTheMenuQuits()
	{
		Menu();
		Assert.False(Engine.quitRequested);
		Input.keysUp.Add(KeyCode.Escape);
		Engine.Step();
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void PlayFriendBuildsFifteenAvatarsThatSendToTheInterface()
	{
		InterfaceScript ui = Menu(u => {
			u._searchFriendPanel.name = "SearchFriendPanel";
			Host.Panel<SearchFriendPanel>(u._searchFriendPanel, "PanelContainer").SearchPlayerPrefab = Host.Prefab("SearchPlayer", ". UIButtonMessage");
		});
		ui.OnButton("PlayFriendButton");
		Engine.Run(1f);

		Transform avatars = ui._searchFriendPanel.transform.Find("PanelContainer");
		Assert.Equal(15, avatars.childCount);
		foreach (Transform avatar in avatars)
		{
			Assert.Equal("OpponentAvatar", avatar.name);
			Assert.Equal(ui.gameObject, avatar.GetComponent<UIButtonMessage>().target);
		}
		Assert.Equal(new Vector3(290, -120, 1), avatars.GetChild(14).localPosition);
		Assert.Empty(Host.Errors);
	}
}
