/*
 * Builds a paged list of achievement entries, five per page, from the icon name list, where index
 * 0 is an empty placeholder so entry numbers start at 1. Enabling the panel resets the page
 * buttons, adjusts the interface panel state, waits briefly and builds page 0. The page buttons
 * are handled by OnButton, which stops any running build and rebuilds for the new page. Each
 * entry's icon, filled or empty star, title and description are derived from its icon name and
 * entry number.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AchievementPanel : MonoBehaviour {

	public GameObject AchievementPrefab;
	public SELLEREXUserDetails userDetails;
	private GameObject prevButton;
	private GameObject nextButton;
	private int _page = 0;
	public int _maxPages = 6;
	
	 public List<string> iconNames = new List<string>{
																		string.Empty,
																		"BallOnFire1Icon",
																		"BallOnFire2Icon",
																		"BallOnFire3Icon",
																		"BidonIcon",
																		"CameraIcon",
																		"CoinStackIcon",
																		"StopWatchIcon",
																		"GoalWithBalls1Icon",
																		"GoalWithBalls2Icon",
																		"GoalWithBalls3Icon",
																		"MoneyStackIcon",
																		"SportsBagIcon",
																		"StarLevelIcon",
																		"FirstAidIcon",
																		"StretcherIcon",
																		"TournamentCup1GoldIcon",
																		"TournamentCup2GoldIcon",
																		"TournamentCup3GoldIcon",
																		"TournamentCup4GoldIcon",
																		"TournamentCup5GoldIcon",
                                                                        "TournamentCup6GoldIcon",
																		"TournamentCup7GoldIcon",
																		"TournamentCup8GoldIcon",
																		"TournamentCup9GoldIcon",
																		"TournamentCup10GoldIcon",
																		"TournamentMedalBronzeIcon",
																		"TournamentMedalSilverIcon",
																		"TournamentMedalGoldIcon",
																		"WhiteBoardIcon",
																		"SELLEREXBall1Icon",
																		"SELLEREXBall2Icon",
                                                                        "SELLEREXBall3Icon"
                                                                       };

	private void Awake() {
		if (GameData.euroVision) {
			iconNames = new List<string>{string.Empty};
			for (int i = 1; i <= 10; i++) {
				iconNames.Add("Achievement"+i+"Icon");
			}
		}
		// Zero-based index of the last page, replacing the inspector value: 32 real entries give
		// ceil(32 / 5) - 1 = 6, and the 10 euroVision entries give ceil(10 / 5) - 1 = 1.
		_maxPages = Mathf.CeilToInt((iconNames.Count - 1) / 5.0f)-1;
		prevButton = gameObject.transform.Find("PanelContainer/LastPageButton").gameObject;
		prevButton.GetComponent<BoxCollider>().enabled = true;
		nextButton = gameObject.transform.Find("PanelContainer/NextPageButton").gameObject;
	}

	void Start () {
		
	}

	private void OnEnable() {
		// Every enable starts on the first page, so previous is hidden and next is shown.
		prevButton.SetActive(false);
		prevButton.GetComponent<BoxCollider>().enabled = true;
		nextButton.SetActive(true);
		StartCoroutine(OnAchievementPanel());
	}
	
	public IEnumerator OnAchievementPanel() {
		// Profile states map to their achievement counterparts, and euroVision forces ACHIEVEMENT
		// regardless of the earlier mapping.
		if (InterfaceScript._panel == InterfaceScript.curPanel.PROFILE)
			InterfaceScript._panel = InterfaceScript.curPanel.ACHIEVEMENT;
		if (InterfaceScript._panel == InterfaceScript.curPanel.OPPONENTPROFILE)
			InterfaceScript._panel = InterfaceScript.curPanel.OPPONENTACHIEVEMENT;
		
		if(GameData.euroVision) {
			InterfaceScript._panel = InterfaceScript.curPanel.ACHIEVEMENT;
		}
		
		yield return new WaitForSeconds(0.2f);
		// The page resets after the 0.2 second wait, before the build starts.
		_page = 0;	
		StartCoroutine(BuildAchievementList());
	}

	private IEnumerator BuildAchievementList() {
		InterfaceScript.DestroyDynamics("InterfaceDynamic");
		
		// The label is one-based, for example "1/7" on the first page when _maxPages is 6.
		GameObject.Find("PanelContainer/AchievementContent/PageNrLabel").GetComponent<UILabel>().text = (_page+1) + "/" + (_maxPages +1);
		
		yield return new WaitForSeconds(0.05f);
		
		GameObject _parent = GameObject.Find("AchievementPanel/PanelContainer/AchievementContent");
		
		string tag = GameData.euroVision ? "Euro" : string.Empty;
		List<int> ESFAchievements = new List<int>{5632, 5633, 5634, 5635, 5636, 5637, 5638, 5639, 5640, 5641};
		
		for (int i = 0; i < 5; i++) {
			// Entry number for slot i, for example page 1, slot 2 gives 2 + 5 + 1 = 8; slots past
			// the list end are skipped, so the last page may show fewer than five.
			int currentNr = i + 5 * _page + 1;
			if (currentNr < iconNames.Count) {
				GameObject _clone = Instantiate(AchievementPrefab) as GameObject;
				_clone.transform.parent = _parent.transform;
				_clone.transform.localScale = Vector3.one;
				// Rows sit 75 units apart starting at y = 110, so slot 4 lands at y = -190.
				_clone.transform.localPosition = new Vector3(0f, 110-i*75, 1f); 
				
				 _clone.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = iconNames[currentNr];
				
				// Drops the trailing four characters "Icon", so "CameraIcon" becomes "Camera".
				string awardName = iconNames[currentNr].Substring(0, iconNames[currentNr].Length -4);
				
				// Fix for missing EuroAchievements V2.
				if (GameData.euroVision) {
					string intString = string.Empty;
					// Euro names run "Achievement1" to "Achievement10"; only the 13-character
					// "Achievement10" needs the last two characters, and the parsed number minus
					// one indexes AchievementManager.ESFAchievements.
					if (awardName.Length > 12) {
						intString = awardName.Substring(awardName.Length - 2, 2);
					} else {
						intString = awardName[awardName.Length - 1].ToString();
					}
					int achievementInt = int.Parse(intString);
					awardName = AchievementManager.GetAwardNameByID(AchievementManager.ESFAchievements[achievementInt-1]);
				}
				
				if(userDetails.achievements.Contains(awardName)) {
					_clone.transform.FindChild("StarIcon").GetComponent<UISprite>().spriteName = "Star";
				} else {
					_clone.transform.FindChild("StarIcon").GetComponent<UISprite>().spriteName = "StarEmpty";					
				}
				
				// Keys combine the tag and entry number, for example "AchievementEuro3" or
				// "Achievement3".
				_clone.transform.FindChild("TitleLabel").GetComponent<UILabel>().text = Localization.Get("Achievement"+tag+currentNr);
				_clone.transform.FindChild("DescriptionLabel").GetComponent<UILabel>().text = Localization.Get("AchievementDesc"+tag+currentNr);
				// Entries appear one at a time, so a build can still be running when a page button
				// is pressed.
				yield return new WaitForSeconds(0.05f);
			}
		}
	}
	
	private void OnButton(GameObject _button) {
		switch (_button.name) {
			case "LastPageButton":
				if (_page > 0){
					// Stops the in-progress build so entries from the old page are not added after
					// the rebuild starts.
					StopAllCoroutines();
					_page--;
					StartCoroutine(BuildAchievementList());
				} else {
					// At a bound, the early return skips the button visibility update and the
					// sound.
					return;
				}
				break;
			case "NextPageButton":
				if (_page < _maxPages) {
					StopAllCoroutines();
					_page++;
					StartCoroutine(BuildAchievementList());
				} else {
					return;
				}
			break;
		}
		
		// Button visibility is refreshed after any page change, hiding each button at its own
		// bound.
		if (_page == 0) {
			prevButton.SetActive(false);
		} else {
			prevButton.SetActive(true);
		}
		
		if (_page == _maxPages) {
			nextButton.SetActive(false);
		} else {
			nextButton.SetActive(true);
		}
		Scripts.audioManager.PlaySFX("Interface/Select");	
	}
}
