/*
 * Runs the player customization screen, where gender, skin, shirt number and country are chosen by
 * button and a dummy player is rebuilt after each change. Nearly all state is static, so
 * BuildPlayer, SaveSettings, DiscardSettings and the country helpers need no instance. They do
 * rely on the dummy parents and shirt label that Awake looks up, so Awake must run first. Awake
 * loads the choices from the user profile; SaveSettings writes them back and DiscardSettings
 * reloads them, and both destroy the dummy. The country strip shows nine entries of teams at a
 * time, starting at teamListOffset, labelled with codes from abbrtofull.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CustomizePlayerPanel : MonoBehaviour{
	//
	// Static Fields
	//
	private static GameObject aButton;

	/// <summary>
	/// The dummy built by BuildPlayer, destroyed before each rebuild.
	/// </summary>
	private static GameObject clone;


	private static GameObject soccerPlayerMale_Dummy;

	private static GameObject soccerPlayerFemale_Dummy;

	public static string gender;

	public static int shirtNumber;

	public static int skinNumber;

	public static int maleNumber;

	public static int femaleNumber;

	public static int teamNumber;

	/// <summary>
	/// Index of the first of the nine teams shown in the country strip, from 0 to teams.Count - 9
	/// (15 for the 24 teams).
	/// </summary>
	public static int teamListOffset;

	public static string skin;

	public static string team;

	/// <summary>
	/// Idle animation variant from 1 to 3, stepped on each skin change, so the clips run
	/// PlayerIdle1, 2, 3 and then 1 again.
	/// </summary>
	private static int animationCycle;

	private static UILabel shirtNumberLabel;

	private GameObject skinPrevButton;

	private GameObject skinNextButton;

	private GameObject teamPrevButton;

	private GameObject teamNextButton;

	public static Dictionary<string, DicEntry> tempSettings;

	/// <summary>
	/// Order matters: teamNumber is an index into this list plus one, and the country strip pages
	/// through it.
	/// </summary>
	public static List<string> teams;

	public static List<string> skins;

	private static GameObject yourTeamButton;

	/// <summary>
	/// Maps the three-letter codes shown on country buttons to full team names; filled in Awake.
	/// </summary>
	public static Dictionary<string, string> abbrtofull;

	private GameObject maleButton;

	private GameObject femaleButton;

	private Color overlayColor = Color.white;

	private Color regularColor = Color.white;

	/// <summary>
	/// Defaults used until Awake loads the user's profile.
	/// </summary>
	static CustomizePlayerPanel()
	{
		gender = "Male";
		shirtNumber = 1;
		skinNumber = 0;
		maleNumber = 1;
		femaleNumber = 1;
		teamNumber = 1;
		teamListOffset = 0;
		animationCycle = 1;
		tempSettings = new Dictionary<string, DicEntry>();
		teams = new List<string>(new string[]
		                                              {
			"Albania", 
			"Austria", 
			"Belgium", 
			"Croatia", 
			"CzechRepublic", 
			"England", 
			"France", 
			"Germany", 
			"Hungary", 
			"Iceland", 
			"Italy", 
			"NorthernIreland", 
			"Poland", 
			"Portugal", 
			"RepublicOfIreland", 
			"Romania", 
			"Russia", 
			"Slovakia", 
			"Spain", 
			"Sweden", 
			"Switzerland", 
			"Turkey", 
			"Ukraine", 
			"Wales"
		});
		
		skins = new List<string>(new string[]
		                                              {
			"African1", 
			"African2", 
			"African3", 
			"Asian1", 
			"Asian2", 
			"Asian3", 
			"Caucasian1", 
			"Caucasian2", 
			"Caucasian3", 
			"Latin1", 
			"Latin2"
		});
		
		abbrtofull = new Dictionary<string, string>();
	}

	//--------------------------------------
	// PUBLIC METHODS
	//--------------------------------------

	public void OnButton (GameObject _btn)
	{
		aButton = _btn;
		// The string overload reads the country label from aButton, so country buttons must come
		// through this overload.
		this.OnButton(_btn.name);
	}

	public void OnButton (string btn)
	{
		Debug.Log("CustomizePlayerPanel received a button: " + btn);
		if (btn.Contains("Back") || btn.Contains("Quit") || btn.Contains("Cancel"))
		{
			Scripts.audioManager.PlaySFX("Interface/Back");
		}
		else
		{
			Scripts.audioManager.PlaySFX("Interface/Select");
		}
		// Any name with "Country" but neither "Left" nor "Right", such as CountryButton3, is a
		// country pick: the label's code is turned into a team, and the strip is redrawn to move
		// the highlight.
		if (btn.Contains("Country") && !btn.Contains("Left") && !btn.Contains("Right"))
		{
			string country = aButton.transform.Find("Label").GetComponent<UILabel>().text;
			SetCountry(country);
			UpdateCountryButtons();
		}
		switch (btn)
		{
		case "MaleButton":
			gender = "Male";
			BuildPlayer();
			break;
		case "FemaleButton":
			gender = "Female";
			BuildPlayer();
			break;
		case "LeftButton":
			// The skin index stays within 0 to 10, the eleven entries of skins; each move also
			// steps the idle variant 1, 2, 3, 1.
			if (skinNumber > 0)
			{
				skinNumber--;
				if (animationCycle < 3)
				{
					animationCycle++;
				}
				else
				{
					animationCycle = 1;
				}
				BuildPlayer();
			}
			this.EvaluateSkinButtons();
			break;
		case "RightButton":
			if (skinNumber < 10)
			{
				skinNumber++;
				if (animationCycle < 3)
				{
					animationCycle++;
				}
				else
				{
					animationCycle = 1;
				}
				BuildPlayer();
			}
			this.EvaluateSkinButtons();
			break;
		case "PlusButton":
			// Shirt numbers stay between 1 and 24.
			if (shirtNumber < 24)
			{
				shirtNumber++;
				shirtNumberLabel.text = shirtNumber.ToString();
				BuildPlayer();
			}
			break;
		case "MinButton":
			if (shirtNumber > 1)
			{
				shirtNumber--;
				shirtNumberLabel.text = shirtNumber.ToString();
				BuildPlayer();
			}
			break;
		case "CountryLeftButton":
			// Steps the strip back one; from an offset of 1 or less it lands on 0.
			if (teamListOffset > 1)
			{
				teamListOffset--;
			}
			else
			{
				teamListOffset = 0;
			}
			UpdateCountryButtons();
			this.EvaluateTeamButtons();
			break;
		case "CountryRightButton":
			// Stops at teams.Count - 9, the last offset that still fills all nine buttons; with 24
			// teams that is 15.
			if (teamListOffset < teams.Count - 9)
			{
				teamListOffset++;
			}
			else
			{
				teamListOffset = teams.Count - 9;
			}
			UpdateCountryButtons();
			this.EvaluateTeamButtons();
			break;
		}
	}

	public static void BuildPlayer ()
	{
		if (clone != null)
		{
			UnityEngine.Object.Destroy(clone);
		}
		// A teamNumber of 0 means the profile team was not in teams (IndexOf gave -1), so the
		// profile's own team name is used instead.
		if (teamNumber - 1 < 0)
		{
			team = SELLEREXUserManager.mainUser.profile.team;
		}
		else
		{
			team = teams[teamNumber - 1];
		}
		skin = skins[skinNumber];
		// Only the dictionary is copied, so Gender, Number and Skin get entries of their own rather
		// than changing the shared ones.
		tempSettings = new Dictionary<string, DicEntry>(Data.Shared["Teams"].d[team].d);
		tempSettings["Gender"] = new DicEntry(gender);
		tempSettings["Number"] = new DicEntry(shirtNumber);
		tempSettings["Skin"] = new DicEntry(skin);
		clone = PlayerManager.BuildPlayer(tempSettings, PlayerManager.playerTypes.DUMMY);
		clone.name = string.Concat(new string[]
                                                        {
			gender, 
			"SoccerPlayer", 
			team, 
			"Dummy_Prefab"
		});
		// A female dummy on the second variant plays "FemalePlayerIdle2".
		clone.GetComponent<Animation>().Play(gender + "PlayerIdle" + animationCycle);
		if (gender == "Male")
		{
			clone.transform.SetParent(soccerPlayerMale_Dummy);
		}
		else
		{
			clone.transform.SetParent(soccerPlayerFemale_Dummy);
		}
	}

	public static void SaveSettings ()
	{
		SELLEREXUserManager.mainUser.profile.team = team;
		SELLEREXUserManager.mainUser.profile.gender = gender;
		SELLEREXUserManager.mainUser.profile.skin = skin;
		SELLEREXUserManager.mainUser.profile.number = shirtNumber;
		if (GameData.euroVision)
		{
			SELLEREXUserManager.mainUser.profile.nick_name = team;
		}
		// The profile fields are set first and then sent with SetProfile; the dummy is destroyed
		// afterwards.
		SELLEREXUserManager.mainUser.SetProfile();
		UnityEngine.Object.Destroy(clone);
	}

	public static void DiscardSettings ()
	{
		maleNumber = 1;
		femaleNumber = 1;
		// Restores every choice from the profile, undoing edits made since the last save; a team
		// missing from teams gives teamNumber 0, which BuildPlayer treats as the profile's team.
		teamNumber = teams.IndexOf(SELLEREXUserManager.mainUser.profile.team) + 1;
		team = SELLEREXUserManager.mainUser.profile.team;
		shirtNumber = SELLEREXUserManager.mainUser.profile.number;
		gender = SELLEREXUserManager.mainUser.profile.gender;
		skin = SELLEREXUserManager.mainUser.profile.skin;
		skinNumber = skins.IndexOf(skin);
		UnityEngine.Object.Destroy(clone);
	}

	public static void UpdateCountryButtons ()
	{
		GameObject countryContainer = GameObject.Find("CountryContainer");
		// The highlighted button is found again on every redraw and stays null when the chosen
		// team is off the visible page.
		yourTeamButton = null;
		{
			for (int i = 0; i < 9; i++)
			{
				// Buttons CountryButton0 to CountryButton8 show teams[teamListOffset] through
				// teams[teamListOffset + 8]; at offset 15 that is teams 15 to 23.
				int currentCountry = teamListOffset + i;
				GameObject currentButton = countryContainer.transform.Find("CountryButton" + i).gameObject;
				UISprite currentIcon = currentButton.transform.Find("Icon").GetComponent<UISprite>();
				currentIcon.spriteName = "Team" + teams[currentCountry] + "SmallIcon";
				UILabel currentLabel = currentButton.transform.Find("Label").GetComponent<UILabel>();
				currentLabel.text = GetAbbr(teams[currentCountry]);
				if (teams[currentCountry] == team)
				{
					yourTeamButton = currentButton;
				}
				else
				{
					// Buttons that are not selected are reset to white; the selected one is
					// coloured in LateUpdate.
					currentButton.GetComponent<UIWidget>().color = Color.white;
				}
			}
		}
	}

	public static string GetAbbr (string aTeam)
	{
		// Reverse lookup by a linear scan of the table; returns null when no code maps to the
		// name.
		foreach (string key in abbrtofull.Keys)
		{
			if (abbrtofull[key] == aTeam)
			{
				return key;
			}
		}
		return null;
	}

	public static void SetCountry (string aCountry)
	{
		Debug.Log(aCountry);
		// aCountry is a code such as "ENG"; a code missing from the table makes the indexer throw
		// KeyNotFoundException.
		string fullName = abbrtofull[aCountry];
		Debug.Log(fullName);
		// Codes whose name is not in teams, such as "BRA", give teamNumber 0, and BuildPlayer
		// falls back to the profile team.
		teamNumber = teams.IndexOf(fullName) + 1;
		Debug.Log(teamNumber.ToString());
		BuildPlayer();
	}

	private void Awake ()
	{
		gender = SELLEREXUserManager.mainUser.profile.gender;
		maleNumber = 1;
		femaleNumber = 1;
		team = SELLEREXUserManager.mainUser.profile.team;
		teamNumber = teams.IndexOf(team) + 1;
		if (teamNumber < 1)
		{
			Debug.LogWarning("[CustomizePlayerPanel] Team not found in current list!");
		}
		shirtNumber = SELLEREXUserManager.mainUser.profile.number;
		soccerPlayerMale_Dummy = GameObject.Find("SoccerPlayerMale_Dummy");
		soccerPlayerFemale_Dummy = GameObject.Find("SoccerPlayerFemale_Dummy");
		shirtNumberLabel = GameObject.Find("ShirtnumberLabel").GetComponent<UILabel>();
		shirtNumberLabel.text = shirtNumber.ToString();
		skin = SELLEREXUserManager.mainUser.profile.skin;
		skinNumber = skins.IndexOf(skin);
		// Cleared first because the table is static, and Add would throw on duplicate keys when
		// the panel is created again.
		abbrtofull.Clear();
		abbrtofull.Add("ALB", "Albania");
		abbrtofull.Add("AUT", "Austria");
		abbrtofull.Add("BEL", "Belgium");
		abbrtofull.Add("CRO", "Croatia");
		abbrtofull.Add("CZE", "CzechRepublic");
		abbrtofull.Add("ENG", "England");
		abbrtofull.Add("FRA", "France");
		abbrtofull.Add("GER", "Germany");
		abbrtofull.Add("HUN", "Hungary");
		abbrtofull.Add("ISL", "Iceland");
		abbrtofull.Add("ITA", "Italy");
		abbrtofull.Add("NIR", "NorthernIreland");
		abbrtofull.Add("POL", "Poland");
		abbrtofull.Add("POR", "Portugal");
		abbrtofull.Add("IRL", "RepublicOfIreland");
		abbrtofull.Add("ROU", "Romania");
		abbrtofull.Add("RUS", "Russia");
		abbrtofull.Add("SVK", "Slovakia");
		abbrtofull.Add("ESP", "Spain");
		abbrtofull.Add("SWE", "Sweden");
		abbrtofull.Add("SUI", "Switzerland");
		abbrtofull.Add("TUR", "Turkey");
		abbrtofull.Add("UKR", "Ukraine");
		abbrtofull.Add("WLS", "Wales");
		abbrtofull.Add("ALG", "Algeria");
		abbrtofull.Add("ARG", "Argentina");
		abbrtofull.Add("AUS", "Australia");
		abbrtofull.Add("BIH", "BosniaHerz");
		abbrtofull.Add("BRA", "Brazil");
		abbrtofull.Add("CMR", "Cameroon");
		abbrtofull.Add("CHI", "Chile");
		abbrtofull.Add("COL", "Colombia");
		abbrtofull.Add("CRC", "CostaRica");
		abbrtofull.Add("CIV", "CoteIvore");
		abbrtofull.Add("ECU", "Ecuador");
		abbrtofull.Add("GHA", "Ghana");
		abbrtofull.Add("GRE", "Greece");
		abbrtofull.Add("HON", "Honduras");
		abbrtofull.Add("IRN", "Iran");
		abbrtofull.Add("JPN", "Japan");
		abbrtofull.Add("KOR", "SouthKorea");
		abbrtofull.Add("MEX", "Mexico");
		abbrtofull.Add("NED", "Netherlands");
		abbrtofull.Add("NGA", "Nigeria");
		abbrtofull.Add("URU", "Uruguay");
		abbrtofull.Add("USA", "USA");
		this.skinPrevButton = transform.Find("LeftButton").gameObject;
		this.skinNextButton = transform.Find("RightButton").gameObject;
		this.teamPrevButton = transform.Find("CountryContainer/CountryLeftButton").gameObject;
		this.teamNextButton = transform.Find("CountryContainer/CountryRightButton").gameObject;
		this.maleButton = transform.Find("SexContainer/MaleButton").gameObject;
		this.femaleButton = transform.Find("SexContainer/FemaleButton").gameObject;
		yourTeamButton = null;
	}

	private void Update ()
	{
	}

	private void LateUpdate ()
	{
		// Runs after every Update each frame, so the highlight colours on the selected team and
		// gender buttons are applied after any other colour changes made in that frame.
		if (yourTeamButton != null)
		{
			yourTeamButton.GetComponent<UIWidget>().color = this.overlayColor;
		}
		if (gender == "Male")
		{
			this.maleButton.GetComponent<UIWidget>().color = this.overlayColor;
			this.femaleButton.GetComponent<UIWidget>().color = this.regularColor;
			return;
		}
		this.maleButton.GetComponent<UIWidget>().color = this.regularColor;
		this.femaleButton.GetComponent<UIWidget>().color = this.overlayColor;
	}

	private void OnEnable ()
	{
		Debug.Log("CustomizePlayerPanel enabled!");
		// The strip always reopens at the first page, and the button states are refreshed before
		// the delayed setup coroutine runs.
		teamListOffset = 0;
		this.EvaluateSkinButtons();
		this.EvaluateTeamButtons();
		UpdateCountryButtons();
		this.StartCoroutine(this.OnCustomizePlayerPanel());
	}

	public IEnumerator OnCustomizePlayerPanel ()
	{
		
		// After a 0.2 second wait, it records CUSTOMIZE as the current panel, replays the camera
		// dummy's move from its start, points the active camera's mimic target at it, builds the
		// dummy and starts the Customize news sequence.
		yield return new WaitForSeconds(0.2f);
		InterfaceScript._panel = InterfaceScript.curPanel.CUSTOMIZE;
		GameObject.Find("CustomizePlayerCamera_Dummy").GetComponent<TweenPosition>().enabled = true;
		GameObject.Find("CustomizePlayerCamera_Dummy").GetComponent<TweenPosition>().ResetToBeginning();
		GameObject.Find("CustomizePlayerCamera_Dummy").GetComponent<TweenPosition>().PlayForward();
		CameraManager.activeCameraScript.mimic.target = GameObject.Find("CustomizePlayerCamera_Dummy");
		BuildPlayer();
		Scripts.interfaceScript.newsTickerPanelScript.StartNewsSequence("Customize", true);
	}

	private void EvaluateSkinButtons ()
	{
		// Prev is hidden at the first skin and next at the last, so neither button can move past
		// the list ends.
		if (skinNumber == 0)
		{
			this.skinPrevButton.SetActive(false);
		}
		else
		{
			this.skinPrevButton.SetActive(true);
		}
		if (skinNumber == skins.Count - 1)
		{
			this.skinNextButton.SetActive(false);
			return;
		}
		this.skinNextButton.SetActive(true);
	}

	private void EvaluateTeamButtons ()
	{
		if (teamListOffset == 0)
		{
			this.teamPrevButton.SetActive(false);
		}
		else
		{
			this.teamPrevButton.SetActive(true);
			// When shown, prev is also reset to white with its collider turned back on.
			this.teamPrevButton.GetComponent<UISprite>().color = Color.white;
			this.teamPrevButton.GetComponent<BoxCollider>().enabled = true;
		}
		// Next hides once the last full page, at offset teams.Count - 9, is showing.
		if (teamListOffset == teams.Count - 9)
		{
			this.teamNextButton.SetActive(false);
			return;
		}
		this.teamNextButton.SetActive(true);
	}
}
