/*
 * Shows the player's coin balance and animates a change to it. GetCoinsBalance loads coinsInt, and
 * UpdateCoins builds on that value. Its coroutine waits one second, slides the coins widget in,
 * adds the amount after a pause, pops the label, slides out, and turns the whole panel off about
 * 4.75 seconds after the call.
 */
using UnityEngine;
using System.Collections;

public class CurrenciesPanel : MonoBehaviour {

	public GameObject coins;
	public TweenPosition coinsTween;
	public TweenScale coinsLabelTween;
	public UILabel coinsLabel;
	public decimal coinsDecimal;
	public int coinsInt;
	public string coinsString;

	private void OnEnable()
	{
	}

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void UpdateCoins (int amount) {
		// Stopping earlier sequences first makes a repeat call restart the timing instead of
		// running two sequences on the same widgets.
		StopAllCoroutines();
		StartCoroutine(CoinsSequence(amount));
	}

	public void GetCoinsBalance () {

		if(GameData.euroVision)
		{
			coinsInt = SELLEREXUserManager.mainUser.inventory.coins;
		}
		else
		{
			if(GameData.userDetails != null)
			{
				if (GameData.balances.ContainsKey("774"))
					coinsDecimal = GameData.balances["774"].balance;
				else
					coinsDecimal = 0m;
			}
			else
			{
				//use for playing the game from the editor.
				coinsDecimal = 5000m;
			}
			
			// The cast drops any fraction, so a balance of 12.9 shows as 12.
			coinsInt = (int)coinsDecimal;
		}
	}
	
	public IEnumerator CoinsSequence (int amount) {
		
		Debug.Log("CurrenciesPanel CoinsSequence started");
		
		yield return new WaitForSeconds(1f);
		
		coinsString = coinsInt.ToString();
		coinsLabel.text = coinsString + " :coin:";

		coins.SetActive(true);
		
		coinsTween.PlayForward();
		
		Scripts.audioManager.PlaySFX("Interface/Pause");

		yield return new WaitForSeconds(1.5f);
		
		UpdateCoinsLabel(amount);
		
		yield return new WaitForSeconds(1.25f);
		
		coinsTween.PlayReverse();
		
		yield return new WaitForSeconds(1f);
		
		Debug.Log("CurrenciesPanel CoinsSequence ended");
		
		gameObject.SetActive(false);
	}
	
	public void UpdateCoinsLabel (int amount) {
		
		Debug.Log("UpdateCoins received: " +amount);
		
		coinsLabelTween.enabled = true;
		
		coinsLabelTween.ResetToBeginning();
		
		// Adds onto coinsInt, so GetCoinsBalance must run first; an amount of zero counts as a
		// gain and gets the pop and gain sounds.
		coinsInt = coinsInt + amount;
		coinsString = coinsInt.ToString();
		
		coinsLabel.text = coinsString + " :coin:";
		
		if (amount < 0)
		{
			coinsLabelTween.from = new Vector3(0.5f, 0.5f, 0.5f);
			Scripts.audioManager.PlaySFX("Interface/CoinDown");
		}
		else
		{
			coinsLabelTween.from = new Vector3(1.5f, 1.5f, 1.5f);
			Scripts.audioManager.PlaySFX("Interface/CoinUp");
			Scripts.audioManager.PlaySFX("Interface/LevelUp");
		}
		
		coinsLabelTween.PlayForward();
	}
}
