using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The tournament screens: the carousel of cards, the how-to and the knock-out.</summary>
public class TournamentScreenTests
{
	private static TournamentPanel Open(out InterfaceScript anUI)
	{
		Host.Boot();
		TournamentManager.lastSelectedTournament = -1;
		TournamentPanel panel = null;
		anUI = Host.Screens(ui => {
			ui._tournamentPanel.name = "TournamentPanel";
			panel = Host.Panel<TournamentPanel>(ui._tournamentPanel, "LeftButton BoxCollider", "LeftTournamentButton BoxCollider", "RightButton BoxCollider",
				"RightTournamentButton BoxCollider", "ClippedPanel", "PlayTournamentButton UIButton BoxCollider", "PlayTournamentButton/CostLabel UILabel");
			panel.TournamentButtonPrefab = Host.Prefab("TournamentButton", ". TweenPosition TweenScale TweenRotation UIPanel", "EventNameLabel UILabel UILocalize",
				"FeeAmntLabel UILabel", "RewardLabel UILabel", "Icon UISprite", "Icon/LockedLabel UILabel", "GameModeIcon UISprite", "ShieldFront UITexture", "ShieldBack UITexture");
			ui._howToPlayPanel.name = "HowToPlayPanel";
			Host.Panel<HowToPlayPanel>(ui._howToPlayPanel, ". TweenRotation", "PanelContainer/HowToBG/DescriptionLabel UILabel UILocalize", "PanelContainer/HowToBG/EventNameLabel UILabel UILocalize");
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
			Host.Panel<KnockOutPanel>(ui._knockOutPanel, parts.ToArray());
		});
		anUI.OnButton("TournamentButton");
		Engine.Run(2f);
		return panel;
	}

	private static void AssertMiddleCard(TournamentPanel aPanel, int aTournament, bool anUnlocked)
	{
		Transform cards = aPanel.transform.Find("ClippedPanel");
		Assert.Equal(3, cards.childCount);
		Transform middle = cards.Find(aTournament.ToString());
		Assert.Equal(4, middle.GetComponent<UIPanel>().depth);
		Dictionary<string, DicEntry> data = Data.Shared["Tournaments"].d["Tournament" + aTournament].d;
		Assert.Equal(data["Fee"].i + ":coin:", middle.Find("FeeAmntLabel").GetComponent<UILabel>().text);
		Assert.Equal(data["Fee"].i + ":coin:", aPanel.transform.Find("PlayTournamentButton/CostLabel").GetComponent<UILabel>().text);
		Assert.Equal(anUnlocked ? data["Icon"].s : "LockIcon", middle.Find("Icon").GetComponent<UISprite>().spriteName);
		Assert.Equal(anUnlocked, aPanel.transform.Find("PlayTournamentButton").GetComponent<UIButton>().isEnabled);
		Assert.Equal(data, aPanel.tournamentData);
	}

	[Fact]
	public void TheCardsShowFeeAndLockAndSlidingKeepsTheMiddleCardInStep()
	{
		InterfaceScript ui;
		TournamentPanel panel = Open(out ui);
		AssertMiddleCard(panel, 1, true);
		Assert.Equal("Level 9", panel.transform.Find("ClippedPanel/10/Icon/LockedLabel").GetComponent<UILabel>().text);

		GameObject left = panel.transform.Find("LeftButton").gameObject;
		panel.SendMessage("OnButton", left);
		Engine.Run(2f);
		AssertMiddleCard(panel, 10, false);
		panel.SendMessage("OnButton", left);
		Engine.Run(2f);
		AssertMiddleCard(panel, 9, false);

		GameObject right = panel.transform.Find("RightButton").gameObject;
		panel.SendMessage("OnButton", right);
		Engine.Run(2f);
		panel.SendMessage("OnButton", right);
		Engine.Run(2f);
		AssertMiddleCard(panel, 1, true);
		panel.SendMessage("OnButton", right);
		Engine.Run(2f);
		AssertMiddleCard(panel, 2, false);
		Assert.True(left.GetComponent<BoxCollider>().enabled);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void HowToShowsTheChosenTournamentsTitleAndTextAndBackReturnsToTheMenu()
	{
		InterfaceScript ui;
		TournamentPanel panel = Open(out ui);
		GameObject howTo = new GameObject("HowToButton");
		panel.SendMessage("OnButton", howTo);
		ui.OnButton("HowToButton");
		Engine.Run(0.5f);
		Transform texts = ui._howToPlayPanel.transform.Find("PanelContainer/HowToBG");
		Assert.Equal(Localization.Get("HowToTitle1"), texts.Find("EventNameLabel").GetComponent<UILabel>().text);
		Assert.Equal(Localization.Get("HowToTrnmnt1"), texts.Find("DescriptionLabel").GetComponent<UILabel>().text);

		ui.OnButton("BackButton");
		Engine.Run(1.5f);
		Assert.True(ui._menuPanel.activeSelf);
		Assert.Equal(InterfaceScript.curPanel.MENU, InterfaceScript._panel);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PlayTournamentFillsTheQuarterFinalsWithTheUserAndSevenOpponents()
	{
		InterfaceScript ui;
		Open(out ui);
		ui.OnButton("PlayTournamentButton");
		Engine.Run(2f);

		Assert.Equal(TOURNAMENT_STATE.QUARTERFINAL, TournamentManager.currentTournament.state);
		Assert.Equal(8, SELLEREXUserManager.users.Count);
		Transform quarterFinal = ui._knockOutPanel.transform.Find("QuarterFinal");
		List<string> names = new List<string>();
		for (int bracket = 0; bracket < 4; bracket++)
			foreach (string player in new[] { "Player0", "Player1" })
			{
				Transform slot = quarterFinal.Find("Bracket" + bracket + "/" + player);
				Assert.True(slot.Find("Avatar").gameObject.activeSelf);
				names.Add(slot.Find("NameLabel").GetComponent<UILabel>().text);
			}
		Assert.Equal(SELLEREXUserManager.users.ConvertAll(u => u.profile.nick_name), names);
		Assert.Equal(Localization.Get("PlayersReadyLabel"), quarterFinal.Find("Bracket0/StatusLabel").GetComponent<UILabel>().text);
		Assert.Empty(Host.Errors);
	}
}
