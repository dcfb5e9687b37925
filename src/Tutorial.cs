/*
 * Runs a step-by-step combat tutorial overlay in which the current step is held in stateTutorial.
 * Each hasToClick* method creates a localized text bubble from prefabTutorialText, anchors the
 * spriteHand pointer at a bubble or game element, brings the widgets the player must touch above
 * the cover, and then activates the overlay. The matching clicked* method advances stateTutorial
 * and calls clicked() to destroy the bubbles and hide the overlay; some then chain straight into
 * the next step. Three coroutine steps poll the bool flags wait, waitClickTutorialTextNextCombat
 * and waitSecondCombat until their clicked* handlers clear them. A speaker line dismisses itself
 * after 2.5 seconds and chooses its next step from stateTutorial.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;

public class Tutorial : TutorialBase {

	/// <summary>
	/// Tutorial steps; most hasToClick* members name the click the player owes next. The explicit =
	/// 8 and = 24 leave the values 6, 7 and 23 unassigned, and the members after each continue
	/// counting from it: hasToClickTarget is 9 and hasToClickTutorialTextSecondHavokSecondQuest is
	/// 25. Inserting a member before either of those lines shifts the numbers of the following
	/// members.
	/// </summary>
	public enum StatesTutorial {
		noTutorial,
		hasToClickTutorialTextFirstHavok,
		hasToClickGate,
		hasToClickCombinationOfPuzzleRunes,
		hasToClickCombinationOfPuzzleRunes1,
		hasToClickTutorialTextShowTimer,
		hasToClickAbilityAttack = 8,
		hasToClickTarget,
		hasToClickTutorialTextShowSelectedTarget,
		hasToClickButtonConfirmChoosedAbilities,
		hasToClickGateSecondTurnFirstCombat,
		hasToClickTutorialTextNextCombat,
		hasToClickTutorialTextShowSecondCombat,
		hasToClickTutorialTextSecondHavok,
		hasToClickTutorialTextShowDaeva,
		hasToClickCombinationOfPuzzleRunesSecondCombat,
		hasToClickAbilityTopDaeva,
		clickedAbilityTopDaeva,
		hasToClickTutorialTextFirstHavokSecondQuest,
		hasToClickTutorialTextRunemalInformationCard,
		hasToClickRunemalImageToSeeRunemalInformation,
		hasToClickBoxToSeeLegend = 24,
		hasToClickTutorialTextSecondHavokSecondQuest
	};

	/// <summary>
	/// Current step. Each clicked* handler writes it before tearing down, and
	/// coroutineDisableTutorialTextSpeaker reads it to choose which speaker handler runs.
	/// </summary>
	public StatesTutorial stateTutorial;

	public Transform transformCombatScreen;
	public UITexture textureSpeaker;
	public VisualTeamRunemal scriptVisualTeamRunemal;
	public ParticleManager scriptParticleManager;
	public CombatNoPhysics scriptCombatNoPhysics;
	public StatePuzzle scriptStatePuzzle;
	public Transform handTransform;
	public UISprite spriteHand;
	public GameObject prefabTutorialText;

	/// <summary>
	/// Element 0 is the object that is shown with each speaker line and hidden again by the speaker
	/// click handlers, so the array must have at least one entry.
	/// </summary>
	public UIWidget[] speakerWidgets;

	public GameObject parentGateWidgets;

	/// <summary>
	/// Set by the hasToClickCombinationOfPuzzleRunes coroutine before each of its three steps. The
	/// step's click handler clears it, which releases the coroutine's frame-by-frame wait.
	/// </summary>
	bool wait;
	public UIWidget[] puzzleRuneWidgetsFirstClick;
	public Transform transformAnchorTargetHandFirstClick;

	/// <summary>
	/// Every bubble made by either create method goes here so that clicked() can destroy them all
	/// at once. The list is replaced rather than cleared after the destroy loop.
	/// </summary>
	private List<GameObject> createdPrefabsTutorialText = new List<GameObject>();

	public GameObject parentAddedEnergyWidgetsRed;
	public GameObject parentAddedEnergyWidgetsGreen;
	public GameObject parentAddedEnergyWidgetsBlue;
	public GameObject parentTimerWidgets;
	public GameObject parentAbilityAttackWidgets;
	public GameObject parentEnemyWidgets;
	public GameObject parentAbilityInformation;
	public GameObject parentButtonConfirmChoosedAbilitiesWidgets;
	/// <summary>
	/// Popup bubble kept across calls to coroutinShowTutorialTextPopUp. A new one is only built
	/// while this is null.
	/// </summary>
	public Transform transformCreatedTutorialText;

	/// <summary>
	/// Holds the hasToClickTutorialTextNextCombat coroutine in its loop until
	/// clickedTutorialTextNextCombat sets it to false.
	/// </summary>
	bool waitClickTutorialTextNextCombat;

	public GameObject parentBossWidgets;
	public GameObject parentCombatMeter;
	public GameObject parentAddedEnergyWidgetsWhite;
	public GameObject parentAddedEnergyWidgetsBlack;
	public UIWidget[] daevaWidgets;

	/// <summary>
	/// Gate for the hasToClickCombinationOfPuzzleRunesSecondCombat coroutine, cleared by
	/// clickedCombinationOfPuzzleRunesSecondCombat.
	/// </summary>
	bool waitSecondCombat;
	public UIWidget[] puzzleRuneWidgetsSecondCombat;
	/// <summary>
	/// Filled in Awake with the parent of each puzzleRuneWidgetsSecondCombat entry, index for
	/// index. It lets the rune widgets be found again under those parents later.
	/// </summary>
	public Transform[] parentsPuzzleRuneWidgetsSecondCombat;

	public Transform transformAnchorTargetHandClickCombinationOfPuzzleRunesSecondCombatAux;
	public GameObject parentAbilityTopDaevaWidgets;

	public UIWidget[] runemalImageWidgets;
	public Transform transformAnchorTargetHandRunemalImageToSeeRunemalInformation;

	public GameObject parentBoxToSeeLegendWidgets;
	public Transform transformAnchorTargetHandBoxToSeeLegend;

	/// <summary>
	/// Builds a bubble at a fixed local position instead of using anchors. The instance is created
	/// at the world origin and parented under this object, and then its localPosition is set, so
	/// only localPosition decides where it sits. Its first child must carry the UILabel that gets
	/// the text. The BoxCollider is only switched on when requested, which makes the bubble itself
	/// clickable.
	/// </summary>
	private void createPrefabsTutorialText(Vector3 localPosition, string text, bool boxColliderEnabled) {
		GameObject created = Instantiate(prefabTutorialText, Vector3.zero, Quaternion.identity) as GameObject;
		createdPrefabsTutorialText.Add(created);
		Transform transformCreated = created.transform;
		transformCreated.parent = transform;
		transformCreated.localPosition = localPosition;
		transformCreated.GetChild(0).GetComponent<UILabel>().text = text;
		if (boxColliderEnabled) {
			created.GetComponent<BoxCollider>().enabled = true;
		}
	}
	/// <summary>
	/// Adds a bubble as a child of this object through NGUITools.AddChild, records it for
	/// clicked(), and writes the text into the UILabel on its first child. Its UISprite is then
	/// anchored by setAnchor. The 1.5 scale is applied after anchoring. It returns the bubble's
	/// transform so that callers can anchor the hand pointer to it.
	/// </summary>
	private Transform createPrefabsTutorialTextAnchor(AnchorInformation anchorInformation, string text, bool boxColliderEnabled) {
		GameObject created = NGUITools.AddChild(gameObject, prefabTutorialText);
		createdPrefabsTutorialText.Add(created);
		Transform transformCreated = created.transform;
		transformCreated.GetChild(0).GetComponent<UILabel>().text = text;
		if (boxColliderEnabled) {
			created.GetComponent<BoxCollider>().enabled = true;
		}
		UISprite spriteCreated = created.GetComponent<UISprite>();
		setAnchor(spriteCreated, anchorInformation);
		transformCreated.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		return created.transform;
	}
	/// <summary>
	/// Aims all four edges of the sprite at the same target transform. Relative factors come from
	/// the enum converters on AnchorInformation and absolute pixel offsets from its four values.
	/// ResetAndUpdateAnchors applies the change at once, which is needed because the hand sprite is
	/// re-anchored on every step.
	/// </summary>
	private void setAnchor(UISprite sprite, AnchorInformation anchorInformation) {
		sprite.leftAnchor.target = anchorInformation.transform;
		sprite.rightAnchor.target = anchorInformation.transform;
		sprite.bottomAnchor.target = anchorInformation.transform;
		sprite.topAnchor.target = anchorInformation.transform;

		sprite.leftAnchor.relative = anchorInformation.getHorizontalTargetEnumFloatValue(anchorInformation.leftTarget);
		sprite.rightAnchor.relative = anchorInformation.getHorizontalTargetEnumFloatValue(anchorInformation.rightTarget);
		sprite.bottomAnchor.relative = anchorInformation.getVerticalTargetEnumFloatValue(anchorInformation.bottomTarget);
		sprite.topAnchor.relative = anchorInformation.getVerticalTargetEnumFloatValue(anchorInformation.bottomTarget);

		sprite.leftAnchor.absolute = anchorInformation.leftValue;
		sprite.rightAnchor.absolute= anchorInformation.rightValue;
		sprite.bottomAnchor.absolute = anchorInformation.bottomValue;
		sprite.topAnchor.absolute = anchorInformation.topValue;
					
		sprite.ResetAndUpdateAnchors();
	}
	/// <summary>
	/// Common teardown for every step. It resets the widget depths, destroys every bubble in
	/// createdPrefabsTutorialText, starts an empty list, and deactivates the overlay. Handlers set
	/// stateTutorial before calling this, and several call the next hasToClick* method afterwards,
	/// which reactivates the overlay.
	/// </summary>
	private void clicked() {
		widgetsDefaultDepth();
		for (int i = 0; i < createdPrefabsTutorialText.Count; i++) {
			Destroy(createdPrefabsTutorialText[i]);
		}
		createdPrefabsTutorialText = new List<GameObject>();
		gameObject.SetActive(false);
	}
	/// <summary>
	/// Shows a timed speaker line. Only "Havok", "BrightAngry" and "HavokPower" set a portrait, a
	/// right-anchor width and a text colour. Any other name leaves the previous portrait and
	/// anchors in place and the text white. The x scale of -1 mirrors the portrait. The bubble is
	/// created without a collider, so it cannot be clicked. The hand is hidden until the coroutine
	/// started at the end brings it back.
	/// </summary>
	public void hasToClickTutorialTextSpeaker(string speaker, string key) {
		Color colorSpeakers = Color.white;

		if (speaker == "Havok") {
			setAnchorSpeaker(332, 321);
			textureSpeaker.transform.localScale = new Vector3(-1, 1, 1);
			Singleton<ResourceManager>.Instance.setImage(textureSpeaker, @"Story/pj02.bytes");
			colorSpeakers = StoryModeScreenManager.colorSpeakers("Havok");
		}
		else if (speaker == "BrightAngry") {
			setAnchorSpeaker(292, 321);
			textureSpeaker.transform.localScale = new Vector3(-1, 1, 1);
			Singleton<ResourceManager>.Instance.setImage(textureSpeaker, @"Story/portraitBrightAngry.bytes");
			colorSpeakers = StoryModeScreenManager.colorSpeakers("Bright");
		}
		else if (speaker == "HavokPower") { 
			setAnchorSpeaker(564, 321);
			textureSpeaker.transform.localScale = new Vector3(-1, 1, 1);
			Singleton<ResourceManager>.Instance.setImage(textureSpeaker, @"Story/portraitHavokPower.bytes");
			colorSpeakers = StoryModeScreenManager.colorSpeakers("Havok");
		}
		setDefaultDepthWidgets(speakerWidgets);
		widgetsOverCover(speakerWidgets);
		speakerWidgets[0].gameObject.SetActive(true);
		// Text box for the speaker line, placed relative to the centre of the combat screen.
		AnchorInformation aux = new AnchorInformation(transformCombatScreen, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, 0, 254, -195, -55);
		Transform textAnchor = createPrefabsTutorialTextAnchor(aux, Singleton<LocaleManager>.Instance.getString(key), false);
		// Tints the bubble's "Text" child with the speaker colour; the default is white when the
		// name matched none of the three branches.
		textAnchor.FindChild("Text").GetComponent<UILabel>().color = colorSpeakers;
		handTransform.gameObject.SetActive(false);
		gameObject.SetActive(true);

		StartCoroutine(coroutineDisableTutorialTextSpeaker());
	}
	/// <summary>
	/// After 2.5 seconds it hides the overlay, shows the hand again, and calls a follow-up only
	/// when stateTutorial is hasToClickTutorialTextFirstHavok, hasToClickTutorialTextSecondHavok or
	/// hasToClickTutorialTextFirstHavokSecondQuest. In any other state the line just disappears.
	/// Because the dispatch reads stateTutorial when the timer ends, a state change during those
	/// 2.5 seconds changes which handler runs.
	/// </summary>
	private IEnumerator coroutineDisableTutorialTextSpeaker() {
		yield return new WaitForSeconds(2.5f);
		gameObject.SetActive(false);
		handTransform.gameObject.SetActive(true);

		if (stateTutorial == StatesTutorial.hasToClickTutorialTextFirstHavok)
			clickedTutorialTextFirstHavok();
		else if (stateTutorial == StatesTutorial.hasToClickTutorialTextSecondHavok)
			clickedTutorialTextSecondHavok();
		else if (stateTutorial == StatesTutorial.hasToClickTutorialTextFirstHavokSecondQuest)
			clickedTutorialTextFirstHavokSecondQuest();
	}
	/// <summary>
	/// Moves only the right and top anchor offsets of the portrait. For example, "Havok" gives 332
	/// and 321, while "HavokPower" widens it to 564 with the same top offset.
	/// </summary>
	private void setAnchorSpeaker(int width, int height) {
		textureSpeaker.rightAnchor.absolute = width;
		textureSpeaker.topAnchor.absolute = height;
		textureSpeaker.ResetAndUpdateAnchors();
	}
	/// <summary>
	/// Ends the first speaker line. It hides the speaker widget, moves to hasToClickGate, tears
	/// down, and shows the gate step at once.
	/// </summary>
	public void clickedTutorialTextFirstHavok() {
		speakerWidgets[0].gameObject.SetActive(false);
		stateTutorial = StatesTutorial.hasToClickGate;
		clicked();
		hasToClickGate();
	}
	/// <summary>
	/// Ends the second-quest speaker line and only moves to
	/// hasToClickTutorialTextRunemalInformationCard. Nothing here displays that step.
	/// </summary>
	public void clickedTutorialTextFirstHavokSecondQuest() {
		speakerWidgets[0].gameObject.SetActive(false);
		stateTutorial = StatesTutorial.hasToClickTutorialTextRunemalInformationCard;
		clicked();
	}
	/// <summary>
	/// Raises the gate widgets, shows the "tutorial_03" bubble with no collider, and anchors the
	/// hand to a fixed offset from the combat screen centre. The player has to tap the gate itself,
	/// which is handled through clickedGate.
	/// </summary>
	public void hasToClickGate() {
		UIWidget[] widgetsGate = parentGateWidgets.GetComponentsInChildren<UIWidget>();
		setDefaultDepthWidgets(widgetsGate);
		widgetsOverCover(widgetsGate);
		AnchorInformation aux = new AnchorInformation(transformCombatScreen, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, -127, 127, 30, 170);
		createPrefabsTutorialTextAnchor(aux, Singleton<LocaleManager>.Instance.getString("tutorial_03"), false);
		AnchorInformation aux2 = new AnchorInformation(transformCombatScreen, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, -18, 148, -234, -165);
		setAnchor(spriteHand, aux2);

		gameObject.SetActive(true);
	}
	/// <summary>
	/// Records hasToClickCombinationOfPuzzleRunes and hides the overlay. The three-step coroutine
	/// of that name takes over from here.
	/// </summary>
	public void clickedGate() {
		stateTutorial = StatesTutorial.hasToClickCombinationOfPuzzleRunes;
		clicked();
	}
	/// <summary>
	/// Runs three steps in order and waits one frame at a time between them. Each step sets wait to
	/// true before showing its overlay, and the loop ends when the step's handler clears it: first
	/// clickedTutorialTextStartCombat, then clickedOneOfTwoCombinationsOfRunes, then
	/// clickedTutorialTextShowTimer. All three steps share the one flag, so two runs at once would
	/// release each other.
	/// </summary>
	public IEnumerator hasToClickCombinationOfPuzzleRunes() {
		wait = true;
		hasToClickTutorialTextStartCombat();
		while(wait) {
			yield return null;
		}

		wait = true;
		hasToClickTwoCombinationsOfRunesFirstClick();
		while(wait) {
			yield return null;
		}

		wait = true;
		hasToClickTutorialTextShowTimer();
		while(wait) {
			yield return null;
		}
	}
	/// <summary>
	/// Clickable "tutorial_04" bubble. The hand is anchored to the returned bubble transform, so
	/// the pointer follows the bubble rather than a game element.
	/// </summary>
	public void hasToClickTutorialTextStartCombat() {
		AnchorInformation aux = new AnchorInformation(transformCombatScreen, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, -127, 127, 30, 170);
		Transform transformAnchorTargetHand = createPrefabsTutorialTextAnchor(aux, Singleton<LocaleManager>.Instance.getString("tutorial_04"), true);
		AnchorInformation aux2 = new AnchorInformation(transformAnchorTargetHand, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, 146, 312, 130, 136);
		setAnchor(spriteHand, aux2);

		gameObject.SetActive(true);
	}
	public void clickedTutorialTextStartCombat() {
		stateTutorial = StatesTutorial.hasToClickCombinationOfPuzzleRunes1;
		clicked();
		wait = false;
	}
	/// <summary>
	/// Raises the rune widgets for the first click, points the hand at
	/// transformAnchorTargetHandFirstClick, and only turns on every rune collider after the overlay
	/// is active.
	/// </summary>
	public void hasToClickTwoCombinationsOfRunesFirstClick() {
		setDefaultDepthWidgets(puzzleRuneWidgetsFirstClick);
		widgetsOverCover(puzzleRuneWidgetsFirstClick);
		AnchorInformation aux = new AnchorInformation(transformCombatScreen, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, -127, 127, 30, 170);
		createPrefabsTutorialTextAnchor(aux, Singleton<LocaleManager>.Instance.getString("tutorial_05"), false);
		AnchorInformation aux2 = new AnchorInformation(transformAnchorTargetHandFirstClick, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, -12, 154, 18, 87);
		setAnchor(spriteHand, aux2);

		gameObject.SetActive(true);

		scriptCombatNoPhysics.setEnabledAllRunesColliders(true);
	}
	/// <summary>
	/// Advances to hasToClickTutorialTextShowTimer only when the state is
	/// hasToClickCombinationOfPuzzleRunes1. A call in any other state still tears down and releases
	/// wait, so the waiting coroutine moves on whatever the state.
	/// </summary>
	public void clickedOneOfTwoCombinationsOfRunes() {
		if (stateTutorial == StatesTutorial.hasToClickCombinationOfPuzzleRunes1)
			stateTutorial = StatesTutorial.hasToClickTutorialTextShowTimer;
		
		clicked();
		wait = false;
	}
	/// <summary>
	/// Makes the puzzle timer visible first, then collects the timer widgets including inactive
	/// ones (the true argument) and raises them. The "tutorial_06" bubble sits higher than most
	/// steps, and the bubble itself is what the player clicks.
	/// </summary>
	private void hasToClickTutorialTextShowTimer() {
		UIWidget[] widgetsTimer = parentTimerWidgets.GetComponentsInChildren<UIWidget>(true);
		scriptStatePuzzle.makeTimerVisibleForTutorial();
		setDefaultDepthWidgets(widgetsTimer);
		widgetsOverCover(widgetsTimer);
		AnchorInformation aux = new AnchorInformation(transformCombatScreen, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, -127, 127, 95, 235);
		Transform transformAnchorTargetHand = createPrefabsTutorialTextAnchor(aux, Singleton<LocaleManager>.Instance.getString("tutorial_06"), true);
		AnchorInformation aux2 = new AnchorInformation(transformAnchorTargetHand, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, 146, 312, 130, 136);
		setAnchor(spriteHand, aux2);

		gameObject.SetActive(true);
	}
	/// <summary>
	/// Finishes the last step of the three-step coroutine and sets hasToClickAbilityAttack; nothing
	/// here shows that step.
	/// </summary>
	public void clickedTutorialTextShowTimer() {
		stateTutorial = StatesTutorial.hasToClickAbilityAttack;
		clicked();
		wait = false;
	}
	/// <summary>
	/// Raises the attack ability widgets and anchors the hand to their parent transform, so the
	/// pointer follows that parent if it moves.
	/// </summary>
	public void hasToClickAbilityAttack() {
		UIWidget[] widgetsAbilityAttack = parentAbilityAttackWidgets.GetComponentsInChildren<UIWidget>();
		setDefaultDepthWidgets(widgetsAbilityAttack);
		widgetsOverCover(widgetsAbilityAttack);
		AnchorInformation aux = new AnchorInformation(transformCombatScreen, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, -127, 127, 30, 170);
		createPrefabsTutorialTextAnchor(aux, Singleton<LocaleManager>.Instance.getString("tutorial_07"), false);
		AnchorInformation aux2 = new AnchorInformation(parentAbilityAttackWidgets.transform, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, -8, 158, 22, 90);
		setAnchor(spriteHand, aux2);

		gameObject.SetActive(true);
	}
	/// <summary>
	/// Chains straight into the target step, so the ability click and the target prompt appear with
	/// no gap between them.
	/// </summary>
	public void clickedAbilityAttack() {
		stateTutorial = StatesTutorial.hasToClickTarget;
		clicked();
		hasToClickTarget();
	}
	/// <summary>
	/// Collects the enemy widgets including inactive children and raises them. The hand is anchored
	/// to parentEnemyWidgets.
	/// </summary>
	public void hasToClickTarget() {
		List<UIWidget> widgets = new List<UIWidget>();
		widgets.AddRange(parentEnemyWidgets.GetComponentsInChildren<UIWidget>(true));
		UIWidget[] widgetsEnemyTargets = widgets.ToArray();
		setDefaultDepthWidgets(widgetsEnemyTargets);
		widgetsOverCover(widgetsEnemyTargets);
		AnchorInformation aux = new AnchorInformation(transformCombatScreen, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, -127, 127, 30, 170);
		createPrefabsTutorialTextAnchor(aux, Singleton<LocaleManager>.Instance.getString("tutorial_08"), false);
		AnchorInformation aux2 = new AnchorInformation(parentEnemyWidgets.transform, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, -3, 163, 16, 85);
		setAnchor(spriteHand, aux2);

		gameObject.SetActive(true);
	}
	/// <summary>
	/// Goes straight from the target click to the confirm-abilities step.
	/// </summary>
	public void clickedTarget() {
		stateTutorial = StatesTutorial.hasToClickButtonConfirmChoosedAbilities;
		clicked();
		hasToClickButtonConfirmChoosedAbilities();
	}
	/// <summary>
	/// Picks the energy icons of the runemal chosen in StoryModeScreenManager: 0 is red, 1 is green
	/// and 2 is blue. Any other index leaves the empty array, so only the enemy widgets are raised.
	/// The enemy's collider is turned off so that the bubble is the click target, and
	/// clickedTutorialTextShowSelectedTarget turns it back on. The bubble is anchored to the right
	/// side of the blue energy parent whatever the chosen index.
	/// </summary>
	public void hasToClickTutorialTextShowSelectedTarget() {
		List<UIWidget> widgets = new List<UIWidget>();
		UIWidget[] widgetsEnergyIcons = new UIWidget[0];
		if (StoryModeScreenManager.indexChoosedRunemal == 0)
			widgetsEnergyIcons = parentAddedEnergyWidgetsRed.GetComponentsInChildren<UIWidget>();
		if (StoryModeScreenManager.indexChoosedRunemal == 1)
			widgetsEnergyIcons = parentAddedEnergyWidgetsGreen.GetComponentsInChildren<UIWidget>();
		if (StoryModeScreenManager.indexChoosedRunemal == 2)
			widgetsEnergyIcons = parentAddedEnergyWidgetsBlue.GetComponentsInChildren<UIWidget>();
		widgets.AddRange(widgetsEnergyIcons);
		widgets.AddRange(parentEnemyWidgets.GetComponentsInChildren<UIWidget>(true));
		UIWidget[] widgetsEnergyIconsAndEnemy = widgets.ToArray();
		setDefaultDepthWidgets(widgetsEnergyIconsAndEnemy);
		widgetsOverCover(widgetsEnergyIconsAndEnemy);
		// Requires the child path ParentEnemy/Enemy under parentEnemyWidgets; the handler below
		// looks up the same path.
		parentEnemyWidgets.transform.FindChild("ParentEnemy").FindChild("Enemy").GetComponent<BoxCollider>().enabled = false;
		AnchorInformation aux = new AnchorInformation(parentAddedEnergyWidgetsBlue.transform, AnchorInformation.HorizontalTargetEnum.RIGHT, AnchorInformation.HorizontalTargetEnum.RIGHT, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, 7, 261, -70, 70);
		Transform transformAnchorTargetHand = createPrefabsTutorialTextAnchor(aux, Singleton<LocaleManager>.Instance.getString("tutorial_10"), true);
		AnchorInformation aux2 = new AnchorInformation(transformAnchorTargetHand, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, 136, 302, 69, 139);
		setAnchor(spriteHand, aux2);

		gameObject.SetActive(true);
	}
	/// <summary>
	/// Restores the enemy's collider after clicked() and then shows the confirm step, with the
	/// state already set to match it.
	/// </summary>
	public void clickedTutorialTextShowSelectedTarget() {
		stateTutorial = StatesTutorial.hasToClickButtonConfirmChoosedAbilities;
		clicked();
		parentEnemyWidgets.transform.FindChild("ParentEnemy").FindChild("Enemy").GetComponent<BoxCollider>().enabled = true;
		hasToClickButtonConfirmChoosedAbilities();
	}
	/// <summary>
	/// Collects the confirm button widgets including inactive ones, shows "tutorial_09", and points
	/// the hand at the button's parent transform.
	/// </summary>
	public void hasToClickButtonConfirmChoosedAbilities() {
		UIWidget[] widgetsButtonConfirmChoosedAbilities = parentButtonConfirmChoosedAbilitiesWidgets.GetComponentsInChildren<UIWidget>(true);
		setDefaultDepthWidgets(widgetsButtonConfirmChoosedAbilities);
		widgetsOverCover(widgetsButtonConfirmChoosedAbilities);
		AnchorInformation aux = new AnchorInformation(transformCombatScreen, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, -127, 127, 135, 275);
		createPrefabsTutorialTextAnchor(aux, Singleton<LocaleManager>.Instance.getString("tutorial_09"), false);
		AnchorInformation aux2 = new AnchorInformation(parentButtonConfirmChoosedAbilitiesWidgets.transform, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, -13, 153, -30, 140);
		setAnchor(spriteHand, aux2);

		gameObject.SetActive(true);
	}
	/// <summary>
	/// Only records hasToClickGateSecondTurnFirstCombat and hides the overlay; that step is shown
	/// by a separate call to hasToClickGateSecondTurnFirstCombat.
	/// </summary>
	public void clickedButtonConfirmChoosedAbilities() {
		stateTutorial = StatesTutorial.hasToClickGateSecondTurnFirstCombat;
		clicked();
	}
	/// <summary>
	/// Uses the same gate widgets, bubble box and hand offset as hasToClickGate, but shows the
	/// "tutorial_10" text.
	/// </summary>
	public void hasToClickGateSecondTurnFirstCombat() {
		UIWidget[] widgetsGate = parentGateWidgets.GetComponentsInChildren<UIWidget>();
		setDefaultDepthWidgets(widgetsGate);
		widgetsOverCover(widgetsGate);
		AnchorInformation aux = new AnchorInformation(transformCombatScreen, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, -127, 127, 30, 170);
		createPrefabsTutorialTextAnchor(aux, Singleton<LocaleManager>.Instance.getString("tutorial_10"), false);
		AnchorInformation aux2 = new AnchorInformation(transformCombatScreen, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, -18, 148, -234, -165);
		setAnchor(spriteHand, aux2);

		gameObject.SetActive(true);
	}
	public void clickedGateSecondTurnFirstCombat() {
		stateTutorial = StatesTutorial.hasToClickTutorialTextNextCombat;
		clicked();
	}
	/// <summary>
	/// Prepares a message-only overlay by deactivating every direct child of this object and then
	/// activating the object. It is paired with notShowTutorialTextPopUp, which reverses the child
	/// changes.
	/// </summary>
	public void showTutorialTextPopUp() {
		Transform[] transforms = new Transform[transform.childCount];
		for(int i = 0; i < transform.childCount; i++) {
			transforms[i] = transform.GetChild(i);
			transforms[i].gameObject.SetActive(false);
		}
		gameObject.SetActive(true);
	}
	/// <summary>
	/// Creates the popup bubble only if none is held, plays the "error" sound, resets alpha to 1,
	/// waits one second, and then fades. Alpha drops by 1.2 per second, so the fade takes about
	/// 0.83 seconds and the whole popup lasts about 1.83 seconds. Each fade step waits on
	/// PauseCoroutine's yieldForPause. The bubble is also in createdPrefabsTutorialText, so
	/// clicked() can destroy it; Unity's == null is true for a destroyed object, so the next call
	/// builds a new one.
	/// </summary>
	public IEnumerator coroutinShowTutorialTextPopUp(string key) {
		if(transformCreatedTutorialText == null) {
			AnchorInformation auxAnchorInformation = new AnchorInformation(transformCombatScreen, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, -127, 127, 91, 231);
			transformCreatedTutorialText = createPrefabsTutorialTextAnchor(auxAnchorInformation, Singleton<LocaleManager>.Instance.getString(key), false);
		}

		Singleton<AudioManager>.Instance.playSFX("error");
		UISprite spriteCreatedTutorialText = transformCreatedTutorialText.GetComponent<UISprite>();
		spriteCreatedTutorialText.alpha = 1;
		yield return new WaitForSeconds(1);
		while(spriteCreatedTutorialText.alpha > 0) {
			spriteCreatedTutorialText.alpha = Mathf.MoveTowards(spriteCreatedTutorialText.alpha, 0, 1.2f*Time.deltaTime);
			yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
		}

		// Hides the overlay first and then restores the children and destroys the bubble.
		gameObject.SetActive(false);
		notShowTutorialTextPopUp();
	}
	/// <summary>
	/// Reactivates every direct child except the one named "Speaker", which stays hidden until a
	/// speaker line turns it on. Then it destroys the held popup bubble and clears the reference so
	/// the next popup builds a fresh one.
	/// </summary>
	public void notShowTutorialTextPopUp() {
		for(int i = 0; i < transform.childCount; i++) {
			Transform aux = transform.GetChild(i);
			if(aux.name != "Speaker") {
				aux.gameObject.SetActive(true);
			}
		}
		if(transformCreatedTutorialText != null) {
			Destroy(transformCreatedTutorialText.gameObject);
			transformCreatedTutorialText = null;
		}
	}
	/// <summary>
	/// Shows the clickable "tutorial_12" bubble with the hand on it, and then yields at the end of
	/// each frame until clickedTutorialTextNextCombat clears the flag. The flag is raised before
	/// the bubble is shown.
	/// </summary>
	public IEnumerator hasToClickTutorialTextNextCombat() {

		waitClickTutorialTextNextCombat = true;
		AnchorInformation auxAnchorInformation = new AnchorInformation(transformCombatScreen, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, -127, 127, 30, 170);
		Transform transformAnchorTargetHand = createPrefabsTutorialTextAnchor(auxAnchorInformation, Singleton<LocaleManager>.Instance.getString("tutorial_12"), true);
		AnchorInformation auxAnchorInformationHand = new AnchorInformation(transformAnchorTargetHand, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, 146, 312, 130, 136);
		setAnchor(spriteHand, auxAnchorInformationHand);

		gameObject.SetActive(true);

		while(waitClickTutorialTextNextCombat) {
			yield return new WaitForEndOfFrame();
		}
	}
	/// <summary>
	/// Sets the next state and tears down before releasing the coroutine, so whatever resumes after
	/// it finds the overlay already hidden.
	/// </summary>
	public void clickedTutorialTextNextCombat() {
		 stateTutorial = StatesTutorial.hasToClickTutorialTextShowSecondCombat;
		clicked();
		waitClickTutorialTextNextCombat = false;
	}
	/// <summary>
	/// Raises the added-energy widgets of all five colours. The "tutorial_13" bubble itself is the
	/// click target.
	/// </summary>
	public void hasToClickTutorialTextShowSecondCombat() {
		List<UIWidget> widgets = new List<UIWidget>();
		widgets.AddRange(parentAddedEnergyWidgetsGreen.GetComponentsInChildren<UIWidget>());
		widgets.AddRange(parentAddedEnergyWidgetsBlue.GetComponentsInChildren<UIWidget>());
		widgets.AddRange(parentAddedEnergyWidgetsRed.GetComponentsInChildren<UIWidget>());
		widgets.AddRange(parentAddedEnergyWidgetsWhite.GetComponentsInChildren<UIWidget>());
		widgets.AddRange(parentAddedEnergyWidgetsBlack.GetComponentsInChildren<UIWidget>());
		UIWidget[] widgetsEnergyIcons = widgets.ToArray();
		setDefaultDepthWidgets(widgetsEnergyIcons);
		widgetsOverCover(widgetsEnergyIcons);
		AnchorInformation aux = new AnchorInformation(transformCombatScreen, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, -127, 127, 30, 170);
		Transform transformAnchorTargetHand = createPrefabsTutorialTextAnchor(aux, Singleton<LocaleManager>.Instance.getString("tutorial_13"), true);
		AnchorInformation aux2 = new AnchorInformation(transformAnchorTargetHand, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, 146, 312, 130, 136);
		setAnchor(spriteHand, aux2);

		gameObject.SetActive(true);
	}
	/// <summary>
	/// Only records hasToClickTutorialTextSecondHavok and hides the overlay; the speaker line for
	/// that state is started by a separate call.
	/// </summary>
	public void clickedTutorialTextShowSecondCombat() {
		stateTutorial = StatesTutorial.hasToClickTutorialTextSecondHavok;
		clicked();
	}
	/// <summary>
	/// Ends the second speaker line and sets up the Daeva round. It removes PETRIFIED from the
	/// states of team member 1 and hides that state's visual, shows the Daeva with full alpha, and
	/// turns off every rune collider before generating the tutorial puzzle. User.Team must have at
	/// least two members.
	/// </summary>
	public void clickedTutorialTextSecondHavok() {
		speakerWidgets[0].gameObject.SetActive(false);
		stateTutorial = StatesTutorial.hasToClickCombinationOfPuzzleRunesSecondCombat;
		clicked();
		Singleton<User>.Instance.Team[1].States.Remove(Runemal.enum_type_state.PETRIFIED);
		scriptVisualTeamRunemal.hideState(1, Runemal.enum_type_state.PETRIFIED);
		scriptParticleManager.showDaeva();
		scriptVisualTeamRunemal.setAlphaDaeva(1);
		scriptCombatNoPhysics.setEnabledAllRunesColliders(false);
		scriptCombatNoPhysics.generatePuzzleTutorialGaltazo();
	}
	/// <summary>
	/// Raises the Daeva widgets and shows a clickable "tutorial_15" bubble placed below the screen
	/// centre, with the hand anchored to it.
	/// </summary>
	public void hasToClickTutorialTextShowDaeva() {
		setDefaultDepthWidgets(daevaWidgets);
		widgetsOverCover(daevaWidgets);
		AnchorInformation aux = new AnchorInformation(transformCombatScreen, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, -127, 127, -99, 41);
		Transform transformAnchorTargetHand = createPrefabsTutorialTextAnchor(aux, Singleton<LocaleManager>.Instance.getString("tutorial_15"), true);
		AnchorInformation aux2 = new AnchorInformation(transformAnchorTargetHand, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, 136, 302, 115, 185);
		setAnchor(spriteHand, aux2);

		gameObject.SetActive(true);
	}
	public void clickedTutorialTextShowDaeva() {
		stateTutorial = StatesTutorial.hasToClickCombinationOfPuzzleRunesSecondCombat;
		clicked();
	}
	/// <summary>
	/// Shows the second-combat rune step and then waits one frame at a time until
	/// clickedCombinationOfPuzzleRunesSecondCombat clears waitSecondCombat.
	/// </summary>
	public IEnumerator hasToClickCombinationOfPuzzleRunesSecondCombat() {
		waitSecondCombat = true;
		hasToClickCombinationOfPuzzleRunesSecondCombatAux();
		while(waitSecondCombat) {
			yield return null;
		}
	}
	/// <summary>
	/// Records the parent of each second-combat rune widget as set in the scene. The arrays stay
	/// the same length, which the loop in hasToClickCombinationOfPuzzleRunesSecondCombatAux relies
	/// on.
	/// </summary>
	void Awake() {
		parentsPuzzleRuneWidgetsSecondCombat = new Transform[puzzleRuneWidgetsSecondCombat.Length];
		for(int i = 0; i < puzzleRuneWidgetsSecondCombat.Length; i++) {
			parentsPuzzleRuneWidgetsSecondCombat [i] = puzzleRuneWidgetsSecondCombat [i].transform.parent;
		}
	}
	/// <summary>
	/// Turns off the rune colliders while it re-fetches the "PuzzleRune" child under each cached
	/// parent. This way the array holds the widgets present at call time rather than those present
	/// at Awake. It then raises those widgets, shows the bubble and hand, and turns the colliders
	/// back on only after the overlay is active. Each parent must still have a child named
	/// "PuzzleRune".
	/// </summary>
	public void hasToClickCombinationOfPuzzleRunesSecondCombatAux() {
		scriptCombatNoPhysics.setEnabledAllRunesColliders(false);
		for(int i = 0; i < parentsPuzzleRuneWidgetsSecondCombat.Length; i++) {
			puzzleRuneWidgetsSecondCombat[i] = parentsPuzzleRuneWidgetsSecondCombat [i].transform.FindChild("PuzzleRune").GetComponent<UIWidget>();
		}
		setDefaultDepthWidgets(puzzleRuneWidgetsSecondCombat);
		widgetsOverCover(puzzleRuneWidgetsSecondCombat);
		AnchorInformation aux = new AnchorInformation(transformCombatScreen, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, -127, 127, 30, 170);
		createPrefabsTutorialTextAnchor(aux, Singleton<LocaleManager>.Instance.getString("tutorial_15"), false);
		AnchorInformation aux2 = new AnchorInformation(transformAnchorTargetHandClickCombinationOfPuzzleRunesSecondCombatAux, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, -18, 148, 17, 86);
		setAnchor(spriteHand, aux2);

		gameObject.SetActive(true);

		scriptCombatNoPhysics.setEnabledAllRunesColliders(true);
	}
	/// <summary>
	/// Sets hasToClickAbilityTopDaeva and releases the second-combat coroutine; nothing here shows
	/// the ability step.
	/// </summary>
	public void clickedCombinationOfPuzzleRunesSecondCombat() {
		stateTutorial = StatesTutorial.hasToClickAbilityTopDaeva;
		clicked();
		waitSecondCombat = false;
	}
	/// <summary>
	/// Raises the widgets under parentAbilityTopDaevaWidgets and anchors the hand to that parent
	/// transform.
	/// </summary>
	public void hasToClickAbilityTopDaeva() {
		UIWidget[] widgetsAbilityTopDaeva = parentAbilityTopDaevaWidgets.GetComponentsInChildren<UIWidget>();
		setDefaultDepthWidgets(widgetsAbilityTopDaeva);
		widgetsOverCover(widgetsAbilityTopDaeva);
		AnchorInformation aux = new AnchorInformation(transformCombatScreen, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, -127, 127, 30, 170);
		createPrefabsTutorialTextAnchor(aux, Singleton<LocaleManager>.Instance.getString("tutorial_16"), false);
		AnchorInformation aux2 = new AnchorInformation(parentAbilityTopDaevaWidgets.transform, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, -8, 158, 21, 89);
		setAnchor(spriteHand, aux2);

		gameObject.SetActive(true);
	}
	/// <summary>
	/// Moves to clickedAbilityTopDaeva, which ends the chain shown for the first quest, because no
	/// method here reacts to that state.
	/// </summary>
	public void clickedAbilityTopDaeva() {
		stateTutorial = StatesTutorial.clickedAbilityTopDaeva;
		clicked();
	}
	
	/// <summary>
	/// Clickable "tutorial_29" bubble with the hand anchored to the bubble itself; no game widgets
	/// are raised for this step.
	/// </summary>
	public void hasToClickTutorialTextRunemalInformationCard() {
		AnchorInformation aux = new AnchorInformation(transformCombatScreen, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, -127, 127, 30, 170);
		Transform transformAnchorTargetHand = createPrefabsTutorialTextAnchor(aux, Singleton<LocaleManager>.Instance.getString("tutorial_29"), true);
		AnchorInformation aux2 = new AnchorInformation(transformAnchorTargetHand, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, 146, 312, 130, 136);
		setAnchor(spriteHand, aux2);

		gameObject.SetActive(true);
	}
	/// <summary>
	/// Goes straight to the runemal-image step after teardown.
	/// </summary>
	public void clickedTutorialTextRunemalInformationCard() {
		stateTutorial = StatesTutorial.hasToClickRunemalImageToSeeRunemalInformation;
		clicked();
		hasToClickRunemalImageToSeeRunemalInformation();
	}
	/// <summary>
	/// Raises runemalImageWidgets and anchors the hand to its own target transform for this step.
	/// </summary>
	public void hasToClickRunemalImageToSeeRunemalInformation() {
		setDefaultDepthWidgets(runemalImageWidgets);
		widgetsOverCover(runemalImageWidgets);
		AnchorInformation aux = new AnchorInformation(transformCombatScreen, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, -127, 127, 30, 170);
		createPrefabsTutorialTextAnchor(aux, Singleton<LocaleManager>.Instance.getString("tutorial_30"), false);
		AnchorInformation aux2 = new AnchorInformation(transformAnchorTargetHandRunemalImageToSeeRunemalInformation, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, -63, 103, 76, 145);
		setAnchor(spriteHand, aux2);

		gameObject.SetActive(true);
	}
	/// <summary>
	/// Tears down without changing stateTutorial, so the state stays
	/// hasToClickRunemalImageToSeeRunemalInformation.
	/// </summary>
	public void clickedRunemalImageToSeeRunemalInformation() {
		clicked();
	}
	/// <summary>
	/// Collects the legend box widgets including inactive ones, raises them, and places the
	/// "tutorial_31" bubble a little higher than the usual centre box.
	/// </summary>
	public void hasToClickBoxToSeeLegend() {
		UIWidget[] widgetsBoxToSeeLegend = parentBoxToSeeLegendWidgets.GetComponentsInChildren<UIWidget>(true);
		setDefaultDepthWidgets(widgetsBoxToSeeLegend);
		widgetsOverCover(widgetsBoxToSeeLegend);
		AnchorInformation aux = new AnchorInformation(transformCombatScreen, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, -127, 127, 80, 220);
		createPrefabsTutorialTextAnchor(aux, Singleton<LocaleManager>.Instance.getString("tutorial_31"), false);
		AnchorInformation aux2 = new AnchorInformation(transformAnchorTargetHandBoxToSeeLegend, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.HorizontalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, AnchorInformation.VerticalTargetEnum.CENTER, -43, 143, 66, 135);
		setAnchor(spriteHand, aux2);

		gameObject.SetActive(true);
	}
	/// <summary>
	/// Like clickedRunemalImageToSeeRunemalInformation, it only tears down and leaves stateTutorial
	/// as it was.
	/// </summary>
	public void clickedBoxToSeeLegend() {
		clicked();
	}
}
