/*
 * Tests open the tournament panel from the menu's tournament button and check the card carousel,
 * the how-to screen and the knock-out bracket. Open clears lastSelectedTournament before the
 * screens are built and waits two seconds after the press. AssertMiddleCard requires exactly three
 * cards under ClippedPanel, with the centre one at depth 4, and the fee, the lock icon, the play
 * button and tournamentData must all match the shared Tournaments data. Slide presses an arrow and
 * waits two seconds for the slide to finish.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The tournament screens: the carousel of cards, the how-to and the knock-out.</summary>
public class TournamentScreenTests
{
	private static TournamentPanel Open(out InterfaceScript anUI)
	{
		Host.Boot();
		// With -1 here, the panel opens centred on tournament 1, as the first test asserts.
		TournamentManager.lastSelectedTournament = -1;
		TournamentPanel panel = null;
		anUI = Host.Screens(ui => panel = Host.Tournaments(ui));
		anUI.OnButton("TournamentButton");
		Engine.Run(2f);
		return panel;
	}

	private static void AssertMiddleCard(TournamentPanel aPanel, int aTournament, bool anUnlocked)
	{
		Transform cards = aPanel.transform.Find("ClippedPanel");
		Assert.Equal(3, cards.childCount);
		// The card is found by its child name, the tournament number; depth 4 is what marks it as
		// the middle card.
		Transform middle = cards.Find(aTournament.ToString());
		Assert.Equal(4, middle.GetComponent<UIPanel>().depth);
		Dictionary<string, DicEntry> data = Data.Shared["Tournaments"].d["Tournament" + aTournament].d;
		Assert.Equal(data["Fee"].i + ":coin:", middle.Find("FeeAmntLabel").GetComponent<UILabel>().text);
		Assert.Equal(data["Fee"].i + ":coin:", aPanel.transform.Find("PlayTournamentButton/CostLabel").GetComponent<UILabel>().text);
		// A locked card shows LockIcon in place of its data Icon, and the play button is disabled
		// while it is centred.
		Assert.Equal(anUnlocked ? data["Icon"].s : "LockIcon", middle.Find("Icon").GetComponent<UISprite>().spriteName);
		Assert.Equal(anUnlocked, aPanel.transform.Find("PlayTournamentButton").GetComponent<UIButton>().isEnabled);
		Assert.Equal(data, aPanel.tournamentData);
	}

	/// <summary>An arrow press, and the slide that follows.</summary>
	private static void Slide(TournamentPanel aPanel, string anArrow)
	{
		aPanel.SendMessage("OnButton", aPanel.transform.Find(anArrow).gameObject);
		Engine.Run(2f);
	}

	[Fact]
	public void TheCardsShowFeeAndLockAndSlidingKeepsTheMiddleCardInStep()
	{
		InterfaceScript ui;
		TournamentPanel panel = Open(out ui);
		AssertMiddleCard(panel, 1, true);
		Assert.Equal("Level 9", panel.transform.Find("ClippedPanel/10/Icon/LockedLabel").GetComponent<UILabel>().text);

		// Trace: from 1, Left wraps to 10, and Left again gives 9. Two Rights return to 1, and one
		// more gives 2. Only tournament 1 is unlocked here; card 10 shows "Level 9".
		Slide(panel, "LeftButton");
		AssertMiddleCard(panel, 10, false);
		Slide(panel, "LeftButton");
		AssertMiddleCard(panel, 9, false);
		Slide(panel, "RightButton");
		Slide(panel, "RightButton");
		AssertMiddleCard(panel, 1, true);
		Slide(panel, "RightButton");
		AssertMiddleCard(panel, 2, false);
		Assert.True(panel.transform.Find("LeftButton").GetComponent<BoxCollider>().enabled);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void HowToShowsTheChosenTournamentsTitleAndTextAndBackReturnsToTheMenu()
	{
		InterfaceScript ui;
		TournamentPanel panel = Open(out ui);
		GameObject howTo = new GameObject("HowToButton");
		// The panel receives the press first, so it knows the chosen tournament. The interface
		// press then opens the how-to with tournament 1's title and text.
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
		// Four brackets with two slots each give eight names, read in bracket order. They must
		// equal the users list in order, so users 0 and 1 share Bracket0.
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
