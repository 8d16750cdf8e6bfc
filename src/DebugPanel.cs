/*
 * Turns key releases into requests on GameData.norronorManager and prints what GameData holds into
 * labels. Requests and display are separate steps: the number keys only start requests, and the
 * data labels change only when a Show method runs, as the U key does through ShowInformation.
 * Buttons are routed through OnButton by object name to hide this panel and switch interface
 * panels. The G key reads an item id from the input label and logs the cost as the shop panel
 * formats it.
 */
using UnityEngine;
 
/// <summary>
/// Developer panel. While the key list is shown and Data.debug is set, keys fire requests through
/// GameData.norronorManager, and the labels print what GameData holds.
/// </summary>
public class DebugPanel : MonoBehaviour 
{
	
	public GameObject debugOverlay;
	public GameObject debugButtons;
	public GameObject debugButton;
	public UILabel statusLabel;
	public UILabel resultLabel;
	public UILabel userDetailsLabel;
	public UILabel currenciesLabel;
	public UILabel itemsLabel;
	public UILabel cashBundlesLabel;
	public UILabel coinBundlesLabel;
	public UILabel userItemsLabel;
	public UILabel balancesLabel;
	public UILabel keysLabel;
	/// <summary>
	/// Its text is parsed as an integer item id by GetItemCost and copied into inputString by
	/// InputReceived.
	/// </summary>
	public UILabel inputLabel;
	private string inputString;
	
	
	void Awake()
	{
		// Registers this instance in the shared Scripts registry so other components can reach the
		// panel; a second DebugPanel would replace the first.
		Scripts.debugPanel = this;
	}
	
	// Use this for initialization
	void Start () 
	{
		// Only these three labels get placeholder text; the data labels keep their scene text
		// until ShowInformation fills them.
		statusLabel.text = "Status";
		resultLabel.text = "Result";
		userDetailsLabel.text = "UserDetails";
		// Help text for the keys handled in Update; V and G are handled there too.
		keysLabel.text = "U - Update displayed information!!!\n1 - Log in\n2 - Get user\n3 - Get currencies\n4 - Get items\n5 - Get user items\n6 - Get balances\n7 - Get cash bundles\n8 - Get coin bundles\n9 - Use item\n0 - Give silent award";
	}
	
	void OnEnable()
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Both conditions gate every key, so hiding the key list or clearing Data.debug turns them
		// all off. GetKeyUp is true only on the frame a key is released, so each release fires one
		// request, and several keys released in the same frame all fire in the order checked here.
		if (keysLabel.gameObject.activeSelf && Data.debug)
		{
			if (Input.GetKeyUp(KeyCode.Alpha1))
			{
				GameData.norronorManager.LogIn();
			}
			if (Input.GetKeyUp(KeyCode.Alpha2))
			{
				GameData.norronorManager.GetUser();
			}
			if (Input.GetKeyUp (KeyCode.Alpha3))
			{
				GameData.norronorManager.GetCurrencies();
			}
			if (Input.GetKeyUp (KeyCode.Alpha4))
			{
				GameData.norronorManager.GetItems();
			}
			if (Input.GetKeyUp (KeyCode.Alpha5))
			{
				GameData.norronorManager.GetUserItems();
			}
			if (Input.GetKeyUp (KeyCode.Alpha6))
			{
				GameData.norronorManager.GetBalances();
			}
			if (Input.GetKeyUp (KeyCode.Alpha7))
			{
				// 772 and 774 are passed as they stand; InformationPanel reads balances under the
				// same ids, as strings, for its cash and coin labels.
				GameData.norronorManager.GetBundles(772);
			}
			if (Input.GetKeyUp (KeyCode.Alpha8))
			{
				GameData.norronorManager.GetBundles(774);
			}
			if (Input.GetKeyUp (KeyCode.Alpha9))
			{
				GameData.norronorManager.DecrementItemBalance(16113, 1);
			}
			// V repeats the 9 key's call with the same item id and amount.
			if (Input.GetKeyUp (KeyCode.V)) 
			{
				GameData.norronorManager.DecrementItemBalance(16113, 1);
			
			}
			if (Input.GetKeyUp (KeyCode.Alpha0))
			{
				// AchievementManager picks the award at random on each press.
				GameData.norronorManager.GiveSilentAward(AchievementManager.GetRandomAward());
			}
			
			if (Input.GetKeyUp (KeyCode.U))
			{
				ShowInformation();
			}
			if(Input.GetKeyUp (KeyCode.G))
			{
				GetItemCost();
			}
		}
	}
	
	public void GetItemCost()
	{
		string _result = string.Empty;
		// int.Parse throws a FormatException for empty or non-numeric text and an
		// OverflowException outside the int range, so the shop lookup below never runs in those
		// cases.
		int _id = int.Parse(inputLabel.text);
		
		// The result is only logged; no label is updated.
		_result = Scripts.interfaceScript._shopPanel.GetComponent<ShopPanel>().GetCostAsString(_id);
		Debug.Log("GetItemCost asked shop, returned: " + _result);
	}
	
	public void ShowInformation()
	{
		Debug.Log("DebugPanel ShowingInformation called.");
		// Each Show method overwrites its own label from the current GameData contents, so the
		// call order does not change what the labels end up showing.
		ShowUserDetails();
		ShowCurrencies();
		ShowItems();
		ShowBalances();
		ShowBundles();
		ShowUserItems();
	}
	
	public void OnButton(GameObject _btn) 
	{
		// Routes by the object's name, so a button's GameObject name must match a case string
		// exactly.
		OnButton(_btn.name);
	}
	public void OnButton(string btn)
	{
		Debug.Log("DebugPanel OnButton received: " + btn);
		
		// Names that match no case are only logged.
		switch (btn)
		{
		// Back hides this panel, closes the loading panel and returns to the title panel.
		case "DebugBackButton":
			this.gameObject.SetActive(false);
			Scripts.interfaceScript.ClosePanel(Scripts.interfaceScript._loadingPanel);
			Scripts.interfaceScript.OpenPanel(Scripts.interfaceScript._titlePanel);
			break;
		case "DebugCloseButton":
			this.gameObject.SetActive(false);
			break;
		case "DebugDoneButton":
			this.gameObject.SetActive(false);
			Scripts.interfaceScript.ClosePanel(Scripts.interfaceScript._loadingPanel);
			// Play is simulated only when the title panel is showing; otherwise Done just hides
			// this panel and the loading panel.
			if (Scripts.interfaceScript._titlePanel.activeSelf)
			{
				Scripts.interfaceScript.OnButton("PlayButton");
			}
			break;
		}
	}
	
	
	public void InputReceived()
	{
		inputString = inputLabel.text;
		Debug.Log("InputButton received with item ID: " + inputString);
	}
	
	public void ShowUserDetails()
	{
		// Requires GameData.userDetails, its avatar URL and its avatar to be set, since each is
		// dereferenced; fields print one per line in this fixed order.
		string _result = string.Empty;
		
		_result = "UserDetails:";
		_result = _result + "\nId: " + GameData.userDetails.Id.ToString();
		_result = _result + "\nNickname: " + GameData.userDetails.Nickname;
		_result = _result + "\nLocation: " + GameData.userDetails.Location;
		_result = _result + "\nWorldRank " + GameData.userDetails.WorldRank.ToString();
		_result = _result + "\nStarRank: " + GameData.userDetails.StarRank.ToString();
		_result = _result + "\nChallenges: " + GameData.userDetails.Challenges.ToString();
		_result = _result + "\nPlayerAvatarURL: " + GameData.userDetails.PlayerAvatarURL.ToString();
		_result = _result + "\nAvatar: " + GameData.userDetails.Avatar.ToString();
		
		userDetailsLabel.text = _result;
	}
	public void ShowCurrencies()
	{
		string _result = string.Empty;
		_result = "Currencies:";
		// An empty dictionary leaves only the header line.
		foreach (string _thisCurrId in GameData.currencies.Keys)
		{
			_result = _result + "\nid: " + GameData.currencies[_thisCurrId].id.ToString() + ", name: " + GameData.currencies[_thisCurrId].name;
		}
		
		currenciesLabel.text = _result;
		
	}
	
	public void ShowItems()
	{
		string _result = string.Empty;
		
		_result = "Items:";
		string _tempResult = string.Empty;
		foreach (string _thisItemId in GameData.items.Keys)
		{
			_tempResult = string.Empty;
			// Each price appends its currency id, a comma and the amount; an item with one price
			// in currency 772 of amount 50 reads as "prices: 772, 50".
			foreach (string _thisPriceId in GameData.items[_thisItemId].prices.Keys)
			{
				_tempResult = _tempResult + GameData.items[_thisItemId].prices[_thisPriceId].currencyId + ", " + GameData.items[_thisItemId].prices[_thisPriceId].amount;
			}
			_result = _result + "\nid: " + GameData.items[_thisItemId].id.ToString() + ", " + GameData.items[_thisItemId].name + ", prices: " + _tempResult;
		}
		
		
		itemsLabel.text = _result;
	}
	public void ShowBundles()
	{
		Debug.Log("ShowBundles called");
		string _result = string.Empty;
		
		
		// Cash and coin bundles use the same format but fill two separate labels from two
		// dictionaries.
		_result = "CashBundles:";
		string _tempResult = string.Empty;
		foreach (string _thisBundleId in GameData.cashBundles.Keys)
		{
			_tempResult = string.Empty;
			foreach (string _thisPriceId in GameData.cashBundles[_thisBundleId].prices.Keys)
			{
				// Each price becomes key-currency, amount followed by " | "; price key 1 with
				// currency 772 and amount 50 gives "1-772, 50 | ".
				_tempResult = _tempResult + _thisPriceId + "-" + GameData.cashBundles[_thisBundleId].prices[_thisPriceId].currencyId + ", " + GameData.cashBundles[_thisBundleId].prices[_thisPriceId].amount + " | ";
			}
			_result = _result + "\nid: " + GameData.cashBundles[_thisBundleId].bundleId.ToString() + ", " + GameData.cashBundles[_thisBundleId].name + ", prices: " + _tempResult;
		}
		
		
		
		
		cashBundlesLabel.text = _result;
		Debug.Log("ShowBundles cash done");
		
		_result = "CoinBundles:";
		// Reset before the coin loop so no cash price text carries over into the first coin
		// bundle.
		_tempResult = string.Empty;
		foreach (string _thisBundleId in GameData.coinBundles.Keys)
		{
			_tempResult = string.Empty;
			foreach (string _thisPriceId in GameData.coinBundles[_thisBundleId].prices.Keys)
			{
				_tempResult = _tempResult + _thisPriceId + "-" + GameData.coinBundles[_thisBundleId].prices[_thisPriceId].currencyId + ", " + GameData.coinBundles[_thisBundleId].prices[_thisPriceId].amount + " | ";
			}
			_result = _result + "\nid: " + GameData.coinBundles[_thisBundleId].bundleId.ToString() + ", " + GameData.coinBundles[_thisBundleId].name + ", prices: " + _tempResult;
		}
		
		coinBundlesLabel.text = _result;
		Debug.Log("ShowBundles coins done");
	}
	
	public void ShowUserItems()
	{
		string _result = string.Empty;
		
		_result = "UserItems:";
		foreach (string _thisItemIndex in GameData.userItemQuantities.Keys)
		{
			// Every entry needs a non-null item, since its name is read here.
			_result = _result + "\nid: " + GameData.userItemQuantities[_thisItemIndex].itemId + ", " + GameData.userItemQuantities[_thisItemIndex].item.name + ", quantity: " + GameData.userItemQuantities[_thisItemIndex].quantity;
		}
		
		userItemsLabel.text = _result;
	}
	public void ShowBalances()
	{
		string _result = string.Empty;
		
		_result = "Balances:";
		foreach (string _thisCurrId in GameData.balances.Keys)
		{
			// Every balance needs a non-null currency, whose name is printed between the id and
			// the value.
			_result = _result + "\nid: " + GameData.balances[_thisCurrId].currencyId + ", currencyname: " + GameData.balances[_thisCurrId].currency.name + ", value: " + GameData.balances[_thisCurrId].balance;
		}
		
		balancesLabel.text = _result;
	}
	
}
