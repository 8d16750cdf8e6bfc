/*
 * Loads a JSON list of challenges, each with easy, medium and hard shot lists, from a Resources
 * text asset into a static cache, and picks shot file paths from it. Initialize, GetShotData and
 * GetMultipleShotData load the cache on first use through LoadShotDataBase, which sets dataLoaded.
 * ClearShotDataBase empties the cache and clears that flag, so the next lookup reloads it.
 * GetMultipleShotData finds a challenge by name, copies its list for the requested difficulty,
 * filters it by the main user's level through SortDetailsOnLevel and draws the requested number of
 * paths at random. SaveShotDataBase writes a list back as indented JSON under the project's Assets
 * folder.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;

public static class ESFDataBase
{
	/// <summary>
	/// Filled by LoadShotDataBase and read directly by GetLocalChallengeData, so it must be loaded
	/// before any lookup.
	/// </summary>
	static List<LocalChallengeData> data = null;
	static bool dataLoaded;
	public static bool initialized;

	public static void Initialize()
	{
		Debug.Log("ESFDATABASE INITIALIZE");
		// Only the first call loads data; the log line above still prints on every call.
		if(initialized)	return;

		if(!dataLoaded)
		{
			LoadShotDataBase();
		}

		initialized = true;
	}

	public static void SaveShotDataBase(List<LocalChallengeData> aLocalDataBase)
	{
		LocalDataBase vLocalDataBase = new LocalDataBase();
		vLocalDataBase.data = aLocalDataBase;
		// JsonUtility cannot serialize a bare list at the top level, so the list is wrapped in
		// LocalDataBase; true asks for indented output.
		string json = JsonUtility.ToJson(vLocalDataBase, true);
		
		// Relative path, resolved against the working directory; it names the file that
		// Resources.Load reads below as ShotData/ShotDataBase.
		string vFilePath = "Assets/Project Assets/Resources/ShotData/ShotDataBase.json";

		File.WriteAllText(vFilePath, json);
	}

	public static List<LocalChallengeData> LoadShotDataBase()
	{
		LocalDataBase vLocalDataBase = new LocalDataBase();
		vLocalDataBase.data = new List<LocalChallengeData>();
		TextAsset vTextAsset = Resources.Load<TextAsset>("ShotData/ShotDataBase");
		// Resources.Load takes the path inside a Resources folder without its extension; the
		// object created above is replaced by the parsed one.
		vLocalDataBase = JsonUtility.FromJson<LocalDataBase>(vTextAsset.text);

		data = new List<LocalChallengeData>(vLocalDataBase.data);

		dataLoaded = true;

		return data;
	}

	public static List<LocalChallengeData> ClearShotDataBase()
	{
		// Clearing the flag makes the next GetShotData or GetMultipleShotData call reload from the
		// asset, replacing this empty list.
		dataLoaded = false;
		data = new List<LocalChallengeData>();
		return data;
	}

	[System.Serializable]
	public class LocalDataBase
	{
		public List<LocalChallengeData> data;
	}

	[System.Serializable]
	public class LocalChallengeData
	{
		public string challenge = string.Empty;
		public List<LocalShotDetails> easy;
		public List<LocalShotDetails> medium;
		public List<LocalShotDetails> hard;
	}

	[System.Serializable]
	public class LocalShotDetails
	{
		public int id;
		public int score;
		public int goals;
		public bool boosts;
		public List<string> boostTypes;
		public string path = string.Empty;
	}

	public static string GetShotData(string aChallenge, string aDifficulty)
	{
		if(!dataLoaded)
		{
			LoadShotDataBase();
		}

		string vData = string.Empty;

		return vData;
	}

	public static List<string> GetMultipleShotData(string aChallenge, string aDifficulty, int anAmount)
	{
		if(!dataLoaded)
		{
			LoadShotDataBase();
		}

		LocalChallengeData vLocalChallengeData = GetLocalChallengeData(aChallenge);
		// GetLocalShotDetails returns a copy, so removing drawn shots below leaves the cached
		// lists intact.
		List<LocalShotDetails> vLocalShotDetails = GetLocalShotDetails(vLocalChallengeData, aDifficulty);

		// For example, level 2 with shots of 2, 3 and 5 goals keeps the first two; with anAmount 3
		// one of them is added again as a repeat.
		vLocalShotDetails = SortDetailsOnLevel(vLocalShotDetails, SELLEREXUserManager.mainUser.profile.level, anAmount);

		Debug.Log(vLocalShotDetails.Count);
	
		foreach(LocalShotDetails vLocalShotDetail in vLocalShotDetails)
		{
			Debug.Log("<color=magenta> Details: " + vLocalShotDetail.score + "- " + vLocalShotDetail.goals + "</color>");
		}
		
		List<string> vFilePaths = new List<string>();
		// Shots are drawn without replacement, so the list must hold at least anAmount entries.
		// SortDetailsOnLevel pads it to that size, and padded duplicates can return the same path
		// twice.
		for(int i = 0; i < anAmount; i++)
		{
			// Random.Range with int bounds excludes the maximum, so the index runs from 0 to Count
			// - 1.
			LocalShotDetails vDetails = vLocalShotDetails[UnityEngine.Random.Range(0, vLocalShotDetails.Count)];
			vLocalShotDetails.Remove(vDetails);
			vFilePaths.Add(vDetails.path);
		}
		return vFilePaths;
	}

	/// <summary>
	/// Levels 1–2 keep shots with at most 3 goals, and level 3 allows up to 4. If none qualify, the
	/// cap rises by one, for example 3 becomes 4. If still none qualify, the full list is kept, as
	/// it is above level 3. A list shorter than aMinimumAmount is padded with repeats.
	/// </summary>
	static List<LocalShotDetails> SortDetailsOnLevel(List<LocalShotDetails> aLocalShotDetails, int aLevel, int aMinimumAmount)
	{
		// Any level of 2 or below, including 0 or a negative level, keeps this default cap of 3.
		int vCap = 3;

		if(aLevel == 3)
		{
			vCap = 4;
		}
		if(aLevel > 3)
		{
			Debug.Log("<color=yellow>[ESFDataBase] SortDetailsOnLevel() Level was equal or larger than 3. No sorting</color>");
			// This cap lets every goal count through, so the retry below only runs for an empty
			// input list; the increment then wraps to int.MinValue and the fallback copies the
			// empty list.
			vCap = int.MaxValue;
		}

		Debug.Log("<color=yellow>[ESFDataBase] SortDetailsOnLevel() Level was: " + aLevel + ". Goal cap was: " + vCap + ".</color>");

		List<LocalShotDetails> vSortedList = new List<LocalShotDetails>();
		foreach(LocalShotDetails vLocalShotDetail in aLocalShotDetails)
		{
			if(vLocalShotDetail.goals <= vCap)
			{
				vSortedList.Add(vLocalShotDetail);
			}
		}

		if(vSortedList.Count == 0)
		{
			vCap++;
			foreach(LocalShotDetails vLocalShotDetail in aLocalShotDetails)
			{
				if(vLocalShotDetail.goals <= vCap)
				{
					vSortedList.Add(vLocalShotDetail);
				}
			}

			if(vSortedList.Count == 0)
			{
				Debug.Log("<color=yellow>[ESFDataBase] SortDetailsOnLevel() Even after upping the cap we have a list with no entries. Return original list. This is it, buddy!</color>");
				vSortedList = new List<LocalShotDetails>(aLocalShotDetails);
			}
		}

		if(vSortedList.Count < aMinimumAmount)
		{
			int vAmountDifference = aMinimumAmount - vSortedList.Count;
			Debug.Log("<color=yellow>[ESFDataBase] SortDetailsOnLevel() Not enough entries. The difference was: " + vAmountDifference + ". We clone from the sortedList.</color>");

			// The copy receives the repeats, while picks come only from vSortedList, so a repeat
			// is never drawn again as a source.
			List<LocalShotDetails> vClonedList = new List<LocalShotDetails>(vSortedList);

			for(int i = 0; i < vAmountDifference; i++)
			{
				vClonedList.Add(vSortedList[UnityEngine.Random.Range(0, vSortedList.Count)]);
			}

			vSortedList = vClonedList;
		}

		return vSortedList;
	}

	private static LocalChallengeData GetLocalChallengeData(string aChallenge)
	{
		foreach(LocalChallengeData vLocalChallengeData in data)
		{
			// Exact, case-sensitive match: the first challenge with that name is returned, and
			// null when none matches.
			if(vLocalChallengeData.challenge == aChallenge)
			{
				return vLocalChallengeData;
			}
		}
		return null;
	}

	private static List<LocalShotDetails> GetLocalShotDetails(LocalChallengeData aLocalChallengeData, string aDifficulty)
	{
		// Difficulty is matched case-sensitively and any other value returns null; each case
		// copies the list so callers can remove entries from it.
		switch(aDifficulty)
		{
			case "Easy": return new List<LocalShotDetails>(aLocalChallengeData.easy);
			case "Medium": return new List<LocalShotDetails>(aLocalChallengeData.medium);
			case "Hard": return new List<LocalShotDetails>(aLocalChallengeData.hard);
		}
		return null;
	}
}
