/*
 * Shows the outcome of a practice round. On enable it hides the upsell button and starts a
 * coroutine that sets the panel state and fills the five ball slots. After 0.2 seconds it plays
 * the child tweens and shows the options panel. After 2 more seconds it pops the upsell button in
 * with a scale tween and a sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PracticeResultsPanel : MonoBehaviour
{
	
	public UILabel playerScoreLabel;

	public UILabel practiceComment;

	public GameObject playForRealUpsellButton;

	public GameObject balls;
	
	
	
	void Start()
	{
	}
	
	void OnEnable()
	{
		this.playForRealUpsellButton.SetActive(false);
		StartCoroutine(this.OnPracticeResultsPanel());
	}
	
	IEnumerator OnPracticeResultsPanel()
	{
		InterfaceScript._panel = InterfaceScript.curPanel.PRACTICERESULTS;
		this.ShowScore();
		yield return new WaitForSeconds(0.2f);
		InterfaceScript.PlayTweensInChildren(gameObject);
		Scripts.interfaceScript._optionsPanel.SetActive(true);
		yield return new WaitForSeconds(2f);
		this.playForRealUpsellButton.SetActive(true);
		this.playForRealUpsellButton.GetComponent<TweenScale>().ResetToBeginning();
		this.playForRealUpsellButton.GetComponent<TweenScale>().PlayForward();
		Scripts.audioManager.PlaySFX("Interface/WindowAppear");
		yield break;
	}
	
	private void ShowScore()
	{
		// With no game mode, the ball slots and the comment keep whatever they showed before.
		if (GameData.gameMode == null)
		{
			return;
		}
		List<int> results = GameData.gameMode.players[0].playerData.results;
		int hitCount = 0;
		for (int i = 1; i <= 5; i++)
		{
			GameObject ball = this.balls.transform.Find("Ball" + i).gameObject;
			GameObject hitIcon = this.balls.transform.Find("Ball" + i + "/HitIcon").gameObject;
			// Balls beyond the recorded shots are dimmed and their icons hidden, as in the live
			// practice display.
			if (i > results.Count)
			{
				ball.GetComponent<UISprite>().alpha = 0.5f;
				hitIcon.GetComponent<UISprite>().enabled = false;
			}
			else
			{
				ball.GetComponent<UISprite>().alpha = 1f;
				hitIcon.GetComponent<UISprite>().enabled = true;
				if (results[i - 1] == 1)
				{
					hitIcon.GetComponent<UISprite>().spriteName = "HitIcon";
					hitCount++;
				}
				else
				{
					hitIcon.GetComponent<UISprite>().spriteName = "MissIcon";
				}
			}
		}
		// The comment key embeds the hit count, from 0 to 5. For example, results 1, 0, 1 give
		// hitCount 2 and the key PracticeResultsComment2Label.
		this.practiceComment.text = Localization.Get("PracticeResultsComment" + hitCount + "Label");
	}
}
