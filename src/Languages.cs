/*
 * Picks the localization language from the branding value and applies it; an unknown branding logs
 * an error and falls back to the US English default.
 */
using UnityEngine;

public class Languages
{	
	public static void Init()
	{
		// Set the default
		string lang = "English (US)";
		
		switch (Data.branding) {
			case "Zennodor":	lang =	"English (US)";					break;
			case "Norronor":lang =	"English (US) Norronor";		break;

			default:
			{
				Debug.LogError("Languages Unknown branding! Using language: English (US)"); 
				lang = "English (US)";
			}
				break;
		}

		Localization.language = lang;		
		Debug.Log("[Languages] setting localization to: " + lang);				
	}

}
