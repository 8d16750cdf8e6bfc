/*
 * Serializable snapshot of a user's profile, misc, statistics, inventory and achievements; Load
 * discards it when its version string differs from the current one.
 */
using System; 
using System.Collections.Generic;

[System.Serializable]
public class SELLEREXUserSaveDetails
{
	public SELLEREXUserDetails.Profile profile;
	public SELLEREXUserDetails.Misc misc;
	public SELLEREXUserDetails.Statistics statistics;
	public SELLEREXUserDetails.Inventory inventory;
	public List<string> achievements;

	public string versionNumber = string.Empty;
	public string timeStampReferral = string.Empty;
	
	public SELLEREXUserSaveDetails ()
	{
	}
}
