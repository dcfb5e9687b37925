// Scene Shop: every group of the shop catalogue, the buy pop-ups and the user bar; ShopPopUps and UserBar serve Inventory too.
using UnityEngine;

public static partial class Scenes
{
	static void Shop()
	{
		ShopScreenManager manager = Obj<ShopScreenManager>("ShopScreen");
		manager.panel = manager.gameObject.AddComponent<UIPanel>();
		GameObject items = Obj("Items", manager.gameObject);
		manager.gameObjectGrid = Obj<UIGrid>("Grid", items).gameObject;
		manager.scriptGroupOfShopItemManager = ShopPopUps(manager.gameObject, items).scriptGroupOfShopItemManager;
		Tabs(manager.gameObject);
		SendingData();
	}

	/// <summary>The NextStepInventoryAndShopManager of a shop-like scene under root: its pop-ups under root/PopUps (the buy,
	/// "not enough", use, confirmed and no-more-videos pop-ups, the group of shop items with its back button), the shop
	/// item prefabs and the user bar. first is the screen the pop-ups come back to.</summary>
	static NextStepInventoryAndShopManager ShopPopUps(GameObject root, GameObject first)
	{
		NextStepInventoryAndShopManager next = Obj<NextStepInventoryAndShopManager>("NextStep", root);
		GameObject popUps = Obj("PopUps", root);
		next.firstGameObject = first;
		next.gameObjectPopUpToConfirmBuy = PopUp<OnClickButtonConfirmBuy>("PopUpToConfirmBuy", popUps, next);
		next.gameObjectPopUpToConfirmShop = PopUp<OnClickButtonConfirmShop>("PopUpToConfirmShop", popUps, next);
		next.gameObjectPopUpToConfirmUse = PopUp<OnClickButtonConfirmUse>("PopUpToConfirmUse", popUps, next);
		next.gameObjectPopUpConfirmed = PopUp<OnClickButtonConfirmed>("PopUpConfirmed", popUps, next);
		next.gameObjectPopUpNoMoreVideos = PopUp<OnClickButtonCancel>("PopUpNoMoreVideos", popUps, next);
		next.gameObjectPopUpNoMoreVideos.AddComponent<SetLabel>().key = "no_more_videos";
		next.gameObjectPopUpNoMoreVideos.transform.Find("ButtonConfirm/Background").GetComponent<OnClickButtonCancel>().currentGameObject = next.gameObjectPopUpNoMoreVideos;

		next.gameObjectGroupOfShopItem = Obj("GroupOfShopItem", popUps, false);
		UIPanel scrollView = Obj<UIPanel>("ScrollViewGroupOfShopItem", next.gameObjectGroupOfShopItem);
		Obj<UIGrid>("Grid", scrollView.gameObject);
		OnClickButtonBackInventoryAndShop back = Add<OnClickButtonBackInventoryAndShop>(Button("ButtonBack", next.gameObjectGroupOfShopItem));
		back.scriptNextStepInventoryAndShopManager = next;
		next.gameObjectGroupOfShopItem.AddComponent<ButtonBackAndroidManager>().scriptClosePopUp = back;

		GroupOfShopItemManager groups = next.gameObject.AddComponent<GroupOfShopItemManager>();
		groups.scriptNextStepInventoryAndShopManager = next;
		groups.prefabShopHeader = EngineHost.Prefab("Header", header =>
		{
			Obj<UISprite>("TypeSprite", header);
			Label("NameLabel", header);
		});
		groups.prefabShopItem = EngineHost.Prefab("Item", item =>
		{
			Obj<UISprite>("TypeSprite", item);
			Label("QuantityLabel", item);
			Add<OnClickButtonBuy>(Button("Background", Obj("ButtonBuy", item)));
			Label("PriceLabel", item);
			Obj<UISprite>("PriceSprite", item);
			Label("PriceLabelCrystal", item);
		});
		next.scriptGroupOfShopItemManager = groups;
		next.scriptUserInformation = UserBar(root);
		return next;
	}

	/// <summary>A hidden pop-up with its Label, a cancel button and a button with the confirming script T.</summary>
	static GameObject PopUp<T>(string name, GameObject parent, NextStepInventoryAndShopManager next) where T : MonoBehaviour
	{
		GameObject popUp = Obj(name, parent, false);
		Label("Label", popUp);
		OnClickButtonCancel cancel = Add<OnClickButtonCancel>(Button("Background", Obj("ButtonCancel", popUp)));
		cancel.currentGameObject = popUp;
		T confirm = Add<T>(Button("Background", Obj("ButtonConfirm", popUp)));
		typeof(T).GetField("scriptNextStepInventoryAndShopManager")?.SetValue(confirm, next);
		// The back key closes the pop-up as its closing button does.
		popUp.AddComponent<ButtonBackAndroidManager>().scriptClosePopUp = confirm as ClosePopUp ?? cancel;
		return popUp;
	}

	/// <summary>The coins, crystals, energy, level, experience and nick of the player (labels start at "-1": nothing shown yet).</summary>
	static UserInformation UserBar(GameObject parent)
	{
		UserInformation user = Obj<UserInformation>("UserInformation", parent);
		GameObject particle = EngineHost.Prefab("Particle", null);
		user.coins = Label("Coins", user.gameObject);
		user.crystals = Label("Crystals", user.gameObject);
		user.energy = Label("Energy", user.gameObject);
		user.coins.text = user.crystals.text = user.energy.text = "-1";
		user.level = Label("Level", user.gameObject);
		user.nick = Label("Nick", user.gameObject);
		user.userExperience = Obj<UIProgressBar>("Experience", user.gameObject);
		user.particleModifiedCoins = user.particleModifiedCrystals = user.particleModifiedEnergy = particle;
		return user;
	}
}
