/*
 * Maps achievement names in the shared "Achievements" data table to numeric IDs, and decides which
 * achievements a player has earned from their profile, statistics and single events. Each Check
 * method gathers the names returned by GiveSilentAward into a list. It then puts each new name at
 * the front of the user's achievements list. If that name resolves to an ID of 0 or more and
 * Google Play Games is not authenticated, it shows the award through the interface script. When
 * GameData.euroVision is set, extra awards are granted, and GetAwardIDByName returns -1 for any ID
 * outside ESFAchievements, so those names are recorded but not shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AchievementManager
{
	/// <summary>
	/// These are the only IDs GetAwardIDByName still reports while GameData.euroVision is on. The
	/// Check methods grant most of them only in that mode, but CheckSpecificAward grants 5636 and
	/// 5641 whatever the mode.
	/// </summary>
	public static List<int> ESFAchievements = new List<int>
	{
		5632,
		5633,
		5634,
		5635,
		5636,
		5637,
		5638,
		5639,
		5640,
		5641
	};

	public static int GetRandomAward()
	{
		// The keys are copied into a list so an index can be drawn; the int overload of
		// Random.Range excludes its upper bound, giving 0 to Count-1.
		List<string> names = new List<string>(Data.Shared["Achievements"].d.Keys);
		string name = names[UnityEngine.Random.Range(0, names.Count)];
		Debug.Log("RandomAward was: " + name);
		return Data.Shared["Achievements"].d[name].d["ID"].i;
	}

	public static string GetAwardNameByID(int anID)
	{
		// This is a linear scan, and the first key enumerated with a matching "ID" wins, so
		// duplicate IDs resolve to whichever entry the dictionary yields first.
		foreach (string name in Data.Shared["Achievements"].d.Keys)
		{
			Dictionary<string, DicEntry> entry = Data.Shared["Achievements"].d[name].d;
			if (entry["ID"].i == anID)
			{
				return name;
			}
		}
		return "None";
	}

	public static int GetAwardIDByName(string aName)
	{
		Debug.Log("GetAwardIDByName - " + aName);
		// Unknown names give -1, the same value the Check methods treat as "do not show".
		if (!Data.Shared["Achievements"].d.ContainsKey(aName))
		{
			return -1;
		}
		int awardID = Data.Shared["Achievements"].d[aName].d["ID"].i;
		if (GameData.euroVision && !AchievementManager.ESFAchievements.Contains(awardID))
		{
			awardID = -1;
			Debug.LogWarning("[AchievementManager] GetAwardIDByName(). We were trying to process an SELLEREX Achievement. We return -1 to avoid anything being sent or shown in the interface!");
		}
		return awardID;
	}

	/// <summary>
	/// Each threshold is tested on its own, so one call can earn several tiers; for example,
	/// shotsTaken 600 yields 4875 and 4876, plus 5640 in euroVision mode. aWinner is not read here.
	/// </summary>
	public static void CheckProfileForRewards(SELLEREXUserDetails aDetails, bool aWinner)
	{
		List<string> awards = new List<string>();
		if (GameData.euroVision)
		{
			if (aDetails.profile.total_winnings >= 1000)
			{
				awards.Add(GameData.norronorManager.GiveSilentAward(5637));
			}
			if (aDetails.profile.misc.boostsUsed >= 25)
			{
				awards.Add(GameData.norronorManager.GiveSilentAward(5639));
			}
			if (aDetails.profile.misc.shotsTaken >= 100)
			{
				awards.Add(GameData.norronorManager.GiveSilentAward(5640));
			}
		}
		if (aDetails.profile.total_winnings >= 1000)
		{
			awards.Add(GameData.norronorManager.GiveSilentAward(4873));
		}
		if (aDetails.profile.level >= 10)
		{
			awards.Add(GameData.norronorManager.GiveSilentAward(4880));
		}
		if (aDetails.profile.misc.shotsTaken >= 100)
		{
			awards.Add(GameData.norronorManager.GiveSilentAward(4875));
		}
		if (aDetails.profile.misc.shotsTaken >= 500)
		{
			awards.Add(GameData.norronorManager.GiveSilentAward(4876));
		}
		if (aDetails.profile.misc.shotsTaken >= 1000)
		{
			awards.Add(GameData.norronorManager.GiveSilentAward(4877));
		}
		if (aDetails.profile.misc.shotsMissed >= 10)
		{
			awards.Add(GameData.norronorManager.GiveSilentAward(4879));
		}
		// tournamentMatches needs at least three elements; indexes 0, 1 and 2 map to 4894, 4895
		// and 4893 respectively.
		if (aDetails.profile.misc.tournamentMatches[0] >= 100)
		{
			awards.Add(GameData.norronorManager.GiveSilentAward(4894));
		}
		if (aDetails.profile.misc.tournamentMatches[1] >= 100)
		{
			awards.Add(GameData.norronorManager.GiveSilentAward(4895));
		}
		if (aDetails.profile.misc.tournamentMatches[2] >= 100)
		{
			awards.Add(GameData.norronorManager.GiveSilentAward(4893));
		}
		if (aDetails.profile.misc.boostsUsed >= 10)
		{
			awards.Add(GameData.norronorManager.GiveSilentAward(4896));
		}
		foreach (string award in awards)
		{
			// The values "AlreadyAchieved" and "IgnoredAchievement" from GiveSilentAward are
			// skipped, as is any name already in the list. Because of Insert(0), the last award
			// processed in one call ends up first.
			if (!aDetails.achievements.Contains(award) && award != "AlreadyAchieved" && award != "IgnoredAchievement")
			{
				aDetails.achievements.Insert(0, award);
				int awardIDByName = AchievementManager.GetAwardIDByName(award);
				// The popup appears only when Google Play Games is not authenticated and the ID
				// survived the euroVision filter.
				if (awardIDByName > -1 && !ZennodorGooglePlayGames.instance.authenticated)
				{
					Scripts.interfaceScript.ShowAchievement(awardIDByName);
				}
			}
		}
	}

	/// <summary>
	/// Streak and win tiers stack the same way as in CheckProfileForRewards, so win_streak 5 earns
	/// both 4868 and 4869.
	/// </summary>
	public static void CheckStatisticsForRewards(SELLEREXUserDetails aDetails, bool aWinner)
	{
		List<string> awards = new List<string>();
		if (GameData.euroVision)
		{
			if (aDetails.statistics.games_won >= 1)
			{
				awards.Add(GameData.norronorManager.GiveSilentAward(5632));
			}
			if (aDetails.statistics.tournaments_won >= 1)
			{
				awards.Add(GameData.norronorManager.GiveSilentAward(5633));
			}
			if (aDetails.statistics.games_won >= 10)
			{
				awards.Add(GameData.norronorManager.GiveSilentAward(5634));
			}
			if (aDetails.statistics.tournaments_won >= 3)
			{
				awards.Add(GameData.norronorManager.GiveSilentAward(5635));
			}
			// The same loss count as matchesLost is computed here for the contest-edition award 5638.
			int lost = aDetails.statistics.games_played - aDetails.statistics.games_won;
			if (lost >= 10)
			{
				awards.Add(GameData.norronorManager.GiveSilentAward(5638));
			}
		}
		// For example, 120 played and 15 won gives 105 losses, which earns both 4881 and 4882.
		int matchesLost = aDetails.statistics.games_played - aDetails.statistics.games_won;
		// Short-circuiting means currentTournament is read only after aWinner and an active
		// tournament are confirmed.
		bool wonTournamentFinal = aWinner && TournamentManager.isTournamentActive && TournamentManager.currentTournament.state == TOURNAMENT_STATE.FINAL;
		Debug.Log("MatchesLost : " + matchesLost);
		Debug.Log("TOURNAMENTACHIEVEMENT: " + wonTournamentFinal);
		if (aDetails.statistics.win_streak >= 3)
		{
			awards.Add(GameData.norronorManager.GiveSilentAward(4868));
		}
		if (aDetails.statistics.win_streak >= 5)
		{
			awards.Add(GameData.norronorManager.GiveSilentAward(4869));
		}
		if (aDetails.statistics.win_streak >= 10)
		{
			awards.Add(GameData.norronorManager.GiveSilentAward(4870));
		}
		if (matchesLost >= 10)
		{
			awards.Add(GameData.norronorManager.GiveSilentAward(4881));
		}
		if (matchesLost >= 100)
		{
			awards.Add(GameData.norronorManager.GiveSilentAward(4882));
		}
		// Cup awards are granted outside euroVision mode only. The icon name of the tournament
		// picks one of the IDs 4883 to 4892, and any other icon earns nothing.
		if (wonTournamentFinal && !GameData.euroVision)
		{
			string icon = TournamentManager.currentTournament.tournamentData.icon;
			Debug.Log(icon);
			if (icon == "TournamentCup1Gold")
			{
				awards.Add(GameData.norronorManager.GiveSilentAward(4883));
			}
			if (icon == "TournamentCup2Gold")
			{
				awards.Add(GameData.norronorManager.GiveSilentAward(4884));
			}
			if (icon == "TournamentCup3Gold")
			{
				awards.Add(GameData.norronorManager.GiveSilentAward(4885));
			}
			if (icon == "TournamentCup4Gold")
			{
				awards.Add(GameData.norronorManager.GiveSilentAward(4886));
			}
			if (icon == "TournamentCup5Gold")
			{
				awards.Add(GameData.norronorManager.GiveSilentAward(4887));
			}
			if (icon == "TournamentCup6Gold")
			{
				awards.Add(GameData.norronorManager.GiveSilentAward(4888));
			}
			if (icon == "TournamentCup7Gold")
			{
				awards.Add(GameData.norronorManager.GiveSilentAward(4889));
			}
			if (icon == "TournamentCup8Gold")
			{
				awards.Add(GameData.norronorManager.GiveSilentAward(4890));
			}
			if (icon == "TournamentCup9Gold")
			{
				awards.Add(GameData.norronorManager.GiveSilentAward(4891));
			}
			if (icon == "TournamentCup10Gold")
			{
				awards.Add(GameData.norronorManager.GiveSilentAward(4892));
			}
		}
		if (aDetails.statistics.games_won >= 1)
		{
			awards.Add(GameData.norronorManager.GiveSilentAward(4897));
		}
		if (aDetails.statistics.games_won >= 100)
		{
			awards.Add(GameData.norronorManager.GiveSilentAward(4898));
		}
		if (aDetails.statistics.games_won >= 1000)
		{
			awards.Add(GameData.norronorManager.GiveSilentAward(4899));
		}
		// This uses the same dedupe-and-show loop as CheckProfileForRewards.
		foreach (string award in awards)
		{
			if (!aDetails.achievements.Contains(award) && award != "AlreadyAchieved" && award != "IgnoredAchievement")
			{
				aDetails.achievements.Insert(0, award);
				int awardIDByName = AchievementManager.GetAwardIDByName(award);
				if (awardIDByName > -1 && !ZennodorGooglePlayGames.instance.authenticated)
				{
					Scripts.interfaceScript.ShowAchievement(awardIDByName);
				}
			}
		}
	}

	public static bool CheckSpecificAward(SELLEREXUserDetails aDetails, string anAward)
	{
		// With aValue 0, "Zlatan" grants 5641 and "StopWatch" grants 4874, since 0 is at most 20.
		// Rules with minimums, such as "Camera" or "SportsBag", grant nothing.
		return AchievementManager.CheckSpecificAward(aDetails, anAward, 0);
	}

	/// <summary>
	/// The nested else branches route each award name to one rule. "MoneyStack" needs balance "772"
	/// of at least 100 (4878), "WhiteBoard" needs boostsUsed of at least 10 (4896), "Camera" needs
	/// aValue of at least 3 (4872), "StopWatch" needs aValue of at most 20 (4874), "Bidon" is
	/// unconditional (4871), "SportsBag" needs aValue of at least 10 (4879), "Cheater" needs aValue
	/// of at least 3 (5636) and "Zlatan" needs aValue equal to 0 (5641). A null or unlisted name
	/// adds nothing.
	/// </summary>
	public static bool CheckSpecificAward(SELLEREXUserDetails aDetails, string anAward, int aValue)
	{
		if (aDetails == null)
		{
			Debug.Log("I tried to check for the following award: " + anAward + " but the incoming details where 'null'.");
			return false;
		}
		List<string> awards = new List<string>();
		if (anAward != null)
		{
			if (anAward != "MoneyStack")
			{
				if (anAward != "WhiteBoard")
				{
					if (anAward != "Camera")
					{
						if (anAward != "StopWatch")
						{
							if (anAward != "Bidon")
							{
								if (anAward != "SportsBag")
								{
									if (anAward != "Cheater")
									{
										if (anAward == "Zlatan")
										{
											if (aValue == 0)
											{
												awards.Add(GameData.norronorManager.GiveSilentAward(5641));
											}
										}
									}
									else if (aValue >= 3)
									{
										awards.Add(GameData.norronorManager.GiveSilentAward(5636));
									}
								}
								else if (aValue >= 10)
								{
									awards.Add(GameData.norronorManager.GiveSilentAward(4879));
								}
							}
							else
							{
								awards.Add(GameData.norronorManager.GiveSilentAward(4871));
							}
						}
						else if (aValue <= 20)
						{
							awards.Add(GameData.norronorManager.GiveSilentAward(4874));
						}
					}
					else if (aValue >= 3)
					{
						awards.Add(GameData.norronorManager.GiveSilentAward(4872));
					}
				}
				else if (aDetails.profile.misc.boostsUsed >= 10)
				{
					awards.Add(GameData.norronorManager.GiveSilentAward(4896));
				}
			}
			else if (GameData.balances.ContainsKey("772"))
			{
				if (GameData.balances["772"].balance >= 100m)
				{
					awards.Add(GameData.norronorManager.GiveSilentAward(4878));
				}
			}
			else
			{
				Debug.LogWarning("Checking for the 'own 100 cash' achievement, but couldn't find the '772' key in the balances.");
			}
		}
		foreach (string award in awards)
		{
			if (!aDetails.achievements.Contains(award) && award != "AlreadyAchieved" && award != "IgnoredAchievement")
			{
				aDetails.achievements.Insert(0, award);
				int awardIDByName = AchievementManager.GetAwardIDByName(award);
				if (awardIDByName > -1 && !ZennodorGooglePlayGames.instance.authenticated)
				{
					Scripts.interfaceScript.ShowAchievement(awardIDByName);
				}
			}
		}
		// This is true whenever any name was collected, even a skipped value or one the user
		// already owned, so it reports that a rule matched, not that something new was shown.
		return awards.Count > 0;
	}
}
