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
			Enabled(use);
			Add<OnClickButtonUse>(use);
			Obj<UISprite>("Foreground", use.gameObject);
		});

		// The runemals a heal or rebirth potion can be used on (NextStep takes the grid's parent as the one to show).
		PanelGridPortraitRunemalsManager portraits = PortraitList(popUps, next, false);
		GameObject parentGrid = portraits.gameObjectParentPanelGridPortraitRunemals;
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
