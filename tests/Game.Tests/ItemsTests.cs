// Items jobs: use a potion, buy with coins or crystals, buy with real money (unpaid unless the test pays), watch an ad for coins.
using Soomla.Store;
using UnityEngine;
using Xunit;

public class ItemsTests : GameTest
{
	const string Items = "Inventory/PopUps/Items/Grid/";
	const string Group = "/PopUps/GroupOfShopItem/ScrollViewGroupOfShopItem/Grid";

	/// <summary>
	/// Asks Server_api to change scene the way the game's own screens do, then runs frames until
	/// that scene is the loaded level, so callers can look up its objects right away.
	/// </summary>
	static void Open(string scene)
	{
		Singleton<Server_api>.Instance.cargaScena(scene, true);
		Until(() => Application.loadedLevelName == scene);
	}

	/// <summary>
	/// Name of the sprite shown at the path; the tests use it to see whether a button shows the
	/// "buy_button" face instead of its use face.
	/// </summary>
	static string Sprite(string path) => Find(path).GetComponent<UISprite>().spriteName;

	[Fact]
	public void APotionIsUsedOnTheHurtRunemalPickedFromTheListAndAnElixirAfterConfirming()
	{
		// Runemal 0 starts at 70 HP and energy at 100, so the potion's heal and the elixir's
		// energy gain can be checked against fixed numbers below.
		StandInServer.Player player = LogIn(p => { p.Runemals[0].Hp = 70; p.Runemals[0].TimeHp = System.DateTime.UtcNow; p.Energy = 100; });
		Open("Inventory");
		// Row 0 holds three small potions; row 1 shows the buy face and row 2 has its use button
		// disabled.
		Assert.Equal(Locale("hpp_1") + " (3)", Text(Items + "0/NameLabel"));
		Assert.False(Find(Items + "0/ButtonUse/Background").GetComponent<SetEnabledButton>().disabled);
		Assert.Equal("buy_button", Sprite(Items + "1/ButtonUse/Background/Foreground"));
		Assert.True(Find(Items + "2/ButtonUse/Background").GetComponent<SetEnabledButton>().disabled);

		// Using a potion first hides the item grid and shows the runemal portraits; picking the
		// hurt runemal closes the list again.
		Click(Items + "0/ButtonUse/Background");
		string portrait = "Inventory/PopUps/PanelGridPortraitRunemals/Panel/ScrollView/Grid/" + player.Runemals[0].Id + "/Portrait";
		Until(() => Shown("Inventory/PopUps/PanelGridPortraitRunemals"));
		Assert.False(Shown("Inventory/PopUps/Items"));
		Click(portrait);
		Until(() => Shown("Inventory/PopUps/Items"));
		// 70 HP plus the small potion's 100 HP gives 170; the count drops from 3 to 2, and the use
		// button turns disabled.
		Assert.Equal(170, Singleton<Runemals>.Instance.Dictionary_runemals[player.Runemals[0].Id.ToString()].Hp);
		Assert.Equal(Locale("hpp_1") + " (2)", Text(Items + "0/NameLabel"));
		Assert.True(Find(Items + "0/ButtonUse/Background").GetComponent<SetEnabledButton>().disabled);

		// Row 3 needs a confirm pop-up showing the elixir's description; after confirming, energy
		// goes from 100 to 150 and the row shows the buy face.
		Click(Items + "3/ButtonUse/Background");
		Until(() => Shown("Inventory/PopUps/PopUpToConfirmUse"));
		Assert.Equal(Locale("elixir_1_description"), Text("Inventory/PopUps/PopUpToConfirmUse/Label"));
		Click("Inventory/PopUps/PopUpToConfirmUse/ButtonConfirm/Background");
		Until(() => Text("Inventory/UserInformation/Energy") == "150");
		Assert.False(Shown("Inventory/PopUps/PopUpToConfirmUse"));
		Assert.Equal("buy_button", Sprite(Items + "3/ButtonUse/Background/Foreground"));
	}

	[Fact]
	public void ARebirthPotionFromTheInformationPanelRevivesTheRunemal()
	{
		// Hp 0 makes the information panel show the resurrect timer and button for this runemal.
		StandInServer.Player player = LogIn(p => { p.Runemals[0].Hp = 0; p.Runemals[0].TimeHp = System.DateTime.UtcNow; });
		Open("ListOfRunemalsScreen");
		Click("ListOfRunemalsScreen/TeamUI/0/1/Portrait");
		Until(() => Shown("ListOfRunemalsScreen/RunemalInformation/TimeToResurrect"));
		Click("ListOfRunemalsScreen/RunemalInformation/ButtonResurrect");
		Until(() => !Shown("ListOfRunemalsScreen/RunemalInformation/TimeToResurrect"));
		// Reviving brings the client's runemal to 170 HP, and the server's stock of object (2, 1)
		// is used up.
		Assert.Equal(170, Singleton<Runemals>.Instance.Dictionary_runemals["1"].Hp);
		Assert.Equal(0, player.Objects[(2, 1)]);
	}

	[Fact]
	public void TooFewCoinsOpenTheCoinsGroupAndAfterBuyingCoinsTheItemIsBought()
	{
		// With 20 coins the 50-coin potion cannot be bought, so its row opens the coins group
		// rather than a buy prompt.
		StandInServer.Player player = LogIn(p => p.Coins = 20);
		Open("Inventory");
		Click(Items + "1/ButtonUse/Background");
		Until(() => Shown("Inventory/PopUps/GroupOfShopItem"));
		Assert.False(Shown("Inventory/PopUps/Items"));
		Assert.Equal("50", Text("Inventory" + Group + "/0,0/PriceLabel"));

		// Buying the item from the group still fails for lack of coins; confirming the pop-up
		// swaps the group's contents, and the wait lasts until row "5,0" exists.
		Click("Inventory" + Group + "/0,0/ButtonBuy/Background");
		Until(() => Shown("Inventory/PopUps/PopUpToConfirmShop"));
		Assert.Equal(Locale("not_have_enough").Replace("[currency]", Locale("coins").ToLower()), Text("Inventory/PopUps/PopUpToConfirmShop/Label"));
		Click("Inventory/PopUps/PopUpToConfirmShop/ButtonConfirm/Background");
		Until(() => Find("Inventory" + Group).transform.Find("5,0") != null && Shown("Inventory/PopUps/GroupOfShopItem"));

		// 100 coins for 10 crystals: coins go from 20 to 120 and crystals from 100 to 90, and the
		// group returns to the potion list.
		Click("Inventory" + Group + "/5,0/ButtonBuy/Background");
		Until(() => Shown("Inventory/PopUps/PopUpToConfirmBuy"));
		Assert.Equal("Buy 100 coins for 10 crystals?", Text("Inventory/PopUps/PopUpToConfirmBuy/Label"));
		Click("Inventory/PopUps/PopUpToConfirmBuy/ButtonConfirm/Background");
		Until(() => Text("Inventory/UserInformation/Coins") == "120" && Find("Inventory" + Group).transform.Find("0,0") != null);
		Assert.Equal("90", Text("Inventory/UserInformation/Crystals"));
		Assert.True(Shown("Inventory/PopUps/GroupOfShopItem"));

		// The potion now costs 50 of the 120 coins, leaving 70 on both client and server, and the
		// stack grows from 3 to 4.
		Click("Inventory" + Group + "/0,0/ButtonBuy/Background");
		Until(() => Shown("Inventory/PopUps/PopUpToConfirmBuy"));
		Assert.Equal("Buy 1 small potion (Heals 100 HP) for 50 coins?", Text("Inventory/PopUps/PopUpToConfirmBuy/Label"));
		Click("Inventory/PopUps/PopUpToConfirmBuy/ButtonConfirm/Background");
		Until(() => Shown("Inventory/PopUps/Items"));
		Assert.Equal("70", Text("Inventory/UserInformation/Coins"));
		Assert.Equal(Locale("hpp_1") + " (4)", Text(Items + "0/NameLabel"));
		Assert.Equal(70, player.Coins);

		// The group's back button returns to the item grid rather than leaving the scene.
		Click(Items + "1/ButtonUse/Background");
		Until(() => Shown("Inventory/PopUps/GroupOfShopItem"));
		Click("Inventory/PopUps/GroupOfShopItem/ButtonBack");
		Until(() => Shown("Inventory/PopUps/Items"));
		Assert.False(Shown("Inventory/PopUps/GroupOfShopItem"));
	}

	[Fact]
	public void CrystalsForRealMoneyAreCancelledByTheStoreUnlessTheTestPays()
	{
		StandInServer.Player player = LogIn();
		Open("Shop");
		// Real-money items show the store's market price in the crystal price label and hide the
		// coin price label.
		Assert.Equal(Singleton<Server_api>.Instance.marketPrice("crystalsb1"), Text("ShopScreen/Items/Grid/4,0/PriceLabelCrystal"));
		Assert.False(Shown("ShopScreen/Items/Grid/4,0/PriceLabel"));

		// Clearing the analytics events lets the wait see only the cancel sent by this purchase.
		GA.Events.Clear();
		Click("ShopScreen/Items/Grid/4,0/ButtonBuy/Background");
		Until(() => GA.Events.Contains("Design cancelPurchase:crystalsb1"));
		// Extra frames give any late reply time to arrive; the purchase must stay cancelled, with
		// crystals at 100 and no server transaction.
		EngineHost.RunFrames(30);
		Assert.Equal(Response_status.response_status_type.CANCELLED_BY_USER, Singleton<Server_api>.Instance.lastResponse);
		Assert.Equal("100", Text("ShopScreen/UserInformation/Crystals"));
		Assert.Empty(player.Transactions);

		// With the purchase paid, the label reaches 110 and a business event is logged, while the
		// store's own balance for the item stays at zero.
		StoreInventory.PayNextPurchase = true;
		Click("ShopScreen/Items/Grid/4,0/ButtonBuy/Background");
		Until(() => Text("ShopScreen/UserInformation/Crystals") == "110");
		Assert.Contains("Business makePurchase:crystalsb1 USD 99", GA.Events);
		Assert.Equal(0, StoreInfo.GetItemByItemId("crystalsb1").GetBalance());
		Assert.True(Shown("ShopScreen/Items"));

		// Only after the resume and its frames does the server hold one transaction and 110
		// crystals.
		EngineHost.ApplicationPause(false);
		EngineHost.RunFrames(60);
		Assert.Single(player.Transactions);
		Assert.Equal(110, player.Crystals);
	}

	[Fact]
	public void AFreeItemShowsAVideoThatPaysCoinsOrSaysThereAreNoMore()
	{
		StandInServer.Player player = LogIn();
		// The ad manager is set up here before the shop opens.
		Singleton<ValriRixManager>.Instance.init();
		Open("Shop");
		Assert.Equal(Locale("free"), Text("ShopScreen/Items/Grid/5,1/PriceLabel"));

		// Watching the free video pays coins up to 120 on both sides and leaves the audio
		// unpaused.
		Click("ShopScreen/Items/Grid/5,1/ButtonBuy/Background");
		Until(() => Text("ShopScreen/UserInformation/Coins") == "120");
		Assert.Equal(120, player.Coins);
		Assert.False(AudioListener.pause);

		// With no incentivized ads left, the same row shows the no-more-videos pop-up, which its
		// confirm button closes.
		HZIncentivizedAd.Ads.Available.Clear();
		Click("ShopScreen/Items/Grid/5,1/ButtonBuy/Background");
		Until(() => Shown("ShopScreen/PopUps/PopUpNoMoreVideos"));
		Assert.Equal(Locale("no_more_videos"), Text("ShopScreen/PopUps/PopUpNoMoreVideos/Label"));
		Click("ShopScreen/PopUps/PopUpNoMoreVideos/ButtonConfirm/Background");
		Until(() => !Shown("ShopScreen/PopUps/PopUpNoMoreVideos"));
	}

	[Fact]
	public void RealMoneyHasNoShopGroupToOpenWhenThereIsNotEnough()
	{
		LogIn();
		Open("Shop");
		// The confirm handler is called directly with a real-money item selected.
		NextStepInventoryAndShopManager next = Find("ShopScreen/NextStep").GetComponent<NextStepInventoryAndShopManager>();
		Shop_item money = Singleton<Shop>.Instance.Array_shop[4].Shop_items[0];
		next.shopItem = money;
		next.onClickButtonConfirmShop();
		EngineHost.RunFrames(30);
		// The item is still pushed onto the previous shop items, yet no shop group opens, since
		// real money has no group to buy more of.
		Assert.Equal(new[] { money }, next.previousShopItems);
		Assert.False(Shown("ShopScreen/PopUps/GroupOfShopItem"));
	}
}
