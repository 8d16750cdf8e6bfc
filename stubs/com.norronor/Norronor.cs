// Stand-in for the com.norronor portal SDK: a sign-in and billing service, not rebuilt. No user is
// signed in and nothing is ever paid for. Every call answers through its event on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.norronor
{
	public class UserDetails
	{
		public int Id;
		public string Nickname, Location, PlayerAvatarURL;
		public int WorldRank, StarRank, Challenges;
		public Texture2D Avatar;

		public UserDetails(Dictionary<string, object> values)
		{
			Id = Number(values, "id");
			Nickname = Text(values, "nickname");
			Location = Text(values, "location");
			PlayerAvatarURL = Text(values, "playerAvatarURL");
			WorldRank = Number(values, "worldRank");
			StarRank = Number(values, "starRank");
			Challenges = Number(values, "challenges");
		}
		private static int Number(Dictionary<string, object> d, string k) { object v; return d.TryGetValue(k, out v) && v != null ? Convert.ToInt32(v) : 0; }
		private static string Text(Dictionary<string, object> d, string k) { object v; return d.TryGetValue(k, out v) && v != null ? v.ToString() : string.Empty; }
	}

	public class UserDetailsEventArgs : EventArgs
	{
		public UserDetails UserDetails;
	}

	/// <summary>A service the API component answers for: its answers wait for the next frame.</summary>
	public abstract class NorronorService
	{
		private readonly List<KeyValuePair<int, Action>> _answers = new List<KeyValuePair<int, Action>>();
		protected void Later(Action answer) { _answers.Add(new KeyValuePair<int, Action>(Time.frameCount, answer)); }
		internal void Answer()
		{
			foreach (var a in _answers.ToArray())
			{
				if (a.Key >= Time.frameCount) continue;
				_answers.Remove(a);
				a.Value();
			}
		}
	}

	public class NorronorAPI : MonoBehaviour
	{
		private sealed class OwnAnswers : NorronorService { public void Post(Action a) { Later(a); } }
		private readonly OwnAnswers _ownAnswers = new OwnAnswers();
		private readonly List<NorronorService> _services = new List<NorronorService>();
		public currencies.NorronorCurrencies Currencies { get; private set; }
		public awards.SilentAwards Awards { get; private set; }

		public event EventHandler<UserDetailsEventArgs> UserDetailsReceived, LogInCompleted, SignUpCompleted;
		public event EventHandler LogInCancelled, HighscoresClosed;

		public void AddService(NorronorService service)
		{
			_services.Add(service);
			if (service is currencies.NorronorCurrencies) Currencies = (currencies.NorronorCurrencies)service;
			if (service is awards.SilentAwards) Awards = (awards.SilentAwards)service;
		}

		/// <summary>No one signs in here: the box is cancelled.</summary>
		public void ShowLoginBox() { _ownAnswers.Post(() => Raise(LogInCancelled)); }
		public void GetUserDetails()
		{
			_ownAnswers.Post(() => { var h = UserDetailsReceived; if (h != null) h(this, new UserDetailsEventArgs()); });
		}
		public void SaveHighscore(int score, uint level, string levelName) { _ownAnswers.Post(() => Raise(HighscoresClosed)); }
		public void ShowHighscores(uint level, string levelName) { _ownAnswers.Post(() => Raise(HighscoresClosed)); }
		private void Raise(EventHandler h) { if (h != null) h(this, EventArgs.Empty); }

		private void Update()
		{
			_ownAnswers.Answer();
			foreach (NorronorService s in _services.ToArray()) s.Answer();
		}
	}
}

namespace com.norronor.currencies
{
	public class CurrencyCurrency { public int id; public string name; }
	public class CurrencyPrice { public int currencyId; public decimal amount; }
	public class CurrencyItem { public int id; public string name; public Dictionary<string, CurrencyPrice> prices = new Dictionary<string, CurrencyPrice>(); }
	public class CurrencyBundle { public int bundleId; public string name; public Dictionary<string, CurrencyPrice> prices = new Dictionary<string, CurrencyPrice>(); }
	public class CurrencyBalance { public int currencyId; public decimal balance; public CurrencyCurrency currency; }
	public class CurrencyUserQuantity { public int itemId; public CurrencyItem item; public decimal quantity; }

	public class CurrenciesReadyEventArgs : EventArgs { public Dictionary<string, CurrencyCurrency> Currencies; public Dictionary<string, CurrencyItem> Items; }
	public class ItemsEventArgs : EventArgs { public Dictionary<string, CurrencyItem> Items; }
	public class UserQuantitiesEventArgs : EventArgs { public Dictionary<string, CurrencyUserQuantity> UserItemQuantities; }
	public class BalancesEventArgs : EventArgs { public Dictionary<string, CurrencyBalance> Balances; }
	public class BundlesEventArgs : EventArgs { public Dictionary<string, CurrencyBundle> Bundles; }
	public class ItemsPurchasedEventArgs : EventArgs { public List<int> ItemIds; public Dictionary<string, CurrencyUserQuantity> UserItemQuantities; }
	public class ItemBalanceAdjustedEventArgs : EventArgs { public int ItemId; public decimal Amount; public Dictionary<string, CurrencyUserQuantity> UserItemQuantities; }
	public class FailedEventArgs : EventArgs { public string Message; }
	public class MessageEventArgs : EventArgs { public string Message; }

	/// <summary>The billing service: every list is empty, and nothing is paid for or given.</summary>
	public class NorronorCurrencies : NorronorService
	{
		public event EventHandler<CurrenciesReadyEventArgs> Ready;
		public event EventHandler<MessageEventArgs> Error;
		public event EventHandler<ItemsEventArgs> ItemsInfoReceived;
		public event EventHandler<UserQuantitiesEventArgs> UserItemQuantitiesReceived;
		public event EventHandler<BundlesEventArgs> BundlesInfoReceived;
		public event EventHandler<BalancesEventArgs> BundlePurchased, BalancesInfoReceived;
		public event EventHandler<FailedEventArgs> BundlePurchaseFailed, ItemsPurchaseFailed, Failed;
		public event EventHandler<ItemsPurchasedEventArgs> ItemsPurchased;
		public event EventHandler<ItemBalanceAdjustedEventArgs> ItemBalanceAdjusted;
		public event EventHandler TopUpClosed, PurchaseCancelled;

		private void Send<T>(EventHandler<T> h, T args) { Later(() => { if (h != null) h(this, args); }); }
		private void Fail(EventHandler<FailedEventArgs> h, string call) { Send(h, new FailedEventArgs { Message = call + ": not signed in" }); }

		public void Init() { Send(Ready, new CurrenciesReadyEventArgs { Currencies = new Dictionary<string, CurrencyCurrency>(), Items = new Dictionary<string, CurrencyItem>() }); }
		public void GetItemsByGameId() { Send(ItemsInfoReceived, new ItemsEventArgs { Items = new Dictionary<string, CurrencyItem>() }); }
		public void GetUserItemsByGameId() { Send(UserItemQuantitiesReceived, new UserQuantitiesEventArgs { UserItemQuantities = new Dictionary<string, CurrencyUserQuantity>() }); }
		public void GetBalances() { Send(BalancesInfoReceived, new BalancesEventArgs { Balances = new Dictionary<string, CurrencyBalance>() }); }
		public void GetBundles(int currencyId) { Send(BundlesInfoReceived, new BundlesEventArgs { Bundles = new Dictionary<string, CurrencyBundle>() }); }
		public void PurchaseItem(int itemId, int currencyId, bool skipMax) { Fail(ItemsPurchaseFailed, "PurchaseItem"); }
		public void PurchaseBundle(int bundleId, int currencyId) { Fail(BundlePurchaseFailed, "PurchaseBundle"); }
		public void GiveItem(int itemId, decimal amount) { Fail(Failed, "GiveItem"); }
		public void DecrementItemBalance(int itemId, decimal amount) { Fail(Failed, "DecrementItemBalance"); }
		public void AdjustCurrencyBalance(int currencyId, decimal amount) { Fail(Failed, "AdjustCurrencyBalance"); }
	}
}

namespace com.norronor.awards
{
	public class AwardData { public uint Id; public string Title, Description; }
	public class AwardDataEventArgs : EventArgs { public AwardData AwardData; }

	/// <summary>No one is signed in to receive an award: every award fails.</summary>
	public class SilentAwards : NorronorService
	{
		public event EventHandler<AwardDataEventArgs> AwardGiven;
		public event EventHandler AwardFailed, AwardError;
		public void GiveAward(uint awardId) { Later(() => { var h = AwardFailed; if (h != null) h(this, EventArgs.Empty); }); }
	}
}
