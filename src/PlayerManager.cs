/*
 * Builds every role's model through BuildModel, which loads the gendered role prefab through
 * Loader and attaches that gender's clips for the role. The keeper, attacker and defenders are
 * held in static fields, and each Build call first runs the matching Destroy method, which calls
 * DestroySpecifics on the role's script before destroying the object. Placement comes from dummy
 * objects found under the current game mode's dummies. Where a dummy is missing, the keeper and
 * attacker are handed their own object, and defenders keep the prefab's pose.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the soccer-player models of a match: the kicker, the keeper, the wall of defenders, the
/// attacker, and the preview of the customize screen. Each model is the gendered prefab of its
/// role with that role's animation clips; keeper, wall and attacker are rebuilt, never reused.
/// </summary>
public static class PlayerManager
{
	public enum playerTypes { PLAYER, KEEPER, DEFENDER, ATTACKER, DUMMY }

	public static GameObject keeper;
	public static KeeperScript keeperScript;
	public static GameObject attacker;
	public static AttackerScript attackerScript;
	public static List<GameObject> defenders = new List<GameObject>();
	public static bool defenderHit = false;

	/// <summary>The wall stands this far apart, side by side.</summary>
	private const float defenderSpacing = 0.6f;

	private static readonly string[] keeperDives = { "DiveRight", "CatchRight", "Hold", "CatchLeft", "DiveLeft" };
	private static readonly string[] keeperHeights = { "Low", "Medium", "High" };

	public static GameObject BuildPlayer(Dictionary<string, DicEntry> anAppearance, playerTypes aType)
	{
		string gender = anAppearance["Gender"].s;
		GameObject model = BuildModel(gender, aType);

		// Only a keeper is stored and scripted here; other types come back bare, and the caller
		// adds its own script, as Player does with PlayerScript.
		if (aType == playerTypes.KEEPER)
		{
			DestroyKeeper();
			keeper = model;
			keeperScript = keeper.AddComponent<KeeperScript>();
			keeperScript.Initialize(gender, GetDummy("KeeperDummy") ?? keeper);
		}
		return model;
	}

	public static void BuildDefenders(Dictionary<string, DicEntry> anAppearance, int aCount)
	{
		DestroyDefenders();
		string gender = anAppearance["Gender"].s;
		GameObject dummy = GetDummy("DefenderDummy");

		for (int i = 0; i < aCount; i++)
		{
			GameObject defender = BuildModel(gender, playerTypes.DEFENDER);
			if (dummy != null)
			{
				defender.transform.ResetTo(dummy);
				// The wall is centred on the dummy along its right axis. With aCount 3 and spacing
				// 0.6, i = 0, 1, 2 gives offsets -0.6, 0 and 0.6; with aCount 4 the offsets are
				// -0.9, -0.3, 0.3 and 0.9.
				defender.transform.position = dummy.transform.position + dummy.transform.right * ((i - (aCount - 1) * 0.5f) * defenderSpacing);
			}
			// Initialize numbers the defender by the count before it joins the list.
			defender.AddComponent<DefenderScript>().Initialize(gender);
			defenders.Add(defender);
		}
	}

	public static void BuildAttacker(Dictionary<string, DicEntry> anAppearance)
	{
		DestroyAttacker();
		string gender = anAppearance["Gender"].s;
		attacker = BuildModel(gender, playerTypes.ATTACKER);
		attackerScript = attacker.AddComponent<AttackerScript>();
		attackerScript.Initialize(gender, GetDummy("AttackerDummy") ?? attacker);
	}

	/// <summary>
	/// Takes one defender out of the wall.
	/// </summary>
	public static void RemoveDefender()
	{
		// An empty wall makes this a no-op, so a WallMinus boost with no defenders changes
		// nothing.
		if (defenders.Count == 0)
			return;
		// The last defender built has the largest offset, so the wall loses its member furthest
		// along the dummy's right axis.
		Object.Destroy(defenders[defenders.Count - 1]);
		defenders.RemoveAt(defenders.Count - 1);
	}

	public static void DestroyKeeper()
	{
		if (keeper != null)
		{
			keeperScript.DestroySpecifics();
			Object.Destroy(keeper);
		}
		// The fields are cleared even when there was no keeper, so a later check sees no keeper
		// and no script.
		keeper = null;
		keeperScript = null;
	}

	public static void DestroyAttacker()
	{
		if (attacker != null)
		{
			attackerScript.DestroySpecifics();
			Object.Destroy(attacker);
		}
		attacker = null;
		attackerScript = null;
	}

	public static void DestroyDefenders()
	{
		foreach (GameObject defender in defenders)
			Object.Destroy(defender);
		// A fresh list means the next wall counts its defenders from zero.
		defenders = new List<GameObject>();
		defenderHit = false;
	}

	/// <summary>
	/// A child of the current mode's dummies, or null outside a match.
	/// </summary>
	public static GameObject GetDummy(string aName)
	{
		if (GameData.gameMode == null || GameData.gameMode.gameModeScript == null || GameData.gameMode.gameModeScript.dummies == null)
			return null;
		// Search checks the dummies object itself and then its children depth first, returning the
		// first name match.
		Transform dummy = GameData.gameMode.gameModeScript.dummies.transform.Search(aName);
		return dummy != null ? dummy.gameObject : null;
	}

	private static GameObject BuildModel(string aGender, playerTypes aType)
	{
		string role;
		List<string> clips = new List<string>();
		switch (aType)
		{
			case playerTypes.KEEPER:
				role = "Keeper";
				// Five dives times three heights give 15 clips, such as KeeperDiveRightLow. With
				// GetReady and Idle, a keeper carries 17 clips.
				foreach (string dive in keeperDives)
					foreach (string height in keeperHeights)
						clips.Add("Keeper" + dive + height);
				clips.Add("KeeperGetReady");
				clips.Add("KeeperIdle");
				break;
			case playerTypes.DEFENDER:
				role = "Defender";
				clips.AddRange(new[] { "DefenderIdle1", "DefenderIdle2", "DefenderIdle3", "DefenderHitHead", "DefenderHitTorso", "DefenderHitGroin" });
				break;
			case playerTypes.ATTACKER:
				role = "Attacker";
				clips.AddRange(new[] { "PlayerIdle1", "PlayerIdle2", "PlayerIdle3", "AttackerRun", "AttackerKickRight" });
				break;
			case playerTypes.PLAYER:
				role = "Player";
				clips.AddRange(new[] { "PlayerIdle1", "PlayerIdle2", "PlayerIdle3", "PlayerKick1", "PlayerKick2", "PlayerKick3",
					"PlayerCheer", "PlayerDisappointed", "PlayerWin", "PlayerLose", "PlayerTournamentWin" });
				break;
			// DUMMY uses the Player prefab with only the three idle clips.
			default:
				role = "Player";
				clips.AddRange(new[] { "PlayerIdle1", "PlayerIdle2", "PlayerIdle3" });
				break;
		}

		// A Male keeper, for example, loads Players/MaleKeeper_Prefab.
		GameObject model = Loader.LoadGameObject("Shared", "Players/" + aGender + role + "_Prefab");
		Animation animation = model.GetComponent<Animation>() ?? model.AddComponent<Animation>();
		foreach (string clip in clips)
			animation.AddClip(Resources.Load<AnimationClip>("Animations/" + aGender + clip), aGender + clip);
		return model;
	}
}
