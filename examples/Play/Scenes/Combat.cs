// Scene Combat: states as objects, team and enemy panels, gate, rune puzzle, timer, abilities, pause, legend, card, tutorial.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Particle prefab names the server sends for abilities (plus "revive" for the tutorial), as ParticleManager's arrays hold them.</summary>
	static readonly string[] particleNames = { "revive", "defend", "claw1", "claw2", "bite", "hit2", "tentacle", "backstab", "lash",
		"PART_Fire_Basic", "PART_Nature_Basic", "PART_Water_basic", "PART_Light_Basic", "PART_Dark_Basic", "PART_Blind", "PART_AttackBuff", "PART_Heal" };
	/// <summary>
	/// Area particles, turned into prefabs by the same Particle helper as the basic list and handed
	/// to ParticleManager.topParticles in this order.
	/// </summary>
	static readonly string[] topParticleNames = { "firestorm", "wolfpack", "kraken", "PART_Light_Area", "PART_Dark_Area" };

	/// <summary>
	/// Builds the combat screen bottom up under one root: the team and enemy panels, counters and
	/// meter, the gate and its wait state, the 9x8 rune board, the ability panel, particles, the
	/// end states, pause, legend, card and tutorial. Each script's fields are wired to the objects
	/// just made. Scripts that need a later object get it once that object exists, which is why the
	/// click scripts are wired in loops further down. VisualCombat and CombatData are added last,
	/// once every reference they reach is set, and SendingData closes the build, as in the other
	/// scenes shown.
	/// </summary>
	static void Combat()
	{
		// Every object of the scene is made with this root as an ancestor, so the reflection pass
		// near the end, which walks the root's children, reaches the scripts made here.
		GameObject root = Obj("Combat");
		UISprite Sprite(string name, GameObject parent, bool active = true) => Obj<UISprite>(name, parent, active);
		// Each particle prefab gets a ParticleSystem with a duration of 1 and an
		// AutomaticParticleDestruction component; the same setup serves the entries, death, miss,
		// show-energy and ability particles.
		GameObject Particle(string name) => EngineHost.Prefab(name, p => { p.AddComponent<ParticleSystem>().duration = 1; p.AddComponent<AutomaticParticleDestruction>(); });
		// Four hidden sprites, State0 to State3, under a "States" object; each team and enemy slot
		// gets one such set.
		GameObject States(GameObject parent)
		{
			GameObject states = Obj("States", parent);
			for (int j = 0; j < 4; j++)
				Sprite("State" + j, states, false);
			return states;
		}
		// A progress bar with a UISprite on the same object, one for each team and enemy slot.
		UIProgressBar LifeBar(GameObject parent)
		{
			UIProgressBar bar = Obj<UIProgressBar>("LifeBar", parent);
			bar.gameObject.AddComponent<UISprite>();
			return bar;
		}
		// The rows are indexed row first, yet this takes the column first: Rune(rows, 4, 3) reads
		// rows[3][4], the slot named "4,3". It then takes that slot's child 0, the PuzzleRune
		// sprite, which is the slot's only child.
		UIWidget Rune(Transform[][] rows, int column, int row) => rows[row][column].GetChild(0).GetComponent<UIWidget>();
		// A label holding an inner label named by the third argument, as the energy counters and
		// bottle quantities use with "Background".
		UILabel Labels(string name, GameObject parent, string inner)
		{
			UILabel label = Label(name, parent);
			Label(inner, label.gameObject);
			return label;
		}

		UITexture background = Obj<UITexture>("Background", root);
		// Starts hidden; the pause and resume buttons and the legend take it as the object that
		// covers the gate.
		GameObject gateCover = Obj("GateCover", root, false);
		// One cover manager is shared by the enemy panel, the team panel, the ability choice and
		// every ability click; its "Cover" sprite starts hidden.
		CoverTargetablesRunemalsManager cover = Obj<CoverTargetablesRunemalsManager>("CoverTargetables", root);
		cover.gameObjectCoverTargeteablesRunemals = Sprite("Cover", cover.gameObject, false).gameObject;
		cover.widgetButtonOptions = Sprite("ButtonOptions", root);

		// Team: holder "i" (faded for the Daeva) / slot / Runemal portrait that takes the click.
		VisualTeamRunemal visualTeam = Obj<VisualTeamRunemal>("Team", root);
		visualTeam.gameObject.tag = "Team";
		// Three parallel arrays: index i is the same member in the slots, the portrait colliders
		// and the click scripts. The colliders go to the ability choice and the animations state,
		// and the clicks are wired only once the ability choice exists.
		visualTeam.team = new GameObject[3];
		BoxCollider[] teamColliders = new BoxCollider[3];
		OnClickTeamRunemal[] teamClicks = new OnClickTeamRunemal[3];
		for (int i = 0; i < 3; i++)
		{
			// The panel keeps the inner "Slot", not the numbered holder sprite, so team[i] is the
			// object whose children follow.
			GameObject slot = visualTeam.team[i] = Obj("Slot", Sprite(i.ToString(), visualTeam.gameObject).gameObject);
			Sprite("Defend", slot, false);
			States(slot);
			LifeBar(slot);
			Sprite("DiedTeamRunemal", slot, false);
			UITexture portrait = Obj<UITexture>("Runemal", slot);
			// The collider and the click script sit on the portrait itself. A press in Program
			// reaches only an object whose own collider is on, so a press must name the Runemal
			// portrait, not the slot.
			teamColliders[i] = portrait.gameObject.AddComponent<BoxCollider>();
			teamClicks[i] = portrait.gameObject.AddComponent<OnClickTeamRunemal>();
			Sprite("ActiveRunemal", slot, false).gameObject.AddComponent<Animation>();
			Sprite("SelectedTargetTeam", slot, false);
			Sprite("Tick", Sprite("Element", slot).gameObject, false);
		}

		// Enemies: holder "i" (placed by the layout) / slot / ParentEnemy / Enemy image that takes the click.
		VisualEnemiesRunemal visualEnemies = Obj<VisualEnemiesRunemal>("Enemies", root);
		visualEnemies.gameObject.tag = "Enemies";
		// Six enemy places against three team places; slot 0 doubles as the boss, whose collider
		// and widgets are taken from it below.
		visualEnemies.enemies = new GameObject[6];
		BoxCollider[] enemyColliders = new BoxCollider[6];
		OnClickEnemyRunemal[] enemyClicks = new OnClickEnemyRunemal[6];
		for (int i = 0; i < 6; i++)
		{
			// Unlike the team's, the numbered holder here is a plain object, not a sprite.
			GameObject slot = visualEnemies.enemies[i] = Obj("Slot", Obj(i.ToString(), visualEnemies.gameObject));
			UITexture image = Obj<UITexture>("Enemy", Obj("ParentEnemy", slot));
			image.gameObject.AddComponent<Animation>();
			// As with the team, the image holds both the collider and the click script, so a press
			// names the Enemy image.
			enemyColliders[i] = image.gameObject.AddComponent<BoxCollider>();
			enemyClicks[i] = image.gameObject.AddComponent<OnClickEnemyRunemal>();
			Sprite("SelectedTargetEnemy", image.gameObject, false);
			Sprite("Shadow", image.gameObject);
			Sprite("Defend", slot, false);
			States(slot);
			LifeBar(slot);
		}
		// The boss collider is slot 0's image collider, the same object kept in enemyColliders[0].
		visualEnemies.bossBoxCollider = enemyColliders[0];
		visualEnemies.prefabsEntries = new GameObject[6];
		// Entry0 to Entry5, as many as the entry sound names set below, whose first is the boss
		// sound.
		for (int i = 0; i < 6; i++)
			visualEnemies.prefabsEntries[i] = Particle("Entry" + i);
		// Only the first entry prefab gets a MagicCircle particle system child.
		Obj<ParticleSystem>("MagicCircle", visualEnemies.prefabsEntries[0]);
		visualEnemies.nameSoundsEntries = new[] { "aparicion_boss", "aparicion_nature", "aparicion_water", "aparicion_fire", "aparicion_light", "aparicion_dark" };
		visualEnemies.prefabDeath = Particle("Death");
		visualEnemies.visualTeamRunemal = visualTeam;
		visualEnemies.scriptCoverTargetablesRunemalsManager = cover;

		// Energy counters "1".."5", the combat meter and the timer.
		GameObject energy = Obj("Energy", root);
		// The counters are created in order "1" to "5", so the energy object's children 0 to 4 are
		// these, which the tutorial takes as green, blue, red, white and black.
		for (int i = 1; i <= 5; i++)
			Labels("Quantity", Sprite(i.ToString(), energy).gameObject, "Background");
		GameObject meter = Obj("CombatMeter", root);
		UISprite meterBoss = Sprite("CombatMeterBoss", meter);
		// The boss marker is set 300 units up in local space.
		meterBoss.transform.localPosition = new Vector3(0, 300, 0);
		UISprite meterBattle = Sprite("CombatMeterBattle", meter);
		GameObject clonedBattles = Obj("ParentClonedCombatMeterBattle", meter);
		UISprite meterBar = Sprite("Bar", meter);
		// A hidden timer shared by the board, the puzzle state and the tutorial; its "Bar" sprite
		// and "RemainingTime" label are added along with the puzzle state.
		GameObject timer = Obj("Timer", root, false);

		// The gate sits outside the wait state, which its own click switches off.
		GameObject gate = Sprite("Gate", root).gameObject;
		// The gate's collider is what the wait state holds as its start collider, and
		// OnClickStartTimer on the same object takes the gate's click.
		BoxCollider gateCollider = gate.AddComponent<BoxCollider>();
		Animation gateAnimation = gate.AddComponent<Animation>();
		UISprite gateLock = Sprite("Lock", gate);
		Animation lockAnimation = gateLock.gameObject.AddComponent<Animation>();
		// Wired further down, once the puzzle, its state and the board exist.
		OnClickStartTimer startTimer = gate.AddComponent<OnClickStartTimer>();

		// The wait state gets the gate's collider and the lock's animation and sprite, not the
		// gate object itself.
		StateWaitStartPuzzle wait = Obj<StateWaitStartPuzzle>("WaitStartPuzzle", root);
		wait.startPuzzleCollider = gateCollider;
		wait.animationsLock = lockAnimation;
		wait.spriteLock = gateLock;

		// The puzzle: 9 columns x 8 rows of slots, each holding one rune.
		GameObject puzzle = Obj("Puzzle", root, false);
		StatePuzzle statePuzzle = puzzle.AddComponent<StatePuzzle>();
		// The board logic lives on the puzzle object beside its state; 9 columns and 8 rows must
		// match the slot arrays built just after.
		CombatNoPhysics board = puzzle.AddComponent<CombatNoPhysics>();
		board.numColumns = 9;
		board.numRows = 8;
		// A jagged array indexed [row][column]; each row later becomes one of the board's eight
		// row fields.
		Transform[][] rows = new Transform[8][];
		GameObject runes = Obj("Runes", puzzle);
		for (int row = 0; row < 8; row++)
		{
			rows[row] = new Transform[9];
			for (int column = 0; column < 9; column++)
			{
				// The slot is named "column,row", so column 4, row 3 is "4,3"; press commands name
				// a rune through its slot.
				rows[row][column] = Obj(column + "," + row, runes).transform;
				// The rune sprite is the slot's only child, which Rune relies on with GetChild(0).
				// Its own collider lets a press reach it, and CombatRuneCoords points back to the
				// board.
				GameObject rune = Sprite("PuzzleRune", rows[row][column].gameObject).gameObject;
				rune.AddComponent<BoxCollider>();
				rune.AddComponent<CombatRuneCoords>().combatNoPhysics = board;
			}
		}
		// The row fields are assigned in order, 0 to 7, from the jagged array.
		board.row0TransformsParentRunes = rows[0];
		board.row1TransformsParentRunes = rows[1];
		board.row2TransformsParentRunes = rows[2];
		board.row3TransformsParentRunes = rows[3];
		board.row4TransformsParentRunes = rows[4];
		board.row5TransformsParentRunes = rows[5];
		board.row6TransformsParentRunes = rows[6];
		board.row7TransformsParentRunes = rows[7];
		board.minNumRunesClickable = 3;
		board.scoreMultiplier = 1;
		// Five equal weights of 20, one per rune element, totalling 100. The sprite names take six
		// entries: index 0 is empty and indexes 1 to 5 are nature, water, fire, light and dark, in
		// the same order as the bottle colours of the ability panel.
		board.probabilitiesRunesElements = new[] { 20, 20, 20, 20, 20 };
		board.arraySpritesNamesRunes = new[] { "", "runeNature", "runeWater", "runeFire", "runeLight", "runeDark" };
		board.velocityRunesFallDown = 6;
		// The destroyed-rune prefab, a bare UISprite, and the "Destroyed" object kept as its
		// parent.
		board.parentPrefabPuzzleRuneDestroyed = Obj("Destroyed", puzzle).transform;
		board.prefabPuzzleRuneDestroyed = EngineHost.Prefab("PuzzleRuneDestroyed", p => p.AddComponent<UISprite>());
		board.gameObjectTimer = timer;
		board.waitSecondsAmount = 3;
		board.velocityAnimationIncrementAndDescendAlpha = 2;
		board.maxFailedClicks = 3;
		board.secondsToResetFailedClicks = 5;
		board.penalizeSeconds = 3;
		// The board's cover sprite starts hidden; its prefab is a bare UISprite.
		board.coverPuzzle = Sprite("CoverPuzzle", puzzle, false).gameObject;
		board.prefabCoverPuzzle = EngineHost.Prefab("PrefabCoverPuzzle", p => p.AddComponent<UISprite>());
		// The puzzle state and the gate's start-timer script both hold the board and the timer,
		// and the start-timer also holds the wait state's object.
		statePuzzle.combatNoPhysics = board;
		statePuzzle.gameObjectTimer = timer;
		statePuzzle.animationsGate = gateAnimation;
		// The timer's "Bar" sprite and "RemainingTime" label are made here, as children of the
		// hidden timer.
		statePuzzle.timer = Sprite("Bar", timer);
		statePuzzle.remainingTime = Label("RemainingTime", timer);
		startTimer.puzzle = puzzle;
		startTimer.waitStartPuzzle = wait.gameObject;
		startTimer.scriptStatePuzzle = statePuzzle;
		startTimer.combatNoPhysics = board;

		// Ability choice: the active member's information, six ability slots "i" and the confirm button.
		GameObject dust = Obj("DustSelectSkill", root, false);
		// The ability choice state starts hidden, and its object is also the information panel
		// that the next fields fill.
		StateChooseAbilities choose = Obj<StateChooseAbilities>("ChooseAbilities", root, false);
		GameObject information = choose.gameObject;
		visualTeam.runemalInformationImage = Obj<UITexture>("RunemalImage", information);
		// The portrait image carries both the choice state's collider and the script that opens
		// the runemal card, which is wired along with the card further down.
		choose.runemalAbilitiesInformationCollider = visualTeam.runemalInformationImage.gameObject.AddComponent<BoxCollider>();
		OnClickRunemalInformation seeCard = visualTeam.runemalInformationImage.gameObject.AddComponent<OnClickRunemalInformation>();
		visualTeam.runemalInformationName = Label("Name", information);
		visualTeam.runemalInformationHp = Label("Hp", information);
		// A one-element array: a single level label.
		visualTeam.runemalInformationLevelLabels = new[] { Label("Level", information) };
		visualTeam.mottoAbilityInformation = Obj("Motto", information);
		visualTeam.labelMottoAbilityInformation = Label("Label", visualTeam.mottoAbilityInformation);
		visualTeam.abilityInformation = Obj("AbilityInformation", information, false);
		visualTeam.abilityInformationName = Label("Name", visualTeam.abilityInformation);
		visualTeam.abilityInformationImageTargets = Sprite("Targets", visualTeam.abilityInformation);
		visualTeam.abilityInformationImageState1 = Sprite("State1", visualTeam.abilityInformation);
		visualTeam.abilityInformationImageState2 = Sprite("State2", visualTeam.abilityInformation);
		visualTeam.abilityInformationImageState3 = Sprite("State3", visualTeam.abilityInformation);
		visualTeam.abilityInformationValueAbility = Label("Value", visualTeam.abilityInformation);
		// State1 and State2 are placed 30 and 60 units down; State3 is left where it was created.
		visualTeam.abilityInformationImageState1.transform.localPosition = new Vector3(0, -30, 0);
		visualTeam.abilityInformationImageState2.transform.localPosition = new Vector3(0, -60, 0);
		GameObject abilities = Obj("Abilities", information);
		// Six ability slots, "0" to "5", each with an inner "Ability" object holding a collider
		// and a click script. The tutorial points at index 1 as the attack and at index 5 as the
		// Daeva's top ability.
		visualTeam.abilities = new GameObject[6];
		choose.abilitiesColliders = new BoxCollider[6];
		OnClickAbility[] abilityClicks = new OnClickAbility[6];
		for (int i = 0; i < 6; i++)
		{
			GameObject ability = visualTeam.abilities[i] = Obj("Ability", Obj(i.ToString(), abilities));
			choose.abilitiesColliders[i] = ability.AddComponent<BoxCollider>();
			abilityClicks[i] = ability.AddComponent<OnClickAbility>();
			Label("Label", ability);
			Sprite("SpriteInsideAbility", ability);
			Labels("Quantity", Sprite("LeftBottle", ability).gameObject, "Background");
			Labels("Quantity", Sprite("RightBottle", ability).gameObject, "Background");
			Sprite("IconType", ability);
			Sprite("NumberOfTargets", ability);
		}
		// The confirm button starts hidden, with a hidden "Inside" child; its UISprite is 84 wide
		// and is also handed to VisualCombat.
		GameObject confirmButton = Obj("ButtonConfirm", information, false);
		UISprite confirmSprite = confirmButton.gameObject.AddComponent<UISprite>();
		confirmSprite.width = 84;
		Obj("Inside", confirmButton.gameObject, false);
		// A sphere collider switched off at the start: until something enables it, a press on the
		// button misses in Program.
		choose.sphereColliderButtonConfirmChoosedAbilities = confirmButton.gameObject.AddComponent<SphereCollider>();
		choose.sphereColliderButtonConfirmChoosedAbilities.enabled = false;
		OnClickConfirmAbilities confirm = confirmButton.AddComponent<OnClickConfirmAbilities>();
		// Bottle sprite names by element, with index 0 empty, in the same order as the rune sprite
		// names.
		visualTeam.spriteNameBottle = new[] { "", "bottleGreen", "bottleBlue", "bottleRed", "bottleWhite", "bottleBlack" };
		// Two separate Shader instances, so grey and default are distinct objects.
		visualTeam.greyShader = new Shader();
		visualTeam.defaultShader = new Shader();
		visualTeam.spriteUIPortraits = Sprite("UIPortraits", root);
		visualTeam.scriptCoverTargetablesRunemalsManager = cover;
		visualTeam.visualEnemiesRunemal = visualEnemies;
		visualTeam.stateChooseAbilities = choose;
		visualEnemies.stateChooseAbilities = choose;
		// The puzzle state holds the choice state as a GameObject, while the panels and clicks
		// hold the StateChooseAbilities component.
		statePuzzle.stateChooseAbilities = choose.gameObject;
		choose.dustSelectSkill = dust;
		choose.puzzle = puzzle;
		choose.gate = gate;
		choose.visualTeamRunemal = visualTeam;
		choose.visualEnemiesRunemal = visualEnemies;
		choose.teamRunemalsColliders = teamColliders;
		choose.enemiesRunemalsColliders = enemyColliders;
		choose.scriptCoverTargetablesRunemalsManager = cover;
		// The click scripts saved while building the slots get the choice state now that it
		// exists.
		foreach (OnClickTeamRunemal click in teamClicks)
			click.stateChooseAbilities = choose;
		foreach (OnClickEnemyRunemal click in enemyClicks)
			click.stateChooseAbilities = choose;
		// The ability clicks also need both panels and the cover manager.
		foreach (OnClickAbility click in abilityClicks)
		{
			click.stateChooseAbilities = choose;
			click.visualTeamRunemal = visualTeam;
			click.visualEnemiesRunemal = visualEnemies;
			click.scriptCoverTargetablesRunemalsManager = cover;
		}

		// The turn: particles (the "Particles" object also holds the floating damage texts), then the end of the combat.
		ParticleManager particles = Obj<ParticleManager>("Particles", root);
		particles.textureRunemal = Obj<UITexture>("RunemalOrigin", particles.gameObject);
		particles.abilityName = Sprite("AbilityName", particles.gameObject);
		particles.labelAbilityName = Label("Label", particles.abilityName.gameObject);
		particles.uiTextureBackgroundTopParticle = Obj<UITexture>("BackgroundTop", particles.gameObject);
		// The top background starts fully transparent.
		particles.uiTextureBackgroundTopParticle.alpha = 0;
		particles.prefabMissParticles = Particle("miss");
		// Six moving prefabs made with no setup callback.
		particles.movingParticles = new GameObject[6];
		for (int i = 0; i < 6; i++)
			particles.movingParticles[i] = EngineHost.Prefab("Moving" + i, null);
		// Seventeen basic particles and five top particles, one prefab per name in array order;
		// the buff list stays empty.
		particles.basicParticles = System.Array.ConvertAll(particleNames, Particle);
		particles.buffParticles = new GameObject[0];
		particles.topParticles = System.Array.ConvertAll(topParticleNames, Particle);
		// The particle manager gets the same team and enemies arrays as the panels, not copies.
		particles.team = visualTeam.team;
		particles.enemies = visualEnemies.enemies;
		particles.visualTeamRunemal = visualTeam;
		particles.visualEnemiesRunemal = visualEnemies;
		particles.stateChooseAbilities = choose;
		// The damage and heal text is a label prefab, registered as a resource under its own name.
		EngineHost.RegisterResource("DamageHealText", EngineHost.Prefab("DamageHealText", p => p.AddComponent<UILabel>()));

		// Both states start hidden; the animations state is given the wait and finished states as
		// objects below.
		StateShowAnimations show = Obj<StateShowAnimations>("ShowAnimations", root, false);
		StateFinishedCombat finished = Obj<StateFinishedCombat>("FinishedCombat", root, false);
		// The defeat and victory pop-ups and the black overlay start hidden, with the overlay also
		// at alpha 0.
		finished.gameObjectPopUpDefeat = Obj("PopUpDefeat", finished.gameObject, false);
		finished.gameObjectPopUpVictory = Obj("PopUpVictory", finished.gameObject, false);
		finished.textureBlackFinalCombat = Obj<UITexture>("BlackFinalCombat", finished.gameObject, false);
		finished.textureBlackFinalCombat.alpha = 0;
		// The animations state reaches back to the wait state, the choice state and the finished
		// state, along with the team colliders.
		show.teamRunemalsColliders = teamColliders;
		show.dustSelectSkill = dust;
		show.puzzle = puzzle;
		show.gate = gate;
		show.stateWaitStartPuzzle = wait.gameObject;
		show.stateFinishedCombat = finished.gameObject;
		show.stateChooseAbilities = choose;
		show.particleManager = particles;
		show.visualTeamRunemal = visualTeam;
		show.visualEnemiesRunemal = visualEnemies;
		// Confirm holds the choice state and the animations state's object.
		confirm.stateChooseAbilities = choose;
		confirm.stateShowAnimations = show.gameObject;
		confirm.visualTeamRunemal = visualTeam;

		// Pause (button, panel with the resume and quit buttons), legend of states and the runemal card.
		OnClickButtonPauseGame pause = Add<OnClickButtonPauseGame>(Button("ButtonPause", root));
		// The paused panel starts hidden; its PausedGameManager holds the buttons group and a
		// label.
		GameObject paused = Obj("Paused", root, false);
		PausedGameManager pausedManager = paused.AddComponent<PausedGameManager>();
		pausedManager.gameObjectButtonsPausedGame = Obj("Buttons", paused);
		pausedManager.gameObjectLabelPausedGame = Label("Label", paused).gameObject;
		// The label gets the "paused_tutorial" text through SetLabel and starts hidden.
		pausedManager.gameObjectLabelPausedGame.AddComponent<SetLabel>().key = "paused_tutorial";
		pausedManager.gameObjectLabelPausedGame.SetActive(false);
		OnClickButtonPauseGame resume = Add<OnClickButtonPauseGame>(Button("ButtonResume", paused));
		// closeButton marks this instance as the resume; the pause button keeps the default.
		resume.closeButton = true;
		// The tutorial's pause hides only the quit button: resume lies over the tutorial's cover.
		OverCover(resume.gameObject);
		// Quit sits under the buttons group, not the panel, and goes back to the Map scene as a
		// back button.
		OnClickButtonLoadLevel quit = Add<OnClickButtonLoadLevel>(Button("ButtonQuit", pausedManager.gameObjectButtonsPausedGame));
		quit.isButtonBack = true;
		quit.levelName = "Map";
		// Pause and resume share the gate cover and the paused panel.
		foreach (OnClickButtonPauseGame button in new[] { pause, resume })
		{
			button.gameObjectGateToCover = gateCover;
			button.gameObjectPaused = paused;
		}

		// The legend box's sprite is what the second quest's tutorial lifts over its cover.
		OnClickShowLegend showLegend = Obj<OnClickShowLegend>("LegendBox", root);
		// The LegendBox needs its sprite for the tutorial and a collider, which the choice state
		// holds as legendCollider.
		showLegend.gameObject.AddComponent<UISprite>();
		choose.legendCollider = showLegend.gameObject.AddComponent<BoxCollider>();
		// The legend starts hidden, with a panel, a grid and a row prefab made of a type sprite
		// and a name label.
		ScrollViewLegendManager legend = Obj<ScrollViewLegendManager>("Legend", root, false);
		showLegend.gameObjectParentScrollViewLegend = legend.gameObject;
		legend.panel = legend.gameObject.AddComponent<UIPanel>();
		legend.gameObjectGrid = Obj<UIGrid>("Grid", legend.gameObject).gameObject;
		legend.elementLegend = EngineHost.Prefab("ElementLegend", p => { Sprite("TypeSprite", p); Label("NameLabel", p); });
		legend.gameObjectGateToCover = gateCover;
		// Its close button is flagged as the legend's and also holds the paused panel.
		OnClickButtonChange closeLegend = Add<OnClickButtonChange>(Button("ButtonClose", legend.gameObject));
		closeLegend.isScrollViewLegend = true;
		closeLegend.currentGameObject = legend.gameObject;
		closeLegend.gameObjectPausedGame = paused;

		// The card starts hidden; its single-element arrays hold one label each, and the names
		// array holds two.
		RunemalInformationCard card = Obj<RunemalInformationCard>("RunemalInformationCard", root, false);
		card.spriteRune = Sprite("Rune", card.gameObject);
		card.transformsParentsSpritesSmallGems = new[] { Sprite("GemsSmall", card.gameObject).transform };
		card.transformsParentsSpritesBigGems = new[] { Sprite("GemsBig", card.gameObject).transform };
		card.labelsName = new[] { Label("Name", card.gameObject), Label("NameColor", card.gameObject) };
		card.labelsLevel = new[] { Label("Level", card.gameObject) };
		card.labelsDamage = new[] { Label("Damage", card.gameObject) };
		card.spriteBottleDamage = Sprite("BottleDamage", card.gameObject);
		card.labelsBottleDamage = new[] { Label("Quantity", card.spriteBottleDamage.gameObject) };
		card.labelsAbilityDefense = new[] { Label("Defend", card.gameObject) };
		card.labelsHp = new[] { Label("Hp", card.gameObject) };
		card.labelsDefense = new[] { Label("Defense", card.gameObject) };
		card.texture = Obj<UITexture>("Texture", card.gameObject);
		// Four ability blocks, "Ability0" to "Ability3", each with the same children.
		card.transformsAbilitiesInformation = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject block = Obj("Ability" + i, card.gameObject);
			Label("Name", block);
			Label("ability1value", block);
			Label("Type", block);
			Sprite("ability1", block);
			Sprite("ability2", block);
			Sprite("ability3", block);
			Label("Quantity", Sprite("Energy", block).gameObject);
			card.transformsAbilitiesInformation[i] = block.transform;
		}
		card.gameObjectButtonSell = Obj("ButtonSell", card.gameObject);
		card.gameObjectButtonEvolve = Obj("ButtonEvolve", card.gameObject);
		// The card's close script is stored on the card and also kept for CombatData.
		OnClickButtonChange closeCard = card.scriptOnClickButtonChangeRunemalInformationCard = Add<OnClickButtonChange>(Button("ButtonClose", card.gameObject));
		closeCard.currentGameObject = card.gameObject;
		// The portrait's card script gets the choice state, the portrait image, and the card both
		// as an object and as a component.
		seeCard.stateChooseAbilities = choose;
		seeCard.textureRunemalAbilitiesInformation = visualTeam.runemalInformationImage;
		seeCard.gameObjectRunemalInformationCard = card.gameObject;
		seeCard.scriptRunemalInformationCard = card;

		// Tutorial hints: the speaker, the hand, its cover and the text prefab it clones (over the cover); the widgets it lifts over the cover.
		Tutorial tutorial = Obj<Tutorial>("Tutorial", root, false);
		// The speaker starts hidden under the hidden tutorial.
		UIWidget speaker = Obj<UIWidget>("Speaker", tutorial.gameObject, false);
		tutorial.speakerWidgets = new UIWidget[] { speaker };
		tutorial.textureSpeaker = Obj<UITexture>("TextureSpeaker", speaker.gameObject);
		tutorial.spriteHand = Sprite("Hand", tutorial.gameObject);
		tutorial.handTransform = tutorial.spriteHand.transform;
		Cover(tutorial.gameObject);
		// Tutorial texts come from this prefab; its collider starts off, so a press on a fresh
		// text misses in Program until something enables it.
		tutorial.prefabTutorialText = EngineHost.Prefab("TutorialText", p =>
		{
			OverCover(p);
			p.AddComponent<BoxCollider>().enabled = false;
			p.AddComponent<OnClickTutorialText>();
			Label("Text", p);
		});
		tutorial.transformCombatScreen = root.transform;
		tutorial.scriptVisualTeamRunemal = visualTeam;
		tutorial.scriptParticleManager = particles;
		tutorial.scriptCombatNoPhysics = board;
		tutorial.scriptStatePuzzle = statePuzzle;
		tutorial.parentGateWidgets = gate;
		// Six first-click runes: column 4 at rows 3 to 6 and column 5 at rows 3 and 4. The hand
		// anchors on rows[4][4], the slot "4,4".
		tutorial.puzzleRuneWidgetsFirstClick = new UIWidget[] { Rune(rows, 4, 3), Rune(rows, 4, 4), Rune(rows, 4, 5), Rune(rows, 4, 6), Rune(rows, 5, 3), Rune(rows, 5, 4) };
		tutorial.transformAnchorTargetHandFirstClick = rows[4][4];
		// Children 0 to 4 are the counters "1" to "5".
		tutorial.parentAddedEnergyWidgetsGreen = energy.transform.GetChild(0).gameObject;
		tutorial.parentAddedEnergyWidgetsBlue = energy.transform.GetChild(1).gameObject;
		tutorial.parentAddedEnergyWidgetsRed = energy.transform.GetChild(2).gameObject;
		tutorial.parentAddedEnergyWidgetsWhite = energy.transform.GetChild(3).gameObject;
		tutorial.parentAddedEnergyWidgetsBlack = energy.transform.GetChild(4).gameObject;
		tutorial.parentTimerWidgets = timer;
		tutorial.parentAbilityAttackWidgets = visualTeam.abilities[1];
		// Slot 0 is both the first enemy and the boss.
		tutorial.parentEnemyWidgets = visualEnemies.enemies[0];
		tutorial.parentAbilityInformation = visualTeam.abilityInformation;
		tutorial.parentButtonConfirmChoosedAbilitiesWidgets = confirmButton.gameObject;
		tutorial.parentBossWidgets = visualEnemies.enemies[0];
		tutorial.parentCombatMeter = meter;
		// All widgets of team slot 1, the Daeva's, inactive ones included.
		tutorial.daevaWidgets = visualTeam.team[1].GetComponentsInChildren<UIWidget>(true);
		// The whole top row: nine runes from column 0 to 8 of row 0, with the hand on its middle
		// slot, "4,0".
		tutorial.puzzleRuneWidgetsSecondCombat = new UIWidget[9];
		for (int i = 0; i < 9; i++)
			tutorial.puzzleRuneWidgetsSecondCombat[i] = Rune(rows, i, 0);
		tutorial.transformAnchorTargetHandClickCombinationOfPuzzleRunesSecondCombatAux = rows[0][4];
		tutorial.parentAbilityTopDaevaWidgets = visualTeam.abilities[5];
		tutorial.runemalImageWidgets = new UIWidget[] { visualTeam.runemalInformationImage };
		tutorial.transformAnchorTargetHandRunemalImageToSeeRunemalInformation = visualTeam.runemalInformationImage.transform;
		tutorial.parentBoxToSeeLegendWidgets = showLegend.gameObject;
		tutorial.transformAnchorTargetHandBoxToSeeLegend = showLegend.transform;
		// Any script below the root, hidden ones included, that has a public field named
		// scriptTutorial gets the tutorial; scripts without one are skipped by the null check.
		// Only scripts already added are reached, so VisualCombat and CombatData, added after
		// this, are given the tutorial directly.
		foreach (MonoBehaviour script in root.GetComponentsInChildren<MonoBehaviour>(true))
			script.GetType().GetField("scriptTutorial")?.SetValue(script, tutorial);

		// Last, so the team and enemy panels are awake before CombatData.Awake starts the combat.
		VisualCombat visualCombat = root.AddComponent<VisualCombat>();
		visualCombat.visualTeamRunemal = visualTeam;
		visualCombat.visualEnemiesRunemal = visualEnemies;
		visualCombat.transformTeam = visualTeam.transform;
		visualCombat.backgroundQuest = background;
		visualCombat.energy = energy;
		visualCombat.parentPrefabShowAddedEnergy = Obj("AddedEnergy", root).transform;
		// The added-energy prefab is a label with a "Shadow" label child.
		visualCombat.prefabShowAddedEnergy = EngineHost.Prefab("ShowAddedEnergy", p => Label("Shadow", p.AddComponent<UILabel>().gameObject));
		visualCombat.parentPrefabsShowEnergy = Obj("ShowEnergy", root).transform;
		visualCombat.prefabsShowEnergy = new GameObject[5];
		// The names run 1 to 5 while the index runs 0 to 4, so prefabsShowEnergy[0] is
		// ShowEnergy1.
		for (int i = 0; i < 5; i++)
			visualCombat.prefabsShowEnergy[i] = Particle("ShowEnergy" + (i + 1));
		visualCombat.combatMeter = meter;
		visualCombat.transformCombatMeterBoss = meterBoss.transform;
		visualCombat.transformCombatMeterBattle = meterBattle.transform;
		visualCombat.parentClonedCombatMeterBattle = clonedBattles.transform;
		visualCombat.prefabCombatMeterBattle = EngineHost.Prefab("CombatMeterBattle", p => p.AddComponent<UISprite>());
		visualCombat.spriteCombatMeterBar = meterBar;
		visualCombat.buttonConfirmChoosedAbilities = confirmButton.gameObject;
		visualCombat.widgetButtonConfirmChoosedAbilities = confirmSprite;
		visualCombat.scriptTutorial = tutorial;
		// The choice state and the board get VisualCombat only now that it exists.
		choose.visualCombat = visualCombat;
		board.visualCombat = visualCombat;
		// CombatData comes after VisualCombat and is then handed the tutorial, the pause and
		// resume scripts, and the legend and card with their close scripts.
		CombatData combatData = root.AddComponent<CombatData>();
		combatData.scriptTutorial = tutorial;
		combatData.scriptOnClickButtonPauseGamePause = pause;
		combatData.scriptOnClickButtonPauseGameResume = resume;
		combatData.gameObjectParentScrollViewLegend = legend.gameObject;
		combatData.scriptOnClickButtonChangeScrollViewLegend = closeLegend;
		combatData.gameObjectRunemalInformationCard = card.gameObject;
		combatData.scriptOnClickButtonChangeRunemalInformationCard = closeCard;
		root.AddComponent<AmbienceSfxCombat>();
		// Each scene builder shown ends with this call.
		SendingData();
	}
}
