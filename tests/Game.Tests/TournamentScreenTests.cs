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
		anUI = Host.Interface(ui => {
			Host.News(ui);
			ui._tournamentPanel.name = "TournamentPanel";
			panel = Host.Panel<TournamentPanel>(ui._tournamentPanel, "LeftButton BoxCollider", "LeftTournamentButton BoxCollider", "RightButton BoxCollider",
				"RightTournamentButton BoxCollider", "ClippedPanel", "PlayTournamentButton UIButton BoxCollider", "PlayTournamentButton/CostLabel UILabel");
			panel.TournamentButtonPrefab = Host.Prefab("TournamentButton", ". TweenPosition TweenScale TweenRotation UIPanel", "EventNameLabel UILabel UILocalize",
				"FeeAmntLabel UILabel", "RewardLabel UILabel", "Icon UISprite", "Icon/LockedLabel UILabel", "GameModeIcon UISprite", "ShieldFront UITexture", "ShieldBack UITexture");
			Host.Parts(ui._howToPlayPanel, ". TweenRotation");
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
}
