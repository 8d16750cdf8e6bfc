/*
 * Connects the game to the Norronor web services inside Unity. Awake attaches the API component,
 * registers a currencies service and a silent-awards service with it, and subscribes handlers to
 * their events. Public calls record a call status and forward the request to the API; several of
 * them do so only outside the editor. Replies arrive as events, and their handlers copy data into
 * GameData, refresh panels through Scripts.interfaceScript and write a result status. The
 * coroutines chain requests by polling that result text, so each step relies on UpdateCallStatus
 * clearing it first and on every handler message containing the handler's own name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using com.norronor;
using com.norronor.currencies;
using com.norronor.awards;

/// <summary>
/// callStatus and resultStatus, used throughout, are not declared here and so come from the
/// NorronorManager base class.
/// </summary>
public class NorronorManagerUnity : NorronorManager
{
    #region Variables and Events

    /// <summary>
    /// Created in Awake; every outgoing call goes through it, so any call made before Awake has run
    /// would find this field null.
    /// </summary>
    private NorronorAPI _norronorAPI;
    /// <summary>
    /// Handlers are attached to these two instances, while requests go out through the API's
    /// Currencies and Awards properties.
    /// </summary>
    private NorronorCurrencies _currencies;
    private SilentAwards _awards;

    private GameObject pObject;

    #endregion
    #region Initialization

    /// <summary>
    /// Holds only 0 or 1 and flips with each bundles reply, deciding whether that reply is stored
    /// as cash or coin bundles. It starts at 0.
    /// </summary>
    private int bundleNumber;

    private void Awake()
    {
        _norronorAPI = gameObject.AddComponent<NorronorAPI>();

        _awards = new SilentAwards();
        _norronorAPI.AddService(_awards);

        _currencies = new NorronorCurrencies();
        _norronorAPI.AddService(_currencies);

        // Must run after both services exist, because it subscribes to _currencies and _awards
        // directly rather than through the API.
        AddEventHandlers();
    }

    private void Start()
    {
        // Start runs after Awake, so the startup tracking request goes out once the services are
        // already wired.
        Track("StartUp");
    }

    #endregion

    #region Norronor API Calls

    /// <summary>
    /// Full screen is left before the login box opens. In the editor only the status changes, so no
    /// login event ever follows.
    /// </summary>
    public override void LogIn()
    {
        UpdateCallStatus("NorronorManager LogIn called, ShowLoginBox");
        if (Screen.fullScreen) {
            Screen.fullScreen = false;
        }

        if (!Application.isEditor) {
            _norronorAPI.ShowLoginBox();
        }
    }

    public override void GetUser()
    {
        UpdateCallStatus("NorronorManager GetUser called, GetUserDetails");
        _norronorAPI.GetUserDetails();
    }

    public override void GetCurrencies() {
        UpdateCallStatus("NorronorManager GetCurrencies called, Currencies.Init");
        _norronorAPI.Currencies.Init();
    }

    public override void GetItems()
    {
        UpdateCallStatus("NorronorManager GetItems called, Currencies.GetItemsByGameId");
        _norronorAPI.Currencies.GetItemsByGameId();
    }

    public override void GetUserItems() {
        UpdateCallStatus("NorronorManager GetUserItems called, Currencies.GetUserItemsByGameId");
        _norronorAPI.Currencies.GetUserItemsByGameId();
    }

    public override void GetBalances()
    {
        UpdateCallStatus("NorronorManager GetBalances called, Currencies.GetBalances");
        _norronorAPI.Currencies.GetBalances();
    }

    public override void PurchaseItem(int itemId, int currencyId, bool skipMax)
    {
        UpdateCallStatus("NorronorManager PurchaseItem called, Currencies.PurchaseItem(" + itemId + ", " + currencyId + ", " + skipMax + ")");
        // In the editor the purchase is skipped, no ItemsPurchased reply comes, and resultStatus
        // stays at its waiting text.
        if (!Application.isEditor) {
            _norronorAPI.Currencies.PurchaseItem(itemId, currencyId, skipMax);
        }
    }

    public override void GetBundles(int currencyId) {
        UpdateCallStatus("NorronorManager GetBundles called, Currencies.GetBundles(" + currencyId + ")");
        _norronorAPI.Currencies.GetBundles(currencyId);
    }

    public override void PurchaseBundle(int bundleId, int currencyId)
    {
        UpdateCallStatus("NorronorManager PurchaseBundle called, Currencies.PurchaseBundle(" + bundleId + ", " + currencyId + ")");
        if (!Application.isEditor)
        {
            _norronorAPI.Currencies.PurchaseBundle(bundleId, currencyId);
        }
    }

    public override void GiveItem(int id, decimal amount)
    {
        UpdateCallStatus("NorronorManager GiveItem called, Currencies.GiveItem(" + id + ", " + amount + ")");
        _norronorAPI.Currencies.GiveItem(id, amount);
    }

    public override void DecrementItemBalance(int itemId, decimal amount)
    {
        UpdateCallStatus("NorronorManager DecrementItemBalance called, Currencies.DecrementItemBalance(" + itemId + ", " + amount + ")");
        _norronorAPI.Currencies.DecrementItemBalance(itemId, amount);
    }

    public override void AdjustCurrencyBalance(int currencyId, decimal amount)
    {
        UpdateCallStatus("NorronorManager AdjustCurrencyBalance called, Currencies.AdjustCurrencyBalance(" + currencyId + ", " + amount + ")");
        _norronorAPI.Currencies.AdjustCurrencyBalance(currencyId, amount);
    }

    public override void SubmitScore(int aScore, uint aLevel, string aLevelName)
    {
        UpdateCallStatus("NorronorManager SubmitScore called, SaveHighscore(" + aScore + ", " + aLevel + ", " + aLevelName + ")");
        if (!Application.isEditor)
        {
            _norronorAPI.SaveHighscore(aScore, aLevel, aLevelName);
        }
    }

    /// <summary>
    /// Handles full screen and the editor the same way as LogIn; OnHighscoresClosed responds when
    /// the board is dismissed.
    /// </summary>
    public override void ToLeaderboards(uint level, string levelName)
    {
        UpdateCallStatus("ShowHighscores(" + level + ", " + levelName + ")");
        if (Screen.fullScreen) {
            Screen.fullScreen = false;
        }

        if (!Application.isEditor)
        {
            _norronorAPI.ShowHighscores(level, levelName);
        }
    }
    /// <summary>
    /// Looks the award up by name in the main user's achievement list. If it is already there, the
    /// method returns "AlreadyAchieved" without sending anything; otherwise it sends the award and
    /// returns its name at once, without waiting for AwardGiven. The uint cast wraps negative ids,
    /// so -1 becomes 4294967295.
    /// </summary>
    public override string GiveSilentAward(int awardId)
    {
        if (SELLEREXUserManager.mainUser.achievements.Contains(AchievementManager.GetAwardNameByID(awardId))) {
            return "AlreadyAchieved";
        }
        UpdateCallStatus("NorronorManager GiveSilentAward called, Awards.GiveAward(" + awardId + ")");
        _norronorAPI.Awards.GiveAward((uint)awardId);
        return AchievementManager.GetAwardNameByID(awardId);
    }

    #endregion


    /// <summary>
    /// Each API and service event is bound to a handler in this class; the handlers run only for
    /// instances created in Awake.
    /// </summary>
    private void AddEventHandlers()
    {
        _norronorAPI.HighscoresClosed += OnHighscoresClosed;

        _norronorAPI.UserDetailsReceived += OnUserDetailsReceived;
        _norronorAPI.LogInCompleted += OnLogInCompleted;
		_norronorAPI.SignUpCompleted += OnSignUpCompleted;
        _norronorAPI.LogInCancelled += OnLogInCancelled;

        _currencies.Ready += OnCurrenciesReady;
        _currencies.Error += OnCurrenciesError;
        _currencies.ItemsInfoReceived += OnItemsInfoReceived;
        _currencies.UserItemQuantitiesReceived += OnUserItemQuantitiesReceived;
        _currencies.TopUpClosed += OnTopUpClosed;
        _currencies.BundlesInfoReceived += OnBundlesInfoReceived;
        _currencies.BundlePurchased += OnBundlePurchased;
        _currencies.BundlePurchaseFailed += OnBundlePurchaseFailed;
        _currencies.ItemsPurchased += OnItemsPurchased;
        _currencies.ItemsPurchaseFailed += OnItemsPurchaseFailed;
        _currencies.PurchaseCancelled += OnPurchaseCancelled;
        _currencies.BalancesInfoReceived += OnBalancesInfoReceived;
        _currencies.ItemBalanceAdjusted += OnItemBalanceAdjusted;
        _currencies.Failed += OnCurrenciesFailed;
        _currencies.Error += OnCurrenciesError;

        _awards.AwardGiven += OnAwardGiven;
        _awards.AwardFailed += OnAwardFailed;
        _awards.AwardError += OnAwardError;
    }
    #region User Authentication Event Handling
    /// <summary>
    /// The stored details are replaced even when the reply is null, so a null reply clears
    /// previously stored user details.
    /// </summary>
    private void OnUserDetailsReceived(object sender, UserDetailsEventArgs args)
    {
        GameData.userDetails = args.UserDetails;
        if (GameData.userDetails == null) {
            UpdateResultStatus("OnUserDetailsReceived UserDetails: NULL");
        }
        else {
            UpdateResultStatus("OnUserDetailsReceived UserDetails: " + GameData.userDetails.Id);
            SELLEREXUserManager.AddSELLEREXUser((int)GameData.userDetails.Id, true);

        }
    }

    private void OnLogInCompleted(object sender, UserDetailsEventArgs args)
    {
        GameData.userDetails = args.UserDetails;
        if (GameData.userDetails == null) {
            UpdateResultStatus("OnLogInCompleted UserDetails: NULL");
        }
        else {
            UpdateResultStatus("OnLogInCompleted: " + GameData.userDetails.Id);
            SELLEREXUserManager.AddSELLEREXUser((int)GameData.userDetails.Id, true);
        }
        // The loading panel's result sequence runs for success, null details and, below,
        // cancellation alike.
        Scripts.interfaceScript._loadingPanel.GetComponent<LoadingPanel>().StartLogInResultsSequence();
    }

	private void OnSignUpCompleted(object sender, UserDetailsEventArgs args)
    {
        GameData.userDetails = args.UserDetails;
        if (GameData.userDetails == null) {
            UpdateResultStatus("OnSignUpCompleted UserDetails: NULL");
        }
        else {
            UpdateResultStatus("OnSignUpCompleted UserDetails: " + GameData.userDetails.Id);
            SELLEREXUserManager.AddSELLEREXUser((int)GameData.userDetails.Id, true);
        }
        Scripts.interfaceScript._loadingPanel.GetComponent<LoadingPanel>().StartLogInResultsSequence();
    }

    private void OnLogInCancelled(object sender, System.EventArgs args)
    {
        UpdateResultStatus("OnLogInCancelled!");

        Scripts.interfaceScript._loadingPanel.GetComponent<LoadingPanel>().StartLogInResultsSequence();
    }
    #endregion

    #region Currency Event Handling

    /// <summary>
    /// The status text contains "OnCurrenciesReady", which ends the first wait in GetAllUserData.
    /// </summary>
    public void OnCurrenciesReady(object sender, CurrenciesReadyEventArgs args)
    {
        GameData.currencies = args.Currencies;
        GameData.items = args.Items;

        UpdateResultStatus("OnCurrenciesReady, currencies: " + GameData.currencies + ", items: " + GameData.items);
    }

    public void OnItemsInfoReceived(object sender, ItemsEventArgs args)
    {
        GameData.items = args.Items;
        UpdateResultStatus("OnItemsInfoReceived, items: " + GameData.items);

    }

    public void OnUserItemQuantitiesReceived(object sender, UserQuantitiesEventArgs args)
    {
        // Copies the entries into a new dictionary, so later changes to the argument's dictionary
        // do not reach GameData. The inventory is then rebuilt from the copy.
        GameData.userItemQuantities = new Dictionary<string, CurrencyUserQuantity>(args.UserItemQuantities);
        UpdateResultStatus("OnUserItemQuantitiesReceived, items: " + GameData.userItemQuantities);

        Scripts.interfaceScript.UpdateUserItemsToInventory();
    }
    public void OnBalancesInfoReceived(object sender, BalancesEventArgs args)
    {
        UpdateResultStatus("OnBalancesInfoReceived!");
        GameData.balances = args.Balances;
        UpdateResultStatus("OnBalancesInfoReceived moved to GameData");
        // Labels are refreshed only while the information panel is active, but the MoneyStack
        // award check runs regardless. Each status call overwrites the previous one, so the last
        // message is what remains.
        if (Scripts.interfaceScript._informationPanel.activeSelf) {
                Scripts.interfaceScript._informationPanel.GetComponent<InformationPanel>().UpdateCurrencyLabels();

        }
        UpdateResultStatus("OnBalancesInfoReceived called updating of currencylabels.");
        AchievementManager.CheckSpecificAward(SELLEREXUserManager.mainUser, "MoneyStack");
        UpdateResultStatus("OnBalancesInfoReceived called achievement");
    }

    public void OnItemBalanceAdjusted(object sender, ItemBalanceAdjustedEventArgs args)
    {
        // Replaces the whole quantities dictionary with the one the reply carries, rather than
        // adjusting a single entry.
        GameData.userItemQuantities = new Dictionary<string, CurrencyUserQuantity>(args.UserItemQuantities);
        UpdateResultStatus("OnItemBalanceAdjusted, itemId" + args.ItemId + ", amount: " + args.Amount);
    }

    public void OnTopUpClosed(object sender, System.EventArgs args)
    {
        UpdateResultStatus("OnTopUpClosed, args: " + args);
    }

    public void OnItemsPurchased(object sender, ItemsPurchasedEventArgs args)
    {
        GameData.userItemQuantities = new Dictionary<string, CurrencyUserQuantity>(args.UserItemQuantities);
        // Only the first purchased id is logged.
        UpdateResultStatus("OnItemsPurchased, itemIds: " + args.ItemIds[0]);

        // Requests fresh balances, which also resets resultStatus. The shop is rebuilt right away
        // from the updated quantities, before OnBalancesInfoReceived refreshes the labels.
        GetBalances();

        Scripts.interfaceScript._shopPanel.GetComponent<ShopPanel>().RebuildShop();
    }

    public void OnItemsPurchaseFailed(object sender, FailedEventArgs args)
    {
        UpdateResultStatus("OnItemsPurchaseFailed, message" + args.Message);
    }

    public void OnBundlePurchased(object sender, BalancesEventArgs args)
    {
        // A bundle purchase reply already carries balances, so no separate GetBalances request is
        // made here.
        GameData.balances = args.Balances;

        UpdateResultStatus("OnBundlePurchased, args: " + args);

        Scripts.interfaceScript._informationPanel.GetComponent<InformationPanel>().UpdateInformation();

        Scripts.interfaceScript._shopPanel.GetComponent<ShopPanel>().RebuildShop();
    }

    public void OnBundlePurchaseFailed(object sender, FailedEventArgs args)
    {
        UpdateResultStatus("OnBundlePurchaseFailed, args: " + args.Message);
    }

    public void OnPurchaseCancelled(object sender, System.EventArgs args)
    {
        UpdateResultStatus("OnBundlePurchaseFailed, args: " + args);
    }

    public void OnBundlesInfoReceived(object sender, BundlesEventArgs args)
    {
        UpdateResultStatus("OnBundlesInfoReceived, args: " + args);

        GameData.bundles = args.Bundles;
        // GetAllUserData requests two bundle sets in turn. The first reply arrives with
        // bundleNumber 0, so it goes to cashBundles and the flag becomes 1; the second goes to
        // coinBundles and the flag returns to 0. This relies on replies arriving in request order
        // with no other bundle request between them. GameData.bundles always holds the latest
        // reply.
        if (bundleNumber == 0)
        {
            Debug.Log("OnBundlesInfoReceived using args as cashBundles");
            GameData.cashBundles = args.Bundles;
            bundleNumber = 1;
        }
        else
        {
            Debug.Log("OnBundlesInfoReceived using args as coinBundles");
            GameData.coinBundles = args.Bundles;
            bundleNumber = 0;
        }
    }

    /// <summary>
    /// Its message ends any WaitForResultStatus loop, so a failure lets GetAllUserData move on to
    /// its next step.
    /// </summary>
    public void OnCurrenciesFailed(object sender, FailedEventArgs args)
    {
        UpdateResultStatus("OnCurrenciesFailed, message: " + args.Message);
    }

    public void OnCurrenciesError(object sender, MessageEventArgs args)
    {
        UpdateResultStatus("OnCurrenciesError, message: " + args.Message);
    }

    #endregion

    #region NewHighscores Event Handling

    private void OnHighscoresClosed(object sender, System.EventArgs args)
    {
        // UpdateResultStatus below hides the overlay as well.
        Scripts.interfaceScript._overlayPanel.SetActive(false);
        Debug.Log("NorronorManager OnHighscoresClosedReceived!");

        UpdateResultStatus("OnHighscoresClosed received.");
    }

    #endregion

    #region Awards Event Handling
    public void OnAwardGiven(object sender, AwardDataEventArgs args)
    {
        UpdateResultStatus("OnAwardGiven, awardata: " + args.AwardData.Id + ", " + args.AwardData.Title + ", description: " + args.AwardData.Description);
    }

    public void OnAwardFailed(object sender, System.EventArgs args)
    {
        UpdateResultStatus("OnAwardFailed, message: " + args);
    }

    public void OnAwardError(object sender, System.EventArgs args)
    {
        UpdateResultStatus("OnAwardError, message: " + args);
    }
    #endregion

    #region UpdateStatuses, Coroutines, etc.
    /// <summary>
    /// Runs the whole request chain, then pauses one more second before reporting completion.
    /// </summary>
    public override IEnumerator WaitForAllUserData()
    {
        yield return StartCoroutine(GetAllUserData());
        yield return new WaitForSeconds(1);
        UpdateResultStatus("WaitForAllUserData done!");
    }

    /// <summary>
    /// Each step sends a request (which resets the result status), waits until the matching
    /// handler's name appears, then pauses briefly. A currencies failure or error also ends a wait,
    /// so the chain continues instead of stopping.
    /// </summary>
    public override IEnumerator GetAllUserData()
    {
        Debug.Log("[NorronorManager] GetAllUserData started.");

        GetCurrencies();
        yield return StartCoroutine(WaitForResultStatus("OnCurrenciesReady"));
        yield return new WaitForSeconds(1.0f);

        GetUserItems();
        yield return StartCoroutine(WaitForResultStatus("OnUserItemQuantitiesReceived"));
        yield return new WaitForSeconds(1.0f);

        // The two bundle requests must stay in this order, because OnBundlesInfoReceived assigns
        // their replies by arrival order.
        GetBundles(772);
        yield return StartCoroutine(WaitForResultStatus("OnBundlesInfoReceived"));
        yield return new WaitForSeconds(0.1f);

        GetBundles(774);
        yield return StartCoroutine(WaitForResultStatus("OnBundlesInfoReceived"));
        yield return new WaitForSeconds(0.1f);

        Debug.Log("[NorronorManager] GetAllUserData ended.");
    }

    /// <summary>
    /// Resetting resultStatus here keeps an earlier reply's text from satisfying the next
    /// WaitForResultStatus.
    /// </summary>
    public void UpdateCallStatus(string status) {
        Debug.Log("NorronorManager UpdateCallStatus received: " + status);
        callStatus = status;
        resultStatus = "Waiting for results...";
    }

    /// <summary>
    /// Every reply hides the overlay panel, whichever event produced it.
    /// </summary>
    public void UpdateResultStatus(string status) {
        Debug.Log("NorronorManager UpdateResultStatus received: " + status);
        resultStatus = status;
        Scripts.interfaceScript._overlayPanel.SetActive(false);
    }

    public IEnumerator WaitForResultStatus(string status) {
        // Polls once per frame until the latest result contains the given text, or a currencies
        // failure or error ends the wait. There is no timeout: if no reply arrives, for example
        // because the call was skipped in the editor, the coroutine waits forever.
        while (!resultStatus.Contains(status) && !resultStatus.Contains("OnCurrenciesFailed") && !resultStatus.Contains("OnCurrenciesError")) {
            yield return 0;
        }
    }

    /// <summary>
    /// Returns immediately; the request continues in a coroutine and its outcome is only logged.
    /// </summary>
    public override void Track(string key)
    {
        Debug.Log("NorronorManager Track received with key: " + key);
        StartCoroutine(TrackEvent(key));
    }

    /// <summary>
    /// Maps each of the three known keys to a fixed tracking address.
    /// </summary>
    private IEnumerator TrackEvent(string key) {

        Debug.Log("NorronorManager TrackEvent coroutine started with key: " + key);

        string url = string.Empty;

        switch (key)
        {
            case "StartUp":
                url = "http://ads.gameportal.example/RealMedia/ads/adstream_sx.ads/gameportal.example/worldsoccerforever_loadgame_button/184856@x01";
                break;
            case "MoreGamesButton":
                url = "http://ads.gameportal.example/RealMedia/ads/adstream_sx.ads/gameportal.example/worldsoccerforever_moregames_button/184856@x01";
                break;
            case "BrandingButton":
                url = "http://ads.gameportal.example/RealMedia/ads/adstream_sx.ads/gameportal.example/worldsoccerforever_portallogo_button/184856@x01";
                break;
        }

        // Passing a one-byte body makes WWW send a POST request instead of a GET.
        byte[] bytes = new byte[1];
        WWW wwwTrackEvent = new WWW(url, bytes);

        Debug.Log("LAUNCH EVENT: " + url);

        // Waits for the request to finish; neither the response body nor any error is examined,
        // only a log line is written.
        yield return wwwTrackEvent;
        Debug.Log("@@@ RESPONSE EVENT: " + url);
    }

    #endregion

}
