using UnityEngine;

/// <summary>
/// The bootstrap on the GameObject "StartUp", which lives through every scene: data and settings,
/// the game data, the language, the services, then GameData.Start, which loads the Loading scene.
/// </summary>
public class StartUpScript : MonoBehaviour
{
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);

		Data.Load();
		UserData.Load();
		GameData.Init();
		GameData.CopyFromGlobalsToGameData();
		Languages.Init();

		GameObject gameAudio = new GameObject("GameAudio");
		gameAudio.transform.parent = transform;
		gameAudio.AddComponent<AudioManager>();
		gameObject.AddComponent<ChartboostManager>();
		new ZennodorGooglePlayGames();

		Debug.Log("[StartUpScript] Awake(). Services ready, starting the game.");
		GameData.Start();
	}
}
