using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers shared by many scripts, and the Transform extensions they call.
/// </summary>
public static class GenericFunctions
{
	/// <summary>
	/// A type of the game by its class name, for AddComponent.
	/// </summary>
	public static System.Type GetType(string aTypeName)
	{
		return typeof(GenericFunctions).Assembly.GetType(aTypeName);
	}

	/// <summary>
	/// The first transform named aName below aRoot, searched depth first, inactive ones too.
	/// </summary>
	public static Transform Search(this Transform aRoot, string aName)
	{
		if (aRoot.name == aName) return aRoot;
		foreach (Transform child in aRoot)
		{
			Transform found = child.Search(aName);
			if (found != null) return found;
		}
		return null;
	}

	/// <summary>
	/// A random percentage, 0 to 100, on the scale of the AIData chances.
	/// </summary>
	public static float RandomPercentage()
	{
		return Random.Range(0f, 100f);
	}

	public static Vector3 VectorFromList(List<DicEntry> aList)
	{
		return new Vector3(aList[0].f, aList[1].f, aList[2].f);
	}

	public static Vector2 Vector2FromList(List<DicEntry> aList)
	{
		return new Vector2(aList[0].f, aList[1].f);
	}

	public static void Reset(this Transform aTransform)
	{
		aTransform.localPosition = Vector3.zero;
		aTransform.localRotation = Quaternion.identity;
		aTransform.localScale = Vector3.one;
	}

	public static void ResetExcludeScale(this Transform aTransform)
	{
		aTransform.localPosition = Vector3.zero;
		aTransform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Takes the world position and rotation of aTarget.
	/// </summary>
	public static void ResetTo(this Transform aTransform, GameObject aTarget)
	{
		aTransform.position = aTarget.transform.position;
		aTransform.rotation = aTarget.transform.rotation;
	}

	public static void SetParent(this Transform aTransform, GameObject aParent)
	{
		aTransform.SetParent(aParent.transform);
	}
}
