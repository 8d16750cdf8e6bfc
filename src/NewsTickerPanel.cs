/*
 * Shows items in a news ticker. BuildItem turns an item name into one prefab spawned under the
 * news object, with its icon, text, sound, click handling and lifetime, and ShowNewsItem shows a
 * single item this way. StartNewsSequence picks a named list and steps through it in a coroutine:
 * the first entry stays three seconds and the rest six, counted in real time, and the list repeats
 * while looping is asked for. StopNewsSequence stops every coroutine on this component and clears
 * the items. Both entry points call it first, so at most one sequence runs at a time. The
 * sequence, the wait and BuildItem share the runSequence, loopSequence and singleItem flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ChartboostSDK;

public class NewsTickerPanel : MonoBehaviour { 
	
	public GameObject news;
	GameObject newsBackground;
	public UIAtlas atlasTransparent;
	public UIAtlas atlasOpaque;
	public GameObject newsItem;
	
	public string currentNewsItem;
	
	/// <summary>
	/// Refers to one of the lists below rather than a copy, so entries removed while euroVision is
	/// set are removed from that stored list itself.
	/// </summary>
	List<string> newsItemsList;
	public bool loopSequence = false;
	public bool runSequence = false;
	public bool spawnNewsItem;
	public bool singleItem;
	
	public int achievementNumber;

	public SELLEREXUserDetails userDetails;

	
	/// <summary>
	/// Every list begins with "None", which spawns nothing and hides the background, so each pass
	/// opens with three seconds of empty ticker.
	/// </summary>
	List<string> menuNewsItems = new List<string>() { "None", "NewsFromServer", "FollowUsOnTwitter", "OpponentQuickMatchWon", "FacebookVisitPage", "TwitterTag", "OpponentTournamentWon", "YouTube" };
	List<string> firstTimeUserMenuNewsItems = new List<string>() { "None", "WelcomeToSELLEREX", "TipPractice", "FollowUsOnTwitter", "AvatarAchievements", "OpponentQuickMatchWon", "FacebookVisitPage", "TwitterTag", "OpponentTournamentWon" };
	List<string> resultsNewsItems = new List<string>() { "None", "FollowUsOnTwitter", "FacebookVisitPage" };
	List<string> customizeNewsItems = new List<string>() { "None", "TipShopBoost", "OpponentQuickMatchWon", "TipShopUpgrade", "TipShopKit", "OpponentTournamentWon" };
	List<string> practiceNewsItems = new List<string>() { "None", "PlayOnline" };
	List<string> tournamentNewsItems = new List<string>() { "None", "TournamentsEarnCoins", "OpponentQuickMatchWon", "TournamentsLeaderboards", "OpponentTournamentWon" };
	
	void Awake(){
		newsBackground = news.transform.Find("Background").gameObject;
		
		runSequence = true;
		loopSequence = true;
		spawnNewsItem = true;
		newsItemsList = menuNewsItems;
		achievementNumber = 1;
		singleItem = true;
	}
	
	/// <summary>
	/// Clickable items are renamed itemName + "Button", so the parent name forwarded here carries
	/// the item name, for example "TipPracticeButton". Items are cleared first when the practice
	/// panel is active.
	/// </summary>
	public void OnButton (GameObject _btn){
		if(Scripts.interfaceScript._practicePanel.activeSelf) {
			ClearNews();
		}
		
		Scripts.interfaceScript.OnButton( _btn.transform.parent.name );
	}

	public void ShowNewsItem(string item) {
		StopNewsSequence();
		// With singleItem set, BuildItem hides the sequence background once the item is spawned.
		singleItem = true;
		BuildItem(item);
	}
	
	public void StartNewsSequence(string sequenceName, bool loop) {
		StopNewsSequence();
		StartCoroutine(NewsItemsSequence(sequenceName, loop));
	}

	public void StopNewsSequence() {
		runSequence = false;
		loopSequence = false;
		newsBackground.SetActive(false);
		// This also ends any running real-time wait, because that wait is started as a coroutine
		// of this component.
		StopAllCoroutines();
		ClearNews();
	}
	
	IEnumerator NewsItemsSequence(string name, bool loop) {
		runSequence = true;
		singleItem = false;
		newsBackground.SetActive(true);

		// THIS IS ALWAYS NEEDED TO GET THE LATEST OPPONENTS TO USE FOR TICKERITEMS
		if (!name.Contains("Practice") && !GameData.euroVision) {
			SELLEREXUserManager.AddTickerUsers(true);
		}
				
		// A name that matches no case leaves newsItemsList as the list used last.
		switch(name) {
			case "Menu":
				newsItemsList = menuNewsItems;
				break;
			case "FirstTimeUserMenu":
				newsItemsList = firstTimeUserMenuNewsItems;
				break;
			case "Results":
				newsItemsList = resultsNewsItems;
				break;
			case "Customize":
				newsItemsList = customizeNewsItems;
				break;
			case "Practice":
				newsItemsList = practiceNewsItems;
				break;
			case "Tournament":
				newsItemsList = tournamentNewsItems;
				break;
		}

		if (GameData.euroVision) {
			List<string> removals = new List<string>() { "OpponentTournamentWon", "OpponentQuickMatchWon" };
			// Walks backwards so that removing an entry does not shift entries still to be
			// checked. Index 0 is not visited; in every list it holds "None".
			for(int i = newsItemsList.Count - 1; i > 0; i--){
				string newsItem = newsItemsList[i];
				if(removals.Contains(newsItem)) {
					newsItemsList.Remove(newsItem);
				}
			}
		}
		
		loopSequence = true;
		while (loopSequence && runSequence) {
			for(int i = 0; i < newsItemsList.Count; i++){
				// Checked before each item so that a stop between waits ends the pass.
				if(runSequence) {
				    BuildItem(newsItemsList[i]);
				    if(i == 0) {
				        yield return StartCoroutine(WaitForSecondsRealTime(3));
				    }else {
						yield return StartCoroutine(WaitForSecondsRealTime(6));
				    }
				} else {
				    break;
				}
			}

			// With loop false, the while ends after one full pass. With loop true, the ticker
			// users are refreshed and the list starts again.
			loopSequence = loop;

			// THIS IS ALWAYS NEEDED UNLESS WE REACHED THE MAXIMUMOPPONENTS YET
			// OR WE ARE ON A PART OF THE GAME WHERE WE DON'T NEED NEW REFRESHEDS
			if(loop && !name.Contains("Practice") && !GameData.euroVision) {
				SELLEREXUserManager.AddTickerUsers();
			}
		}	
		
		newsBackground.SetActive(false);
		ClearNews();
		
		runSequence = false;
		singleItem = true;
	}

	/// <summary>
	/// Starts from the defaults of a plain item with typed text, the transparent atlas and no
	/// lifetime, and each case overrides what it needs. A lifetime of 0 leaves DestroyAfterTime
	/// disabled, so the item stays until the next ClearNews.
	/// </summary>
	public void BuildItem (string itemName) {
		ClearNews();
				
		bool spawn = true;
		GameObject prefab = newsItem;
		string sfx = string.Empty;
		string content = string.Empty;
		UIAtlas atlas = atlasTransparent;
		string iconsprite = string.Empty;
		
		bool blink = false;
		bool typewrite = true;
		float lifetime = 0;
		bool clickable = false;
		bool isAvatar = false;
		bool isChallengeWon = false;
		bool showBorder = false;
		int userNumber = 0;

		newsBackground.SetActive(true);
		
		switch (itemName) {
			case "None": 
				spawn = false;
				newsBackground.SetActive(false);
				break;
			case "NewsFromServer":
				// Shows a localized placeholder until a server message has been stored.
				if(GameData.serverMessage == null) {
					content = Localization.Get("NewsFromServerPlaceholderLabel");
				}else {
					content = GameData.serverMessage;
				}
				break;
			case "WelcomeToSELLEREX":
				content = Localization.Get(itemName + "Label");
				typewrite = false;
				blink = true;
				lifetime = 8;
				break;
			case "AuthenticationFailed":
				iconsprite = "GooglePlayButton";
				content = Localization.Get(itemName + "Label");
				break;
			case "AuthenticationSuccess":
				iconsprite = "GooglePlayButton";
				content = Localization.Get(itemName + "Label1") + " " + ZennodorGooglePlayGames.instance.name + "! " + Localization.Get(itemName + "Label2");
				break;
			case "SignOutSuccess":
				iconsprite = "GooglePlayButton";
				content = Localization.Get(itemName + "Label");
				break;
			case "SignOutFailed":
				iconsprite = "GooglePlayButton";
				content = Localization.Get(itemName + "Label");
				break;
			case "ScoreSubmitSuccess":
				iconsprite = "GooglePlayButton";
				content = Localization.Get(itemName + "Label");
				break;
			case "TipPractice":
				iconsprite = "FreeKickBtnIcon";
				content = Localization.Get(itemName + "Label");
				clickable = true;
				break;
			case "YouTube":
				iconsprite = "YouTubeButton";
				content = Localization.Get(itemName + "Label");
				clickable = true;
				break;					
			case "FollowUsOnTwitter":
				iconsprite = "TwitterButton";
				content = Localization.Get(itemName + "Label");
				clickable = true;
				break;
			case "FacebookVisitPage":
				iconsprite = "FacebookButton";
				content = Localization.Get(itemName + "Label");
				clickable = true;
				break;
			case "AvatarAchievements":
                isAvatar = !GameData.euroVision;
                content = "[00aaff]" + SELLEREXUserManager.mainUser.profile.nick_name + "[-] " + Localization.Get(itemName + "Label");
				clickable = true;
				break;
			case "OpponentQuickMatchWon":
				isChallengeWon = true;
				userNumber = SELLEREXUserManager.tickerUsers.Count;
				// Needs at least two ticker users. With a count of 5 this reads index 3, the entry
				// before the newest.
				userDetails = SELLEREXUserManager.tickerUsers[userNumber-2];	//NB: when the challenge ends cache and last tickerUser are for the new match
				content = "[00aaff]" + userDetails.profile.nick_name + "[-] " + Localization.Get(itemName + "Label");			
				clickable = true;
				break;
			case "OpponentTournamentWon":
				isChallengeWon = true;
				userNumber = SELLEREXUserManager.tickerUsers.Count;
				// Reads the newest entry. With a count of 5 this is index 4.
				userDetails = SELLEREXUserManager.tickerUsers[userNumber-1];	//NB: when the challenge ends cache contains new match users, we look in the oldest added down here in tickerUsers
				content = "[00aaff]" + userDetails.profile.nick_name + "[-] " + Localization.Get(itemName + "Label");			
				clickable = true;
				break;
			case "TwitterTag":
				content = Localization.Get(itemName + "Label");
				break;
			case "TipShopBoost":
				iconsprite = "BoostPowerShotIcon";
				content = Localization.Get(itemName + "Label");
				clickable = true;
				break;
			case "TipShopUpgrade":
				iconsprite = "UpgradePitch6Icon";
				content = Localization.Get(itemName + "Label");
				clickable = true;
				break;
			case "TipShopKit":
				iconsprite = "KitBall6Icon";
				content = Localization.Get(itemName + "Label");
				clickable = true;
				break;
			case "PlayOnline":
				iconsprite = "FreeKickBtnIcon";
				content = Localization.Get(itemName + "Label");
				clickable = true;
				break;
			case "TournamentsEarnCoins":
				iconsprite = "Coins3Icon";
				content = Localization.Get(itemName + "Label");
				break;
			case "TournamentsLeaderboards":
				iconsprite = "LeaderboardsIcon";
				content = Localization.Get(itemName + "Label");
				break;
			case "LevelUp":
				iconsprite = "Star";
				content = "[ffbb00]" + Localization.Get (itemName + "Label") + " " + SELLEREXUserManager.GetLevel(SELLEREXUserManager.mainUser) + "[-]";
				sfx = "Interface/Achievement";
				typewrite = false;
				blink = true;
				lifetime = 7;
				showBorder = true;
				break;
			case "AchievementUnlocked":
				atlas = atlasOpaque;
	            if (GameData.euroVision)
	            {
	                List<int> achievementList = new List<int>() { 5632, 5633, 5634, 5635, 5636, 5637, 5638, 5639, 5640, 5641 };
					// The icon number is the position in this list plus one, so ID 5634 gives
					// "Achievement3Icon". An ID not in the list makes IndexOf return -1, giving
					// "Achievement0Icon".
					string achNumber = (achievementList.IndexOf(achievementNumber) + 1).ToString();
					iconsprite = "Achievement" + achNumber + "Icon";
	            }
	            else
	            {
	                // GetAwardKeyByID returns "None" for an unknown ID, which makes the sprite
	                // name "NoneIcon".
	                iconsprite = GetAwardKeyByID(achievementNumber) + "Icon";
	            }
	            content = "[ffcc00]" + Localization.Get (GetAwardNameByID(achievementNumber)).ToUpper() + "[-]\n" + Localization.Get (itemName + "Label");
				sfx = "Interface/Achievement";
				typewrite = false;
				blink = true;
				lifetime = 7;
				showBorder = true;
				break;
		}
		
		// Checked after the switch, so a name such as "TournamentUnlocked5", which matches no case
		// above, is handled here.
		if(itemName.Contains ("TournamentUnlocked")) {
			// TOURNAMENT UNLOCKED
			string tournamentNumber = itemName.Substring(18,itemName.Length == 20 ? 2 : 1);

			iconsprite = "TournamentCup" + tournamentNumber + "Gold";
			
			content = "[ffbb00]" + Localization.Get ("Tournament" + tournamentNumber) + "[-]\n" + Localization.Get ("TournamentUnlockedLabel");
			sfx = "Interface/Achievement";
			typewrite = false;
			blink = true;
			lifetime = 7;
			showBorder = true;
		}
		
		
		if(spawn) {
			GameObject t_root = news;
			
			GameObject newItem = (GameObject)Object.Instantiate(prefab, transform.position, transform.rotation);
			Transform _transform = newItem.GetComponent<Transform>();
			_transform.parent = t_root.transform;
			newItem.transform.localPosition = Vector3.zero;
			newItem.transform.localScale = Vector3.one;
			
			//sometimes the part of the ticker can be empty (only text, no image)
			if(iconsprite!= string.Empty) {
				newItem.transform.Find("Icon").GetComponent<UISprite>().atlas = atlas;
				newItem.transform.Find("Icon").GetComponent<UISprite>().spriteName = iconsprite;
				newItem.transform.Find("Icon").GetComponent<TweenColor>().enabled = true;
			}else if(isAvatar == false && isChallengeWon== false) {
				newItem.transform.Find("Icon").localPosition = new Vector3 (-180f,0f,0f);
				newItem.transform.Find("Icon").GetComponent<UISprite>().enabled = false;
			}
			
			// The player's avatar only appears when one is available. Challenge items always take
			// the avatar of the ticker user chosen in the switch.
			if(isAvatar && SELLEREXUserManager.mainUser.norronorAvatarAvailable) {
				newItem.transform.Find("IconAvatar").gameObject.SetActive(true);
				newItem.transform.Find("IconAvatar").GetComponent<UITexture>().mainTexture = SELLEREXUserManager.mainUser.norronorAvatar;
				newItem.transform.Find("IconAvatar").GetComponent<TweenColor>().enabled = true;
			}
			
			if(isChallengeWon)
			{
				newItem.transform.Find("IconAvatar").gameObject.SetActive(true);
				newItem.transform.Find("IconAvatar").GetComponent<UITexture>().mainTexture = userDetails.norronorAvatar;
				newItem.transform.Find("IconAvatar").GetComponent<TweenColor>().enabled = true;
			}
			
			if(showBorder) {
				newItem.transform.Find("Border").gameObject.SetActive(true);
			}
			
			if(singleItem) {
				newsBackground.SetActive(false);
			}
			
			newItem.transform.Find("Label").GetComponent<UILabel>().text = content;
			if(typewrite) {
				newItem.transform.Find("Label").GetComponent<UILabel>().alpha = 0;
				newItem.transform.Find("Label").GetComponent<TweenAlpha>().enabled = true;
				newItem.transform.Find("Label").GetComponent<TypewriterEffect>().enabled = true;
			}
			
			if(blink) {
				newItem.transform.Find("Label").GetComponent<Blink>().enabled = true;
			}
			
			if(clickable) {
				newItem.transform.Find ("Background").GetComponent<BoxCollider>().enabled = true;
				newItem.transform.Find ("Background").GetComponent<UIButtonMessage>().enabled = true;
				// Sends the click message to this panel.
				newItem.transform.Find ("Background").GetComponent<UIButtonMessage>().target = gameObject;
				newItem.transform.Find ("Background").GetComponent<UIButton>().enabled = true;
				newItem.name = itemName + "Button";
			}
			if(lifetime>0) {
				newItem.GetComponent<DestroyAfterTime>().enabled = true;
				newItem.GetComponent<DestroyAfterTime>().lifetime = lifetime;
			}
			
			// Every spawned item plays the tab sound, and items with their own sound play it as
			// well.
			Scripts.audioManager.PlaySFX("Interface/SelectTab");
			if(sfx != string.Empty) {
				Scripts.audioManager.PlaySFX(sfx);
			}
		}
	}
	
	public void ClearNews() {
		// Removes every object in the scene with this tag, not only the children of the news
		// object.
		GameObject[] gos = GameObject.FindGameObjectsWithTag("NewsDynamic");
		foreach(GameObject go in gos) {
			Object.Destroy(go);
		}
	}
	
	// RealTimeWait is from http://forum.unity3d.com/threads/115244-How-do-I-wait-for-active-real-time-(ignoring-Time.timeScale)
	IEnumerator WaitForSecondsRealTime(float timeToWait) {
		// Adds RealTime.deltaTime rather than scaled time, so the ticker keeps its pace when
		// Time.timeScale changes. When runSequence turns false, the timer is pushed past the
		// target and the wait ends at once.
		float timer = 0;

	    while (timer < timeToWait) {
	        if (!runSequence) {
	            timer = timeToWait + 1;
	        } else {
	            yield return 0;
	        }
	        timer += RealTime.deltaTime;
	    }
	}

	/// <summary>
	/// Both lookups scan the shared achievements table for an entry whose ID field matches, and
	/// return "None" when none does. This one returns the entry's key, used for the icon; the next
	/// returns its Name, used as a localization key.
	/// </summary>
	string GetAwardKeyByID(int anID) {
		foreach (string key in Data.Shared["Achievements"].d.Keys){
			Dictionary<string, DicEntry> tDictEntry = Data.Shared["Achievements"].d[key].d;
			if(tDictEntry["ID"].i == anID){
				return key;
			}
		}

		return "None";
	}

	string GetAwardNameByID(int anID) {
		foreach (string key in Data.Shared["Achievements"].d.Keys){
			Dictionary<string, DicEntry> tDictEntry = Data.Shared["Achievements"].d[key].d;
			if(tDictEntry["ID"].i == anID){
				return tDictEntry["Name"].s;
			}
		}

		return "None";
	}
	
}
