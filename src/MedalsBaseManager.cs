using UnityEngine;

/// <summary>
/// The base that a game's medals manager fills in. A null answer means "not handled".
/// </summary>
public class MedalsBaseManager : MonoBehaviour
{
	virtual protected bool? IsMedalObtainedSpecific(int aMedal) { return null; }
	virtual protected string GetMedalProgressionSpecific(int aMedal) { return null; }
	virtual protected float? GetMedalProgressionFloatSpecific(int aMedal) { return null; }
	virtual protected void CheatNearlyGetAllMedalsSpecific() {}
	virtual protected bool? UpdateMedalSpecific(int aMedal, int aValue, string aString) { return null; }
	virtual protected void MedalObtained(int aMedal) {}
}
