/*
 * Supplies game-specific medal hooks for the base medal manager. Obtained-state and progress
 * queries return null for every medal. Only MILLIONAIREMAN and KINGOFMONSTERS take progress
 * updates, keeping the highest value seen but capped at the medal's Data entry in the shared medal
 * table.
 */
using UnityEngine;


public class MedalsManager : MedalsBaseManager
{
	public enum Medal
	{
		/// <summary>
		/// These ints arrive as aMedal and form the progress keys, e.g. "Medal5"; any other int
		/// falls to the default branches.
		/// </summary>
		REALMAN = 1
		, SUPERHERO = 2
		, COINCOLLECTOR  = 3
		, PERFECTGUY  = 4
		, MILLIONAIREMAN = 5
		, BADNEWS = 6
		, MEGAMONSTER = 7
		, COINCRAWLER = 8
		, MONSTERMAYHEM = 9
		, KINGOFMONSTERS = 10
	}
	
	
	override protected bool? IsMedalObtainedSpecific(int aMedal) {
		switch( (Medal) aMedal) {
			  case Medal.REALMAN: return null;
			  case Medal.SUPERHERO: return null;
			  case Medal.PERFECTGUY: return null;
			  case Medal.MILLIONAIREMAN: return null;
			  case Medal.MEGAMONSTER: return null;
			  default: return null;
		}
	}
	
	override protected string GetMedalProgressionSpecific(int aMedal) {
		switch( (Medal) aMedal) {
			  default: return null;
		}
	}
	
	override protected float? GetMedalProgressionFloatSpecific(int aMedal) {
		switch( (Medal) aMedal) {
			  default: return null;
		}
	}
	
	override protected void CheatNearlyGetAllMedalsSpecific()
	{
	}
	
	override protected bool? UpdateMedalSpecific(int aMedal, int aValue, string aString)
	{
		switch((Medal) aMedal)
		{
		// With stored progress 300, an update of 500 and a Data cap of 400, Max gives 500 and the
		// cap cuts it to 400, so progress never drops or overshoots.
		case Medal.MILLIONAIREMAN:
				DicEntry medalProgressionMillion = GameData.medalProgression["Medal"+aMedal];
				medalProgressionMillion.i = Mathf.Max (medalProgressionMillion.i, aValue);
				if(medalProgressionMillion.i > Data.Shared["Medals"].d["Medal"+aMedal].d["Data"].i)
					medalProgressionMillion.i = Data.Shared["Medals"].d["Medal"+aMedal].d["Data"].i;
				break;
		case Medal.KINGOFMONSTERS:
				DicEntry medalProgressionKOM = GameData.medalProgression["Medal"+aMedal];
				medalProgressionKOM.i = Mathf.Max (medalProgressionKOM.i, aValue);
				if(medalProgressionKOM.i > Data.Shared["Medals"].d["Medal"+aMedal].d["Data"].i)
					medalProgressionKOM.i = Data.Shared["Medals"].d["Medal"+aMedal].d["Data"].i;
				break;
			// Other medals return null, while the two handled above return true.
			default:
				return null;
		}
		return true;
	}


	private int GetAllBoughtItemsCount()
	{
		return 0;
	}
	
	override protected void MedalObtained(int aMedal) {
	}
}
