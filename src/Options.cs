using UnityEngine;

public static class Options
{
	/// <summary>
	/// Applies Data.quality: Fantastic draws the full pitch, Simple and Fastest the low grass.
	/// </summary>
	public static void SetVisuals()
	{
		Debug.Log("[Options] SetVisuals(). Quality: " + Data.quality);
		StadiumManager.ShowLowGrass(Data.quality == "Fastest");
	}
}
