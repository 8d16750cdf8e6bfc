/*
 * Declares the interface to an online platform service: login, user data, currencies, item and
 * bundle purchases, balance changes, scores, leaderboards, awards and tracking. Every member here
 * is empty or returns a placeholder, so a subclass must override each call it needs. The public
 * status and webGL fields are slots for that subclass.
 */
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

using MiniJSON;

public class NorronorManager : MonoBehaviour
{
	public string callStatus;
	public string resultStatus;
	public string webGL_lastMethodCalled = "None";
	public string webGL_noticeID = "None";
	
	public bool allowSpecialSELLEREXCalls = true;
	
	public virtual void LogIn() {}
	public virtual void GetUser() {}
	public virtual void GetCurrencies() {}
	public virtual void GetItems() {}
	public virtual void GetUserItems() {}
	public virtual void GetBalances() {}
	
	public virtual void PurchaseItem(int itemId, int currencyId, bool skipMax) {}
	
	public virtual void GetBundles(int currencyId) {}
	public virtual void PurchaseBundle(int bundleId, int currencyId) {}
	
	
	public virtual void GiveItem(int id, decimal amount) {}
	public virtual void DecrementItemBalance(int itemId, decimal amount) {}
	public virtual void AdjustCurrencyBalance(int currencyId, decimal amount) {}
	
	public virtual void SubmitScore(int aScore, uint aLevel, string aLevelName) {}
	public virtual void ToLeaderboards(uint level, string levelName) {}
	
	/// <summary>
	/// Returns the text "nothing" until overridden.
	/// </summary>
	public virtual string GiveSilentAward(int awardId) { return "nothing"; }
	
	/// <summary>
	/// These coroutine hooks yield no enumerator, just null, until overridden.
	/// </summary>
	public virtual IEnumerator WaitForAllUserData() { return null; }
	public virtual IEnumerator GetAllUserData() { return null; }
	
	public virtual void Track(string key) {}
	public virtual void GameReady() {}
	
	public virtual IEnumerator WaitForScreenShot() { return null; }
	
	public virtual void ApiCallback (string aString) {

	}
	
	public virtual void Test (string aCall) {
	}

}
