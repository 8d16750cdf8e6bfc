/*
 * Runs one knockout tournament. Initialize reads its name, fee, prize, challenges and unlock level
 * from a data entry, and NextRound moves the state through quarterfinal, semifinal and final. Each
 * round's setup stores that round's challenge as the game mode and updates the knockout panel. The
 * semifinal builds winnerList from score comparisons between pairs of users, and the final
 * compares that list's last two winners, so rounds must run in order. Destroy clears the panel's
 * player icons and removes every user but the first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Tournament
{
	public int playerTotalTournamentScore;
	public bool playerBoostUsed;
	public TournamentData tournamentData;
	public TOURNAMENT_STATE state;
	public bool feePaid;

	public List<int> winnerList;

	KnockOutPanel knockOutPanelScript;
	bool getPlayersInstantly = true;

	public Tournament()
	{
		
	}

	public Tournament Initialize(Dictionary<string, DicEntry> aTournament)
	{
		tournamentData = new TournamentData();
		tournamentData.tournamentName 	= Localization.Get(aTournament["Name"].s);
		tournamentData.tournamentLabel  = Localization.Get(aTournament["Name"].s + "Label");
		tournamentData.unlockLevel 		= aTournament ["UnlockLevel"].i;
		tournamentData.challenge   		= GetCorrectChallenge(aTournament ["Challenge"]);
		tournamentData.icon 			= aTournament ["Icon"].s;
		tournamentData.fee 				= aTournament ["Fee"].i;
		tournamentData.prize 			= aTournament ["Prize"].i;
		tournamentData.XP 				= aTournament ["XP"].i;

		// difficulty is filled only in euroVision mode, one entry per round; level 8 and any level
		// outside 1 to 7 get Easy, Medium, Hard.
		if(GameData.euroVision)
		{
			switch(SELLEREXUserManager.mainUser.profile.level)
			{
				case 1:
				case 2:
				case 3:
					tournamentData.difficulty = new List<string>{ "Easy", "Easy", "Easy" };
					break;
				case 4:
				case 5:
					tournamentData.difficulty = new List<string>{ "Easy", "Easy", "Medium" };
					break;
				case 6:
				case 7:
					tournamentData.difficulty = new List<string>{ "Easy", "Medium", "Medium" };
					break;
				case 8:
					tournamentData.difficulty = new List<string>{ "Easy", "Medium", "Hard" };
					break;
				default:
					tournamentData.difficulty = new List<string>{ "Easy", "Medium", "Hard" };
					break;
			}
		}

		// Cached because the round setups and Destroy call the panel directly.
		knockOutPanelScript = Scripts.interfaceScript.knockOutPanelScript;

		return this;
	}

	List<string> GetCorrectChallenge(DicEntry anEntry)
	{
		List<string> vChallenge = new List<string>();

		// A single challenge name is used for all three rounds; a list is taken in order and
		// padded below by repeating its last entry, so A, B becomes A, B, B.
		if(anEntry.type == DicEntry.EntryType.STRING)
		{
			vChallenge = new List<string>{ anEntry.s, anEntry.s, anEntry.s };
		}
		else if(anEntry.type == DicEntry.EntryType.LIST)
		{
			foreach(DicEntry vEntry in anEntry.l)
			{
				vChallenge.Add(vEntry.s);
			}
		}

		while(vChallenge.Count < 3)
		{
			vChallenge.Add(vChallenge[vChallenge.Count-1]);
		}

		// In ESFTournament mode only the first challenge is kept, and the other two rounds get
		// random free kicks; int Random.Range excludes 21, giving FreeKick1 to FreeKick20.
		if(GameModeManager.gameModeOverride == GameModeManager.GameModeOverrides.ESFTournament)
		{
			vChallenge = new List<string>{ vChallenge[0] };
			vChallenge.Add("FreeKick" + UnityEngine.Random.Range(1, 21));
			vChallenge.Add("FreeKick" + UnityEngine.Random.Range(1, 21));
		}

		return vChallenge;
	}

	public void NextRound()
	{
		int vState = (int)state;
		vState++;
		// The value is capped at 3, and state is only assigned after the switch, so each setup
		// method compares against the previous state and returns early when that round is already
		// set.
		vState = Mathf.Min(vState, 3);
		TOURNAMENT_STATE setstate = (TOURNAMENT_STATE)vState;

		switch(setstate)
		{
			case TOURNAMENT_STATE.NONE:
				
				break;

			case TOURNAMENT_STATE.QUARTERFINAL:
				SetupQuarterFinal();
				break;

			case TOURNAMENT_STATE.SEMIFINAL:
				SetupSemiFinal();
				break;

			case TOURNAMENT_STATE.FINAL:
				SetupFinal();
				break;
		}

		state = setstate;
	}

	public void PayTournamentFee()
	{
		if( feePaid )
		{
			return;
		}
		// The fee is sent as a negative amount; feePaid stops a second charge within this
		// tournament.
		GameData.norronorRESTManager.SaveCurrency(SELLEREXUserManager.mainUser.user_id, 774, -tournamentData.fee);
		feePaid = true;
	}

	void SetupQuarterFinal()
	{
		Debug.Log("SetupQuarterFinal");

		if(state == TOURNAMENT_STATE.QUARTERFINAL) return;

		GameModeManager.StoreGameMode(tournamentData.challenge[0], false);

		knockOutPanelScript.DisableAllRounds();
		knockOutPanelScript.SetButtonActive("ALL", false);

		if(getPlayersInstantly)
			knockOutPanelScript.GetPlayersInstantly();

		List<int> vEntryIndexes = new List<int>{ 1, 2, 3, 4, 5, 6, 7 };
		if(GameModeManager.gameModeOverride == GameModeManager.GameModeOverrides.ESFTournament)
			SELLEREXUserManager.UpdateESFTournamentMatchData(vEntryIndexes, tournamentData.challenge[0], tournamentData.difficulty[0]);
	}

	void SetupSemiFinal() 
	{
		Debug.Log("SetupSemiFinal");

		if(state == TOURNAMENT_STATE.SEMIFINAL) return;

		GameModeManager.StoreGameMode(tournamentData.challenge[1], false);

		knockOutPanelScript.SetButtonActive("ALL", false);

		// Slot 0 holds 0, then slots 1 to 3 hold the winning indexes of users 2 v 3, 4 v 5 and 6 v
		// 7; slot 1 becomes the main opponent.
		winnerList = new List<int>();
		winnerList.Add(0);
		winnerList.Add(SELLEREXUserManager.CompareTotalScoreSELLEREXUsers( 2,  3));
		winnerList.Add(SELLEREXUserManager.CompareTotalScoreSELLEREXUsers( 4,  5));
		winnerList.Add(SELLEREXUserManager.CompareTotalScoreSELLEREXUsers( 6,  7));

		SELLEREXUserManager.SetMainOpponent(SELLEREXUserManager.users[winnerList[1]]);
		if(GameModeManager.gameModeOverride == GameModeManager.GameModeOverrides.ESFTournament)
			SELLEREXUserManager.UpdateESFTournamentMatchData(winnerList, tournamentData.challenge[1], tournamentData.difficulty[1]);

		knockOutPanelScript.ShowPreviousWinners(winnerList, "QuarterFinals");
		knockOutPanelScript.SetSemiFinalsActive();
	}

	void SetupFinal()
	{
		Debug.Log("SetupFinal");

		if(state == TOURNAMENT_STATE.FINAL) return;

		GameModeManager.StoreGameMode(tournamentData.challenge[2], false);

		knockOutPanelScript.SetButtonActive("ALL", false);

		// Copies the semifinal list before replacing it, so SetupSemiFinal must have built
		// winnerList; its slots 2 and 3 meet, and the winner fills slot 1 and becomes the main
		// opponent.
		List<int> vList = new List<int>(winnerList);
		winnerList = new List<int>();
		winnerList.Add(0);
		winnerList.Add(SELLEREXUserManager.CompareTotalScoreSELLEREXUsers(vList[2], vList[3]));

		SELLEREXUserManager.SetMainOpponent(SELLEREXUserManager.users[winnerList[1]]);
		if(GameModeManager.gameModeOverride == GameModeManager.GameModeOverrides.ESFTournament)
			SELLEREXUserManager.UpdateESFTournamentMatchData(winnerList, tournamentData.challenge[2], tournamentData.difficulty[2]);

		knockOutPanelScript.ShowPreviousWinners(winnerList, "SemiFinals");
		knockOutPanelScript.SetFinalsActive();
	}

	public void Destroy()
	{
		knockOutPanelScript.RemoveUserIcons(knockOutPanelScript.quarterFinalPlayers);
		knockOutPanelScript.RemoveUserIcons(knockOutPanelScript.semiFinalPlayers);
		knockOutPanelScript.RemoveUserIcons(knockOutPanelScript.finalPlayers);

		int vCount = SELLEREXUserManager.users.Count;
		// Removes the entry at index 1 vCount - 1 times; if each removal shrinks the list, only
		// the user at index 0 is left.
		for(int i = 1; i < vCount; ++i)	{
			SELLEREXUserManager.RemoveSELLEREXUser(SELLEREXUserManager.users[1]);
		}
	}

	[System.Serializable]
	public class TournamentData
	{
		public string tournamentName;
		public string tournamentLabel;
		public int unlockLevel;
		public List<string> challenge;
		public List<string> difficulty;
		public string icon;
		public int fee;
		public int prize;
		public int XP;
	}
}
