/*
 * Builds the stadium scene from an entry in the shared Stadiums data: it loads the stadium prefab
 * and ambient prefab named by that entry, chooses which ambient sound loop plays, applies the main
 * user's pitch texture and switches the grass renderers. Both objects are kept in static fields,
 * so UpdatePitch, ShowLowGrass and DestroyStadium work on the last built stadium.
 */
using UnityEngine;
using System.Collections.Generic;

public static class StadiumManager
{
	public static GameObject ambient;
	public static GameObject stadium = null;

	public static void BuildStadium(string aSet)
	{
		Debug.Log("[StadiumManager] BuildStadium called with set: " + aSet);

		// An unknown set only logs and returns, leaving any existing stadium in place.
		if(!Data.Shared["Stadiums"].d.ContainsKey(aSet))
		{
			Debug.Log("The current set: " + aSet + " is not defined in SharedData.txt. Stadium can not be build.");
			return;
		}

		Dictionary<string, DicEntry> vStadium ;
		vStadium = Data.Shared["Stadiums"].d[aSet].d;

		// The old stadium and ambient are destroyed before the new prefabs load, so the static
		// fields hold only one set.
		if(stadium != null) DestroyStadium();

		stadium = Loader.LoadGameObject("Shared", "Stadium/" + vStadium["Stadium"].s + "_Prefab");
		stadium.name = "Stadium_Prefab";

		ambient = Loader.LoadGameObject("Shared", "Ambient/" + vStadium["Ambient"].s + "_Prefab");
		ambient.transform.SetParent(stadium);

		Scripts.audioManager.StopSFX("Ambient");
		Scripts.audioManager.PlaySFX("Misc/Ambient", 0.1f, -1);
		
		// With euroVision, audience noise plays for any ambient whose name lacks Empty; otherwise
		// only for names containing Night. Each branch stops both loops before starting one, so
		// the two are not left running together.
		if (GameData.euroVision)
		{
			if(vStadium["Ambient"].s.Contains("Empty") == false)
			{
				Scripts.audioManager.StopSFX("Ambient");
				Scripts.audioManager.StopSFX("AudienceIdle");
				Scripts.audioManager.PlaySFX("Misc/AudienceIdle", 0.8f, -1);
			}
			else
			{
				Scripts.audioManager.StopSFX("Ambient");
				Scripts.audioManager.StopSFX("AudienceIdle");
				Scripts.audioManager.PlaySFX("Misc/Ambient", 0.1f, -1);
			}
		}
		else
		{
			if(vStadium["Ambient"].s.Contains("Night") == true)
			{
				Scripts.audioManager.StopSFX("Ambient");
				Scripts.audioManager.StopSFX("AudienceIdle");
				Scripts.audioManager.PlaySFX("Misc/AudienceIdle", 0.8f, -1);
			}
			else
			{
				Scripts.audioManager.StopSFX("Ambient");
				Scripts.audioManager.StopSFX("AudienceIdle");
				Scripts.audioManager.PlaySFX("Misc/Ambient", 0.1f, -1);
			}
		}
		
		// The pitch name comes from the main user's profile; without a main user the prefab keeps
		// its own field texture.
		if(SELLEREXUserManager.mainUser != null)
			UpdatePitch(SELLEREXUserManager.mainUser.profile.misc.pitch);

		ShowLowGrass(Data.quality == "Fastest");
	}

	public static void UpdatePitch(string aPitch)
	{
		if(stadium == null)	return;
		Texture vTexture = Loader.LoadTexture("Shared", "Pitches/" + aPitch + "_Texture");
		stadium.transform.Find("FootballField").GetComponent<Renderer>().material.SetTexture("_LightmapTex", vTexture);
		stadium.transform.Find("FootballFieldLow").GetComponent<Renderer>().material.SetTexture("_LightmapTex", vTexture);
		// Uses the ambient object's name, which BuildStadium leaves unchanged, so a Night set
		// tints the low field darker (about 0.61, 0.62, 0.53) than other sets (about 0.87, 0.87,
		// 0.87).
		if(ambient.name.Contains("Night"))
		{
			stadium.transform.Find("FootballFieldLow").GetComponent<Renderer>().material.color = new Color(156.0f/255, 159.0f/255, 134.0f/255);
		}
		else
		{
			stadium.transform.Find("FootballFieldLow").GetComponent<Renderer>().material.color = new Color(223.0f/255, 223.0f/255, 221.0f/255);
		}
	}

	public static void ShowLowGrass(bool aState)
	{
		if(stadium == null)	return;
		aState = true;
		// The two field renderers are set to opposite values, so exactly one of them is shown.
		stadium.transform.Find("FootballField"   ).GetComponent<Renderer>().enabled = !aState;
		stadium.transform.Find("FootballFieldLow").GetComponent<Renderer>().enabled =  aState;
	}

	public static void DestroyStadium()
	{
		Debug.Log("StadiumManager: DestroyStadium()");
		if(stadium != null) GameObject.Destroy(stadium);
		if(ambient != null) GameObject.Destroy(ambient);
	}
}
