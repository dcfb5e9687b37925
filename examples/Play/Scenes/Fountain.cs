// Scene Fountain: the offer for crystals, its tutorial, the new runemal and its card.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds the Fountain scene. ShopPopUps must run before any call that finds the root's
	/// "PopUps" child (the confirm pop-up here, and RunemalCard), because a missing child makes
	/// Find return null and the following .gameObject throws.
	/// </summary>
	static void Fountain()
	{
		GameObject root = Obj("Fountain");
		FountainScreenManager manager = Obj<FountainScreenManager>("Panel", root);
		manager.textureFountain = Obj<UITexture>("Image", manager.gameObject);
		manager.labelOffer = Label("Label", manager.gameObject);
		ButtonAnimation offer = Button("ButtonOffer", manager.gameObject);
		// The offer's cost is one label, a child of the offer button.
		manager.labelsCost = new[] { Label("Cost", offer.gameObject) };

		// The manager of the pop-ups is the object tagged Screen: the offer's reply hands it the new runemal's id.
		NextStepInventoryAndShopManager next = ShopPopUps(root, manager.gameObject);
		next.gameObject.tag = "Screen";
		next.gameObjectPopUpToConfirmOffer = PopUp<OnClickButtonConfirmOffer>("PopUpToConfirmOffer", root.transform.Find("PopUps").gameObject, next);
		// FOUNTAIN is passed on to the result pop-up's Continue button, and by name to its share
		// button, so ShareManager.enum_share needs a member with the same name.
		RunemalCard(root, next, OnClickButtonContinue.enum_continue.FOUNTAIN);

		// The chained assignment also registers the tutorial on next.
		TutorialFountain tutorial = next.scriptTutorialFountain = Obj<TutorialFountain>("Tutorial", root);
		tutorial.step = -1;
		tutorial.gameObjectTutorial = Obj("Text", tutorial.gameObject, false);
		tutorial.labelTutorialText = Label("Label", tutorial.gameObjectTutorial);
		tutorial.boxColliderTutorialText = tutorial.gameObjectTutorial.AddComponent<BoxCollider>();
		OverCover(tutorial.gameObjectTutorial);
		Cover(tutorial.gameObjectTutorial);
		tutorial.gameObjectTutorial.AddComponent<OnClickTutorialTextOutCombat>().scriptTutorialBase = tutorial;
		tutorial.transformHand = Obj("Hand", tutorial.gameObjectTutorial).transform;
		// The offer button's own sprite is the widget the tutorial works with.
		tutorial.offerWidgets = new UIWidget[] { offer.gameObject.AddComponent<UISprite>() };
		tutorial.gameObjectTutorialRunemalInformationCard = Obj("CardText", tutorial.gameObject, false);
		tutorial.gameObjectTutorialRunemalInformationCard.AddComponent<SetLabel>().key = "tutorial_41";
		tutorial.gameObjectTutorialRunemalInformationCard.AddComponent<OnClickTutorialTextOutCombat>().scriptTutorialBase = tutorial;
		tutorial.gameObjectTutorialRunemalInformationCard.AddComponent<BoxCollider>();
		Label("Label", tutorial.gameObjectTutorialRunemalInformationCard);
		// Reuses the user information that ShopPopUps set on next, so both scripts share one
		// object.
		tutorial.scriptUserInformation = next.scriptUserInformation;
		// The offer click needs both next and the tutorial.
		OnClickButtonOffer onOffer = offer.gameObject.AddComponent<OnClickButtonOffer>();
		onOffer.scriptNextStepInventoryAndShopManager = next;
		onOffer.scriptTutorialBase = tutorial;
		Tabs(root);
		SendingData();
	}
}
