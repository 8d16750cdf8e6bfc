/*
 * Opens the player editor from the menu, presses its buttons through SendMessage as the interface
 * does, and checks what Done saves and what Cancel puts back. Open boots the game and adds the two
 * preview dummies. It then builds the editor's parts, nine country buttons among them, enables the
 * interface and runs it before pressing the menu's customize button. The tests that boot again on
 * the same folder read the saved profile back.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The player editor, opened from the menu.</summary>
public class CustomizeTests
{
	private static InterfaceScript Open(string aFolder)
	{
		Host.Boot(aFolder);
		new GameObject("SoccerPlayerMale_Dummy");
		new GameObject("SoccerPlayerFemale_Dummy");
		InterfaceScript ui = Host.Screens(u => {
			List<string> parts = new List<string> { "ShirtnumberLabel UILabel", "LeftButton", "RightButton", "CountryContainer/CountryLeftButton UISprite BoxCollider",
				"CountryContainer/CountryRightButton UISprite BoxCollider", "SexContainer/MaleButton UISprite", "SexContainer/FemaleButton UISprite" };
			for (int i = 0; i < 9; i++) parts.AddRange(new[] { "CountryContainer/CountryButton" + i + " UISprite", "CountryContainer/CountryButton" + i + "/Icon UISprite", "CountryContainer/CountryButton" + i + "/Label UILabel" });
			Host.Panel<CustomizePlayerPanel>(u._customizePlayerPanel, parts.ToArray());
		});
		// Host.Screens leaves the script disabled, so enabling it here starts the menus, and four
		// seconds let them settle before the button is pressed.
		ui.enabled = true;
		Engine.Run(4f);
		ui.OnButton("MenuCustomizeButton");
		Engine.Run(0.5f);
		return ui;
	}

	private static void Press(InterfaceScript anUI, string aButton)
	{
		anUI._customizePlayerPanel.SendMessage("OnButton", anUI._customizePlayerPanel.transform.Find(aButton).gameObject);
	}

	[Fact]
	public void DoneSavesTeamGenderSkinAndNumberAndARestartLoadsThem()
	{
		string folder = Host.NewFolder();
		InterfaceScript ui = Open(folder);
		SELLEREXUserDetails.Profile profile = SELLEREXUserManager.mainUser.profile;
		// RightButton is expected to pick the skin after the current one in
		// CustomizePlayerPanel.skins, and PlusButton to raise the number by one.
		string skin = CustomizePlayerPanel.skins[CustomizePlayerPanel.skins.IndexOf(profile.skin) + 1];
		int number = profile.number + 1;
		Press(ui, "RightButton");
		Press(ui, "SexContainer/FemaleButton");
		ui._customizePlayerPanel.SendMessage("OnButton", "PlusButton");
		Transform country = ui._customizePlayerPanel.transform.Find("CountryContainer/CountryButton2");
		Assert.Equal("BEL", country.Find("Label").GetComponent<UILabel>().text);
		Press(ui, "CountryContainer/CountryButton2");
		// One frame lets the preview swap in the Belgian model under the female dummy.
		Engine.Step();
		Assert.Equal("FemaleSoccerPlayerBelgiumDummy_Prefab", GameObject.Find("SoccerPlayerFemale_Dummy").transform.GetChild(0).name);
		ui.OnButton("DoneButton");
		Assert.True(ui._menuPanel.activeSelf);
		// Picking Female changes only the profile; the shared team table stays Male.
		Assert.Equal("Male", Data.Shared["Teams"].d["Belgium"].d["Gender"].s);

		Host.Boot(folder);
		profile = SELLEREXUserManager.mainUser.profile;
		Assert.Equal("Belgium", profile.team);
		Assert.Equal("Female", profile.gender);
		Assert.Equal(skin, profile.skin);
		Assert.Equal(number, profile.number);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CancelPutsBackTheSkinForThePreviewAndTheNextDone()
	{
		InterfaceScript ui = Open(Host.NewFolder());
		string skin = SELLEREXUserManager.mainUser.profile.skin;
		Press(ui, "RightButton");
		// CustomizePlayerPanel.skin holds the preview's skin as static state, which outlives
		// closing the panel.
		Assert.NotEqual(skin, CustomizePlayerPanel.skin);
		ui.OnButton("CancelButton");
		// One and a half seconds for the panel's closing to finish.
		Engine.Run(1.5f);
		Assert.False(ui._customizePlayerPanel.activeSelf);

		ui.OnButton("MenuCustomizeButton");
		Engine.Run(0.5f);
		Assert.Equal(skin, CustomizePlayerPanel.skin);
		ui.OnButton("DoneButton");
		// Done after reopening saves the skin that Cancel restored, not the one previewed before
		// the cancel.
		Assert.Equal(skin, SELLEREXUserManager.mainUser.profile.skin);
		Assert.Empty(Host.Errors);
	}
}
