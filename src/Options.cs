using UnityEngine;

public static class Options
{
	/// <summary>
	/// Applies Data.quality: Fastest draws the low grass, every other quality the full pitch.
	/// </summary>
	public static void SetVisuals()
	{
		Debug.Log("[Options] SetVisuals(). Quality: " + Data.quality);
		StadiumManager.ShowLowGrass(Data.quality == "Fastest");
	}
}
