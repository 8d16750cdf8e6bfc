using UnityEngine;
using System.Collections;

/// <summary>
/// Runs once per enable: adds the two players, waits for the opponent, tosses the coin, charges the
/// entry fee and starts the game.
/// </summary>
public class MatchMakingPanel : MonoBehaviour {
	
	GameObject matchMakingCancelButton;
	UILabel statusLabel;
	/// <summary>
	/// Scales every wait in the sequence and is reset to 1 on each enable. At 1 the steps after the
	/// opponent is found take 2+1+3+2 = 8 seconds; at 0.5 they take 4.
	/// </summary>
	public float mmtm;
	GameObject coinParticles;
	GameObject coinTossResult;
	
	void Awake() {
		matchMakingCancelButton = transform.Find("MatchMakingCancelButton").gameObject;
		statusLabel = GameObject.Find("Players/StatusLabel").GetComponent<UILabel>();
		coinParticles = transform.Find("CoinParticles").gameObject;
		coinTossResult = transform.Find("CoinTossResult").gameObject;
	}
	
	void OnEnable() {
		mmtm = 1;

		// The previous run hid the cancel button; it is offered again while waiting.
		matchMakingCancelButton.SetActive(true);
		coinTossResult.SetActive(false);

		// The ticker is stopped so no news items run over the matchmaking screen.
		Scripts.interfaceScript.newsTickerPanelScript.StopNewsSequence();
			
		StartCoroutine("MatchMakingSequence");
	}
	
	IEnumerator MatchMakingSequence() {
		Debug.Log("MatchMakingSequence started.");
		
		// lets show the pending match status to the user
		statusLabel.transform.GetComponent<TweenAlpha>().enabled = true;
		// Restarts the blink from its first frame each time the panel opens.
		statusLabel.transform.GetComponent<TweenAlpha>().ResetToBeginning();
		statusLabel.transform.GetComponent<TweenAlpha>().PlayForward();
		statusLabel.text = Localization.Get("AwaitingPlayerLabel");
		
		// lets add the two players to the make the match.
		if(GameModeManager.gameModeOverride == GameModeManager.GameModeOverrides.SELLEREXQuickMatch) {
			SELLEREXUserManager.AddSELLEREXUserThroughChallenge(SELLEREXUserManager.mainUser);
		} else {
			SELLEREXUserManager.AddSELLEREXUserFromPoules();
		}
		
		// Gives the users added above one frame before the opponent is polled.
		yield return new WaitForEndOfFrame();
		
		// If no opponent is set, this wait ends at once and the sequence goes on.
		yield return StartCoroutine(WaitForUser ());

		// users found, lets prepare the match
		
		// we dont need the blinking anymore so disable it
		statusLabel.transform.GetComponent<TweenAlpha>().enabled = false;
		statusLabel.alpha = 1f;
		statusLabel.text = Localization.Get("PlayersReadyLabel");
		
		// unactivate the cancel button
		matchMakingCancelButton.SetActive(false);
		
		yield return new WaitForSeconds(2f * mmtm);
		coinParticles.SetActive(true);
		statusLabel.text = Localization.Get("CoinTossLabel");
		Scripts.audioManager.PlaySFX("Interface/CoinToss");
		
		yield return new WaitForSeconds(1f * mmtm);
		coinTossResult.SetActive(true);
		
		// determine start using a random number generator
		if(Random.Range (0,2) == 0) {
			// user wins the coin toss
			coinTossResult.GetComponent<UISprite>().spriteName = "CoinTossCheck";
			statusLabel.text = Localization.Get("CoinTossYouWinLabel");
			Scripts.audioManager.PlaySFX("Interface/Highscore");
			GameData.coinTossUserStart = true;

		} else {
			// user loses the coin toss
			coinTossResult.GetComponent<UISprite>().spriteName = "CoinTossCross";
			statusLabel.text = Localization.Get("CoinTossYouLoseLabel");
			Scripts.audioManager.PlaySFX("Interface/Disabled");
			GameData.coinTossUserStart = false;
		}
		coinParticles.SetActive(false);
		
		yield return new WaitForSeconds(3f * mmtm);
		statusLabel.text = Localization.Get("EnteringMatchLabel");
		
		// keep the cancel button hidden after the coin toss is over
		matchMakingCancelButton.SetActive(false);

		// fade out currently running music
		Scripts.interfaceScript.MusicFadeOut();
		
		yield return new WaitForSeconds(2f * mmtm);

		// Charges the entry fee of 25 (sent as a negative amount) before play starts.
		GameData.norronorRESTManager.SaveCurrency(SELLEREXUserManager.mainUser.user_id, 774, -25);
		Scripts.interfaceScript.StartGame();

		Debug.Log("MatchMakingSequence ended.");
	}
	
	IEnumerator WaitForUser() {
		// Polls once per frame while an opponent exists and is still in progress.
		while (SELLEREXUserManager.mainOpponent != null && SELLEREXUserManager.mainOpponent.inProgress) {
			yield return null;
		}
	}
}
