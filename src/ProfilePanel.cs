/*
 * Fills a profile screen from a user details object. Awake caches the labels, icon, experience bar
 * and achievements container by child path, and uses the main user when no details are assigned.
 * In euroVision mode, Awake also hides the achievement button and the ID label. On each enable,
 * and on every LateUpdate while running in the editor, UpdateMyDetails rewrites all fields from
 * the given user. The tickerDetails flag decides whether the icon gets the details object itself
 * or the user's index in the manager's users list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProfilePanel : MonoBehaviour
{
	public GameObject customizeButton;

	private UserIcon _userIcon;

	private UILabel _nameLabel;

	private UILabel _idLabel;

	private UILabel _expLabel;

	private Transform _expFill;

	private UILabel _levelLabel;

	private UILabel _currentCoinsLabel;

	private UILabel _earnedCoinsLabel;

	private UILabel _currentRankLabel;

	private UILabel _gamesWonLabel;

	private UILabel _winPercentageLabel;

	private UILabel _tournamentsWonLabel;

	private UILabel _winStreakLabel;

	private UILabel _scoredGoalsLabel;

	private UILabel _timePlayedLabel;

	private GameObject achievements;

	/// <summary>
	/// Can be assigned before Awake. If it is left null, Awake substitutes the main user.
	/// </summary>
	public SELLEREXUserDetails userDetails;
	
	/// <summary>
	/// Copied onto the user icon on every update, where it selects how the icon is given the user.
	/// </summary>
	public bool tickerDetails;

	void Awake()
	{
		this._userIcon = transform.FindChild("PanelContainer/PlayerAvatar").GetComponent<UserIcon>();
		this._nameLabel = transform.FindChild("PanelContainer/PlayerInfoPanel/NameLabel").GetComponent<UILabel>();
		this._idLabel = transform.FindChild("PanelContainer/PlayerInfoPanel/IDLabel").GetComponent<UILabel>();
		this._expLabel = transform.FindChild("PanelContainer/PlayerInfoPanel/PlayerExpLabel").GetComponent<UILabel>();
		// Kept as a Transform because the experience bar is drawn by scaling it along x.
		this._expFill = transform.FindChild("PanelContainer/PlayerInfoPanel/ExpFill");
		this._levelLabel = transform.FindChild("PanelContainer/PlayerInfoPanel/PlayerLevelLabel").GetComponent<UILabel>();
		this._currentCoinsLabel = transform.FindChild("PanelContainer/PlayerInfoPanel/CoinAmntLabel").GetComponent<UILabel>();
		this._earnedCoinsLabel = transform.FindChild("PanelContainer/PlayerInfoPanel/TotalWinningsAmntLabel").GetComponent<UILabel>();
		this._currentRankLabel = transform.FindChild("PanelContainer/PlayerInfoPanel/CurrentRankLabel").GetComponent<UILabel>();
		this._gamesWonLabel = transform.FindChild("PanelContainer/StatisticsPanel/GamesWonAmntLabel").GetComponent<UILabel>();
		this._winPercentageLabel = transform.FindChild("PanelContainer/StatisticsPanel/WinPercentageAmntLabel").GetComponent<UILabel>();
		this._tournamentsWonLabel = transform.FindChild("PanelContainer/StatisticsPanel/TournamentsWonAmntLabel").GetComponent<UILabel>();
		this._winStreakLabel = transform.FindChild("PanelContainer/StatisticsPanel/WinStreakAmntLabel").GetComponent<UILabel>();
		this._scoredGoalsLabel = transform.FindChild("PanelContainer/StatisticsPanel/GoalsScoredAmnt").GetComponent<UILabel>();
		this.achievements = transform.Find("PanelContainer/Achievements").gameObject;

		if (userDetails == null)
		{
			userDetails = SELLEREXUserManager.mainUser;
		}
		if (GameData.euroVision)
		{
			transform.Find("PanelContainer/Buttons/AchievementButton").gameObject.SetActive(false);
			transform.Find("PanelContainer/PlayerInfoPanel/IDLabel").gameObject.SetActive(false);
		}
	}

	void OnEnable()
	{
		this.UpdateMyDetails(userDetails);
		InterfaceScript._panel = InterfaceScript.curPanel.PROFILE;
		StartCoroutine(this.OnProfilePanel());
	}

	/// <summary>
	/// Outside the editor this returns at once. In the editor it redraws every frame, so changes to
	/// the details show immediately.
	/// </summary>
	void LateUpdate()
	{
		if (!Application.isEditor)
		{
			return;
		}
		this.UpdateMyDetails(this.userDetails);
	}

	public void UpdateMyDetails(SELLEREXUserDetails anUser)
	{
		this._userIcon.tickerDetails = tickerDetails;
		if (tickerDetails)
		{
			this._userIcon.userDetails = anUser;
		}
		else
		{
			this._userIcon.SELLEREXUser = SELLEREXUserManager.users.IndexOf(anUser);
		}
		// In euroVision mode the name comes from the team of this.userDetails rather than from
		// anUser.
		if (GameData.euroVision)
		{
			this._nameLabel.text = this.userDetails.profile.team;
		}
		else
		{
			this._nameLabel.text = anUser.profile.nick_name;
		}
		this._idLabel.text = "ID: " + anUser.user_id;
		this._expLabel.text = SELLEREXUserManager.GetLevelProgressString(anUser);
		// The level progress float becomes the bar's x scale, so 0.5 draws the fill at half its
		// scale-1 width.
		this._expFill.localScale = new Vector3(SELLEREXUserManager.GetLevelProgressFloat(anUser), 1f, 1f);
		this._levelLabel.text = SELLEREXUserManager.GetLevel(anUser).ToString();
		this._earnedCoinsLabel.text = anUser.profile.total_winnings + ":coin:";
		this._currentRankLabel.text = SELLEREXUserManager.GetRank(anUser);
		this._gamesWonLabel.text = anUser.statistics.games_won + " of " + anUser.statistics.games_played;
		// win_percentage is read as a fraction. For example, 0.623 becomes 62.3 and rounds to 62%.
		this._winPercentageLabel.text = Mathf.RoundToInt(anUser.statistics.win_percentage * 100f) + "%";
		this._tournamentsWonLabel.text = anUser.statistics.tournaments_won + " of " + anUser.statistics.tournaments_played;
		this._winStreakLabel.text = anUser.statistics.win_streak.ToString();
		this._scoredGoalsLabel.text = anUser.statistics.goals_scored.ToString();
		// Current coins are shown only for the main user, and the label is hidden for anyone else.
		if (anUser.isMainUser)
		{
			this._currentCoinsLabel.gameObject.SetActive(true);
			// Outside euroVision mode, the balance comes from GameData.balances under key 774.
			// "Unknown" is shown when user details are missing or that key is absent.
			if (GameData.euroVision)
			{
				this._currentCoinsLabel.text = SELLEREXUserManager.mainUser.inventory.coins + ":coin:";
			}
			else if (GameData.userDetails == null || !GameData.balances.ContainsKey("774"))
			{
				this._currentCoinsLabel.text = "Unknown :coin:";
			}
			else
			{
				this._currentCoinsLabel.text = GameData.balances["774"].balance + ":coin:";
			}
		}
		else
		{
			this._currentCoinsLabel.gameObject.SetActive(false);
		}
		// All four slots are blanked first, so icons from a previously shown user do not linger
		// when the new user has fewer achievements.
		for (int i = 0; i <= 3; i++)
		{
			GameObject slotObject = this.achievements.transform.Find("Achievement" + i).gameObject;
			slotObject.GetComponent<UISprite>().spriteName = string.Empty;
		}
		// Achievements fill the slots from the right. With 2 achievements slot starts at 2 and they
		// fill slots 2 and 3. With 4 or more slot starts at 0 and only the first four are shown.
		int slot = Mathf.Max(0, 4 - this.userDetails.achievements.Count);
		// Decremented once here because the loop increments before each use, so the first
		// achievement lands on the start slot.
		slot--;
		// Both the count above and this list come from this.userDetails, not from anUser.
		foreach (string achievement in this.userDetails.achievements)
		{
			slot++;
			if (slot > 3)
			{
				break;
			}
			GameObject slotObject = this.achievements.transform.Find("Achievement" + slot).gameObject;
			UISprite icon = slotObject.GetComponent<UISprite>();
			icon.spriteName = achievement + "Icon";
		}
	}

	/// <summary>
	/// Only waits 0.2 seconds, because OnEnable has already set the panel state before starting it.
	/// </summary>
	IEnumerator OnProfilePanel()
	{
		yield return new WaitForSeconds(0.2f);
		yield break;
	}
}
