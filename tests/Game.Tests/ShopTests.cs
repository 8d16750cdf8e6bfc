/*
 * Tests drive the shop panel the way the main menu's shop button opens it, using a test host that
 * boots the game, builds the screens and advances the engine clock. Open builds the shop's five
 * tab contents and buttons, plus card prefabs tagged ShopDynamic, and runs any extra setup. It
 * then lets four seconds pass, presses the menu's shop button and waits one more second. Cards
 * reads back the cloned cards under one tab, and Press and Tab send OnButton messages to the shop,
 * then run the clock for a second so the response can land.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The shop, as the menu's shop button opens it, paid with the local coins.</summary>
public class ShopTests
{
	/// <summary>
	/// The order matters: index i fills slot i of both _shopPanelContent and _shopPanelButtons, so
	/// "Cash" is slot 0 and "Upgrade" is slot 4. Each name also builds paths such as
	/// "PanelContainer/KitContent" and "Tabs/KitButton".
	/// </summary>
	private static readonly string[] Tabs = { "Cash", "Coins", "Kit", "Boosts", "Upgrade" };

	private static ShopPanel Open(out InterfaceScript anUI, System.Action<InterfaceScript> aSetup = null)
	{
		Host.Boot();
		ShopPanel shop = null;
		// shop is assigned only inside this callback and is read after Screens returns. aSetup
		// runs last, so a test can add parts to screens that are already fully built.
		anUI = Host.Screens(ui => {
			ui._shopPanel.name = "ShopPanel";
			shop = Host.Panel<ShopPanel>(ui._shopPanel);
			for (int i = 0; i < 5; i++)
			{
				Host.Parts(ui._shopPanel, "PanelContainer/" + Tabs[i] + "Content/PageNrLabel UILabel", "Tabs/" + Tabs[i] + "Button UIButton BoxCollider UISprite", "Tabs/" + Tabs[i] + "Button/Label UILabel");
				shop._shopPanelContent[i] = ui._shopPanel.transform.Find("PanelContainer/" + Tabs[i] + "Content").gameObject;
				shop._shopPanelButtons[i] = ui._shopPanel.transform.Find("Tabs/" + Tabs[i] + "Button").gameObject;
			}
			// One part list is shared by all four card prefabs, so every card carries both the
			// single-buy inset and the pack inset, whatever its kind.
			string[] card = { "Icon UISprite", "NameLabel UILabel", "AmountLabel UILabel", "DescriptionLabel UILabel", "YouOwnLabel UILabel", "Locked/Level UILabel",
				"Inset/CostLabel UILabel", "Inset/BuyButton UIButtonMessage", "Inset/EquipButton UIButtonMessage", "Inset/EquippedButton UIButtonMessage",
				"InsetPack/CostPackLabel UILabel", "InsetPack/BuyPackButton UIButtonMessage" };
			shop.shopCashItemButton = Host.Prefab("CashItem", card);
			shop.shopBoostItemButton = Host.Prefab("BoostItem", card);
			shop.shopKitItemButton = Host.Prefab("KitItem", card);
			shop.shopKitItemLocked = Host.Prefab("KitItemLocked", card);
			foreach (GameObject prefab in new[] { shop.shopCashItemButton, shop.shopBoostItemButton, shop.shopKitItemButton, shop.shopKitItemLocked }) prefab.tag = "ShopDynamic";
			if (aSetup != null) aSetup(ui);
		});
		anUI.enabled = true;
		// The four seconds pass before the menu button is pressed, and one more second passes
		// before the shop is returned.
		Engine.Run(4f);
		anUI.OnButton("MenuShopButton");
		Engine.Run(1f);
		return shop;
	}

	private static List<Transform> Cards(ShopPanel aShop, string aTab)
	{
		// Only children whose name contains "(Clone)" count, which leaves out fixed children such
		// as PageNrLabel. The list is rebuilt on each call, so the tests call Cards again after a
		// press instead of reusing an old transform.
		return aShop.transform.Find("PanelContainer/" + aTab + "Content").Cast<Transform>().Where(t => t.name.Contains("(Clone)")).ToList();
	}

	private static void Press(ShopPanel aShop, Transform aCard, string aButton)
	{
		aShop.SendMessage("OnButton", aCard.Find(aButton).gameObject);
		Engine.Run(1f);
	}

	private static void Tab(ShopPanel aShop, string aButton)
	{
		// No real button is looked up; a new GameObject named after the button is the only thing
		// the message carries.
		aShop.SendMessage("OnButton", new GameObject(aButton));
		Engine.Run(1f);
	}

	[Fact]
	public void ABoostCostsItsPriceAndLandsInTheInventoryAndAPackThatCostsMoreIsRefused()
	{
		InterfaceScript ui;
		ShopPanel shop = Open(out ui);
		SELLEREXUserDetails.Inventory inventory = SELLEREXUserManager.mainUser.inventory;
		int coins = inventory.coins;
		// Index 1 of the Boosts cards is the PowerShot boost: it costs 30 coins alone and 120 as a
		// pack.
		Transform powerShot = Cards(shop, "Boosts")[1];
		Assert.Equal("30:coin:", powerShot.Find("Inset/CostLabel").GetComponent<UILabel>().text);
		Assert.Equal("120:coin:", powerShot.Find("InsetPack/CostPackLabel").GetComponent<UILabel>().text);

		// The card's buy button is found as 1202BuyButton, not by the prefab's plain BuyButton
		// name.
		Press(shop, powerShot, "Inset/1202BuyButton");
		Assert.Equal(coins - 30, inventory.coins);
		Assert.Equal(1, inventory.GetItemQuantity("PowerShot"));
		Assert.Equal("1", Cards(shop, "Boosts")[1].Find("YouOwnLabel").GetComponent<UILabel>().text);

		// Sent directly, with no clock run, so the assertions that follow see the refusal at once.
		// After the first purchase the balance is coins - 30, which is below the 120 pack price.
		// The refused pack leaves coins and quantity unchanged and opens
		// DialogueNotEnoughEuroCoins.
		shop.SendMessage("OnButton", Cards(shop, "Boosts")[1].Find("InsetPack/1212BuyPackButton").gameObject);
		Assert.Equal(coins - 30, inventory.coins);
		Assert.Equal(1, inventory.GetItemQuantity("PowerShot"));
		Assert.True(ui._dialoguePanel.transform.Find("DialogueNotEnoughEuroCoins").gameObject.activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EquippingAKitBallAndAPitchSetsTheProfile()
	{
		InterfaceScript ui;
		ShopPanel shop = Open(out ui);
		Tab(shop, "KitButton");
		List<Transform> kits = Cards(shop, "Kit");
		Assert.Equal(6, kits.Count);
		// The fourth of the six kit cards is locked and shows level 4 on its Locked/Level label.
		Assert.Equal("4", kits[3].Find("Locked/Level").GetComponent<UILabel>().text);
		Press(shop, kits[1], "Inset/KitBall2EquipButton");
		Assert.Equal("KitBall2", SELLEREXUserManager.mainUser.profile.misc.ball);

		Tab(shop, "UpgradeButton");
		Press(shop, Cards(shop, "Upgrade")[2], "Inset/Pitch3EquipButton");
		Assert.Equal("Pitch3", SELLEREXUserManager.mainUser.profile.misc.pitch);
		// Equipping a pitch writes both the profile's misc.pitch and the GameData field.
		Assert.Equal("Pitch3", GameData.playerUpgradePitchEquipped);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheBoostsTabIsOnePage()
	{
		InterfaceScript ui;
		ShopPanel shop = Open(out ui);
		// No tab is pressed, so the next-page press reaches the tab the shop opened on. The six
		// Boosts cards stay, and the page label reads "1/1".
		Tab(shop, "NextPageButton");
		Assert.Equal(6, Cards(shop, "Boosts").Count);
		Assert.Equal("1/1", shop.transform.Find("PanelContainer/BoostsContent/PageNrLabel").GetComponent<UILabel>().text);
		Assert.Empty(Host.Errors);
	}

	/// <summary>In the online edition, a quick match or a tournament that the balance cannot pay opens the shop and its dialogue, and charges nothing.</summary>
	[Theory]
	[InlineData("QuickMatchButton")]
	[InlineData("PlayTournamentButton")]
	public void TooFewCoinsForAMatchOpenTheShopAndChargeNothing(string aButton)
	{
		InterfaceScript ui;
		// The extra setup adds the tournament screens and a DialogueNotEnoughCoins part with a
		// TweenScale.
		Open(out ui, u => { Host.Tournaments(u); Host.Parts(u._dialoguePanel, "DialogueNotEnoughCoins TweenScale"); });
		ui._tournamentPanel.GetComponent<TournamentPanel>().tournamentData = Data.Shared["Tournaments"].d["Tournament1"].d;
		GameData.dorteDor = false;
		// Empty user details and an empty balances dictionary leave nothing that could pay the
		// fee.
		GameData.userDetails = new com.norronor.UserDetails(new Dictionary<string, object>());
		GameData.balances = new Dictionary<string, com.norronor.currencies.CurrencyBalance>();
		GameModeManager.gameModeOverride = GameModeManager.GameModeOverrides.SELLEREXQuickMatch;
		// These statics are shared by every test, so finally puts dorteDor, userDetails and the
		// mode override back even when an assertion fails.
		try
		{
			ui.OnButton(aButton);
			Engine.Run(1f);
			Assert.True(ui._shopPanel.activeSelf);
			Assert.True(ui._dialoguePanel.transform.Find("DialogueNotEnoughCoins").gameObject.activeSelf);
			// Nothing past the refusal happens: no matchmaking, no current tournament and no
			// currencies panel.
			Assert.False(ui._matchMakingPanel.activeSelf);
			Assert.Null(TournamentManager.currentTournament);
			Assert.False(ui._currenciesPanel.activeSelf);
			Assert.Empty(Host.Errors);
		}
		finally
		{
			GameData.dorteDor = true;
			GameData.userDetails = null;
			GameModeManager.gameModeOverride = GameModeManager.GameModeOverrides.ESFTournament;
		}
	}
}
