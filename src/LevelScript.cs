/*
 * Sets up the menu level. Awake registers the script in Scripts, creates the camera, points it at
 * the menu or title camera dummy depending on euroVision, applies visual options, builds the
 * matching stadium and allows pausing. With cheats on, Shift+C toggles an on-screen panel that
 * opens leaderboards or submits a typed test score through the Norronor manager. OnDestroy
 * restores time scale and volume and clears the registration.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using MiniJSON;
using UnityEngine;

public class LevelScript : MonoBehaviour
{														
	private void Awake()
	{
		Scripts.levelScript = this;
		
		// Add Camera
		CameraManager.AddCamera();
		// The camera must exist before its state and mimic target are set, so AddCamera comes
		// first.
		CameraManager.activeCameraScript.state = CameraScript.States.MIMIC;

		// Place Dummy Camera
		if (GameData.euroVision)
			CameraManager.activeCameraScript.mimic.target = GameObject.Find("MenuCamera_Dummy");
		else
			CameraManager.activeCameraScript.mimic.target = GameObject.Find("TitleCamera_Dummy");
		CameraManager.activeCameraScript.mimic.lookAt = null;
		
		// Set up quality
		Options.SetVisuals();
		
		// Spawn Stadium
		if (GameData.euroVision)
			StadiumManager.BuildStadium("Blue");
		else
			StadiumManager.BuildStadium("Menu");
				
		// Pausing allowed
		Data.pausingAllowed = true;		
	}
	
	private void Start() {
	}	

	private void LevelLister() {
		// new values
		List<int> expValues = new List<int> { 50000, 81000, 131000 };
		int newExp = 0;
		
		int counter = 0;
		for (int i=10; i < 100; i++) {			
			counter++;
			// Each pass adds 50000 plus a growing bonus to the last value: the first gives
			// 131000+50000+10000=191000, the second 191000+50000+20000=261000; the 90 passes leave
			// 93 values.
			newExp = expValues[expValues.Count-1] + 50000 + counter*10000;
			expValues.Add( newExp );
		}		
		string toPrint = string.Empty;
		string toAdd = string.Empty;
		
		// Labels start at 7, so the 93 values print as levels 7 to 99.
		counter = 6;
		foreach(int xp in expValues) {
			counter++;
			toAdd = "\t" + counter + "\t[#XP:\t" + xp + "]\r";
			toPrint += toAdd;
		}
		
		Debug.Log(toPrint);
	}
		
	private void TestMiniJSON() {
		string json = "{ \"array\": [1.44,2,3], " +
	                  "\"object\": {\"key1\":\"value1\", \"key2\":256}, " +
	                  "\"string\": \"The quick brown fox \\\"jumps\\\" over the lazy dog \", " +
	                  "\"unicode\": \"\\u3041 Men\\u00fa sesi\\u00f3n\", " +
	                  "\"int\": 65536, " +
	                  "\"float\": 3.1415926, " +
	                  "\"bool\": true, " +
	                  "\"null\": null }";
		
		// The casts below expect integers back as long and decimals as double; any other type
		// would throw.
		var dict = Json.Deserialize( json ) as Dictionary<string, object>;
		
		Debug.Log("deserialized: " + dict.GetType());
		Debug.Log("dict['array'][0]: " + ((List<object>) dict["array"])[0]);
		Debug.Log("dict['string']: " + (string) dict["string"]);
		Debug.Log("dict['float']: " + (double) dict["float"]);
		Debug.Log("dict['int']: " + (long) dict["int"]);
		Debug.Log("dict['unicode']: " + (string) dict["unicode"]);
		
		var str = Json.Serialize( dict );
		
		Debug.Log("serialized: " + str);
	}

	private static void LoadApplicationLevel(string aScene)
	{
		Scripts.audioManager.StopAllAudio();
		
		Application.LoadLevel(aScene);
	}
	
	private void Update()
	{		
		
		if(Data.cheats)
		{
			// Toggle debug
			if(Input.GetKey(KeyCode.LeftShift) && Input.GetKeyUp(KeyCode.C))
			{
				debugButtons = !debugButtons;
			}
		}
		
	}
	
	
	public bool debugButtons;
	public string score = "1500";
	void OnGUI()
	{
		if(!debugButtons)
			return;
				
		if(GUI.Button(new Rect(8, 128, 128, 32), "To Leaderboard"))
		{
			GameData.norronorManager.ToLeaderboards(1, "Top Scores");
		}
		
		score = GUI.TextField(new Rect(8, 192, 128, 20), score, 5);
		// The field takes at most five characters and non-digits are stripped, so "12a4" becomes
		// "124"; an empty result fails TryParse and nothing is submitted.
		score = Regex.Replace(score, "[^0-9]", string.Empty);
		
		if(GUI.Button(new Rect(8, 220, 128, 32), "Test Submit Score"))
		{
			int parsedScore;
			if(int.TryParse(score, out parsedScore))
				GameData.norronorManager.SubmitScore(parsedScore, 1, "Top Scores");
		}
	}

	private void OnDestroy()
	{
		Time.timeScale = 1.0f;
		
		if(Data.music)
			AudioListener.volume = 1.0f;
		
		Scripts.levelScript = null;
	}
}
