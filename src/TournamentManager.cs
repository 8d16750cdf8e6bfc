/*
 * Holds the single active tournament: creating one destroys any previous tournament first and
 * resets the flags, while destroying it clears the panel and users through Tournament.Destroy and
 * marks no tournament as active.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TournamentManager 
{
	public static Tournament currentTournament;
	public static bool isTournamentActive;
	public static bool playerLost;

	public static int lastSelectedTournament = -1;

	public static Tournament CreateTournament(Dictionary<string, DicEntry> aTournament)
	{
		if( currentTournament != null )
		{
			DestroyTournament();
		}
		currentTournament = new Tournament().Initialize(aTournament);
		isTournamentActive = true;
		playerLost = false;
		return currentTournament;
	}

	public static void DestroyTournament()
	{
		currentTournament.Destroy();
		currentTournament = null;
		isTournamentActive = false;
	}
}
