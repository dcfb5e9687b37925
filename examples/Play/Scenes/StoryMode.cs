// Scene StoryMode: the chapter summary with its start button, the dialogue (background, speaker, typed text), chapter 0's art and runemal choice.
using UnityEngine;

public static partial class Scenes
{
	static void StoryMode()
	{
		// The root has no parent, so Obj records it among the scene's roots that Shown lists.
		GameObject root = Obj("StoryMode");
		StoryModeScreenManager manager = root.AddComponent<StoryModeScreenManager>();
		manager.textureBackground = Obj<UITexture>("Background", root);
		manager.transformTitle = Obj("Title", root).transform;
		manager.labelTittle = Label("Tittle", manager.transformTitle.gameObject);
		manager.transformMarco = Obj("Marco", root).transform;
		manager.gameObjectDescription = Obj("Description", root);
		manager.labelDescription = Label("Label", manager.gameObjectDescription);
		manager.gameObjectCost = Obj("Cost", root);
		manager.labelCost = Label("Label", manager.gameObjectCost);
		manager.gameObjectButtonsLoadLevel = Obj("ButtonsLoadLevel", root);
		manager.gameObjectBorders = Obj("Borders", root);

		ButtonAnimation start = Button("ButtonStart", root);
		manager.gameObjectButtonStart = start.gameObject;
		// One SetEnabledButton is kept by both the manager and the start button's
		// OnClickStartStoryMode.
		manager.scriptSetEnabledButtonStartStory = Enabled(start);
		OnClickStartStoryMode onStart = Add<OnClickStartStoryMode>(start);
		onStart.scriptStoryModeScreenManager = manager;
		onStart.scriptSetEnabledButton = manager.scriptSetEnabledButtonStartStory;

		// The dialogue: the tap anywhere, the speaker and the typed line.
		manager.boxColliderAllDisplay = Obj<BoxCollider>("AllDisplay", root);
		// The tap-anywhere collider starts disabled, so it takes no touches until something
		// enables it.
		manager.boxColliderAllDisplay.enabled = false;
		manager.boxColliderAllDisplay.gameObject.AddComponent<OnClickBoxColliderAllDisplay>().scriptStoryModeScreenManager = manager;
		manager.gameObjectText = Obj("Text", root, false);
		manager.labelText = Label("Label", manager.gameObjectText);
		manager.textureSpeaker = Obj<UITexture>("Speaker", root);
		manager.transformSpeaker = manager.textureSpeaker.transform;
		manager.textureBlackBeginLastStory = Obj<UITexture>("Black", root, false);
		manager.textureImageQuest3 = Obj<UITexture>("Silhouettes", root);
		// Silhouettes is active but at alpha 0, so it is built invisible; Step2 and Step3 below
		// are made the same way.
		manager.textureImageQuest3.alpha = 0;

		// Chapter 0: the art of steps 2 and 3, the three runemals to choose from, and the groups of steps 7, 8 and 12.
		manager.textureImageQuest0Step2 = Obj<UITexture>("Step2", root);
		manager.textureImageQuest0Step3 = Obj<UITexture>("Step3", root);
		manager.textureImageQuest0Step2.alpha = manager.textureImageQuest0Step3.alpha = 0;
		GameObject choice = Obj("Choice", root);
		// Both arrays follow the order of colours: Red is 0, Green 1 and Blue 2, and each colour
		// starts hidden with its collider disabled.
		manager.texturesImagesQuest0Step4Colors = new UITexture[3];
		manager.boxCollidersChooseRunemalStep4 = new BoxCollider[3];
		string[] colours = { "Red", "Green", "Blue" };
		for (int i = 0; i < 3; i++)
		{
			UITexture colour = Obj<UITexture>(colours[i], choice, false);
			colour.gameObject.AddComponent<Animation>();
			manager.boxCollidersChooseRunemalStep4[i] = colour.gameObject.AddComponent<BoxCollider>();
			manager.boxCollidersChooseRunemalStep4[i].enabled = false;
			colour.gameObject.AddComponent<OnClickChooseRunemal>().scriptStoryModeScreenManager = manager;
			manager.texturesImagesQuest0Step4Colors[i] = colour;
		}
		manager.textureChoosedRunemal = Obj<UITexture>("ChoosedRunemal", choice, false);
		// choosedRunemal is the GameObject of textureChoosedRunemal, so both fields name one
		// object.
		manager.choosedRunemal = manager.textureChoosedRunemal.gameObject;
		ButtonAnimation next = Button("ButtonContinue", choice, false);
		manager.continueButton = next.gameObject;
		Add<OnClickContinueAfterChooseRunemal>(next).scriptStoryModeScreenManager = manager;
		manager.textureImagesQuest0Step5 = Textures(Obj("Step5", root, false), 2);
		manager.textureImagesQuest0Step6 = Textures(Obj("Step6", root, false), 3);
		// Textures names the children by index, so Step6 has 0, 1 and 2, and only the third, index
		// 2, starts transparent.
		manager.textureImagesQuest0Step6[2].alpha = 0;
		manager.textureImagesQuest0Step9 = Textures(Obj("Step9", root, false), 3);

		// With null as first, the pop-ups get no screen to come back to; NextStep, PopUps and the
		// user bar are built under root.
		NextStepInventoryAndShopManager shop = ShopPopUps(root, null);
		onStart.scriptNextStepInventoryAndShopManager = shop;
		UseEnergyPopUp(shop);
		// The manager and the user bar refer to each other.
		manager.gameObjectUserInformation = shop.scriptUserInformation.gameObject;
		shop.scriptUserInformation.scriptStoryModeScreenManager = manager;
		// SendingData adds its pop-ups under a root of their own, apart from StoryMode.
		SendingData();
	}

	static UITexture[] Textures(GameObject parent, int count)
	{
		UITexture[] textures = new UITexture[count];
		// Each texture is created active, yet Step5, Step6 and Step9 are inactive parents, so none
		// shows until its parent is activated; a count of 2 gives children 0 and 1.
		for (int i = 0; i < count; i++)
			textures[i] = Obj<UITexture>(i.ToString(), parent);
		return textures;
	}
}
