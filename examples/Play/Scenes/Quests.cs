// Scene Quests: one row per quest of the zone, the start pop-up with its checks, the first-combat tutorial, the energy pop-up.
using UnityEngine;

public static partial class Scenes
{
	static void Quests()
	{
		QuestsScreenManager manager = Obj<QuestsScreenManager>("QuestsScreen");
		GameObject root = manager.gameObject;
		Obj<UICamera>("Camera", root).gameObject.AddComponent<Camera>();
		manager.panel = root.AddComponent<UIPanel>();
		manager.gameObjectGrid = Obj<UIGrid>("Grid", root).gameObject;
		manager.prefabQuest = EngineHost.Prefab("Quest", row =>
		{
			ButtonAnimation press = row.AddComponent<ButtonAnimation>();
			press.boxCollider = row.AddComponent<BoxCollider>();
			press.transform = row.transform;
			press.maxScale = 1.2f;
			press.soundToPlay = string.Empty;
			row.AddComponent<OnClickButtonShowPopUpStartQuest>().scriptButtonAnimation = press;
			row.AddComponent<UIDragScrollView>();
			Obj<UITexture>("IsNew", row, false);
			Label("Description", row);
			Label("Value", row);
		});

		// The start pop-up: name, energy, difficulty marks, rewards, and the start button (its glow only when the quest can start).
		PopUpStartQuestManager popUp = Obj<PopUpStartQuestManager>("PopUpStartQuest", root, false);
		manager.scriptPopUpStartQuestManager = popUp;
		popUp.labelName = Label("Name", popUp.gameObject);
		popUp.labelEnergy = Label("Energy", popUp.gameObject);
		popUp.gameObjectsDifficulty = new GameObject[3];
		for (int i = 0; i < 3; i++)
			popUp.gameObjectsDifficulty[i] = Obj("Difficulty" + i, popUp.gameObject);
		popUp.spritesRewards = new UISprite[5];
		for (int i = 0; i < 5; i++)
			popUp.spritesRewards[i] = Obj<UISprite>("Reward" + i, popUp.gameObject);
		// The fixed coins and crystals icons, with the sprites of the end-quest rewards.
		popUp.spritesRewards[0].spriteName = "coinsLarge";
		popUp.spritesRewards[1].spriteName = "shopCrisals1";
		GameObject card = Obj<UIWidget>("Card", popUp.gameObject).gameObject;
		OnClickButtonChooseQuest choose = Add<OnClickButtonChooseQuest>(Button("ButtonStart", card));
		popUp.scriptOnClickButtonChooseQuest = choose;
		popUp.gameObjectInside = Obj("Inside", choose.gameObject);
		choose.gameObjectPopUpTeamNotReady = Obj("PopUpTeamNotReady", root, false);
		choose.labelPopUpTeamNotReady = Label("Label", choose.gameObjectPopUpTeamNotReady);
		ClosingButton(popUp.gameObject);
		ClosingButton(choose.gameObjectPopUpTeamNotReady);
		// The start pop-up and the team's one lie over the tutorial's cover: the tutorial goes on through them.
		foreach (string button in new[] { "Card/ButtonStart", "ButtonClose" })
			OverCover(popUp.transform.Find(button).gameObject);
		OverCover(choose.gameObjectPopUpTeamNotReady.transform.Find("ButtonClose").gameObject);

		TutorialQuests tutorial = Obj<TutorialQuests>("TutorialQuests", root);
		manager.scriptTutorialQuests = tutorial;
		tutorial.gameObjectsCovers = new[] { Cover(tutorial.gameObject, false) };
		tutorial.gameObjectTutorial = Obj("Tutorial", tutorial.gameObject, false);
		tutorial.boxColliderTutorialText = Obj<BoxCollider>("Text", tutorial.gameObjectTutorial);
		OverCover(tutorial.boxColliderTutorialText.gameObject);
		tutorial.boxColliderTutorialText.gameObject.AddComponent<OnClickTutorialTextOutCombat>().scriptTutorialBase = tutorial;
		tutorial.boxColliderTutorialText.gameObject.AddComponent<SetLabel>().key = "tutorial_24";
		tutorial.labelTutorialText = Label("Label", tutorial.boxColliderTutorialText.gameObject);
		tutorial.transformHand = Obj("Hand", tutorial.gameObjectTutorial).transform;

		NextStepInventoryAndShopManager shop = ShopPopUps(root, null);
		UseEnergyPopUp(shop);
		shop.scriptPopUpStartQuestManager = popUp;
		choose.scriptNextStepInventoryAndShopManager = shop;
		choose.scriptUserInformation = shop.scriptUserInformation;
		shop.scriptUserInformation.scriptPopUpStartQuestManager = popUp;
		Tabs(root);
		SendingData();
	}

	/// <summary>A close button on the pop-up, which the back key presses too.</summary>
	static void ClosingButton(GameObject popUp)
	{
		Close close = Add<Close>(Button("ButtonClose", popUp));
		close.gameObjectToDisable = popUp;
		popUp.AddComponent<ButtonBackAndroidManager>().scriptClosePopUp = close;
	}

	/// <summary>The pop-up offering an energy potion when the player has too little energy (its button buys one when none is left).</summary>
	static void UseEnergyPopUp(NextStepInventoryAndShopManager next)
	{
		GameObject popUp = Obj("PopUpToConfirmUseEnergy", next.transform.parent.Find("PopUps").gameObject, false);
		next.gameObjectPopUpToConfirmUseEnergy = popUp;
		Label("Label", popUp);
		Add<OnClickButtonCancel>(Button("Background", Obj("ButtonCancel", popUp)));
		ButtonAnimation use = Button("Background", Obj("ButtonConfirmUseEnergy", popUp));
		use.gameObject.AddComponent<UISprite>();
		Obj<UISprite>("Foreground", use.gameObject);
		Add<OnClickButtonUseEnergy>(use).scriptNextStepInventoryAndShopManager = next;
	}
}
