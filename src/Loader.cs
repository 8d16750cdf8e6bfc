using UnityEngine;

/// <summary>
/// Loads assets from the resources. A loaded GameObject is a new instance that keeps the prefab's
/// own name, since other scripts find some of them by that name.
/// </summary>
public static class Loader
{
	public static GameObject LoadGameObject(string aBundle, string aPath)
	{
		GameObject prefab = Resources.Load<GameObject>(aPath);
		if (prefab == null)
		{
			Debug.LogError("[Loader] LoadGameObject(). Not found in " + aBundle + ": " + aPath);
			return null;
		}
		GameObject instance = Object.Instantiate(prefab);
		instance.name = prefab.name;
		return instance;
	}

	public static Texture LoadTexture(string aBundle, string aPath)
	{
		Texture texture = Resources.Load<Texture>(aPath);
		if (texture == null) Debug.LogError("[Loader] LoadTexture(). Not found in " + aBundle + ": " + aPath);
		return texture;
	}
}
