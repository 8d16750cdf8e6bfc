/*
 * Runs the in-game shop, which has five tabs: cash, coins, kits, boosts and pitch upgrades. The
 * BuildShopButtons coroutine builds a six-card page for the current tab. Clicks reach OnButton by
 * GameObject name; tab and page buttons change state and rebuild, while card buttons carry an item
 * ID or item name in their name that OnButton parses back out. Before a purchase,
 * CheckCostsFromData calls GetCostAsString, which fills the shared costAsInt, nameAsString and
 * amountAsInt fields that the buy branch then reads. With GameData.euroVision set, prices and
 * inventory come from Data.Shared and the local user; otherwise they come from GameData, and
 * purchases go through GameData.norronorManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Tab indices used throughout: 0 cash, 1 coins, 2 kits, 3 boosts, 4 upgrades (pitches).
/// </summary>
public class ShopPanel : MonoBehaviour {

   

	/// <summary>
	/// Card prefabs: the cash one serves both the cash and coins tabs, the kit one serves kits and
	/// pitch upgrades, and the locked one replaces either of those when the item is not unlocked.
	/// </summary>
	public GameObject shopCashItemButton;
	public GameObject shopBoostItemButton;
	public GameObject shopKitItemButton;
    public GameObject shopKitItemLocked;
    /// <summary>
    /// Closed by both the Yes and No buttons in OnButton.
    /// </summary>
    public GameObject ConfirmPurchasePanel;

	/// <summary>
	/// Indexed by tab; entries from index 2 on must have a child named PageNrLabel, and each must
	/// sit under ShopPanel/PanelContainer for BuildShopButtons to find it.
	/// </summary>
	public GameObject[] _shopPanelContent = new GameObject[5];
	/// <summary>
	/// Tab buttons, indexed like _shopPanelContent; SetShopTab expects each to have a UIButton, a
	/// BoxCollider, a UISprite and a Label child.
	/// </summary>
	public GameObject[] _shopPanelButtons = new GameObject[5];
	
	private string _panelName;
	
	/// <summary>
	/// Selected tab, 0 to 4; it is public, so its inspector value chooses the tab set up in Awake.
	/// </summary>
	public int _currentShopPanel;
	
	/// <summary>
	/// Current page per tab, 1-based; changed only through GetPage with a nonzero step.
	/// </summary>
	private int _cashPage = 1;
	private int _coinPage = 1;
	private int _kitPage = 1;
	private int _boostPage = 1;
    private int _upgradePage = 1;
   

	/// <summary>
	/// Page counts for the six-slot grid: six kits, six boosts or six pitches fill one page.
	/// BuildShopButtons reads list[i + 6*page - 6], so each list needs at least 6*max entries.
	/// </summary>
	private int _boostMax = 1;
	private int _kitMax = 1;
    private int _upgradeMax = 1;
	
    /// <summary>
    /// True while BuildShopButtons runs; OnShopPanel does not start another build while it is set.
    /// </summary>
    private bool isBuilding;
    /// <summary>
    /// Each list holds six names, one page's worth; the same strings are keys for localization,
    /// icon sprites, inventory and unlock lookups.
    /// </summary>
    private List<string> boostList = new List<string>{"Bet", "PowerShot", "WetGloves", "SlowMotion", "WallMinus", "TargetMagnet"};
    private List<string> kitList = new List<string>{"KitBall1", "KitBall2", "KitBall3", "KitBall4", "KitBall5", "KitBall6"};
    private List<string> upgradeList = new List<string>{"Pitch1", "Pitch2", "Pitch3", "Pitch4", "Pitch5", "Pitch6"};

    //these are for the cost function
    private string tempCurrency = "Cash";
    /// <summary>
    /// Filled as a side effect of GetCostAsString and read by the purchase branch of OnButton; they
    /// hold the values from the most recent call, and BuildShopButtons also makes that call for
    /// every card.
    /// </summary>
    private string nameAsString;
    private int costAsInt;
    private int amountAsInt;
    private string currencyAsString;
    #region GUI

	/// <summary>
	/// Selects and styles the initial tab, then writes "page/max" into each paged tab's label, e.g.
	/// "1/1" for kits with the default counts.
	/// </summary>
	void Awake() {
        SetShopTab(_currentShopPanel);
        ChangePage(_currentShopPanel);

        for (int i = 2; i < _shopPanelContent.Length; ++i) {
            _shopPanelContent[i].transform.FindChild("PageNrLabel").GetComponent<UILabel>().text = GetPage(i) + "/" + GetMaxPage(i);
        }
        
	}
    /// <summary>
    /// Debug keys, active only while Data.cheats is true: C adds 1000 coins, and X adds 1000 level
    /// progress, then recomputes the level and unlocks.
    /// </summary>
    void Update() {
        if (Input.GetKeyUp(KeyCode.C) && Data.cheats == true) {
            SELLEREXUserManager.mainUser.inventory.coins += 1000;
        }
        if (Data.cheats == true) {
            if (Input.GetKeyUp(KeyCode.X)) {
                SELLEREXUserManager.mainUser.profile.level_progress += 1000;
                SELLEREXUserManager.mainUser.profile.level = SELLEREXUserManager.GetLevel(SELLEREXUserManager.mainUser);
                SELLEREXUserManager.mainUser.CheckUnlocks();
            }
        }
    }

	/// <summary>
	/// Shows the shop on a given tab, optionally after _wait seconds. If a build is already
	/// running, it only stores the tab and updates the page label; the user-item refresh, rebuild
	/// and tab styling are skipped.
	/// </summary>
	public void OnShopPanel(int _panel=0, float _wait=0) {
        InterfaceScript._panel = InterfaceScript.curPanel.SHOP;

        _currentShopPanel = _panel;
        ChangePage(_currentShopPanel);
        if (!isBuilding) {
            GameData.norronorManager.GetUserItems();
            StartCoroutine(BuildShopButtons(_panel, _wait));
            SetShopTab(_currentShopPanel);
        }
	}
	
	/// <summary>
	/// Handles clicks by button name. Tab, page and equip clicks fall through to the rebuild at the
	/// end; purchase, equipped-card and confirm-dialog clicks, and page clicks at a limit, return
	/// early.
	/// </summary>
	private void OnButton(GameObject _button) {
		Debug.Log("ShopPanel received: " + _button.name);
		
		switch (_button.name) {
			case "CashButton":
				_currentShopPanel = 0;
				ChangePage(_currentShopPanel);
				break;
            case "CoinsButton":
                _currentShopPanel = 1;
                ChangePage(_currentShopPanel);
				break;
			case "KitButton":
				_currentShopPanel = 2;
				ChangePage(_currentShopPanel);
				break;
			case "BoostsButton":
				_currentShopPanel = 3;
				ChangePage(_currentShopPanel);
				break;			
			case "UpgradeButton":
				_currentShopPanel = 4;
				ChangePage(_currentShopPanel);
				break;
			case "LastPageButton":
                // On a paged tab at page 1 nothing changes and no rebuild happens; on the cash and
                // coins tabs GetMaxPage is 0, so neither page button ever moves.
                if (GetPage(_currentShopPanel) > 1) {
                    ChangePage(_currentShopPanel, -1);
                } else {
                    return;
                }
				break;
			case "NextPageButton":
                if (GetPage(_currentShopPanel) < GetMaxPage(_currentShopPanel)) {
                    ChangePage(_currentShopPanel, +1);
                } else {
                    return;
                }
				break;
		    case "YesButton":
                Scripts.interfaceScript.ClosePanel(ConfirmPurchasePanel);
                return;
            case "NoButton":
                Scripts.interfaceScript.ClosePanel(ConfirmPurchasePanel);
                return;
            default:
                break;
						
		}
        #region Buy button stuff
        // Buy names look like "1234BuyButton" or "1234BuyPackButton"; cutting at the first capital
        // B leaves the ID "1234" in both cases.
        if (_button.name.Contains("Buy")) {
            string _buttonIDString = _button.name.Substring(0, _button.name.IndexOf("B"));
            Debug.Log("BuyButton string id found: " + _buttonIDString);


            // This call also refreshes costAsInt, nameAsString and amountAsInt, which the lines
            // below depend on.
            if (CheckCostsFromData(_buttonIDString) == true) {
                Debug.Log("You have enough currency.");
                Scripts.audioManager.PlaySFX("Interface/Buy", 0.5f);
                // Local purchase: coins are spent and the amount from ItemPrices is set as the
                // quantity. If the card has an equip button for that item name, it is clicked
                // through a recursive OnButton call so the item is equipped at once, and then the
                // user is saved.
                if (GameData.euroVision) {
                    SELLEREXUserManager.mainUser.inventory.coins -= costAsInt;
                    SELLEREXUserManager.mainUser.inventory.SetItemQuantity(nameAsString, amountAsInt);
                    Transform equippable = _button.transform.parent.transform.Find(nameAsString + "EquipButton");
                    if (equippable != null) { 
                        OnButton(equippable.gameObject);
                    }
                    SELLEREXUserManager.Save();
                } else {
                    //not eurovision, call norronor to buy
                    int _buttonIDint = int.Parse(_buttonIDString);
                    if (Screen.fullScreen) {
                        Screen.fullScreen = false;
                    }
                    switch (_currentShopPanel) {
                        case 0:
                            GameData.norronorManager.PurchaseBundle(_buttonIDint, 10);
                            break;
                        case 1:
                            GameData.norronorManager.PurchaseBundle(_buttonIDint, 10);
                            break;
                        case 2:
                            GameData.norronorManager.PurchaseItem(_buttonIDint, 772, false);
                            break;
                        case 3:
                            GameData.norronorManager.PurchaseItem(_buttonIDint, 772, false);
                            break;
                        case 4:
                            GameData.norronorManager.PurchaseItem(_buttonIDint, 774, false);
                            break;
                        default:
                            break;
                    
                    }
                    Scripts.interfaceScript._overlayPanel.SetActive(true);
                }
                

                Scripts.interfaceScript._informationPanel.GetComponent<InformationPanel>().UpdateInformation();

                // Cards are rebuilt so that owned counts and buttons reflect the purchase.
                StartCoroutine(BuildShopButtons(_currentShopPanel));
                SetShopTab(_currentShopPanel);
                return;
            } else {
                // tempCurrency was set by CheckCostsFromData. For "Cash" or "Coins" the matching
                // bundle tab opens before the dialogue; for "EuroCoins" only the dialogue is
                // shown.
                Debug.Log("You do NOT have enough... " + tempCurrency);
                if (tempCurrency == "Cash") {
                    Scripts.interfaceScript.OnButton("CashButton");
                }
               

                if (tempCurrency == "Coins") {
                    Scripts.interfaceScript.OnButton("CoinsButton");
                }
                Scripts.interfaceScript.ShowDialogue("DialogueNotEnough" + tempCurrency);
                return;
            }
        }
        #endregion

        #region EquipButton stuff
        // Equip names look like "KitBall2EquipButton"; cutting at the first capital E leaves
        // "KitBall2". On the kit tab the ID is stored and saved as the equipped ball. On the
        // upgrade tab it is stored as the equipped pitch and also applied to the stadium at once.
        // The boost tab stores nothing.
        if (_button.name.Contains("EquipButton")) {
            string _buttonIDString = _button.name.Substring(0, _button.name.IndexOf("E"));
            Debug.Log("EquipButton string id found: " + _buttonIDString);
            Scripts.audioManager.PlaySFX("Interface/ChargeKick");

            switch (_currentShopPanel) {
                case 2:
                    GameData.playerKitBallEquipped = _buttonIDString;
                    SELLEREXUserManager.mainUser.profile.misc.ball = _buttonIDString;
                    SELLEREXUserManager.mainUser.SetProfile();
                    break;
                case 3:

                    break;
                case 4:
                    GameData.playerUpgradePitchEquipped = _buttonIDString;
                    SELLEREXUserManager.mainUser.profile.misc.pitch = _buttonIDString;
                    SELLEREXUserManager.mainUser.SetProfile();
                    StadiumManager.UpdatePitch(_buttonIDString);
                    break;
                default:
                    break;
            }

            

        }
        #endregion

        #region EquippedButton stuff
        // Clicking the already-equipped item only plays a sound and skips the rebuild.
        if (_button.name.Contains("EquippedButton")) {
            string _buttonIDString = _button.name.Substring(0, _button.name.IndexOf("E"));
            Debug.Log("EquippedButton string id found: " + _buttonIDString);
            Scripts.audioManager.PlaySFX("Interface/Disabled");
            return;
        }
        #endregion ShopPanel
        // Running coroutines are stopped first, so only this build spawns cards into the
        // container.
        StopAllCoroutines();
        StartCoroutine(BuildShopButtons(_currentShopPanel));
        SetShopTab(_currentShopPanel);
	}


    /// <summary>
    /// Public rebuild of the current tab; it stops any build in progress.
    /// </summary>
    public void RebuildShop() {
        StopAllCoroutines();
        StartCoroutine(BuildShopButtons(_currentShopPanel));
        SetShopTab(_currentShopPanel);
    }
    
	/// <summary>
	/// Applies _page as a step to the tab's page and rewrites its "page/max" label. The step only
	/// takes effect on tabs 2 to 4, because GetPage is called inside the check. The tab sound plays
	/// in every case.
	/// </summary>
	private void ChangePage(int _panel, int _page=0) {
        if (_panel > 1) {
            _shopPanelContent[_panel].transform.FindChild("PageNrLabel").GetComponent<UILabel>().text = GetPage(_panel, _page) + "/" + GetMaxPage(_panel);
        }

        Scripts.audioManager.PlaySFX("Interface/SelectTab");
	}
	
	/// <summary>
	/// Adds _page to the stored page and returns the result, so a call with the default 0 is a
	/// plain read; an unknown tab returns -1 and nothing changes.
	/// </summary>
	private int GetPage(int _panel, int _page=0) {
		switch (_panel) {
			case 0: _cashPage += _page; 	return _cashPage;
			case 1: _coinPage += _page; 	return _coinPage;
			case 2:	_kitPage += _page; 		return _kitPage;
			case 3:	_boostPage += _page;	return _boostPage;
			case 4: _upgradePage += _page;  return _upgradePage;
			default:						return -1;
		}
	}
	
	/// <summary>
	/// Page counts: 0 for the unpaged cash and coins tabs, the matching _...Max field for the
	/// others, and -1 for an unknown tab.
	/// </summary>
	private int GetMaxPage(int _panel) {
		switch (_panel) {
			case 0: return 0;
			case 1: return 0;
			case 2:	return _kitMax;
			case 3:	return _boostMax;
            case 4: return _upgradeMax;
            default: return -1;
		}
	}
	
	/// <summary>
	/// First resets every tab button to the dark, clickable style. Then it gives the selected one
	/// the light sprite and a gradient label, and disables its UIButton and collider so it cannot
	/// be clicked again. _panel must be a valid index into _shopPanelButtons.
	/// </summary>
	private void SetShopTab(int _panel) {
		Color _color = new Color(1f, 1f, 1f, 0.75f);
		
		for (int i = 0; i < _shopPanelButtons.Length; ++i) {
			_shopPanelButtons[i].GetComponent<UIButton>().enabled = true;
            _shopPanelButtons[i].GetComponent<BoxCollider>().enabled = true;
			_shopPanelButtons[i].GetComponent<UIButton>().normalSprite = "DarkGradientBG";
			_shopPanelButtons[i].GetComponent<UISprite>().spriteName = "DarkGradientBG";
			_shopPanelButtons[i].transform.FindChild("Label").GetComponent<UILabel>().color = _color;
			_shopPanelButtons[i].transform.FindChild("Label").GetComponent<UILabel>().effectStyle = UILabel.Effect.Shadow;
			_shopPanelButtons[i].transform.FindChild("Label").GetComponent<UILabel>().effectColor = Color.black;
			_shopPanelButtons[i].transform.FindChild("Label").GetComponent<UILabel>().effectDistance = new Vector2(-1, -1);
			_shopPanelButtons[i].transform.FindChild("Label").GetComponent<UILabel>().applyGradient = false;
		}
		_shopPanelButtons[_panel].GetComponent<UIButton>().enabled = false;
        _shopPanelButtons[_panel].GetComponent<BoxCollider>().enabled = false;
		_shopPanelButtons[_panel].GetComponent<UISprite>().spriteName = "LightGradientBG";
		_shopPanelButtons[_panel].GetComponent<UIButton>().normalSprite = "LightGradientBG";
		_shopPanelButtons[_panel].transform.FindChild("Label").GetComponent<UILabel>().color = Color.white;
		_shopPanelButtons[_panel].transform.FindChild("Label").GetComponent<UILabel>().effectStyle = UILabel.Effect.Shadow;
		_shopPanelButtons[_panel].transform.FindChild("Label").GetComponent<UILabel>().effectColor = Color.white;
		_shopPanelButtons[_panel].transform.FindChild("Label").GetComponent<UILabel>().effectDistance = new Vector2(1, 1);
		_shopPanelButtons[_panel].transform.FindChild("Label").GetComponent<UILabel>().applyGradient = true;
		_shopPanelButtons[_panel].transform.FindChild("Label").GetComponent<UILabel>().gradientBottom = new Color(0.66f, 0.66f, 0.66f, 1f);
		_shopPanelButtons[_panel].transform.FindChild("Label").GetComponent<UILabel>().gradientTop = Color.black;
	}
	
	/// <summary>
	/// BuildShopButtons calls this and then reactivates only the current tab's content.
	/// </summary>
	private void DisableShopPanels() {
		for (int i = 0; i < _shopPanelContent.Length; ++i) {
			_shopPanelContent[i].SetActive(false);
		}
	}

	#endregion
	 
	#region Build Buttons

	/// <summary>
	/// Spawns six cards for _currentShopPanel on the page GetPage reports. The content is activated
	/// before GameObject.Find looks for the parent, which matters because Find returns only active
	/// objects. One card appears every 0.05 seconds, and isBuilding is cleared only after the last
	/// wait.
	/// </summary>
	IEnumerator BuildShopButtons(int _panel, float _wait=0) {
        isBuilding = true;
        InterfaceScript.DestroyDynamics("ShopDynamic");
        InterfaceScript._panel = InterfaceScript.curPanel.SHOP;
        DisableShopPanels();
        _shopPanelContent[_currentShopPanel].SetActive(true);
                
        yield return new WaitForSeconds(_wait);
		SetShopTab(_currentShopPanel);
		GameObject _parent = GameObject.Find(("ShopPanel/PanelContainer/" + _shopPanelContent[_currentShopPanel].name));
		
		
		// On paged tabs, card i takes list entry i + 6*page - 6, so on page 2 card 0 is entry 6.
		for (int i = 0; i < 6; ++i) {
            string itemName = string.Empty;
            string itemDescription = string.Empty;
            int itemQuantity = 0;
			string iconName = string.Empty;
			int itemID = 0;
            GameObject _original = shopCashItemButton;
            GameObject _locked = shopKitItemLocked;
			switch (_currentShopPanel) {
				// Cash and coin cards are named by position, "Cash1" to "Cash6" and "Coins1" to
				// "Coins6".
				case 0:		
					itemName = "Cash" + (i + 1);
					iconName = itemName + "Icon";
					_original = shopCashItemButton; 
                    break;
			
				case 1: 	
					itemName = "Coins" + (i + 1);
					iconName = itemName + "Icon";
					_original = shopCashItemButton;
                    break;
			
                case 2:
					itemName = kitList[i + 6 * GetPage(_currentShopPanel) - 6];
					itemDescription = Localization.Get(itemName + "DescriptionLabel");
					iconName = itemName + "Icon";
                    _original = shopKitItemButton;
                    _locked = shopKitItemLocked;
                    break;
                
                case 3:
					itemName = boostList[i + 6 * GetPage(_currentShopPanel) - 6];
					itemDescription = Localization.Get(itemName + "DescriptionLabel");
					iconName = "Boost" + itemName + "Icon";
					_original = shopBoostItemButton; 
                    break;
                
                case 4:		
					itemName = upgradeList[i + 6 * GetPage(_currentShopPanel) - 6];
					itemDescription = Localization.Get(itemName + "DescriptionLabel");
					iconName = "Upgrade" + itemName + "Icon";
                    _original = shopKitItemButton;
                    _locked = shopKitItemLocked;
                    break;
			
				default: 	break;						
			}

            bool locked = false;

            // Kit and pitch cards can be locked only under GameData.euroVision, and their
            // descriptions then come from the ESFDescriptionLabel keys.
            if (GameData.euroVision) {
                if (_currentShopPanel == 2) { //kit
                    locked = !SELLEREXUserManager.mainUser.inventory.unlockedKitBalls.Contains(itemName);
                } else if (_currentShopPanel == 4) { //pitches
                    locked = !SELLEREXUserManager.mainUser.inventory.unlockedPitches.Contains(itemName);
                }

                if (_currentShopPanel == 2 || _currentShopPanel == 4) {
                    itemDescription = Localization.Get(itemName + "ESFDescriptionLabel");
                }
            }


			GameObject _clone = locked ?
                (GameObject)Instantiate(_locked) :
                (GameObject)Instantiate(_original);
			_clone.transform.parent = _parent.transform;
			_clone.transform.localScale = Vector3.one;
            // The locked prefab shows the level needed, read from the Unlocks table in Data.Shared
            // for this item name.
            if (GameData.euroVision && locked) {
                UILabel l = _clone.transform.Find("Locked/Level").GetComponent<UILabel>();
                int level = Data.Shared["Unlocks"].d[itemName].d["Level"].i;
      
                l.text = level.ToString();
            }
			// Three columns 225 apart in two rows: card 4 sits at x = -225 + 1*225 = 0, y = -88.
			if (i < 3) {
				_clone.transform.localPosition = new Vector3(-225 + (i * 225), 124, 1);
			} if (i >= 3) {
				_clone.transform.localPosition = new Vector3(-225 + ((i - 3) * 225), -88, 1);
			}

            _clone.transform.FindChild("Inset/BuyButton").GetComponent<UIButtonMessage>().target = this.gameObject;
			// The item ID comes from the localization table; int.Parse throws if the entry is not
			// a number.
			itemID = int.Parse(Localization.Get(itemName + "ID"));
			
			
			_clone.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = iconName;
			_clone.transform.FindChild("NameLabel").GetComponent<UILabel>().text = Localization.Get(itemName + "Label");
			
			if ((_currentShopPanel == 0) || (_currentShopPanel == 1)) {
				_clone.transform.FindChild("AmountLabel").GetComponent<UILabel>().text = Localization.Get(itemName + "AmountLabel");	
			}
			
			// GetCostAsString overwrites the shared cost fields here as well.
			_clone.transform.FindChild("Inset/CostLabel").GetComponent<UILabel>().text = GetCostAsString(itemID);

            if (itemDescription != string.Empty) {
                _clone.transform.FindChild("DescriptionLabel").GetComponent<UILabel>().text = itemDescription;
            }
			
			// Boost cards carry a second price for the pack, whose ID is read from the PackID
			// localization entry.
			if (_currentShopPanel == 3) {
				_clone.transform.FindChild("InsetPack/CostPackLabel").GetComponent<UILabel>().text = GetCostAsString(int.Parse(Localization.Get(itemName + "PackID")));
			}	

            // check if we have any of that item
			if (_currentShopPanel != 0 && _currentShopPanel != 1) {

                // The owned count comes from the local inventory, or from the remote item list
                // once user details are loaded; otherwise it stays 0.
                if (GameData.euroVision) {
                           itemQuantity = SELLEREXUserManager.mainUser.inventory.GetItemQuantity(itemName);                  
                } else if (GameData.userDetails != null) {
                    itemQuantity = GetItemQuantity(itemID);
                }

                Debug.Log("[ShopPanel] BuildButtons " + itemName + ", you own: " + itemQuantity);
                _clone.transform.FindChild("YouOwnLabel").GetComponent<UILabel>().text = itemQuantity.ToString();
            }

            // The owned count stays visible only on the boost tab.
            if (_currentShopPanel != 3) {
				_clone.transform.FindChild("YouOwnLabel").gameObject.SetActive(false);
			}
			
			GameObject _inset = _clone.transform.FindChild("Inset").gameObject;
			GameObject _buyButton = _inset.transform.FindChild("BuyButton").gameObject;
            // The buy button is renamed with the item ID so OnButton can recover it. On the boost
            // tab the pack button gets the pack ID instead, and _inset switches to InsetPack.
            _buyButton.name = (itemID + "BuyButton");

			if (_currentShopPanel == 3) {
				itemID = int.Parse(Localization.Get(itemName + "PackID"));
				_inset = _clone.transform.FindChild("InsetPack").gameObject;
				_buyButton = _inset.transform.FindChild("BuyPackButton").gameObject;
                _buyButton.GetComponent<UIButtonMessage>().target = this.gameObject;
				_buyButton.name = (itemID + "BuyPackButton");

			}
            // KitBall1 and Pitch1 count as owned even at quantity 0. An owned item hides its buy
            // button and shows the Owned label. It keeps Equipped if its name matches either the
            // equipped ball or the equipped pitch, and keeps Equip otherwise. An unowned item
            // keeps only the buy button.
            if (_currentShopPanel == 2 || _currentShopPanel == 4) {
				
				GameObject _equipButton = _inset.transform.FindChild("EquipButton").gameObject;
				GameObject _equippedButton = _inset.transform.FindChild("EquippedButton").gameObject;
				
                _equipButton.GetComponent<UIButtonMessage>().target = this.gameObject;
                _equippedButton.GetComponent<UIButtonMessage>().target = this.gameObject;

                _equipButton.name = (itemName + "EquipButton");
                _equippedButton.name = (itemName + "EquippedButton");


                if (itemQuantity > 0 || itemName == "KitBall1" || itemName == "Pitch1") {
					_buyButton.SetActive(false);
					_clone.transform.FindChild("Inset/CostLabel").GetComponent<UILabel>().text = Localization.Get("OwnedLabel");

                    if (itemName == GameData.playerKitBallEquipped || itemName == GameData.playerUpgradePitchEquipped) { //equipped already
                        _equipButton.SetActive(false);
                    } else { //owned but not equipped
                        _equippedButton.SetActive(false);
                    }
				
				} else { //not owned
									
					_equipButton.SetActive(false);
					_equippedButton.SetActive(false);
				}
			}
            yield return new WaitForSeconds(0.05f);
		}
        yield return new WaitForSeconds(0.05f);
        isBuilding = false;
	}

    /// <summary>
    /// Returns the quantity of the first entry whose itemId matches, cast to int, or 0 if none
    /// matches.
    /// </summary>
    int GetItemQuantity(int itemID) {
        foreach (string key in GameData.userItemQuantities.Keys) {

            if (GameData.userItemQuantities[key].itemId == itemID) {
                return (int)GameData.userItemQuantities[key].quantity;
            
            }
        }
        return 0;
    }
	
	#endregion


/// <summary>
/// Builds a coin price from the name+"Cost" localization entry. If the lookup returns the key
/// itself, 99 is used; e.g. an unset "Pitch3Cost" yields "99:coin:".
/// </summary>
public string GetCostAsStringFromName(string name) {


        Debug.Log("GetCostAsString called for: " + name);
        string _tempID = Localization.Get(name + "Cost");
        if (_tempID == name + "Cost") {
            _tempID = "99"; //someone forgot to set the cost, make it by default 99
            Debug.LogWarning("[ShopPanel] Could not find cost in localization for: " + name);
        }

        
        string returnString = ":coin:";
		
        string _value = _tempID.ToString();
		
        return _value + returnString;
		
	}
    /// <summary>
    /// If you pass in a string, convert to int first
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
	public string GetCostAsString(int id) {
		
        // Local pricing: the ID's ItemPrices entry fills all four shared fields, and the result is
        // "cost:currency:" with the currency lowercased, e.g. cost 150 and currency Coin give
        // "150:coin:". An ID with no entry sets only costAsInt, to 99, and leaves the name and
        // amount from the previous call.
        if (GameData.euroVision) {
            if (!Data.Shared["ItemPrices"].d.ContainsKey(id.ToString())) {
                Debug.Log("The current id: " + id + " is not defined in ItemPrices in SharedData.txt. Price cannot be found");
                costAsInt = 99;
                return "99:coin:";
            }
            Dictionary<string, DicEntry> item = Data.Shared["ItemPrices"].d[id.ToString()].d;
            nameAsString = item["Name"].s;
            amountAsInt = item["Amount"].i;
            costAsInt = item["Cost"].i;
            currencyAsString = item["Currency"].s.ToLower();
            return costAsInt.ToString() +":"+currencyAsString +":";
        } else {
            // Remote pricing picks the table by ID range: above 1000 for items, 408 to 1000 for
            // coin bundles, up to 407 for cash bundles. Without user details nothing is looked up,
            // so the cost stays 0 and the currency "X".
            decimal _cost = 0;
		    int _currencyID = 0;
                currencyAsString = "X";
            string stringAmount = "0";
            if (GameData.userDetails != null) {
			    if (id > 1000) {
				    foreach (string key in GameData.items.Keys) {
					    string keyString = key;
					    if (GameData.items[key].id == id) {
						
						    // Items take the last price in their prices map, since this loop has
						    // no break; the bundle loops below take the first.
						    foreach (string price in GameData.items[keyString].prices.Keys) {
							    _currencyID = GameData.items[keyString].prices[price].currencyId;
							    _cost = GameData.items[keyString].prices[price].amount;
						    }
					    }
				    }
			    }
			    else if (id > 407) {
				    foreach (string key in GameData.coinBundles.Keys) {
					    string keyString = key;
					    if (GameData.coinBundles[key].bundleId == id) {
						
						    foreach (string price in GameData.coinBundles[keyString].prices.Keys) {
							    _currencyID = GameData.coinBundles[keyString].prices[price].currencyId;
							    _cost = GameData.coinBundles[keyString].prices[price].amount;           
							    break;
						    }
					    }
				    }
			    }
			    else {
				    foreach (string key in GameData.cashBundles.Keys) {
					    string keyString = key;
					    if (GameData.cashBundles[key].bundleId == id) {
						    foreach (string price in GameData.cashBundles[keyString].prices.Keys) {
							    _currencyID = GameData.cashBundles[keyString].prices[price].currencyId;
							    _cost = GameData.cashBundles[keyString].prices[price].amount;  
							    break;
						    }
					    }
				    }
			    }
            }
             // Currency IDs 10, 772 and 774 map to "$", ":cash:" and ":coin:"; any other ID keeps
             // "X".
             switch (_currencyID) {
			    case 10:
				    currencyAsString = "$";
				    break;
			    case 772:
				    currencyAsString = ":cash:";
				    break;
			    case 774:
				    currencyAsString = ":coin:";
				    break;
			    default:
				    break;
            } 
		    // Items put the symbol after the amount ("25 :cash:"); bundles put it before ("$
		    // 4.99").
		    if (id > 1000) {
			    stringAmount = (_cost.ToString()) + " " + currencyAsString;
		    }
		    else {  
                    stringAmount = currencyAsString + " " + (_cost.ToString());
                
		    }
            // The cast drops the fraction, so a cost of 4.99 becomes 4 in costAsInt.
            costAsInt = (int)_cost;
            return stringAmount;
        }
	}
	
	#region Check Cost
	
	/// <summary>
	/// Decides whether the user can afford the item. GetCostAsString is called for its side effect
	/// on costAsInt, then that cost is compared with a balance chosen by mode and tab. tempCurrency
	/// records which currency was checked, for OnButton's not-enough handling. itemIDString must
	/// parse as an int.
	/// </summary>
	public bool CheckCostsFromData(string itemIDString) {
        
        GetCostAsString(int.Parse(itemIDString));
        Debug.Log("[ShopPanel] CheckCostsFromData called for: " + itemIDString + ", called GetCostsAsString already, now costAsInt: " + costAsInt);
        int _cash = 0;
        int _coins = 0;
        // Remote balances are keyed by currency ID, "772" for cash and "774" for coins, and a
        // missing key leaves 0. Without user details both are set to 999999, so any cost up to
        // that passes.
        if (GameData.userDetails != null) {
            if (GameData.balances != null) {
                if (GameData.balances.ContainsKey("772")) {
                    _cash = (int)GameData.balances["772"].balance;
                }

                if (GameData.balances.ContainsKey("774")) {
                    _coins = (int)GameData.balances["774"].balance;

                }
            }
            


            Debug.Log("[ShopPanel] CheckCostsFromData No balances!!!");
        } else {//else it just proceeds and loads regardless. (99999 cash/coins in editor)
            _cash = 999999;
            _coins = 999999;
        }

        // Under euroVision the local inventory replaces these balances, and only coins are
        // compared.
        if (GameData.euroVision) {
            _cash = SELLEREXUserManager.mainUser.inventory.cash;
            _coins = SELLEREXUserManager.mainUser.inventory.coins;
        }


        int _cost = costAsInt;

 
        if (GameData.euroVision) {
            tempCurrency = "EuroCoins";
            if (_coins >= _cost) {
                   return true;
            }
            return false;
        }


        // Bundle tabs always pass; their price is in currency 10, not a balance held here.
        if (_currentShopPanel == 0 || _currentShopPanel == 1) {
            return true;
        } 
        
        // Kits and boosts are paid in cash, pitch upgrades in coins.
        if (_currentShopPanel == 2 || _currentShopPanel == 3)
        {
            tempCurrency = "Cash";
            if (_cash >= _cost)
            {
                return true;
            }
        }

        if (_currentShopPanel == 4)
        {
            tempCurrency = "Coins";
            if (_coins >= _cost)
            {
                return true;
            }
        }

        Debug.Log("CheckCostsFromData ended as false.");
        return false;
      
	}
	#endregion
}
