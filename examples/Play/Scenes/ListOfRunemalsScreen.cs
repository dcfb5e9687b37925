// Scene ListOfRunemalsScreen: the team bar, the other runemals, the information panel and the card; the card, the portrait list and their pop-ups serve ExpScreen and Fountain too.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds the list-of-runemals scene. The order matters: RunemalCard must run before the
	/// information panel is wired to the card's close button, and the portrait list and information
	/// panel must exist before the team slots, which point at them.
	/// </summary>
	static void ListOfRunemalsScreen()
	{
		GameObject root = Obj("ListOfRunemalsScreen");
		NextStepInventoryAndShopManager next = ShopPopUps(root, null);
		GameObject popUps = root.transform.Find("PopUps").gameObject;
		// EVOLVE sets the result pop-up's Continue, and by name its share kind.
		RunemalInformationCard card = RunemalCard(root, next, OnClickButtonContinue.enum_continue.EVOLVE);
		next.firstGameObject = card.gameObject;

		// The team bar: its children are the slots, named by index; each holds a portrait and the empty placeholder.
		TeamInformationListOfRunemals team = Obj<TeamInformationListOfRunemals>("TeamUI", root);
		// active is left true, so unlike the Inventory's list this one starts shown.
		PanelGridPortraitRunemalsManager list = PortraitList(root, next);
		list.scriptTeamInformationListOfRunemals = team;
		// The chained assignment gives the card and the team bar the same list.
		card.scriptPanelGridPortraitRunemalsManager = team.scriptPanelGridPortraitRunemalsManager = list;
		next.gameObjectPanelGridPortraitRunemals = list.gameObject;
		team.parentPanelGridPortraitRunemals = list.gameObjectParentPanelGridPortraitRunemals;
		// The grid transform is stored on the panel as transformGridPortraitRunemals, so it must
		// be built after the list.
		RunemalInformationManager information = list.scriptRunemalInformationManager = RunemalInformation(root, next, team, card, list.gameObjectGrid.transform);
		// Closing the card goes on to the information panel; the card's close script is the one
		// RunemalCard stored.
		team.gameObjectRunemalInformation = card.scriptOnClickButtonChangeRunemalInformationCard.nextGameObject = information.gameObject;
		next.scriptTeamInformationListOfRunemals = team;
		// The three arrays have length 3 to match the loop's three slots; changing the slot count
		// means changing all four numbers.
		team.scriptsSetEnabledButtonTeamTutorial = new SetEnabledButtonTeamTutorial[3];
		team.scriptsSetPortraitRunemal = new SetPortraitRunemal[3];
		team.gameObjectsEmptyRunemal = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Slots are named "0", "1" and "2".
			GameObject slot = Obj(i.ToString(), team.gameObject);
			OnClickPortraitRunemal portrait = RunemalPortrait(Obj("Portrait", slot));
			portrait.scriptRunemalInformationManager = information;
			portrait.scriptTeamInformationListOfRunemals = team;
			// RunemalPortrait puts the clickable script on the child texture and
			// SetPortraitRunemal on the object it was given, so the parent of the clicked object
			// holds the setter.
			team.scriptsSetPortraitRunemal[i] = portrait.transform.parent.GetComponent<SetPortraitRunemal>();
			OnClickEmptyRunemal empty = Add<OnClickEmptyRunemal>(Button("Empty", slot));
			empty.scriptTeamInformationListOfRunemals = team;
			team.gameObjectsEmptyRunemal[i] = empty.gameObject;
			// The first combat's tutorial turns the slots off.
			team.scriptsSetEnabledButtonTeamTutorial[i] = portrait.scriptSetEnabledButtonTeamTutorial = empty.scriptSetEnabledButtonTeamTutorial = slot.AddComponent<SetEnabledButtonTeamTutorial>();
		}
		// The cover is created hidden, like the other objects made with false.
		team.gameObjectCoverSceneListOfRunemalsScreen = Obj("Cover", root, false);
		// While a runemal is being chosen, a tap on the cover or the back key gives up the choice.
		ClosePanelGridPortraitRunemals giveUp = team.gameObjectCoverSceneListOfRunemalsScreen.AddComponent<ClosePanelGridPortraitRunemals>();
		giveUp.scriptTeamInformationListOfRunemals = team;
		team.gameObjectCoverSceneListOfRunemalsScreen.AddComponent<ButtonBackAndroidManager>().scriptClosePopUp = giveUp;
		// The collider lets the cover catch the tap that ClosePanelGridPortraitRunemals acts on.
		team.gameObjectCoverSceneListOfRunemalsScreen.AddComponent<BoxCollider>();

		// With no runemal outside the team an empty slot offers the fountain.
		team.gameObjectPopUpToConfirmLoadLevel = Obj("PopUpToConfirmLoadLevel", popUps, false);
		team.labelPopUpToConfirmLoadLevel = Label("Label", team.gameObjectPopUpToConfirmLoadLevel);
		ButtonAnimation load = Button("ButtonLoadLevel", team.gameObjectPopUpToConfirmLoadLevel);
		// The load button's click script is kept on the team bar, with its sprites below, so the
		// team bar can set its target and look.
		team.scriptOnClickButtonLoadLevel = Add<OnClickButtonLoadLevel>(load);
		// The background sprite sits on the button itself and the foreground on a child.
		team.spriteBackground = load.gameObject.AddComponent<UISprite>();
		team.spriteForeground = Obj<UISprite>("Foreground", load.gameObject);
		team.scriptOnClickButtonCancelLoadLevel = Add<OnClickButtonCancel>(Button("ButtonCancel", team.gameObjectPopUpToConfirmLoadLevel));
		// Cancel closes this pop-up; no previousGameObject is set, unlike the Inventory grid's
		// close button.
		team.scriptOnClickButtonCancelLoadLevel.currentGameObject = team.gameObjectPopUpToConfirmLoadLevel;
		team.gameObjectPopUpToConfirmLoadLevel.AddComponent<ButtonBackAndroidManager>().scriptClosePopUp = team.scriptOnClickButtonCancelLoadLevel;
		// Tabs and SendingData come last, after the whole scene is built.
		Tabs(root);
		SendingData();
	}

	/// <summary>A portrait of a runemal (SetPortraitRunemal on it, its parts as children); returns the clickable picture.</summary>
	static OnClickPortraitRunemal RunemalPortrait(GameObject portrait)
	{
		// The portrait's root is its own transformPortrait.
		portrait.AddComponent<SetPortraitRunemal>().transformPortrait = portrait.transform;
		Obj<UITexture>("IsNew", portrait);
		Obj("CanEvolve", portrait);
		Obj<UISprite>("BorderPortrait", portrait);
		UITexture texture = Obj<UITexture>("Portrait", portrait);
		// The collider lets taps reach the OnClickPortraitRunemal added to this same texture
		// below.
		texture.gameObject.AddComponent<BoxCollider>();
		Obj<UIWidget>("LifeBar", portrait).gameObject.AddComponent<UIProgressBar>();
		// Both labels sit under named holders, so each gets a child called "Label".
		Label("Label", Obj("LabelTimeToResurrect", portrait));
		Label("Label", Obj("SpriteLevel", portrait));
		return texture.gameObject.AddComponent<OnClickPortraitRunemal>();
	}

	/// <summary>The scrolled list of runemal portraits under root/PanelGridPortraitRunemals/Panel/ScrollView/Grid.</summary>
	static PanelGridPortraitRunemalsManager PortraitList(GameObject root, NextStepInventoryAndShopManager next, bool active = true)
	{
		// active decides whether the whole list starts shown; Inventory passes false.
		GameObject parent = Obj("PanelGridPortraitRunemals", root, active);
		PanelGridPortraitRunemalsManager list = Obj<PanelGridPortraitRunemalsManager>("Panel", parent);
		list.panel = list.gameObject.AddComponent<UIPanel>();
		list.gameObjectParentPanelGridPortraitRunemals = parent;
		list.scriptNextStepInventoryAndShopManager = next;
		ResetPositionScrollView scroll = Obj<ResetPositionScrollView>("ScrollView", list.gameObject);
		// The scroll view and the list share one UIPanel.
		scroll.panel = list.panel;
		scroll.scrollView = scroll.gameObject.AddComponent<UIScrollView>();
		scroll.grid = Obj<UIGrid>("Grid", scroll.gameObject);
		list.gameObjectGrid = scroll.grid.gameObject;
		// Each prefab instance is built by RunemalPortrait; its returned click script is not
		// needed here.
		list.prefabPortraitRunemal = EngineHost.Prefab("Portrait", portrait => RunemalPortrait(portrait));
		return list;
	}

	/// <summary>A button whose SetEnabledButton greys it (half alpha) and makes its click an error sound.</summary>
	static SetEnabledButton Enabled(ButtonAnimation button)
	{
		SetEnabledButton enabled = button.gameObject.AddComponent<SetEnabledButton>();
		// The sprite goes on the button's own object, and the collider is the one the
		// ButtonAnimation already holds.
		enabled.sprite = button.gameObject.AddComponent<UISprite>();
		enabled.boxCollider = button.boxCollider;
		return enabled;
	}

	/// <summary>The information panel of a runemal (hidden): portrait, bars, the three item buttons, change, clear, card and close.</summary>
	static RunemalInformationManager RunemalInformation(GameObject root, NextStepInventoryAndShopManager next, TeamInformationListOfRunemals team, RunemalInformationCard card, Transform grid)
	{
		// Created hidden and registered on next before its parts are built.
		RunemalInformationManager information = Obj<RunemalInformationManager>("RunemalInformation", root, false);
		GameObject panel = information.gameObject;
		next.scriptRunemalInformationManager = information;
		information.transformGridPortraitRunemals = grid;
		information.gameObjectCanEvovle = Obj("CanEvolve", panel);
		information.spriteBorderPortrait = Obj<UISprite>("BorderPortrait", panel);
		information.texturePortrait = Obj<UITexture>("Portrait", panel);
		information.gameObjectTimeToResurrect = Obj("TimeToResurrect", panel);
		information.labelsTimeToResurrect = new[] { Label("Label", information.gameObjectTimeToResurrect) };
		information.labelsLevel = new[] { Label("Level", panel) };
		// Two name labels: the runemal's name and its element's name.
		information.labelsName = new[] { Label("Name", panel), Label("ElementName", panel) };
		information.lifeBar = Obj<UIProgressBar>("LifeBar", panel);
		information.expBar = Obj<UIProgressBar>("ExpBar", panel);
		// Resurrect is REBIRTH_POTION subtype 1; the heal potion and the elixir are both
		// HEALTH_POTION, told apart only by subtype 1 or 2. The quantity labels go straight into
		// the panel's fields through out.
		information.scriptOnClickButtonUseRunemalInformationResurrect = ItemButton("ButtonResurrect", panel, next, Runemals_object.enum_type_object.REBIRTH_POTION, 1, out information.labelsResurrect);
		information.scriptOnClickButtonUseRunemalInformationHealPotion = ItemButton("ButtonHealPotion", panel, next, Runemals_object.enum_type_object.HEALTH_POTION, 1, out information.labelsHealPotion);
		information.scriptOnClickButtonUsRunemalInformationeHealElixir = ItemButton("ButtonHealElixir", panel, next, Runemals_object.enum_type_object.HEALTH_POTION, 2, out information.labelsHealElixir);
		// Both effects share the same Particle prefab, which has no builder.
		information.prefabResurrect = information.prefabHeal = EngineHost.Prefab("Particle", null);

		ButtonAnimation change = Button("ButtonChange", panel);
		OnClickButtonChangeRunemal onChange = Add<OnClickButtonChangeRunemal>(change);
		onChange.scriptTeamInformationListOfRunemals = team;
		ButtonAnimation clear = Button("ButtonClear", panel);
		OnClickButtonClear onClear = Add<OnClickButtonClear>(clear);
		onClear.scriptTeamInformationListOfRunemals = team;
		// The array holds the change and clear setters in that order, and each one is also stored
		// on its own click script.
		information.setEnabledButtonsTeam = new[] { onChange.scriptSetEnabledButton = Enabled(change), onClear.scriptSetEnabledButton = Enabled(clear) };

		ButtonAnimation showCard = Button("ButtonCard", panel);
		// The card button gets an Animation and a sprite besides its click script.
		information.animationButtonSeeRunemalInformationCard = showCard.gameObject.AddComponent<Animation>();
		showCard.gameObject.AddComponent<UISprite>();
		OnClickButtonShowRunemalInformationCard onShowCard = Add<OnClickButtonShowRunemalInformationCard>(showCard);
		onShowCard.gameObjectRunemalInformationManager = panel;
		onShowCard.scriptRunemalInformationManager = information;
		onShowCard.scriptRunemalInformationCard = card;
		CloseRunemalInformation close = Add<CloseRunemalInformation>(Button("ButtonClose", panel));
		close.scriptTeamInformationListOfRunemals = team;
		// The back key does the same as the close button.
		panel.AddComponent<ButtonBackAndroidManager>().scriptClosePopUp = close;
		return information;
	}

	/// <summary>
	/// Builds an item-use button greyed by SetEnabledButton, tagged with the item type and subtype,
	/// and returns its single "Quantity" label through labels.
	/// </summary>
	static OnClickButtonUseRunemalInformation ItemButton(string name, GameObject parent, NextStepInventoryAndShopManager next, Runemals_object.enum_type_object type, int subtype, out UILabel[] labels)
	{
		ButtonAnimation button = Button(name, parent);
		OnClickButtonUseRunemalInformation use = Add<OnClickButtonUseRunemalInformation>(button);
		use.scriptSetEnabledButton = Enabled(button);
		use.scriptNextStepInventoryAndShopManager = next;
		use.type = type;
		use.subtype = subtype;
		labels = new[] { Label("Quantity", button.gameObject) };
		return use;
	}

	/// <summary>The runemal card under root (hidden), with its sell and evolve buttons under Sell/ and Evolve/ (renamed to the
	/// runemal's id) and their pop-ups; the result pop-up of a capture, evolution or offer, whose Continue does typeContinue
	/// and whose share button shares the same kind;
	/// the back button and the UI camera that the result's screenshot reads.</summary>
	static RunemalInformationCard RunemalCard(GameObject root, NextStepInventoryAndShopManager next, OnClickButtonContinue.enum_continue typeContinue)
	{
		// The root must already hold a "PopUps" child made by ShopPopUps, or this line throws.
		GameObject popUps = root.transform.Find("PopUps").gameObject;
		RunemalInformationCard card = Obj<RunemalInformationCard>("RunemalInformationCard", root, false);
		GameObject panel = card.gameObject;
		next.scriptRunemalInformationCard = card;
		card.spriteRune = Obj<UISprite>("Rune", panel);
		// Both gem arrays share one empty array.
		card.transformsParentsSpritesSmallGems = card.transformsParentsSpritesBigGems = new Transform[0];
		card.labelsName = new[] { Label("Name", panel), Label("ElementName", panel) };
		card.labelsLevel = new[] { Label("Level", panel) };
		card.labelsDamage = new[] { Label("Damage", panel) };
		card.spriteBottleDamage = Obj<UISprite>("BottleDamage", panel);
		card.labelsBottleDamage = new[] { Label("Label", card.spriteBottleDamage.gameObject) };
		card.labelsAbilityDefense = new[] { Label("AbilityDefense", panel) };
		card.labelsHp = new[] { Label("Hp", panel) };
		card.labelsDefense = new[] { Label("Defense", panel) };
		card.texture = Obj<UITexture>("Image", panel);
		// Four ability blocks named Ability0 to Ability3; inside each, the icons are numbered from
		// 1 (ability1 to ability3).
		card.transformsAbilitiesInformation = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject ability = Obj("Ability" + i, panel);
			Label("Name", ability);
			Label("ability1value", ability);
			Label("Type", ability);
			for (int icon = 1; icon <= 3; icon++)
				Obj<UISprite>("ability" + icon, ability);
			Label("Quantity", Obj<UISprite>("Energy", ability).gameObject);
			card.transformsAbilitiesInformation[i] = ability.transform;
		}
		// The close button closes the card itself; where it goes next is set by the caller, as
		// ListOfRunemalsScreen does.
		card.scriptOnClickButtonChangeRunemalInformationCard = Add<OnClickButtonChange>(Button("ButtonClose", panel));
		card.scriptOnClickButtonChangeRunemalInformationCard.currentGameObject = panel;
		panel.AddComponent<ButtonBackAndroidManager>().scriptClosePopUp = card.scriptOnClickButtonChangeRunemalInformationCard;

		ButtonAnimation sell = Button("Button", Obj("Sell", panel));
		OnClickButtonSellRunemal onSell = Add<OnClickButtonSellRunemal>(sell);
		onSell.scriptNextStepInventoryAndShopManager = next;
		// One SetEnabledButton is stored on both the card and the sell click, so either can grey
		// the button.
		card.scriptSetEnabledButtonSell = onSell.scriptSetEnabledButton = Enabled(sell);
		card.gameObjectButtonSell = sell.gameObject;
		// The confirm pop-up is registered on next, which handles the confirmed sale.
		next.gameObjectPopUpToConfirmSell = PopUp<OnClickButtonConfirmSellRunemal>("PopUpToConfirmSell", popUps, next);

		ButtonAnimation evolve = Button("Button", Obj("Evolve", panel));
		OnClickButtonEvolve onEvolve = Add<OnClickButtonEvolve>(evolve);
		onEvolve.scriptNextStepInventoryAndShopManager = next;
		card.scriptSetEnabledButtonEvolve = onEvolve.scriptSetEnabledButton = Enabled(evolve);
		card.gameObjectButtonEvolve = evolve.gameObject;
		card.animationButtonEvolve = evolve.gameObject.AddComponent<Animation>();
		// A separate hidden pop-up for trying to evolve a dead runemal, closed by its own cancel
		// button.
		onEvolve.gameObjectPopUpEvolveDeadRunemal = Obj("PopUpEvolveDeadRunemal", popUps, false);
		onEvolve.labelPopUpEvolveDeadRunemal = Label("Label", onEvolve.gameObjectPopUpEvolveDeadRunemal);
		Add<OnClickButtonCancel>(Button("ButtonCancel", onEvolve.gameObjectPopUpEvolveDeadRunemal)).currentGameObject = onEvolve.gameObjectPopUpEvolveDeadRunemal;
		next.gameObjectPopUpToConfirmEvolve = PopUp<OnClickButtonConfirmEvolve>("PopUpToConfirmEvolve", popUps, next);

		// The result pop-up is kept on next, which shows it after a capture, evolution or offer.
		next.gameObjectConfirmedEvolution = Obj("ConfirmedEvolution", popUps, false);
		GameObject image = Obj("Runemal", next.gameObjectConfirmedEvolution);
		Obj<UITexture>("Background", image);
		Obj<UITexture>("Image", image);
		Label("Label", next.gameObjectConfirmedEvolution);
		OnClickButtonContinue onContinue = Add<OnClickButtonContinue>(Button("ButtonContinue", next.gameObjectConfirmedEvolution));
		onContinue.scriptNextStepInventoryAndShopManager = next;
		onContinue.typeContinue = typeContinue;
		// The share kind is found by the Continue kind's name (for example EVOLVE), so Enum.Parse
		// throws if ShareManager.enum_share has no member with that name.
		Add<OnClickButtonShare>(Button("ButtonShare", next.gameObjectConfirmedEvolution)).typeShare = System.Enum.Parse<ShareManager.enum_share>(typeContinue.ToString());

		OnClickButtonLoadLevel back = Add<OnClickButtonLoadLevel>(Button("ButtonBack", root));
		// Marked as the back button; it loads Map.
		back.isButtonBack = true;
		back.levelName = "Map";
		next.gameObjectButtonBack = back.gameObject;
		// The UI camera whose image the result's screenshot reads.
		Obj<Camera>("Camera", root).gameObject.AddComponent<UICamera>();
		return card;
	}
}
