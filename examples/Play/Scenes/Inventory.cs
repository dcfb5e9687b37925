// Scene Inventory: one row per object with its use or buy button, the runemal grid a potion is used on, the shop pop-ups.
using UnityEngine;

public static partial class Scenes
{
	static void Inventory()
	{
		GameObject root = Obj("Inventory");
		NextStepInventoryAndShopManager next = ShopPopUps(root, null);
		GameObject popUps = root.transform.Find("PopUps").gameObject;
		InventoryScreenManager manager = Obj<InventoryScreenManager>("Items", popUps);
		next.firstGameObject = manager.gameObject;
		next.scriptInventoryScreenManager = manager;
		manager.scriptNextStepInventoryAndShopManager = next;
		manager.panel = manager.gameObject.AddComponent<UIPanel>();
		manager.gameObjectGrid = Obj<UIGrid>("Grid", manager.gameObject).gameObject;
		manager.prefabInventory = EngineHost.Prefab("Row", row =>
		{
			Obj<UISprite>("TypeSprite", row);
			Label("NameLabel", row);
			ButtonAnimation use = Button("Background", Obj("ButtonUse", row));
			SetEnabledButton enabled = use.gameObject.AddComponent<SetEnabledButton>();
			enabled.sprite = use.gameObject.AddComponent<UISprite>();
			enabled.boxCollider = use.boxCollider;
			Add<OnClickButtonUse>(use);
			Obj<UISprite>("Foreground", use.gameObject);
		});

		// The runemals a heal or rebirth potion can be used on (NextStep takes the grid's parent as the one to show).
		GameObject parentGrid = Obj("PanelGridPortraitRunemals", popUps, false);
		PanelGridPortraitRunemalsManager portraits = Obj<PanelGridPortraitRunemalsManager>("Panel", parentGrid);
		portraits.panel = portraits.gameObject.AddComponent<UIPanel>();
		portraits.gameObjectParentPanelGridPortraitRunemals = parentGrid;
		portraits.scriptNextStepInventoryAndShopManager = next;
		ResetPositionScrollView scroll = Obj<ResetPositionScrollView>("ScrollView", portraits.gameObject);
		scroll.panel = portraits.panel;
		scroll.scrollView = scroll.gameObject.AddComponent<UIScrollView>();
		scroll.grid = Obj<UIGrid>("Grid", scroll.gameObject);
		portraits.gameObjectGrid = scroll.grid.gameObject;
		portraits.prefabPortraitRunemal = EngineHost.Prefab("Portrait", portrait =>
		{
			portrait.AddComponent<SetPortraitRunemal>().transformPortrait = portrait.transform;
			Obj<UITexture>("IsNew", portrait);
			Obj("CanEvolve", portrait);
			Obj<UISprite>("BorderPortrait", portrait);
			UITexture texture = Obj<UITexture>("Portrait", portrait);
			texture.gameObject.AddComponent<BoxCollider>();
			texture.gameObject.AddComponent<OnClickPortraitRunemal>();
			Obj<UIWidget>("LifeBar", portrait).gameObject.AddComponent<UIProgressBar>();
			Label("Label", Obj("LabelTimeToResurrect", portrait));
			Label("Label", Obj("SpriteLevel", portrait));
		});
		next.gameObjectPanelGridPortraitRunemals = portraits.gameObject;
		// Its close button (and the back key) go back to the objects.
		OnClickButtonCancel closeGrid = Add<OnClickButtonCancel>(Button("ButtonClose", parentGrid));
		closeGrid.currentGameObject = parentGrid;
		closeGrid.previousGameObject = manager.gameObject;
		parentGrid.AddComponent<ButtonBackAndroidManager>().scriptClosePopUp = closeGrid;
		Tabs(root);
		SendingData();
	}
}
