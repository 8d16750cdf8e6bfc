using UnityEngine;

public class LoaderScript : MonoBehaviour 
{
	private void Awake ()
	{
		// If theres no StartUp scene, redirect to it!
		if(GameObject.Find("StartUp") == null)
		{
			Debug.LogWarning("LoaderScript: Switching to StartUp level!");
			// Disabled first so Update does not also try to load the Game scene in this frame.
			this.gameObject.SetActive(false);
			Application.LoadLevel("StartUp");
			return;
		}
	}

	private void Start()
	{}
	
	private void Update()
	{
		// Runs on the first frame, so this scene only passes through to Game.
		Debug.Log("LoaderScript: Attempting to load Game level");
		
		// Go to the game!
		Application.LoadLevel("Game");
	}
}
