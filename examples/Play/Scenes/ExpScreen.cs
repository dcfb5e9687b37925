// Scene ExpScreen: the team's experience after a quest, the rewards with the user's experience, the capture of a runemal.
using UnityEngine;

public static partial class Scenes
{
	static void ExpScreen()
	{
		GameObject root = Obj("ExpScreen");
		NextStepInventoryAndShopManager next = ShopPopUps(root, null);
		GameObject popUps = root.transform.Find("PopUps").gameObject;
		ExpScreenManager manager = root.AddComponent<ExpScreenManager>();
		manager.secondsToIncreaseExperienceBar = 1;
		manager.labelUserLevel = next.scriptUserInformation.level;

		// Team experience: one member a slot (hidden past the team's size), with name, portrait, level and bar.
		next.gameObjectUserRewards = Obj("UserRewards", root);
		GameObject teamExp = Obj("TeamExp", next.gameObjectUserRewards);
		manager.tittle = Label("Tittle", teamExp);
		manager.labelIndexCombat = Label("Combat", teamExp);
		OnClickButtonShare share = Add<OnClickButtonShare>(Button("ButtonShare", teamExp));
		share.typeShare = ShareManager.enum_share.END_QUEST;
		manager.scriptSetEnabledButtonButtonShare = share.scriptSetEnabledButton = Enabled(share.scriptButtonAnimation);
		manager.teamExp = new GameObject[6];
		manager.transformsNames = new Transform[6];
		manager.textures = new UITexture[6];
		manager.progressBarExp = new UIProgressBar[6];
		manager.spriteProgressBarExp = new UISprite[6];
		manager.gameObjectsLevelUp = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			GameObject member = manager.teamExp[i] = Obj<UIWidget>(i.ToString(), teamExp).gameObject;
			manager.transformsNames[i] = Label("Name", member).transform;
			Label("BackgroundName", manager.transformsNames[i].gameObject);
			manager.textures[i] = Obj<UITexture>("Portrait", member);
			Label("Level", manager.textures[i].gameObject);
			manager.progressBarExp[i] = Obj<UIProgressBar>("ExpBar", member);
			manager.spriteProgressBarExp[i] = manager.progressBarExp[i].gameObject.AddComponent<UISprite>();
			manager.gameObjectsLevelUp[i] = Obj("LevelUp", member, false);
		}

		// Rewards (shown by the first press): the user's experience and the grid of coins, crystals and objects won.
		GameObject rewards = Obj("Rewards", next.gameObjectUserRewards, false);
		UserExpManager userExp = Obj<UserExpManager>("UserExp", rewards);
		userExp.labelUserExp = Label("Nick", userExp.gameObject);
		userExp.progressBarUser = Obj<UIProgressBar>("Bar", userExp.gameObject);
		userExp.gameObjectLevelUp = Obj("LevelUp", userExp.gameObject, false);
		userExp.progressBarUserInformation = next.scriptUserInformation.userExperience;
		userExp.scriptExpScreenManager = manager;
		manager.panel = Obj<UIPanel>("Panel", rewards);
		manager.gameObjectGrid = Obj<UIGrid>("Grid", manager.panel.gameObject).gameObject;
		manager.prefabReward = EngineHost.Prefab("Reward", reward =>
		{
			Obj<UISprite>("Sprite", reward);
			Label("Label", reward);
		});
		OnClickButtonSeeRewards see = manager.scriptOnClickButtonSeeRewards = Add<OnClickButtonSeeRewards>(Button("ButtonSeeRewards", next.gameObjectUserRewards));
		see.gameObjectRewards = rewards;
		see.gameObjectTeamExp = teamExp;
		see.scriptUserInformation = next.scriptUserInformation;
		see.scriptNextStepInventoryAndShopManager = next;
		see.scriptExpScreenManager = manager;

		// The tutorial texts of the first combat (bars, level up) and of the first capture (rewards, then the capture), each over its cover.
		GameObject[] texts = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			texts[i] = Obj("TutorialText" + i, root, false);
			texts[i].AddComponent<BoxCollider>();
			OverCover(texts[i]);
			Cover(texts[i]);
			texts[i].AddComponent<SetLabel>().key = new[] { "tutorial_18", "tutorial_19", "tutorial_33", "tutorial_34" }[i];
			Label("Label", texts[i]);
			OnClickTutorialTextExpScreen onText = texts[i].AddComponent<OnClickTutorialTextExpScreen>();
			onText.scriptExpScreenManager = manager;
			onText.gameObjectToDisableOnClick = texts[i];
			onText.gameObjectUserRewards = rewards;
			onText.gameObjectUserExp = teamExp;
		}
		manager.gameObjectTutorialText0 = texts[0];
		manager.gameObjectTutorialText1 = texts[1];
		manager.gameObjectTutorialText0SecondCombat = texts[2];
		manager.gameObjectTutorialText1SecondCombat = texts[3];

		// Capture: the runemal and a button a rune kind (Runes/1 regular, Runes/2 special), the tutorial of the first capture (its text,
		// then its hand, each with a cover), skip.
		GameObject capture = next.firstGameObject = next.gameObjectToCaptureRunemal = Obj("Capture", popUps, false);
		TutorialCaptureRunemal tutorial = capture.AddComponent<TutorialCaptureRunemal>();
		tutorial.step = -1;
		GameObject image = Obj("Runemal", capture);
		Obj<UITexture>("Background", image);
		Obj<UITexture>("Image", image);
		Label("Label", capture);
		GameObject runes = Obj("Runes", capture);
		UIWidget[] runeWidgets = new UIWidget[2];
		for (int subtype = 1; subtype <= 2; subtype++)
		{
			GameObject rune = Obj("ButtonCapture", Obj(subtype.ToString(), runes));
			Label("Label", rune);
			ButtonAnimation button = Button("Background", rune);
			runeWidgets[subtype - 1] = button.gameObject.AddComponent<UISprite>();
			OnClickButtonCapture onCapture = Add<OnClickButtonCapture>(button);
			onCapture.scriptNextStepInventoryAndShopManager = next;
			onCapture.scriptTutorialBase = tutorial;
		}
		// The first capture is taught with the regular rune (a new player has no special one): only its button is lifted over the cover.
		tutorial.widgetsButtonTutorialStep1 = new[] { runeWidgets[0] };
		tutorial.gameObjectsTutorials = new[] { Obj("TutorialText", capture, false), Obj("TutorialHand", capture, false) };
		Label("Label", tutorial.gameObjectsTutorials[0]);
		OverCover(tutorial.gameObjectsTutorials[0]);
		Cover(tutorial.gameObjectsTutorials[0]);
		Cover(tutorial.gameObjectsTutorials[1]);
		tutorial.gameObjectsTutorials[0].AddComponent<SetLabel>().key = "tutorial_35";
		tutorial.boxColliderTutorialTextStep1 = tutorial.gameObjectsTutorials[0].AddComponent<BoxCollider>();
		tutorial.gameObjectsTutorials[0].AddComponent<OnClickTutorialTextOutCombat>().scriptTutorialBase = tutorial;
		see.scriptOnClickButtonLoadLevelSkip = manager.scriptOnClickButtonLoadLevelSkipCapture = Add<OnClickButtonLoadLevel>(Button("ButtonSkip", capture));
		// Leaving the quest's end puts nothing on the back stack, so back on the next scene does not reopen it.
		manager.scriptOnClickButtonLoadLevelSkipCapture.notPushInStack = true;

		// The captured runemal's card leaves for the same scene as skip.
		RunemalInformationCard card = RunemalCard(root, next, OnClickButtonContinue.enum_continue.CAPTURE);
		see.scriptOnClickButtonLoadLevelRunemalInformationCard = manager.scriptOnClickButtonLoadLevelCaptured = Add<OnClickButtonLoadLevel>(Button("ButtonLoadLevel", card.gameObject));
		manager.scriptOnClickButtonLoadLevelCaptured.notPushInStack = true;
		SendingData();
	}
}
