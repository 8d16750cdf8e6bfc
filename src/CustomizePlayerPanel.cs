using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Player editor. State is static, so it is shared by all instances and persists between openings
/// until Awake reloads it from the profile.
/// </summary>
public class CustomizePlayerPanel : MonoBehaviour{
	//
	// Static Fields
	//
	private static UnityEngine.GameObject aButton;

	private static UnityEngine.GameObject clone;


	private static UnityEngine.GameObject soccerPlayerMale_Dummy;

	private static UnityEngine.GameObject soccerPlayerFemale_Dummy;

	public static string gender;

	public static int shirtNumber;

	public static int skinNumber;

	public static int maleNumber;

	public static int femaleNumber;

	public static int teamNumber;

	public static int teamListOffset;

	public static string skin;

	public static string team;

	private static int animationCycle;

	private static UILabel shirtNumberLabel;

	private UnityEngine.GameObject skinPrevButton;

	private UnityEngine.GameObject skinNextButton;

	private UnityEngine.GameObject teamPrevButton;

	private UnityEngine.GameObject teamNextButton;

	public static Dictionary<string, DicEntry> tempSettings;

	public static List<string> teams;

	public static List<string> skins;

	private static UnityEngine.GameObject yourTeamButton;

	public static Dictionary<string, string> abbrtofull;

	private UnityEngine.GameObject maleButton;

	private UnityEngine.GameObject femaleButton;

	private UnityEngine.Color overlayColor = new UnityEngine.Color(1.0f, 1.0f, 1.0f, 1.0f);

	private UnityEngine.Color regularColor = new UnityEngine.Color(1.0f, 1.0f, 1.0f, 1.0f);

	static CustomizePlayerPanel()
	{
		CustomizePlayerPanel.gender = "Male";
		CustomizePlayerPanel.shirtNumber = 1;
		CustomizePlayerPanel.skinNumber = 0;
		CustomizePlayerPanel.maleNumber = 1;
		CustomizePlayerPanel.femaleNumber = 1;
		CustomizePlayerPanel.teamNumber = 1;
		CustomizePlayerPanel.teamListOffset = 0;
		// Runs 1 to 3 and picks the idle animation clip, stepping on each skin change.
		CustomizePlayerPanel.animationCycle = 1;
		CustomizePlayerPanel.tempSettings = new Dictionary<string, DicEntry>();
		CustomizePlayerPanel.teams = new List<string>(new string[]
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
		
		CustomizePlayerPanel.skins = new List<string>(new string[]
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
		
		CustomizePlayerPanel.abbrtofull = new Dictionary<string, string>();
	}

	//--------------------------------------
	// PUBLIC METHODS
	//--------------------------------------

	public void OnButton (UnityEngine.GameObject _btn)
	{
		CustomizePlayerPanel.aButton = _btn;
		this.OnButton(_btn.name);
	}

	public void OnButton (string btn)
	{
		UnityEngine.Debug.Log("CustomizePlayerPanel received a button: " + btn);
		if (btn.Contains("Back") || btn.Contains("Quit") || btn.Contains("Cancel"))
		{
			Scripts.audioManager.PlaySFX("Interface/Back");
		}
		else
		{
			Scripts.audioManager.PlaySFX("Interface/Select");
		}
		// Country buttons show an abbreviation label, which is mapped back to a team name; the
		// left and right scroll buttons are excluded.
		if (btn.Contains("Country") && !btn.Contains("Left") && !btn.Contains("Right"))
		{
			string country = CustomizePlayerPanel.aButton.transform.Find("Label").GetComponent<UILabel>().text;
			CustomizePlayerPanel.SetCountry(country);
			CustomizePlayerPanel.UpdateCountryButtons();
		}
		switch (btn)
		{
		case "MaleButton":
			CustomizePlayerPanel.gender = "Male";
			CustomizePlayerPanel.BuildPlayer();
			break;
		case "FemaleButton":
			CustomizePlayerPanel.gender = "Female";
			CustomizePlayerPanel.BuildPlayer();
			break;
		case "LeftButton":
			if (CustomizePlayerPanel.skinNumber > 0)
			{
				CustomizePlayerPanel.skinNumber--;
				if (CustomizePlayerPanel.animationCycle < 3)
				{
					CustomizePlayerPanel.animationCycle++;
				}
				else
				{
					CustomizePlayerPanel.animationCycle = 1;
				}
				CustomizePlayerPanel.BuildPlayer();
			}
			this.EvaluateSkinButtons();
			break;
		case "RightButton":
			// 10 is the last index of the 11 skins.
			if (CustomizePlayerPanel.skinNumber < 10)
			{
				CustomizePlayerPanel.skinNumber++;
				if (CustomizePlayerPanel.animationCycle < 3)
				{
					CustomizePlayerPanel.animationCycle++;
				}
				else
				{
					CustomizePlayerPanel.animationCycle = 1;
				}
				CustomizePlayerPanel.BuildPlayer();
			}
			this.EvaluateSkinButtons();
			break;
		case "PlusButton":
			// Shirt numbers stay within 1 to 24.
			if (CustomizePlayerPanel.shirtNumber < 24)
			{
				CustomizePlayerPanel.shirtNumber++;
				CustomizePlayerPanel.shirtNumberLabel.text = CustomizePlayerPanel.shirtNumber.ToString();
				CustomizePlayerPanel.BuildPlayer();
			}
			break;
		case "MinButton":
			if (CustomizePlayerPanel.shirtNumber > 1)
			{
				CustomizePlayerPanel.shirtNumber--;
				CustomizePlayerPanel.shirtNumberLabel.text = CustomizePlayerPanel.shirtNumber.ToString();
				CustomizePlayerPanel.BuildPlayer();
			}
			break;
		case "CountryLeftButton":
			// From an offset of 1 this also goes to 0, so one press at 1 reaches the first page.
			if (CustomizePlayerPanel.teamListOffset > 1)
			{
				CustomizePlayerPanel.teamListOffset--;
			}
			else
			{
				CustomizePlayerPanel.teamListOffset = 0;
			}
			CustomizePlayerPanel.UpdateCountryButtons();
			this.EvaluateTeamButtons();
			break;
		case "CountryRightButton":
			// The strip shows 9 teams, so the largest offset is 24 - 9 = 15.
			if (CustomizePlayerPanel.teamListOffset < CustomizePlayerPanel.teams.Count - 9)
			{
				CustomizePlayerPanel.teamListOffset++;
			}
			else
			{
				CustomizePlayerPanel.teamListOffset = CustomizePlayerPanel.teams.Count - 9;
			}
			CustomizePlayerPanel.UpdateCountryButtons();
			this.EvaluateTeamButtons();
			break;
		}
	}

	/// <summary>
	/// Rebuilds the preview player from the team's stored settings with gender, number and skin
	/// applied, replacing any earlier preview.
	/// </summary>
	public static void BuildPlayer ()
	{
		if (CustomizePlayerPanel.clone != null)
		{
			UnityEngine.Object.Destroy(CustomizePlayerPanel.clone);
		}
		// teamNumber is 1-based; 0 means the profile team is not in the list, so the profile's own
		// team is used.
		if (CustomizePlayerPanel.teamNumber - 1 < 0)
		{
			CustomizePlayerPanel.team = SELLEREXUserManager.mainUser.profile.team;
		}
		else
		{
			CustomizePlayerPanel.team = CustomizePlayerPanel.teams[CustomizePlayerPanel.teamNumber - 1];
		}
		CustomizePlayerPanel.skin = CustomizePlayerPanel.skins[CustomizePlayerPanel.skinNumber];
		// Only the dictionary is copied, so Gender, Number and Skin get entries of their own rather
		// than changing the shared ones.
		CustomizePlayerPanel.tempSettings = new Dictionary<string, DicEntry>(Data.Shared["Teams"].d[CustomizePlayerPanel.team].d);
		CustomizePlayerPanel.tempSettings["Gender"] = new DicEntry(CustomizePlayerPanel.gender);
		CustomizePlayerPanel.tempSettings["Number"] = new DicEntry(CustomizePlayerPanel.shirtNumber);
		CustomizePlayerPanel.tempSettings["Skin"] = new DicEntry(CustomizePlayerPanel.skin);
		CustomizePlayerPanel.clone = PlayerManager.BuildPlayer(CustomizePlayerPanel.tempSettings, PlayerManager.playerTypes.DUMMY);
		CustomizePlayerPanel.clone.name = string.Concat(new string[]
                                                        {
			CustomizePlayerPanel.gender, 
			"SoccerPlayer", 
			CustomizePlayerPanel.team, 
			"Dummy_Prefab"
		});
		// The clip name is gender + "PlayerIdle" + cycle, e.g. "FemalePlayerIdle2".
		CustomizePlayerPanel.clone.GetComponent<UnityEngine.Animation>().Play(CustomizePlayerPanel.gender + "PlayerIdle" + CustomizePlayerPanel.animationCycle);
		if (CustomizePlayerPanel.gender == "Male")
		{
			CustomizePlayerPanel.clone.transform.SetParent(CustomizePlayerPanel.soccerPlayerMale_Dummy);
		}
		else
		{
			CustomizePlayerPanel.clone.transform.SetParent(CustomizePlayerPanel.soccerPlayerFemale_Dummy);
		}
	}

	/// <summary>
	/// Writes the edited choices to the profile and removes the preview.
	/// </summary>
	public static void SaveSettings ()
	{
		SELLEREXUserManager.mainUser.profile.team = CustomizePlayerPanel.team;
		SELLEREXUserManager.mainUser.profile.gender = CustomizePlayerPanel.gender;
		SELLEREXUserManager.mainUser.profile.skin = CustomizePlayerPanel.skin;
		SELLEREXUserManager.mainUser.profile.number = CustomizePlayerPanel.shirtNumber;
		if (GameData.euroVision)
		{
			SELLEREXUserManager.mainUser.profile.nick_name = CustomizePlayerPanel.team;
		}
		SELLEREXUserManager.mainUser.SetProfile();
		UnityEngine.Object.Destroy(CustomizePlayerPanel.clone);
	}

	public static void DiscardSettings ()
	{
		CustomizePlayerPanel.maleNumber = 1;
		CustomizePlayerPanel.femaleNumber = 1;
		// IndexOf gives -1 for an unknown team, so teamNumber becomes 0 and BuildPlayer falls back
		// to the profile team.
		CustomizePlayerPanel.teamNumber = CustomizePlayerPanel.teams.IndexOf(SELLEREXUserManager.mainUser.profile.team) + 1;
		CustomizePlayerPanel.team = SELLEREXUserManager.mainUser.profile.team;
		CustomizePlayerPanel.shirtNumber = SELLEREXUserManager.mainUser.profile.number;
		CustomizePlayerPanel.gender = SELLEREXUserManager.mainUser.profile.gender;
		CustomizePlayerPanel.skin = SELLEREXUserManager.mainUser.profile.skin;
		CustomizePlayerPanel.skinNumber = CustomizePlayerPanel.skins.IndexOf(CustomizePlayerPanel.skin);
		UnityEngine.Object.Destroy(CustomizePlayerPanel.clone);
	}

	/// <summary>
	/// Fills the 9 country buttons from teamListOffset and remembers the one for the current team
	/// so LateUpdate can colour it.
	/// </summary>
	public static void UpdateCountryButtons ()
	{
		UnityEngine.GameObject countryContainer = UnityEngine.GameObject.Find("CountryContainer");
		CustomizePlayerPanel.yourTeamButton = null;
		{
			// Needs teams.Count >= offset + 9, or the index goes past the list.
			for (int i = 0; i < 9; i++)
			{
				int currentCountry = CustomizePlayerPanel.teamListOffset + i;
				UnityEngine.GameObject currentButton = countryContainer.transform.Find("CountryButton" + i).gameObject;
				UISprite currentIcon = currentButton.transform.Find("Icon").GetComponent<UISprite>();
				currentIcon.spriteName = "Team" + CustomizePlayerPanel.teams[currentCountry] + "SmallIcon";
				UILabel currentLabel = currentButton.transform.Find("Label").GetComponent<UILabel>();
				currentLabel.text = CustomizePlayerPanel.GetAbbr(CustomizePlayerPanel.teams[currentCountry]);
				if (CustomizePlayerPanel.teams[currentCountry] == CustomizePlayerPanel.team)
				{
					CustomizePlayerPanel.yourTeamButton = currentButton;
				}
				else
				{
					currentButton.GetComponent<UIWidget>().color = new UnityEngine.Color(1.0f, 1.0f, 1.0f, 1.0f);
				}
			}
		}
	}

	/// <summary>
	/// Reverse lookup by value; returns null when the team has no abbreviation.
	/// </summary>
	public static string GetAbbr (string aTeam)
	{
		foreach (string key in CustomizePlayerPanel.abbrtofull.Keys)
		{
			if (CustomizePlayerPanel.abbrtofull[key] == aTeam)
			{
				return key;
			}
		}
		return null;
	}

	public static void SetCountry (string aCountry)
	{
		UnityEngine.Debug.Log(aCountry);
		// Throws if the label text is not a known abbreviation.
		string fullName = CustomizePlayerPanel.abbrtofull[aCountry];
		UnityEngine.Debug.Log(fullName);
		// An abbreviation for a team outside the 24-team list gives teamNumber 0, so the profile
		// team is shown.
		CustomizePlayerPanel.teamNumber = CustomizePlayerPanel.teams.IndexOf(fullName) + 1;
		UnityEngine.Debug.Log(CustomizePlayerPanel.teamNumber.ToString());
		CustomizePlayerPanel.BuildPlayer();
	}

	private void Awake ()
	{
		CustomizePlayerPanel.gender = SELLEREXUserManager.mainUser.profile.gender;
		CustomizePlayerPanel.maleNumber = 1;
		CustomizePlayerPanel.femaleNumber = 1;
		CustomizePlayerPanel.team = SELLEREXUserManager.mainUser.profile.team;
		CustomizePlayerPanel.teamNumber = CustomizePlayerPanel.teams.IndexOf(CustomizePlayerPanel.team) + 1;
		if (CustomizePlayerPanel.teamNumber < 1)
		{
			UnityEngine.Debug.LogWarning("[CustomizePlayerPanel] Team not found in current list!");
		}
		CustomizePlayerPanel.shirtNumber = SELLEREXUserManager.mainUser.profile.number;
		CustomizePlayerPanel.soccerPlayerMale_Dummy = UnityEngine.GameObject.Find("SoccerPlayerMale_Dummy");
		CustomizePlayerPanel.soccerPlayerFemale_Dummy = UnityEngine.GameObject.Find("SoccerPlayerFemale_Dummy");
		CustomizePlayerPanel.shirtNumberLabel = UnityEngine.GameObject.Find("ShirtnumberLabel").GetComponent<UILabel>();
		CustomizePlayerPanel.shirtNumberLabel.text = CustomizePlayerPanel.shirtNumber.ToString();
		CustomizePlayerPanel.skin = SELLEREXUserManager.mainUser.profile.skin;
		// -1 if the profile skin is unknown, and BuildPlayer would then index out of range.
		CustomizePlayerPanel.skinNumber = CustomizePlayerPanel.skins.IndexOf(CustomizePlayerPanel.skin);
		CustomizePlayerPanel.abbrtofull.Clear();
		CustomizePlayerPanel.abbrtofull.Add("ALB", "Albania");
		CustomizePlayerPanel.abbrtofull.Add("AUT", "Austria");
		CustomizePlayerPanel.abbrtofull.Add("BEL", "Belgium");
		CustomizePlayerPanel.abbrtofull.Add("CRO", "Croatia");
		CustomizePlayerPanel.abbrtofull.Add("CZE", "CzechRepublic");
		CustomizePlayerPanel.abbrtofull.Add("ENG", "England");
		CustomizePlayerPanel.abbrtofull.Add("FRA", "France");
		CustomizePlayerPanel.abbrtofull.Add("GER", "Germany");
		CustomizePlayerPanel.abbrtofull.Add("HUN", "Hungary");
		CustomizePlayerPanel.abbrtofull.Add("ISL", "Iceland");
		CustomizePlayerPanel.abbrtofull.Add("ITA", "Italy");
		CustomizePlayerPanel.abbrtofull.Add("NIR", "NorthernIreland");
		CustomizePlayerPanel.abbrtofull.Add("POL", "Poland");
		CustomizePlayerPanel.abbrtofull.Add("POR", "Portugal");
		CustomizePlayerPanel.abbrtofull.Add("IRL", "RepublicOfIreland");
		CustomizePlayerPanel.abbrtofull.Add("ROU", "Romania");
		CustomizePlayerPanel.abbrtofull.Add("RUS", "Russia");
		CustomizePlayerPanel.abbrtofull.Add("SVK", "Slovakia");
		CustomizePlayerPanel.abbrtofull.Add("ESP", "Spain");
		CustomizePlayerPanel.abbrtofull.Add("SWE", "Sweden");
		CustomizePlayerPanel.abbrtofull.Add("SUI", "Switzerland");
		CustomizePlayerPanel.abbrtofull.Add("TUR", "Turkey");
		CustomizePlayerPanel.abbrtofull.Add("UKR", "Ukraine");
		CustomizePlayerPanel.abbrtofull.Add("WLS", "Wales");
		// These extra abbreviations have no entry in the teams list and are only used for name
		// lookups.
		CustomizePlayerPanel.abbrtofull.Add("ALG", "Algeria");
		CustomizePlayerPanel.abbrtofull.Add("ARG", "Argentina");
		CustomizePlayerPanel.abbrtofull.Add("AUS", "Australia");
		CustomizePlayerPanel.abbrtofull.Add("BIH", "BosniaHerz");
		CustomizePlayerPanel.abbrtofull.Add("BRA", "Brazil");
		CustomizePlayerPanel.abbrtofull.Add("CMR", "Cameroon");
		CustomizePlayerPanel.abbrtofull.Add("CHI", "Chile");
		CustomizePlayerPanel.abbrtofull.Add("COL", "Colombia");
		CustomizePlayerPanel.abbrtofull.Add("CRC", "CostaRica");
		CustomizePlayerPanel.abbrtofull.Add("CIV", "CoteIvore");
		CustomizePlayerPanel.abbrtofull.Add("ECU", "Ecuador");
		CustomizePlayerPanel.abbrtofull.Add("GHA", "Ghana");
		CustomizePlayerPanel.abbrtofull.Add("GRE", "Greece");
		CustomizePlayerPanel.abbrtofull.Add("HON", "Honduras");
		CustomizePlayerPanel.abbrtofull.Add("IRN", "Iran");
		CustomizePlayerPanel.abbrtofull.Add("JPN", "Japan");
		CustomizePlayerPanel.abbrtofull.Add("KOR", "SouthKorea");
		CustomizePlayerPanel.abbrtofull.Add("MEX", "Mexico");
		CustomizePlayerPanel.abbrtofull.Add("NED", "Netherlands");
		CustomizePlayerPanel.abbrtofull.Add("NGA", "Nigeria");
		CustomizePlayerPanel.abbrtofull.Add("URU", "Uruguay");
		CustomizePlayerPanel.abbrtofull.Add("USA", "USA");
		this.skinPrevButton = base.transform.Find("LeftButton").gameObject;
		this.skinNextButton = base.transform.Find("RightButton").gameObject;
		this.teamPrevButton = base.transform.Find("CountryContainer/CountryLeftButton").gameObject;
		this.teamNextButton = base.transform.Find("CountryContainer/CountryRightButton").gameObject;
		this.maleButton = base.transform.Find("SexContainer/MaleButton").gameObject;
		this.femaleButton = base.transform.Find("SexContainer/FemaleButton").gameObject;
		CustomizePlayerPanel.yourTeamButton = null;
	}

	private void Update ()
	{
	}

	private void LateUpdate ()
	{
		// Reapplied every frame so the selected team and gender keep their colour after other code
		// resets it.
		if (CustomizePlayerPanel.yourTeamButton != null)
		{
			CustomizePlayerPanel.yourTeamButton.GetComponent<UIWidget>().color = this.overlayColor;
		}
		if (CustomizePlayerPanel.gender == "Male")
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
		UnityEngine.Debug.Log("CustomizePlayerPanel enabled!");
		// Each opening starts the country strip at its first page.
		CustomizePlayerPanel.teamListOffset = 0;
		this.EvaluateSkinButtons();
		this.EvaluateTeamButtons();
		CustomizePlayerPanel.UpdateCountryButtons();
		this.StartCoroutine(this.OnCustomizePlayerPanel());
	}

	public System.Collections.IEnumerator OnCustomizePlayerPanel ()
	{
		
		// Waits 0.2 s before moving the camera and building the preview.
		yield return new WaitForSeconds(0.2f);
		InterfaceScript._panel = InterfaceScript.curPanel.CUSTOMIZE;
		UnityEngine.GameObject.Find("CustomizePlayerCamera_Dummy").GetComponent<TweenPosition>().enabled = true;
		UnityEngine.GameObject.Find("CustomizePlayerCamera_Dummy").GetComponent<TweenPosition>().ResetToBeginning();
		UnityEngine.GameObject.Find("CustomizePlayerCamera_Dummy").GetComponent<TweenPosition>().PlayForward();
		CameraManager.activeCameraScript.mimic.target = UnityEngine.GameObject.Find("CustomizePlayerCamera_Dummy");
		CustomizePlayerPanel.BuildPlayer();
		Scripts.interfaceScript.newsTickerPanelScript.StartNewsSequence("Customize", true);
	}

	private void EvaluateSkinButtons ()
	{
		if (CustomizePlayerPanel.skinNumber == 0)
		{
			this.skinPrevButton.SetActive(false);
		}
		else
		{
			this.skinPrevButton.SetActive(true);
		}
		if (CustomizePlayerPanel.skinNumber == CustomizePlayerPanel.skins.Count - 1)
		{
			this.skinNextButton.SetActive(false);
			return;
		}
		this.skinNextButton.SetActive(true);
	}

	private void EvaluateTeamButtons ()
	{
		if (CustomizePlayerPanel.teamListOffset == 0)
		{
			this.teamPrevButton.SetActive(false);
		}
		else
		{
			this.teamPrevButton.SetActive(true);
			this.teamPrevButton.GetComponent<UISprite>().color = new UnityEngine.Color(1.0f, 1.0f, 1.0f, 1.0f);
			this.teamPrevButton.GetComponent<UnityEngine.BoxCollider>().enabled = true;
		}
		// Hides the next button on the last page, offset 15.
		if (CustomizePlayerPanel.teamListOffset == CustomizePlayerPanel.teams.Count - 9)
		{
			this.teamNextButton.SetActive(false);
			return;
		}
		this.teamNextButton.SetActive(true);
	}
}
