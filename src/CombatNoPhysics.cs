using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Handles the puzzle of runes during the combat.
public class CombatNoPhysics : MonoBehaviour {

	Vector3 originalPositionRunesFallDown = new Vector3(0, 300, 0);

	public Tutorial scriptTutorial;
	[HideInInspector]
	public int numberOfCoroutinesDestroyAndCreateRunesPlaying;

	// Min number of runes the player has to select.
	public int minNumRunesClickable;

	public int numRows, numColumns;
	public GameObject prefabPuzzleRune;
	// Parent where the PuzzleRunesDestroyed are instantiated.
	public Transform parentPrefabPuzzleRuneDestroyed;
	public GameObject prefabPuzzleRuneDestroyed;
	// Probabilities for generating a rune of a specific element.
	public int[] probabilitiesRunesElements;
	// Stores the probability in a accumulative way for each element rune.
	// acProbability[i] = sum of probabilitiesRunesElements from 0 to i;
	int[] acProbability;
	// Amount of energy that the player gets for selecting one rune.
	// The amount of energy would be: The number of selected runes by
	// the player X this value.
	public int scoreMultiplier;
	// Stores the Match when player selects some rune.
	List<int[]> foundMatch;
	// Controls the treatment of the selected runes.
	// If there is only one selected rune we have to control that
	// the player do not select another rune until the actual
	// rune is destroyed and completely created again.
	bool semClickedRunes;
	// Velocity and computed speed of the runes fall down.
	public float velocityRunesFallDown;
	float speed;
	// For every column stores the smallest number of destroyed
	// row (numRows at the beginning of the combat and
	// when a column has arrived to the base).
	int[] min;
	// Game objects relative to the runes.
	Transform[,] transformsParentRunes;
	public Transform[] row0TransformsParentRunes;
	public Transform[] row1TransformsParentRunes;
	public Transform[] row2TransformsParentRunes;
	public Transform[] row3TransformsParentRunes;
	public Transform[] row4TransformsParentRunes;
	public Transform[] row5TransformsParentRunes;
	public Transform[] row6TransformsParentRunes;
	public Transform[] row7TransformsParentRunes;
	Transform[,] transformsRunes;
	Element_enum.element[,] generatedRunesTypes;
	UISprite[,] spritesRunes;
	BoxCollider[,] boxCollidersRunes;
	CombatRuneCoords[,] combatRuneCoordsRunes;
	public string[] arraySpritesNamesRunes;
	public VisualCombat visualCombat;
	Transform[] transformsCentralRunes;
	Color[] colorsCentralRunes;
	// Controls the time we have to wait when the timer appears
	// to play the animationIncrementAndDescendAlpha() coroutine.
	public float waitSecondsAmount;
	public GameObject gameObjectTimer;
	// Velocity of increasing and decreasing the alphas of the
	// runes for the flickering animation which shows that there
	// is at least one possibility for selecting runes.
	public float velocityAnimationIncrementAndDescendAlpha;
	// Stores the runes for playing the flickering animation.
	List<int[]> foundMatchFlicker;
	// Stores the number of failed clicks.
	int countFailedsClicks;
	// Controls the number of failed clicks.
	public int maxFailedClicks;
	// If the player has not done a successful match in this number
	// of total seconds the failed clicks are reseted.
	public float secondsToResetFailedClicks;
	// Controls the penalization after failed clicks.
	public float penalizeSeconds;

	public GameObject prefabCoverPuzzle, coverPuzzle;
	// Used to instantiate the prefabCoverPuzzle.
	GameObject instancePrefabCoverPuzzle;

	void Awake () {
		if (speed == 0) {
			// speed is the fraction that Mathf.Lerp closes each frame in fallDownRunes. For
			// example, a velocity of 6 at a target of 60 fps gives 0.1, so each frame removes 10%
			// of the remaining height.
			speed = velocityRunesFallDown / Application.targetFrameRate;
		}
		initialize();
		if (scriptTutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickCombinationOfPuzzleRunes) {
			generatePuzzleTutorial();
		} else {
			StartCoroutine(generatePuzzleWithAtLeastOnePossibility(false));
		}
	}

	void initialize () {
		semClickedRunes = true;
		foundMatch = new List<int[]>();
		foundMatchFlicker = new List<int[]>();
		setProbabilitiesRunesElements();
		acProbability = new int[probabilitiesRunesElements.Length];
		acProbability[0] = probabilitiesRunesElements[0];
		for (int i = 1; i < probabilitiesRunesElements.Length; i ++) {
			acProbability[i] = acProbability[i - 1] + probabilitiesRunesElements[i];
		}
		transformsParentRunes = new Transform[numColumns, numRows];
		transformsRunes = new Transform[numColumns, numRows];
		generatedRunesTypes = new Element_enum.element[numColumns, numRows];
		spritesRunes = new UISprite[numColumns, numRows];
		boxCollidersRunes = new BoxCollider[numColumns, numRows];
		combatRuneCoordsRunes = new CombatRuneCoords[numColumns, numRows];
		Transform[][] transforms = new Transform[][] {
			row0TransformsParentRunes,
			row1TransformsParentRunes,
			row2TransformsParentRunes,
			row3TransformsParentRunes,
			row4TransformsParentRunes,
			row5TransformsParentRunes,
			row6TransformsParentRunes,
			row7TransformsParentRunes
		};
		for (int i = 0; i < numRows; i ++) {
			for (int j = 0; j < numColumns; j ++) {
				// The arrays are indexed [column, row], but each inspector array holds one row, so
				// its index is the column. Only eight row arrays exist, which caps numRows at 8.
				transformsParentRunes[j, i] = transforms[i][j];
				// The rune is expected to be the first child of its parent slot. The slot stays in
				// place while its child moves during the fall.
				transformsRunes[j, i] = transformsParentRunes[j, i].GetChild(0);
				spritesRunes[j, i] = transformsRunes[j, i].GetComponent<UISprite>();
				boxCollidersRunes[j, i] = transformsRunes[j, i].GetComponent<BoxCollider>();
				combatRuneCoordsRunes[j, i] = transformsRunes[j, i].GetComponent<CombatRuneCoords>();
			}
		}
		min = new int[numColumns];
		for (int i = 0; i < numColumns; i ++) {
			min[i] = numRows;
		}
		// Initialize arrays for managing the visualization of the added energies.
		transformsCentralRunes = new Transform[] {
			transformsParentRunes[3, 4],
			transformsParentRunes[4, 4],
			transformsParentRunes[5, 4],
			transformsParentRunes[6, 4],
			transformsParentRunes[7, 4]
		};
		colorsCentralRunes = new Color[] {
			Color.green,
			new Color(0.3764f, 0.8274f, 0.9137f),
			Color.red,
			Color.yellow,
			Color.magenta
		};
	}

	// Set the probabilitiesRunesElements depending on the Background_quest.
	void setProbabilitiesRunesElements () {
		// Each background raises one element's weight to 22 and another to 18. The array is edited
		// in place, and any weight left unset keeps its inspector value.
		if (Singleton<Current_quest>.Instance.Quest.Background_quest == Quest.enum_background_quest.BEACH) {
			probabilitiesRunesElements[1] = 22;
			probabilitiesRunesElements[0] = 18;
		} else if (Singleton<Current_quest>.Instance.Quest.Background_quest == Quest.enum_background_quest.FOREST) {
			probabilitiesRunesElements[0] = 22;
			probabilitiesRunesElements[2] = 18;
		} else if (Singleton<Current_quest>.Instance.Quest.Background_quest == Quest.enum_background_quest.VOLCAN) {
			probabilitiesRunesElements[2] = 22;
			probabilitiesRunesElements[1] = 18;
		} else if (Singleton<Current_quest>.Instance.Quest.Background_quest == Quest.enum_background_quest.MONTAIN) {
			probabilitiesRunesElements[3] = 22;
			probabilitiesRunesElements[4] = 18;
		} else if (Singleton<Current_quest>.Instance.Quest.Background_quest == Quest.enum_background_quest.SWAMP) {
			probabilitiesRunesElements[4] = 22;
			probabilitiesRunesElements[3] = 18;
		}
	}

	// Generate rune types in such a way that there exists at least one possibility.
	IEnumerator generatePuzzleWithAtLeastOnePossibility (bool fallDown) {
		generateRuneTypesPuzzle();
		// The whole board is rerolled until some group reaches minNumRunesClickable. Each retry
		// yields, so repeated failures are spread across frames instead of stalling one.
		while (!checkRuneTypesPuzzleWithAtLeastOnePossibility()) {
			generateRuneTypesPuzzle();
			yield return null;
		}
		for (int i = 0; i < numColumns; i ++) {
			for (int j = 0; j < numRows; j ++) {
				activateRuneAtCoords(
					i, j, transformsRunes[i, j].gameObject, false, null, null, null, null, fallDown
				);
			}
		}
	}

	void generateRuneTypesPuzzle () {
		for (int i = 0; i < numColumns; i ++) {
			for (int j = 0; j < numRows; j ++) {
				generateRuneTypesAtCoords(i, j);
			}
		}
	}

	void generateRuneTypesAtCoords (int x, int y) {
		// Random.Range with ints excludes its upper bound, so randomInt runs from 0 to the total
		// minus one. For example, probabilities {22,18,20,20,20} give acProbability
		// {22,40,60,80,100}: values 0..21 pick GREEN and 22..39 pick BLUE.
		int randomInt = Random.Range(0, acProbability[acProbability.Length - 1]);
		for (int k = 0; k < probabilitiesRunesElements.Length; k ++) {
			if (randomInt < acProbability[k]) {
				// The index k maps to an element in the fixed order GREEN, BLUE, RED, WHITE,
				// BLACK, so probabilitiesRunesElements must follow that same order.
				switch (k) {
				case 0:
					generatedRunesTypes[x, y] = Element_enum.element.GREEN;
					break;
				case 1:
					generatedRunesTypes[x, y] = Element_enum.element.BLUE;
					break;
				case 2:
					generatedRunesTypes[x, y] = Element_enum.element.RED;
					break;
				case 3:
					generatedRunesTypes[x, y] = Element_enum.element.WHITE;
					break;
				case 4:
					generatedRunesTypes[x, y] = Element_enum.element.BLACK;
					break;
				default:
					break;
				}
				break;
			}
		}
	}

	bool checkRuneTypesPuzzleWithAtLeastOnePossibility () {
		bool foundMatchesFlickerMoreThanZero = false;
		int i = 0, j = 0;
		bool end = false;
		while (!end) {
			// Check ignores colliders, unlike Match, so runes that are still falling count toward
			// the possibility test.
			Check(generatedRunesTypes[i, j], i, j, foundMatch);
			if (foundMatch.Count < minNumRunesClickable) {
				foundMatch.RemoveRange(0, foundMatch.Count);
				// The scan goes up each column (j) and then moves to the next column, and it ends
				// after the top of the last column.
				if (i == numColumns - 1 && j == numRows - 1) {
					end = true;
				} if (j < numRows - 1) {
					j ++;
				} else if (j == numRows - 1 && i < numColumns) {
					j = 0;
					i ++;
				}
			} else {
				// Construct foundMatchFlicker.
				foundMatchFlicker = new List<int[]>(foundMatch.ToArray());
				foundMatch.RemoveRange(0, foundMatch.Count);
				foundMatchesFlickerMoreThanZero = true;
				end = true;
			}
		}
		return foundMatchesFlickerMoreThanZero;
	}

	// Find the group of all adjacent identical runes.
	void Check (Element_enum.element type, int x, int y, List<int[]> arrayFound) {
		if (x < 0 || x >= numColumns || y < 0 || y >= numRows) {
			return;
		}
		if (generatedRunesTypes[x, y] != type) {
			return;
		}
		for (int i = 0; i < arrayFound.Count; i ++) {
			if (x == arrayFound[i][0] && y == arrayFound[i][1]) {
				return;
			}
		}
		arrayFound.Add(new int[] {x, y});
		Check(type, x - 1, y, arrayFound);
		Check(type, x + 1, y, arrayFound);
		Check(type, x, y - 1, arrayFound);
		Check(type, x, y + 1, arrayFound);
	}

	void activateRuneAtCoords (
		int x, int y, GameObject runeGameObject, bool previouslyDisabled,
		Transform runeTransform, BoxCollider runeBoxCollider, CombatRuneCoords runeCombatRuneCoords,
		UISprite runeSpriteRunes, bool fallDown
	) {
		// Parent the rune game object.
		runeGameObject.transform.parent = transformsParentRunes[x, y];
		// Set the Transform[x, y], BoxCollider[x, y], CombatRuneCoords[x, y] and UISprite[x, y]
		// for rearranging the game objects later, for preparing
		// the prefabPuzzleRuneDestroyed animation and for showing the corresponding sprite.
		if (previouslyDisabled) {
			// Keep the disabled rune game object because the coordinates x and y are overwritten.
			transformsRunes[x, y] = runeTransform;
			spritesRunes[x, y] = runeSpriteRunes;
			boxCollidersRunes[x, y] = runeBoxCollider;
			combatRuneCoordsRunes[x, y] = runeCombatRuneCoords;
		}
		// Set position.
		if (fallDown) {
			// Falling runes start 300 local units above their slot, and fallDownRunes brings them
			// down to zero.
			transformsRunes[x, y].localPosition = originalPositionRunesFallDown;
		} else {
			transformsRunes[x, y].localPosition = Vector3.zero;
		}
		// Set alpha.
		spritesRunes[x, y].alpha = 1.0f;
		// Set CombatRuneCoordsRunes[x, y].
		combatRuneCoordsRunes[x, y].runeX = x;
		combatRuneCoordsRunes[x, y].runeY = y;
		combatRuneCoordsRunes[x, y].runeType = generatedRunesTypes[x, y];
		// Set the right sprite for the rune element.
		spritesRunes[x, y].spriteName = arraySpritesNamesRunes[(int)generatedRunesTypes[x, y]];
		// Finally activate it.
		runeGameObject.SetActive(true);
	}

	public void OnEnable () {
		StartCoroutine("waitAndResetCountFailedsClicks");
		StartCoroutine("waitAndPlayAnimation");
	}

	void OnDisable () {
		StopCoroutine("waitAndPlayAnimation");
		StopCoroutine("animationIncrementAndDescendAlpha");
		// Any hint runes that were dimmed mid-flicker are reset to full alpha so they do not stay
		// faded while the component is disabled.
		foreach (int[] indexesClickedRune in foundMatchFlicker) {
			spritesRunes[indexesClickedRune[0], indexesClickedRune[1]].alpha = 1.0f;
		}
		StopCoroutine("waitAndResetCountFailedsClicks");
		StopCoroutine("penalizeForFailedClicks");
		countFailedsClicks = 0;
		// This removes any active penalty cover, because stopping penalizeForFailedClicks skips
		// its own cleanup.
		Destroy(instancePrefabCoverPuzzle);
		coverPuzzle.SetActive(false);
	}

	// Manage a selected rune when we know it is enabled.
	public IEnumerator clickedRune (int x, int y, Element_enum.element runeType) {
		// Comprove if the boxCollidersRunes[x, y] is enabled.
		// Example: double clicked in Rune[0, 0].
		if (!boxCollidersRunes[x, y].enabled) {
			yield return null;
			yield break;
		}
		while (!semClickedRunes) {
			yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
		}
		// This is a semaphore. A second click waits in the loop above until this one has been
		// resolved, because both clicks share foundMatch.
		semClickedRunes = false;
		// Find a Match.
		Match(runeType, x, y, foundMatch);
		// Match stops at disabled colliders, so a group split by a falling rune can come up short
		// and count as a failed click.
		if (foundMatch.Count < minNumRunesClickable) {
			// Increment failedClicks and show text "miss 2/3".
			countFailedsClicks ++;
			visualCombat.showAddedEnergy(
				transformsParentRunes[x, y].transform,
				Singleton<LocaleManager>.Instance.getString("miss") + " " + countFailedsClicks.ToString() + "/" + maxFailedClicks.ToString(),
				Color.red,
				true
			);
			// Play an error sound.
			if (countFailedsClicks >= maxFailedClicks) {
				Singleton<AudioManager>.Instance.playSFX("fallo_panel_runas");
				StartCoroutine("penalizeForFailedClicks");
			} else {
				Singleton<AudioManager>.Instance.playSFX("error");
			}
			yield return null;
		} else {
			// Call the method of clicked combination of runes.
			if (scriptTutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickCombinationOfPuzzleRunes1) {
				scriptTutorial.clickedOneOfTwoCombinationsOfRunes();
			} else if (scriptTutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickCombinationOfPuzzleRunesSecondCombat) {
				scriptTutorial.clickedCombinationOfPuzzleRunesSecondCombat();
			}
			Color color = Color.white;
			if (runeType == Element_enum.element.GREEN) {
				CombatData.addEnergy(1, foundMatch.Count * scoreMultiplier);
				visualCombat.showEnergy(1);
				Singleton<AudioManager>.Instance.playSFX("rune_nature");
				color = Color.green;
			} else if (runeType == Element_enum.element.BLUE) {
				CombatData.addEnergy(2, foundMatch.Count * scoreMultiplier);
				visualCombat.showEnergy(2);
				Singleton<AudioManager>.Instance.playSFX("rune_water");
				color = Color.blue;
			} else if (runeType == Element_enum.element.RED) {
				CombatData.addEnergy(3, foundMatch.Count * scoreMultiplier);
				visualCombat.showEnergy(3);
				Singleton<AudioManager>.Instance.playSFX("rune_fire");
				color = Color.red;
			} else if (runeType == Element_enum.element.WHITE) {
				CombatData.addEnergy(4, foundMatch.Count * scoreMultiplier);
				visualCombat.showEnergy(4);
				Singleton<AudioManager>.Instance.playSFX("rune_light");
				color = Color.yellow;
			} else if (runeType == Element_enum.element.BLACK) {
				CombatData.addEnergy(5, foundMatch.Count * scoreMultiplier);
				visualCombat.showEnergy(5);
				Singleton<AudioManager>.Instance.playSFX("rune_dark");
				color = Color.magenta;
			}
			visualCombat.showAddedEnergy(
				transformsParentRunes[x, y].transform,
				(foundMatch.Count * scoreMultiplier).ToString(),
				color,
				false
			);
			// Remove and create.
			StartCoroutine(destroyAndCreateRunes(sortlistIndexesClickedRunes(foundMatch.ToArray())));
		}
		foundMatch.RemoveRange(0, foundMatch.Count);
		// This runs on both branches, so a failed click also releases the semaphore and leaves
		// foundMatch empty.
		semClickedRunes = true;
	}

	void Match (Element_enum.element type, int x, int y, List<int[]> arrayFound) {
		if (x < 0 || x >= numColumns || y < 0 || y >= numRows) {
			return;
		}
		if (generatedRunesTypes[x, y] != type) {
			return;
		}
		// Runes whose collider is disabled can not be part of the match.
		if (!boxCollidersRunes[x, y].enabled) {
			return;
		}
		// Control whether the coordinates are already in the List (no infinite recursion).
		for (int k = 0; k < arrayFound.Count; k ++) {
			if (x == arrayFound[k][0] && y == arrayFound[k][1]) {
				return;
			}
		}
		arrayFound.Add(new int[] {x, y});
		Match(type, x - 1, y, arrayFound);
		Match(type, x + 1, y, arrayFound);
		Match(type, x, y - 1, arrayFound);
		Match(type, x, y + 1, arrayFound);
	}

	// Returns a list sorted by decreasing row and then by increasing column.
	List<int[]> sortlistIndexesClickedRunes (int[][] arrayFoundMatch) {
		List<int[]> listIndexesClickedRunes = new List<int[]>(arrayFoundMatch);
		System.Comparison<int[]> comparison = delegate(int[] elem1, int[] elem2) {
			if (elem1[1] > elem2[1]) {
				// The comparator never returns 0. Match adds each coordinate only once, so equal
				// pairs are not expected.
				return -1; // elem1 < elem2. Decreasing order.
			}
			if (elem1[1] < elem2[1]) {
				return 1; // elem1 > elem2. Decreasing order.
			}
			if (elem1[0] < elem2[0]) {
				return -1; // elem1 < elem2.
			}
			return 1; // elem1 >= elem2.
		};
		listIndexesClickedRunes.Sort(comparison);
		return listIndexesClickedRunes;
	}

	IEnumerator destroyAndCreateRunes (List<int[]> listIndexesClickedRunes) {
		numberOfCoroutinesDestroyAndCreateRunesPlaying ++;
		StopCoroutine("waitAndPlayAnimation");
		// It is started by name with an argument so that OnDisable and other callers can stop it
		// by name. It also restores the hint runes, some of which may be among those about to be
		// destroyed.
		StartCoroutine("stopCoroutineAnimationIncrementAndDescendAlpha", listIndexesClickedRunes);
		List<int[]> listFallDownRunes = new List<int[]>();
		// From the biggest y in the list to the smallest.
		foreach (int[] indexesClickedRune in listIndexesClickedRunes) {
			listFallDownRunes = destroyAndCreateRune(indexesClickedRune[0], indexesClickedRune[1], listFallDownRunes);
		}
		// The board types are already updated at this point, so the possibility check below sees
		// the refilled board before the fall animation plays.
		foundMatch.RemoveRange(0, foundMatch.Count);
		// Check whether the new puzzle still has at least one possibility.
		bool atLeastOnePossibility = checkRuneTypesPuzzleWithAtLeastOnePossibility();
		// The columns with destroyed runes fall down.
		yield return StartCoroutine(fallDownRunes(listFallDownRunes));
		// The reset waits for the fall to finish so that the new board does not overlap runes that
		// are still moving.
		if (!atLeastOnePossibility) {
			yield return StartCoroutine(resetPuzzle());
		}
		numberOfCoroutinesDestroyAndCreateRunesPlaying --;
	}

	// Method that destroys a single rune, that is, disables
	// its collider, moves down the coordinates of the runes above it,
	// and generates a new rune on top of the column.
	List<int[]> destroyAndCreateRune (int x, int y, List<int[]> listFallDownRunes) {
		GameObject disabledRuneGameObject = null;
		// These references are captured before changeRuneCoords overwrites slot [x, y]. The same
		// GameObject is reused as the new top rune, so runes are never instantiated or destroyed
		// here.
		Transform disabledRuneTransform = transformsRunes[x, y];
		BoxCollider disabledRuneBoxCollider = boxCollidersRunes[x, y];
		CombatRuneCoords disabledRuneCombatRuneCoords = combatRuneCoordsRunes[x, y];
		UISprite disabledRuneSpriteRunes = spritesRunes[x, y];
		disabledRuneGameObject = disableRuneAndShowAnimationPuzzleRuneDestroyed(x, y, disabledRuneCombatRuneCoords);
		// From row 'y' to 'numRows - 2'.
		for (int i = y; i < numRows - 1; i ++) {
			// Set new Transforms, BoxColliders, CombatRuneCoords, UISprites and runeTypes
			// for the runes whose coordinates are changed.
			changeRuneCoords(x, i);
		}
		// Add the x value as the column that must fall down (if it is not already in the list).
		int listFallDownRunesAddedColumn = listFallDownRunes.FindIndex(indexes => indexes[0] == x);
		// Only one entry is kept per column, holding the lowest destroyed row. fallDownRunes moves
		// every row from that one up to the top.
		if (listFallDownRunesAddedColumn == -1) {
			listFallDownRunes.Add(new int[] {x, y});
		} else if (listFallDownRunes[listFallDownRunesAddedColumn][1] > y) {
			listFallDownRunes[listFallDownRunesAddedColumn][0] = x;
			listFallDownRunes[listFallDownRunesAddedColumn][1] = y;
		}
		// Create the new top rune of the column.
		generateRuneTypesAtCoords(x, numRows - 1);
		activateRuneAtCoords(
			x, numRows - 1, disabledRuneGameObject,
			// The previously disabled game objects are put in the top row.
			true, disabledRuneTransform, disabledRuneBoxCollider, disabledRuneCombatRuneCoords, disabledRuneSpriteRunes, true
		);
		return listFallDownRunes;
	}

	void changeRuneCoords (int x, int i) {
		// Transform column (row of the top Transform)
		transformsRunes[x, i] = transformsRunes[x, i + 1];
		// UISprite column (row of the top UISprite)
		spritesRunes[x, i] = spritesRunes[x, i + 1];
		// Rune types column (row of the top rune type)
		generatedRunesTypes[x, i] = generatedRunesTypes[x, i + 1];
		// BoxCollider column (row of the top BoxCollider)
		boxCollidersRunes[x, i] = boxCollidersRunes[x, i + 1];
		// Shifted runes stay unclickable until their column lands. fallDownRunes re-enables them.
		boxCollidersRunes[x, i].enabled = false;
		// CombatRuneCoords column (row of the top)
		combatRuneCoordsRunes[x, i] = combatRuneCoordsRunes[x, i + 1];
		// Only runeY changes, because a rune never leaves its column.
		combatRuneCoordsRunes[x, i].runeY = i;
		// Parent column (row of the top parent)
		transformsRunes[x, i].parent = transformsParentRunes[x, i];
	}

	// Disables the rune and plays the prefab puzzle rune destroyed animation
	// using the CombatRuneCoords of the disabled rune.
	GameObject disableRuneAndShowAnimationPuzzleRuneDestroyed (int x, int y, CombatRuneCoords combatRuneCoordsOfDisabledRune) {
		GameObject disabledRuneGameObject = disableRune(x, y);
		StartCoroutine(animationRuneDestroyed(disabledRuneGameObject, combatRuneCoordsOfDisabledRune));
		return disabledRuneGameObject;
	}

	GameObject disableRune (int x, int y) {
		GameObject disabledRuneGameObject = transformsRunes[x, y].gameObject;
		boxCollidersRunes[x, y].enabled = false;
		return disabledRuneGameObject;
	}

	// Shows a fading effect, colored by the element, where the rune was destroyed.
	IEnumerator animationRuneDestroyed (GameObject disabledRune, CombatRuneCoords combatRuneCoordsOfDisabledRune) {
		Vector3 position = disabledRune.transform.position;
		GameObject instance = Instantiate(prefabPuzzleRuneDestroyed, position, Quaternion.identity) as GameObject;
		instance.transform.parent = parentPrefabPuzzleRuneDestroyed;
		UIWidget widget = instance.GetComponent<UIWidget>();
		widget.depth = 2;
		if (combatRuneCoordsOfDisabledRune.runeType == Element_enum.element.GREEN) {
			widget.color = Color.green;
		} else if (combatRuneCoordsOfDisabledRune.runeType == Element_enum.element.BLUE) {
			widget.color = new Color(0f, 0.7334f, 1f);
		} else if (combatRuneCoordsOfDisabledRune.runeType == Element_enum.element.RED) {
			widget.color = Color.red;
		} else if (combatRuneCoordsOfDisabledRune.runeType == Element_enum.element.WHITE) {
			widget.color = Color.yellow;
		} else if (combatRuneCoordsOfDisabledRune.runeType == Element_enum.element.BLACK) {
			widget.color = Color.magenta;
		}
		UISprite sprite = instance.GetComponent<UISprite>();
		while (sprite.alpha > 0) {
			// At a rate of 6 per second, the fade from alpha 1 lasts about 1/6 s.
			sprite.alpha = Mathf.MoveTowards(sprite.alpha, 0, 6 * Time.deltaTime);
			yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
		}
		Destroy(instance);
	}

	// Resets the puzzle when there are no more possibilities: every element
	// gets 10 energy and a new puzzle falls down.
	IEnumerator resetPuzzle () {
		StopCoroutine("waitAndPlayAnimation");
		// A hint that began flickering during the fall stops, as the board it points at goes.
		StartCoroutine("stopCoroutineAnimationIncrementAndDescendAlpha", new List<int[]>());
		Singleton<AudioManager>.Instance.playSFX("attack_nature");
		Singleton<AudioManager>.Instance.playSFX("attack_water");
		Singleton<AudioManager>.Instance.playSFX("attack_fire");
		Singleton<AudioManager>.Instance.playSFX("attack_light");
		Singleton<AudioManager>.Instance.playSFX("attack_dark");
		// Disable all the runes. (They are enabled again when they have fallen down).
		for (int i = 0; i < numColumns; i ++) {
			for (int j = 0; j < numRows; j ++) {
				disableRune(i, j);
			}
		}
		// Energy ids start at 1. Index i - 1 reads the five central runes and colors, so
		// energyQuantities must have no more than 5 entries.
		for (int i = 1; i <= CombatData.energyQuantities.Length; i ++) {
			CombatData.addEnergy(i, 10);
			visualCombat.showEnergy(i);
			// The slots [3..7, 4] must exist, which needs at least 8 columns and 5 rows.
			visualCombat.showAddedEnergy(transformsCentralRunes[i - 1], "10", colorsCentralRunes[i - 1], false);
		}
		// Types are regenerated and every rune is repositioned 300 units up with fallDown true.
		// Row 0 is then listed for every column so the whole board falls.
		yield return StartCoroutine(generatePuzzleWithAtLeastOnePossibility(true));
		List<int[]> listFallDownRunes = new List<int[]>();
		for (int i = 0; i < numColumns; i ++) {
			listFallDownRunes.Add(new int[] {i, 0});
		}
		yield return StartCoroutine(fallDownRunes(listFallDownRunes));
	}

	// Moves down the columns in the list until they arrive to the base,
	// then enables the colliders of the runes that have fallen down.
	IEnumerator fallDownRunes (List<int[]> notArrivedColumns) {
		StartCoroutine("waitAndPlayAnimation");
		List<int[]> copyOfNotArrivedColumns = new List<int[]>(notArrivedColumns);
		for (int indexColumn = 0; indexColumn < notArrivedColumns.Count; indexColumn ++) {
			// min holds the lowest refill row per column. When overlapping destroy passes cover
			// the same column, only the pass whose start row equals min moves it, so the column is
			// not lerped twice in one frame.
			if (min[notArrivedColumns[indexColumn][0]] > notArrivedColumns[indexColumn][1]) {
				min[notArrivedColumns[indexColumn][0]] = notArrivedColumns[indexColumn][1];
			}
		}
		while (notArrivedColumns.Count > 0) {
			for (int indexColumn = 0; indexColumn < notArrivedColumns.Count; indexColumn ++) {
				bool columnArrived = false;
				// Moves to the bottom each not arrived column.
				int column = notArrivedColumns[indexColumn][0];
				// Column row with index numRows - 1.
				if (transformsRunes[column, numRows - 1].localPosition.y <= 2) {
					columnArrived = true;
					transformsRunes[column, numRows - 1].localPosition = Vector3.zero;
				} else if (min[notArrivedColumns[indexColumn][0]] == notArrivedColumns[indexColumn][1]) {
					transformsRunes[column, numRows - 1].localPosition = new Vector3(
						0,
						Mathf.Lerp(transformsRunes[column, numRows - 1].localPosition.y, 0, speed),
						0
					);
				}
				// Columns rows from indexes numRows - 2 to the one in which the Runes are destroyed.
				for (int j = numRows - 2; j >= notArrivedColumns[indexColumn][1]; j --) {
					if (columnArrived) {
						transformsRunes[column, j].localPosition = Vector3.zero;
					} else if (min[notArrivedColumns[indexColumn][0]] == notArrivedColumns[indexColumn][1]) {
						transformsRunes[column, j].localPosition = new Vector3(
							0,
							Mathf.Lerp(transformsRunes[column, j].localPosition.y, 0, speed),
							0
						);
					}
				}
				if (columnArrived) {
					// min is restored to numRows only by the pass that owned the column, so
					// another pass that is still running keeps control of it.
					if (min[notArrivedColumns[indexColumn][0]] == notArrivedColumns[indexColumn][1]) {
						// Every time a column arrives to the base, we must
						// set to numRows the min value of the column.
						min[notArrivedColumns[indexColumn][0]] = numRows;
					}
					// Remove this column from its list.
					notArrivedColumns.RemoveAt(indexColumn);
				}
			}
			// This holds the fall while Time.timeScale is 0, because Lerp by a fixed fraction
			// would otherwise keep moving the runes.
			while (Time.timeScale == 0.0f) {
				yield return null;
			}
			yield return null;
		}
		// Enable the colliders of the runes that have fallen down.
		for (int indexColumn = 0; indexColumn < copyOfNotArrivedColumns.Count; indexColumn ++) {
			// Colliders are enabled only after every listed column has landed, from the top down
			// to the lowest destroyed row.
			for (int j = numRows - 1; j >= copyOfNotArrivedColumns[indexColumn][1]; j --) {
				int column = copyOfNotArrivedColumns[indexColumn][0];
				boxCollidersRunes[column, j].enabled = true;
			}
		}
	}

	// Waits until the timer exists and then plays animationIncrementAndDescendAlpha().
	IEnumerator waitAndPlayAnimation () {
		// The hint waits for the timer to be shown and for the timer tutorial text to be
		// dismissed, then waits waitSecondsAmount more.
		while (!gameObjectTimer.activeSelf ||
				scriptTutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickTutorialTextShowTimer) {
			yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
		}
		yield return new WaitForSeconds(waitSecondsAmount);
		StartCoroutine("animationIncrementAndDescendAlpha");
	}

	// Takes the runes in foundMatchFlicker
	// and decrements and increments their alphas endlessly.
	IEnumerator animationIncrementAndDescendAlpha () {
		float alpha = 1.0f;
		// The sprites are captured once at the start. Runes that change slot later keep flickering
		// by their old references until the coroutine is restarted.
		UISprite[] uiSpritesFoundMatch = new UISprite[foundMatchFlicker.Count];
		for (int indexElement = 0; indexElement < foundMatchFlicker.Count; indexElement ++) {
			uiSpritesFoundMatch[indexElement] = spritesRunes[
				foundMatchFlicker[indexElement][0],
				foundMatchFlicker[indexElement][1]
			];
		}
		while (true) {
			// Animation Descend.
			while (alpha > 0.1f) {
				alpha = Mathf.MoveTowards(alpha, 0.1f, velocityAnimationIncrementAndDescendAlpha * Time.deltaTime);
				foreach (UISprite uiSprite in uiSpritesFoundMatch) {
					uiSprite.alpha = alpha;
				}
				yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
			}
			// Animation Increment.
			while (alpha < 1.0f) {
				alpha = Mathf.MoveTowards(alpha, 1.0f, velocityAnimationIncrementAndDescendAlpha * Time.deltaTime);
				foreach (UISprite uiSprite in uiSpritesFoundMatch) {
					uiSprite.alpha = alpha;
				}
				yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
			}
		}
	}

	// Stop the coroutine animationIncrementAndDescendAlpha and restore the alphas
	// of the flickering runes: at once if they were clicked or the list is empty,
	// otherwise incrementing them gradually.
	IEnumerator stopCoroutineAnimationIncrementAndDescendAlpha (List<int[]> listIndexesClickedRunes) {
		StopCoroutine("animationIncrementAndDescendAlpha");
		UISprite[] uiSpritesFoundMatch = new UISprite[foundMatchFlicker.Count];
		for (int indexElement = 0; indexElement < foundMatchFlicker.Count; indexElement ++) {
			uiSpritesFoundMatch[indexElement] = spritesRunes[
				foundMatchFlicker[indexElement][0],
				foundMatchFlicker[indexElement][1]
			];
		}
		// foundMatchFlicker[0] is read whenever the clicked list is not empty, so the hint list is
		// expected to hold at least one entry. If the hint group was clicked, its runes are being
		// destroyed, so they are reset at once instead of faded back.
		if (listIndexesClickedRunes.Exists(indexes => indexes[0] == foundMatchFlicker[0][0] && indexes[1] == foundMatchFlicker[0][1]) ||
			listIndexesClickedRunes.Count == 0) {
			foreach (UISprite uiSprite in uiSpritesFoundMatch) {
				uiSprite.alpha = 1.0f;
			}
		} else {
			// Animation Increment.
			float alpha = uiSpritesFoundMatch[0].alpha;
			while (alpha < 1.0f) {
				alpha = Mathf.MoveTowards(alpha, 1.0f, velocityAnimationIncrementAndDescendAlpha * Time.deltaTime);
				foreach (UISprite uiSprite in uiSpritesFoundMatch) {
					uiSprite.alpha = alpha;
				}
				yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
			}
		}
	}

	// Resets the failed clicks every secondsToResetFailedClicks seconds.
	IEnumerator waitAndResetCountFailedsClicks () {
		while (true) {
			// The count is cleared at the start of each period, so misses only accumulate within
			// one secondsToResetFailedClicks window.
			countFailedsClicks = 0;
			yield return new WaitForSeconds(secondsToResetFailedClicks);
		}
	}

	// The player will be penalized during penalizeSeconds seconds. We put a cover on screen
	// in order to stop the player from clicking runes.
	IEnumerator penalizeForFailedClicks () {
		// The reset is stopped so the miss count is not cleared while the penalty lasts. It is
		// restarted after the cover is removed.
		StopCoroutine("waitAndResetCountFailedsClicks");
		StopCoroutine("waitAndPlayAnimation");
		// The empty list takes the branch that restores the hint runes to full alpha at once.
		StartCoroutine("stopCoroutineAnimationIncrementAndDescendAlpha", new List<int[]>());
		coverPuzzle.SetActive(true);
		instancePrefabCoverPuzzle = Instantiate(prefabCoverPuzzle, Vector3.zero, Quaternion.identity) as GameObject;
		yield return new WaitForSeconds(penalizeSeconds);
		Destroy(instancePrefabCoverPuzzle);
		coverPuzzle.SetActive(false);
		StartCoroutine("waitAndResetCountFailedsClicks");
		StartCoroutine("waitAndPlayAnimation");
	}

	// Enables or disables the colliders of all the runes.
	public void setEnabledAllRunesColliders (bool value) {
		for (int i = 0; i < numColumns; i ++) {
			for (int j = 0; j < numRows; j ++) {
				boxCollidersRunes[i, j].enabled = value;
			}
		}
	}

	// Generate rune types in a specific way for the combinations of runes tutorial.
	void generatePuzzleTutorial () {
		Element_enum.element elementtype;
		// Index 0 picks RED and 1 picks GREEN. Any other value picks BLUE.
		if (StoryModeScreenManager.indexChoosedRunemal == 0) {
			elementtype = Element_enum.element.RED;
		} else if (StoryModeScreenManager.indexChoosedRunemal == 1) {
			elementtype = Element_enum.element.GREEN;
		} else {
			elementtype = Element_enum.element.BLUE;
		}
		// The hint group is built by hand here instead of by
		// checkRuneTypesPuzzleWithAtLeastOnePossibility, so the flicker highlights the scripted
		// group.
		foundMatchFlicker = new List<int[]>();
		for (int i = 0; i < numColumns; i ++) {
			for (int j = 0; j < numRows; j ++) {
				if (j == 0) {
					if (i == 3 || i == 4) {
						generatedRunesTypes[i, j] = Element_enum.element.BLACK;
					} else if (i == 2 || i == 5) {
						generatedRunesTypes[i, j] = Element_enum.element.WHITE;
					} else {
						generateRuneTypesAtCoords(i, j);
					}
				} else if (j == 1) {
					generatedRunesTypes[i, j] = Element_enum.element.BLACK;
				} else if (j == 2) {
					if (i < 3 || i > 6) {
						generatedRunesTypes[i, j] = Element_enum.element.WHITE;
					} else if (i == 3) {
						generatedRunesTypes[i, j] = elementtype;
					} else if (i == 4 || i == 5) {
						generatedRunesTypes[i, j] = Element_enum.element.WHITE;
					} else if (i == 6) {
						generatedRunesTypes[i, j] = elementtype;
					}
				} else if (i == 3) {
					if (j == 3 || j == 5) {
						generatedRunesTypes[i, j] = Element_enum.element.WHITE;
					} else if (j == 4 || j == 6) {
						generatedRunesTypes[i, j] = Element_enum.element.BLACK;
					} else if (j == 7) {
						generatedRunesTypes[i, j] = elementtype;
					} else {
						generateRuneTypesAtCoords(i, j);
					}
				} else if (i == 4) {
					if (j == 3 || j == 4 || j == 5 || j == 6) {
						generatedRunesTypes[i, j] = elementtype;
						// [4,3..6] and [5,3..4] make the scripted six-rune group of the chosen
						// element.
						foundMatchFlicker.Add(new int[] {i, j});
					} else if (j == 7) {
						generatedRunesTypes[i, j] = Element_enum.element.WHITE;
					} else {
						generateRuneTypesAtCoords(i, j);
					}
				} else if (i == 5) {
					if (j == 3 || j == 4) {
						generatedRunesTypes[i, j] = elementtype;
						foundMatchFlicker.Add(new int[] {i, j});
					} else if (j == 5) {
						generatedRunesTypes[i, j] = Element_enum.element.BLACK;
					} else if (j == 6) {
						generatedRunesTypes[i, j] = Element_enum.element.WHITE;
					} else {
						generateRuneTypesAtCoords(i, j);
					}
				} else if (i == 6) {
					if (j == 3 || j == 4) {
						generatedRunesTypes[i, j] = Element_enum.element.WHITE;
					} else if (j == 5) {
						generatedRunesTypes[i, j] = elementtype;
					} else {
						generateRuneTypesAtCoords(i, j);
					}
				} else {
					generateRuneTypesAtCoords(i, j);
				}
			}
		}
		for (int i = 0; i < numColumns; i ++) {
			for (int j = 0; j < numRows; j ++) {
				activateRuneAtCoords(
					i, j, transformsRunes[i, j].gameObject, false, null, null, null, null, false
				);
			}
		}
	}

	public void generatePuzzleTutorialGaltazo () {
		Element_enum.element elementtype;
		if (StoryModeScreenManager.indexChoosedRunemal == 0) {
			elementtype = Element_enum.element.RED;
		} else if (StoryModeScreenManager.indexChoosedRunemal == 1) {
			elementtype = Element_enum.element.GREEN;
		} else {
			elementtype = Element_enum.element.BLUE;
		}
		foundMatchFlicker = new List<int[]>();
		for (int i = 0; i < numColumns; i ++) {
			for (int j = 0; j < numRows; j ++) {
				if (j == 0) {
					generatedRunesTypes[i, j] = Element_enum.element.BLACK;
					// The whole bottom row is BLACK and is used as the hint group.
					foundMatchFlicker.Add(new int[] {i, j});
				} else if (j == 1) {
					generateRuneTypesAtCoords(i, j);
					// Random runes that come up BLACK are swapped for the chosen element, so the
					// only BLACK runes are the scripted ones.
					if (generatedRunesTypes[i, j] == Element_enum.element.BLACK) {
						generatedRunesTypes[i, j] = elementtype;
					}
				} else if (j == 2) {
					generatedRunesTypes[i, j] = Element_enum.element.BLACK;
				} else if (j == 3 && i <= 3) {
					generatedRunesTypes[i, j] = Element_enum.element.BLACK;
				} else if (i >= 2 && i <= 8) {
					generatedRunesTypes[i, j] = Element_enum.element.BLACK;
				} else {
					generateRuneTypesAtCoords(i, j);
					if (generatedRunesTypes[i, j] == Element_enum.element.BLACK) {
						generatedRunesTypes[i, j] = elementtype;
					}
				}
			}
		}
		for (int i = 0; i < numColumns; i ++) {
			for (int j = 0; j < numRows; j ++) {
				activateRuneAtCoords(
					i, j, transformsRunes[i, j].gameObject, false, null, null, null, null, false
				);
			}
		}
	}
}
