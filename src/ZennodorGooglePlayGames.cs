/*
 * Wraps the Play Games platform singleton for the game. The constructor activates the platform and
 * stores itself in the static instance. Authenticate starts sign-in, and OnAuthenticate records
 * the result and display name, shows a news-ticker item and, on success, calls SendAllAchievements
 * on SELLEREXUserManager.mainUser when it exists. The achievement, leaderboard and score calls all
 * return without effect until a sign-in has succeeded.
 */
using GooglePlayGames;
using UnityEngine;

/// <summary>
/// The game's side of Google Play Games: sign-in, achievements and the leaderboard.
/// </summary>
public class ZennodorGooglePlayGames
{
	public static ZennodorGooglePlayGames instance;

	public bool authenticated = false;
	public string name = string.Empty;

	public ZennodorGooglePlayGames()
	{
		instance = this;
		PlayGamesPlatform.Activate();
	}

	public void Authenticate()
	{
		Debug.Log("[ZennodorGooglePlayGames] Authenticate()");
		PlayGamesPlatform.Instance.Authenticate(OnAuthenticate);
	}

	private void OnAuthenticate(bool aSuccess)
	{
		authenticated = aSuccess;
		name = aSuccess ? PlayGamesPlatform.Instance.GetUserDisplayName() : string.Empty;
		Debug.Log("[ZennodorGooglePlayGames] OnAuthenticate(). Signed in: " + aSuccess);
		ShowNews(aSuccess ? "AuthenticationSuccess" : "AuthenticationFailed");
		if (aSuccess && SELLEREXUserManager.mainUser != null)
			SELLEREXUserManager.mainUser.SendAllAchievements();
	}

	public void ShowAchievements()
	{
		if (authenticated) PlayGamesPlatform.Instance.ShowAchievementsUI();
	}

	public void ShowLeaderBoard()
	{
		if (authenticated) PlayGamesPlatform.Instance.ShowLeaderboardUI(ESFIds.leaderboard_euro_soccer_forever_2016_top_scores);
	}

	public void SubmitScore(int aScore)
	{
		if (!authenticated) return;
		// The score goes to the leaderboard whose id is in ESFIds; only a confirmed submit shows a
		// ticker item, and a failed one is silent.
		PlayGamesPlatform.Instance.ReportScore(aScore, ESFIds.leaderboard_euro_soccer_forever_2016_top_scores, aSuccess => {
			if (aSuccess) ShowNews("ScoreSubmitSuccess");
		});
	}

	public void UnlockAchievement(string anAwardName)
	{
		if (!authenticated) return;
		Debug.Log("[ZennodorGooglePlayGames] UnlockAchievement(). " + anAwardName);
		PlayGamesPlatform.Instance.ReportProgress(ESFIds.achievement_kick_off, 100.0, aSuccess => {});
	}

	private void ShowNews(string anItem)
	{
		if (Scripts.interfaceScript != null) Scripts.interfaceScript.ShowNewsTickerItem(anItem);
	}
}
