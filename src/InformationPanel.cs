/*
 * Keeps the top bar current: the nickname, cash and coin totals, and a header text chosen from the
 * active interface panel. Awake caches the labels by scene path, and each enable shows the
 * nickname and the balances already held, then asks for fresh balances. Update sets the header
 * every frame and, in euroVision mode, rewrites both currency labels each frame from the
 * SELLEREXUserManager main user's inventory instead of from GameData.balances.
 */
using UnityEngine;
 
public class InformationPanel : MonoBehaviour 
{	
	
	private GameObject _backButton;
	private GameObject _howToButton;
	private GameObject _cancelButton;
	private GameObject _doneButton;
	private GameObject _bottomBar;
	private GameObject _topBar;
	private GameObject _optionsPanel;
	private UISprite _levelProgress;
	private UILabel _nameLabel;
	private UILabel _cashLabel;
	private UILabel _coinsLabel;
	
	
	public InterfaceScript.curPanel _curPanel;
	public UILabel _headerLabel;
	/// <summary>
	/// Keeps the last matched header key between frames, so a panel value with no case reuses it.
	/// </summary>
	private string _headerKey;
	public GameObject header;
	public GameObject menu;
	public GameObject profileButton;
	public string coinsAsString;
	public GameObject brandingButton;
	
	void Awake()
	{
		Debug.Log("InformationPanel is Awake.");
		      
		// These paths must match the scene hierarchy exactly; if GameObject.Find returns null, the
		// GetComponent call throws a NullReferenceException.
		_nameLabel = GameObject.Find("InformationPanel/TopBar/ProfileButton/NameLabel").GetComponent<UILabel>();
		_cashLabel = GameObject.Find("InformationPanel/TopBar/Menu/Cash/CashButton").GetComponent<UILabel>();
		_coinsLabel = GameObject.Find("InformationPanel/TopBar/Menu/Coins/CoinsButton").GetComponent<UILabel>();
		_coinsLabel = GameObject.Find ("InformationPanel/TopBar/Menu/Coins/CoinsButton").GetComponent<UILabel>();
		
		_headerLabel = GameObject.Find("InformationPanel/TopBar/Header/HeaderLabel").GetComponent<UILabel>();
	}
	
	// Use this for initialization
	void Start () 
	{
		Debug.Log("InformationPanel Start called.");
	}
	
	void OnEnable()
	{
		Debug.Log("InformationPanel OnEnable called.");
		UpdateInformation();		
	}
	
	public void UpdateInformation()
	{
		Debug.Log("InformationPanel UpdateInformation called.");
		// Without user details the labels show question marks and no balance request is sent.
		if (GameData.userDetails != null)
		{
			_nameLabel.text = GameData.userDetails.Nickname;
			// The labels show the balances already held; results from the request sent next reach
			// them only when UpdateCurrencyLabels runs again.
			UpdateCurrencyLabels();
			//Get the balances anew
			GameData.norronorManager.GetBalances();
		}
		else
		{
			_nameLabel.text = "?";
			_cashLabel.text = "? :cash:";
			_coinsLabel.text = "? :coin:";
		}
	}
	
	public void UpdateCurrencyLabels()
	{
		Debug.Log("InformationPanel UpdateCurrencyLabels called.");
		// euroVision mode takes both totals from the main user's inventory and skips
		// GameData.balances entirely.
		if (GameData.euroVision)
		{

            _coinsLabel.text = SELLEREXUserManager.mainUser.inventory.coins + " :coin:";
            _cashLabel.text = SELLEREXUserManager.mainUser.inventory.cash + " :cash:";
            return;
		}
		// A missing key shows zero: with a balance of 120 under "774" and no "772" entry, the
		// labels read "120 :coin:" and "0 :cash:".
		if (GameData.balances.ContainsKey("774"))
		{
			_coinsLabel.text = GameData.balances["774"].balance.ToString() + " :coin:";
		}
		else
		{
			_coinsLabel.text = "0 :coin:";
		}
		if (GameData.balances.ContainsKey("772"))
		{
			_cashLabel.text = GameData.balances["772"].balance.ToString() + " :cash:";
		}
		else
		{
			_cashLabel.text = "0 :cash:";
		}
	}
	 
	// Update is called once per frame
	void Update () 
	{
        // With Data.debug set, C re-reads the currency labels from the cached balances without
        // sending a new request.
        if(Data.debug && Input.GetKeyUp (KeyCode.C))
            UpdateCurrencyLabels();

        UpdateHeaderLabel();

        if (GameData.euroVision)
        {
            _coinsLabel.text = SELLEREXUserManager.mainUser.inventory.coins + " :coin:";
            _cashLabel.text = SELLEREXUserManager.mainUser.inventory.cash + " :cash:";
            return;
        }
	}
	
	

	public void UpdateHeaderLabel()
	{
		// Reads the shared static panel state every frame, so the header follows panel changes
		// without any call into this class.
		_curPanel = InterfaceScript._panel;
		
		switch(_curPanel)
		{
		case InterfaceScript.curPanel.TOURNAMENT:
		case InterfaceScript.curPanel.HOWTO:
			_headerKey = "TournamentHeaderLabel";
			break;
		case InterfaceScript.curPanel.PRACTICE:
			_headerKey = "PracticeHeaderLabel";
			break;
		case InterfaceScript.curPanel.MENU:
			_headerKey = "MenuHeaderLabel";
			break;
		case InterfaceScript.curPanel.SHOP:
			_headerKey = "ShopHeaderLabel";
			break;
		case InterfaceScript.curPanel.CUSTOMIZE:
			_headerKey = "CustomizePlayerHeaderLabel";
			break;
		}
		
		// The profile button and menu show only once user details exist, and always when running
		// in the editor.
		profileButton.SetActive(GameData.userDetails != null || Application.isEditor);
		menu.SetActive(GameData.userDetails != null || Application.isEditor);
		_headerLabel.text = Localization.Get(_headerKey);
	}
	
	public void SetButtons(InterfaceScript.curPanel _curPanel)
	{
		Debug.Log("InformationPanel SetButtons called. Now doing nothing.");
	}
}
