/*
 * Builds the end-of-quest results screen. Awake pairs the name labels, fills the reward grid from
 * End_quest coins, crystals and objects, then fills one slot per User team member and shows
 * victory or defeat. On victory a coroutine chain runs: showLootQuest waits (in the first-combat
 * tutorial, until tutorialText0Clicked is set), then plays each combat in turn through
 * showLootQuestCombat. That method resets every bar and starts one bar animation per alive member,
 * and each animation walks the member's Won_experience entries through increaseExperienceBar,
 * which updates level labels and replays the level-up object. A looping sound coroutine is guarded
 * by semSoundIncreaseBar and stopped after the quest's last combat.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ExpScreenManager : MonoBehaviour {

	/// <summary>
	/// Heading label, set to the localized "victory" or "defeat" string in initializeTeamExp.
	/// </summary>
	public UILabel tittle;
	public SetEnabledButton	scriptSetEnabledButtonButtonShare;
	public OnClickButtonSeeRewards scriptOnClickButtonSeeRewards;

	public UILabel labelIndexCombat;

	/// <summary>
	/// Six slot roots are expected: slots from Team.Count up to index 5 are deactivated, and slot 1
	/// is made transparent during the first-combat tutorial.
	/// </summary>
	public GameObject[] teamExp;
	/// <summary>
	/// Each transform must carry a UILabel and a child named "BackgroundName" with another UILabel;
	/// Awake pairs them into labelsNames.
	/// </summary>
	public Transform[] transformsNames;
	/// <summary>
	/// Indexed [slot][0 = front label, 1 = BackgroundName label]; both get the name, but only index
	/// 1 gets the element color.
	/// </summary>
	private UILabel[][] labelsNames;
	/// <summary>
	/// Portraits per slot. Their child UILabels become that slot's level labels, and their shader
	/// switches between greyShader and transparentColored to mark dead or alive.
	/// </summary>
	public UITexture[] textures;

	public Shader greyShader;
	public Shader transparentColored;

	/// <summary>
	/// Indexed by team slot, parallel to textures and spriteProgressBarExp.
	/// </summary>
	public UIProgressBar[] progressBarExp;
	public UISprite[] spriteProgressBarExp;

	/// <summary>
	/// Per-slot level-up objects, which showAnimationLevelUp deactivates and reactivates to replay.
	/// </summary>
	public GameObject[] gameObjectsLevelUp;

	/// <summary>
	/// Filled in initializeTeamExp from every UILabel under each portrait; increaseExperienceBar
	/// writes the new level into all of them.
	/// </summary>
	public UILabel[][] labelsLevels;
	/// <summary>
	/// Written only by increaseExperienceBar when it is called with indexRunemalTeam of -1 and a
	/// newLevel other than -1.
	/// </summary>
	public UILabel labelUserLevel;

	/// <summary>
	/// Total seconds a member's bar takes to show all its experience for one combat. Each level
	/// entry gets a share scaled by percentOfExp, and showLootQuestCombat waits this long before
	/// the next combat.
	/// </summary>
	public float secondsToIncreaseExperienceBar;

	public GameObject gameObjectGrid;
	public UIPanel panel;
	public GameObject prefabReward;
	public GameObject prefabScrollViewEmptyElement;

	/// <summary>
	/// Set by soundIncreaseBar and cleared by stopCoroutineAndsetSemSoundIncreaseBat; it also
	/// decides whether the level-up sound plays.
	/// </summary>
	public bool semSoundIncreaseBar = false;

	public GameObject gameObjectTutorialText0;
	public GameObject gameObjectTutorialText1;
	/// <summary>
	/// Polled each frame by showLootQuest during the first-combat tutorial; the bars do not start
	/// until it becomes true.
	/// </summary>
	public bool tutorialText0Clicked = false;

	//StartQuestTutorial
	public GameObject gameObjectTutorialText0SecondCombat;
	public GameObject gameObjectTutorialText1SecondCombat;

	/// <summary>
	/// These two and scriptOnClickButtonSeeRewards are handed to Server_api in Awake.
	/// </summary>
	public OnClickButtonLoadLevel scriptOnClickButtonLoadLevelSkipCapture;
	public OnClickButtonLoadLevel scriptOnClickButtonLoadLevelCaptured;

	/// <summary>
	/// Order matters: labelsNames must exist before initializeTeamExp reads it, and
	/// initializeTeamExp may start the loot coroutine.
	/// </summary>
	void Awake () {		
		labelsNames = new UILabel[transformsNames.Length][];
		for (int i = 0; i < transformsNames.Length; i++) {
			// Requires a child named "BackgroundName" under every name transform.
			labelsNames[i] = new UILabel[2]{transformsNames[i].GetComponent<UILabel>(), transformsNames[i].FindChild("BackgroundName").GetComponent<UILabel>()};
		}

		initializeUserRewards();

		initializeTeamExp();

		if (Singleton<User>.Instance.Tutorial_step == User.Tutorial_step_enum.FIRST_COMBAT) {
			// Hides the second slot by alpha only; the object stays active.
			teamExp[1].GetComponent<UIWidget>().alpha = 0;
			// Shows the first tutorial text; step 1 follows from showAnimationLevelUp after a
			// level-up.
			configureTutorialFirstQuest(0);
		}

		Singleton<Server_api>.Instance.scriptOnClickButtonSeeRewards = scriptOnClickButtonSeeRewards;

		Singleton<Server_api>.Instance.scriptOnClickButtonLoadLevelSkipCapture = scriptOnClickButtonLoadLevelSkipCapture;
		Singleton<Server_api>.Instance.scriptOnClickButtonLoadLevelCaptured = scriptOnClickButtonLoadLevelCaptured;
	}

	/// <summary>
	/// Steps 0 and 1 activate the matching text, and any other step does nothing; an earlier text
	/// is not hidden.
	/// </summary>
	public void configureTutorialFirstQuest(int step) {
		if (step == 0) {
			gameObjectTutorialText0.SetActive(true);
		} else if (step == 1) {
			gameObjectTutorialText1.SetActive(true);
		}
	}

	/// <summary>
	/// Same step handling as configureTutorialFirstQuest, for the second-combat texts.
	/// </summary>
	public void configureTutorialSecondQuest(int step) {
		if (step == 0) {
			gameObjectTutorialText0SecondCombat.SetActive(true);
		} else if (step == 1) {
			gameObjectTutorialText1SecondCombat.SetActive(true);
		}
	}
	
	/// <summary>
	/// Slots are indexed by team position, so textures, labelsNames, progressBarExp and
	/// spriteProgressBarExp need at least Team.Count entries.
	/// </summary>
	void initializeTeamExp () {	
		// Initialize labels
		labelsLevels = new UILabel[Singleton<User>.Instance.Team.Count][];
		for (int i = 0; i < Singleton<User>.Instance.Team.Count; i++) {
			labelsLevels[i] = textures[i].transform.GetComponentsInChildren<UILabel>();
			foreach (UILabel label in labelsNames[i]) {
				label.text = Singleton<User>.Instance.Team[i].Name;
			}
			// Only the BackgroundName label is tinted with the element color.
			labelsNames[i][1].color = Singleton<User>.Instance.Team[i].Element_color;
			// Portraits
			Singleton<ResourceManager>.Instance.setRunemalImage(textures[i], Singleton<User>.Instance.Team[i].Runemal_id, ResourceManager.RunemalImageType.PORTRAIT);
			// Levels
			foreach (UILabel label in labelsLevels[i]) {
				label.text = Singleton<User>.Instance.Team[i].Level.ToString();
			}
		}

		// Disable Share button if it is a tutorial Quest
		if (Singleton<Current_quest>.Instance.Quest.Id==0 || Singleton<Current_quest>.Instance.Quest.Id==12 || 
			Singleton<Current_quest>.Instance.Quest.Id==23 || Singleton<Current_quest>.Instance.Quest.Id==34 || 
			Singleton<Current_quest>.Instance.Quest.Id==45 || Singleton<Current_quest>.Instance.Quest.Id==56)
			scriptSetEnabledButtonButtonShare.disable();
		
		// Defeat path: every portrait is greyed, bars stay as they are, share is disabled, the
		// see-rewards button is set to load a level, and no animation coroutine starts.
		if (Singleton<Information_turn>.Instance.Died_user_runemals) {
			tittle.text = Singleton<LocaleManager>.Instance.getString("defeat");
			labelIndexCombat.gameObject.SetActive(false);
			scriptOnClickButtonSeeRewards.onClickButtonLoadLevel = true;
			for (int i = 0; i < Singleton<User>.Instance.Team.Count; i++) {
				setAliveRunemalInTeam(false, i);
			}
			scriptSetEnabledButtonButtonShare.disable();
		} else {
			tittle.text = Singleton<LocaleManager>.Instance.getString("victory");
			scriptOnClickButtonSeeRewards.onClickButtonLoadLevel = false;
			for (int i = 0; i < Singleton<User>.Instance.Team.Count; i++) {
				setAliveRunemalInTeam(Singleton<End_quest>.Instance.Runemals_won_experience_combats[0].Runemals_won_experience[i].Alive, i);
				// ProgressBar exp
				float exp = Singleton<End_quest>.Instance.Runemals_won_experience_combats[0].Runemals_won_experience[i].Won_experience[0].Experience;
				float maxExp = Singleton<End_quest>.Instance.Runemals_won_experience_combats[0].Runemals_won_experience[i].Won_experience[0].Max_experience;
				// Starting state comes from combat 0's first entry: Experience 30 with
				// Max_experience 120 sets the bar to 0.25.
				progressBarExp[i].value = exp / maxExp;
			}
			// Started only on victory; it keeps running after Awake returns.
			StartCoroutine(showLootQuest());				
		}
		// Disable other teamExp
		for (int i = Singleton<User>.Instance.Team.Count; i < 6; i++) {
			// The bound of 6 matches the slot count: with a team of 4, slots 4 and 5 are
			// deactivated.
			teamExp[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Dead members get greyShader and the black-and-white bar sprite; alive members get the normal
	/// pair.
	/// </summary>
	private void setAliveRunemalInTeam (bool alive, int indexRunemalTeam) {
		if (alive) {
			textures[indexRunemalTeam].shader = transparentColored;
			spriteProgressBarExp[indexRunemalTeam].spriteName = "ExpBar";
		} else {
			textures[indexRunemalTeam].shader = greyShader;
			spriteProgressBarExp[indexRunemalTeam].spriteName = "ExpBar_BW";
		}
	}

	IEnumerator showLootQuest () {
		if (Singleton<User>.Instance.Tutorial_step == User.Tutorial_step_enum.FIRST_COMBAT) {
			// Checked once per frame until tutorialText0Clicked becomes true.
			while (!tutorialText0Clicked) {
				yield return new WaitForEndOfFrame();
			}
		} else {
			// Outside the tutorial, waits a single frame.
			yield return null;
		}

		// Wait before starting to increase exp bars
		yield return new WaitForSeconds(0.05f);

		// For each combat
		for (int indexCombat = 0; indexCombat < Singleton<End_quest>.Instance.Runemals_won_experience_combats.Length; indexCombat++) {
			// Each combat, including its closing wait, finishes before the next one starts, so
			// combats play in sequence.
			yield return StartCoroutine(showLootQuestCombat(indexCombat));
		}
	}
	
	/// <summary>
	/// Resets every member's bar to this combat's first Won_experience entry, then starts alive
	/// members' bar animations in parallel without waiting on them. The closing wait of
	/// secondsToIncreaseExperienceBar matches the time each bar is given.
	/// </summary>
	IEnumerator showLootQuestCombat (int indexCombat) {
		// Runs alongside the bars and is not awaited.
		StartCoroutine(showNextCombatAnimation(indexCombat));
		// For each runemal in team
		for (int indexRunemalTeam = 0; indexRunemalTeam < Singleton<End_quest>.Instance.Runemals_won_experience_combats[indexCombat].Runemals_won_experience.Length; indexRunemalTeam++) {
			// Initialize values
			float oldValue = Singleton<End_quest>.Instance.Runemals_won_experience_combats[indexCombat].Runemals_won_experience[indexRunemalTeam].Won_experience[0].Experience;
			float maxValueAtCurrentLevel = Singleton<End_quest>.Instance.Runemals_won_experience_combats[indexCombat].Runemals_won_experience[indexRunemalTeam].Won_experience[0].Max_experience;
			progressBarExp[indexRunemalTeam].value = oldValue / maxValueAtCurrentLevel;
			setAliveRunemalInTeam(Singleton<End_quest>.Instance.Runemals_won_experience_combats[indexCombat].Runemals_won_experience[indexRunemalTeam].Alive, indexRunemalTeam);
			// Dead members keep their reset bar and grey look for this combat.
			if (Singleton<End_quest>.Instance.Runemals_won_experience_combats[indexCombat].Runemals_won_experience[indexRunemalTeam].Alive) {
				StartCoroutine(increaseExperienceBarRunemalInTeam(indexCombat, indexRunemalTeam));
			}
		}
		yield return new WaitForSeconds(secondsToIncreaseExperienceBar);
	}

	/// <summary>
	/// The label appears at double size and shrinks to 1 at 6 units per second, so it settles in
	/// about 1/6 s.
	/// </summary>
	IEnumerator showNextCombatAnimation (int indexCombat) {
		labelIndexCombat.gameObject.SetActive(false);
		float scale = 2;
		labelIndexCombat.transform.localScale = new Vector3(scale, scale, 1);
		// The shown number is 1-based: indexCombat 0 shows the localized word followed by 1.
		labelIndexCombat.text = Singleton<LocaleManager>.Instance.getString("combat") + " " + (indexCombat+1);
		labelIndexCombat.gameObject.SetActive(true);

		// Animation
		while (scale>1) {
			scale = Mathf.MoveTowards(scale, 1, 6 * Time.deltaTime);
			labelIndexCombat.transform.localScale = new Vector3(scale, scale, 1);
			yield return null;
		}
	}

	/// <summary>
	/// Splits the bar time across the member's level entries in proportion to the experience gained
	/// in each.
	/// </summary>
	IEnumerator increaseExperienceBarRunemalInTeam (int indexCombat, int indexRunemalTeam) {		
		// Calculate won experience total
		int totalWonExperience = 0;
		foreach (Response_experience experience in Singleton<End_quest>.Instance.Runemals_won_experience_combats[indexCombat].Runemals_won_experience[indexRunemalTeam].Won_experience) {
			// Sum of per-level gains; for example, entries 80→100 and 0→30 give 20 + 30 = 50.
			totalWonExperience += experience.Experience_won - experience.Experience;
		}
		// If it is the first combat then play sound
		if (indexCombat == 0) {
			// Started by name so that StopCoroutine("soundIncreaseBar") can halt it. Only combat 0
			// starts it, and the guard in soundIncreaseBar keeps a single loop running across
			// members.
			StartCoroutine("soundIncreaseBar");
		}
		// Increase progress bar
		for (int indexLevel = 0; indexLevel < Singleton<End_quest>.Instance.Runemals_won_experience_combats[indexCombat].Runemals_won_experience[indexRunemalTeam].Won_experience.Length; indexLevel++) {
			float oldValue = Singleton<End_quest>.Instance.Runemals_won_experience_combats[indexCombat].Runemals_won_experience[indexRunemalTeam].Won_experience[indexLevel].Experience;
			float maxValueAtCurrentLevel = Singleton<End_quest>.Instance.Runemals_won_experience_combats[indexCombat].Runemals_won_experience[indexRunemalTeam].Won_experience[indexLevel].Max_experience;
			float newValue = Singleton<End_quest>.Instance.Runemals_won_experience_combats[indexCombat].Runemals_won_experience[indexRunemalTeam].Won_experience[indexLevel].Experience_won;
			// Continuing the example, the first entry gets 20/50 = 0.4 of the time and the second
			// gets 0.6.
			float percentOfExp = (newValue - oldValue) / totalWonExperience;
			// Level + 1 goes into the level labels once this entry fills its bar.
			int nextLevel = Singleton<End_quest>.Instance.Runemals_won_experience_combats[indexCombat].Runemals_won_experience[indexRunemalTeam].Won_experience[indexLevel].Level + 1;
			// Awaited, so one member's levels animate in order.
			yield return StartCoroutine(increaseExperienceBar(oldValue, maxValueAtCurrentLevel, newValue, progressBarExp[indexRunemalTeam], gameObjectsLevelUp[indexRunemalTeam], percentOfExp, indexRunemalTeam, nextLevel));
		}
		// Reset sound
		if (indexCombat==Singleton<Current_quest>.Instance.Quest.Num_combats-1) {
			stopCoroutineAndsetSemSoundIncreaseBat();
		}
	}
	
	/// <summary>
	/// Moves value from oldValue toward newValue at a rate that covers the difference in the
	/// allotted seconds, writing value / maxValue to the bar each frame. Example: 80→100 with
	/// secondsToIncreaseExperienceBar 1 and percentOfExp 0.4 gives 0.4 s and 20 / 0.4 = 50 units
	/// per second.
	/// </summary>
	public IEnumerator increaseExperienceBar (float oldValue, float maxValue, float newValue, UIProgressBar progressBar, GameObject levelUp, float percentOfExp, int indexRunemalTeam, int newLevel) {
		float value = oldValue;
		progressBar.value = value / maxValue;
		float difference = newValue - oldValue;
		float seconds = (secondsToIncreaseExperienceBar * percentOfExp);
		float inc = difference / seconds;
		float time = Time.time;
		// The loop ends on elapsed time, not on value. MoveTowards stops at newValue, so any extra
		// frames just hold the bar there.
		while (seconds > Time.time - time) {			
			value = Mathf.MoveTowards(value, newValue, inc * Time.deltaTime);
			// SHOW LEVEL UP
			if ((value >= maxValue) && (newValue >= maxValue))	{
				StartCoroutine(showAnimationLevelUp(levelUp));
				// An index of -1 selects the user level label instead of a team slot.
				if (indexRunemalTeam != -1) {
					// LABEL LEVEL UP RUNEMALS
					foreach (UILabel labelLevel in labelsLevels[indexRunemalTeam]) {
						labelLevel.text = newLevel.ToString();
					}
				} else {
					if (newLevel != -1) {
						// LABEL LEVEL UP USER
						labelUserLevel.text = Singleton<LocaleManager>.Instance.getString("button_20") + " " + newLevel;
					}
				}
			}
			// Set percent to bars
			progressBar.value = value / maxValue;
			yield return null;
		}
	}

	/// <summary>
	/// Plays "get_exp" every 0.15 s while semSoundIncreaseBar stays true; a second start while the
	/// loop is running returns after one frame.
	/// </summary>
	IEnumerator soundIncreaseBar () {
		if (!semSoundIncreaseBar) {
			semSoundIncreaseBar = true;
			// Play sound "runemals gets exp"
			while (semSoundIncreaseBar) {
				Singleton<AudioManager>.Instance.playSFX("get_exp");
				yield return new WaitForSeconds(0.15f);
			}
		} else {
			yield return null;
		}
	}

	/// <summary>
	/// Clearing the flag also ends the loop at its next check.
	/// </summary>
	public void stopCoroutineAndsetSemSoundIncreaseBat () {
		semSoundIncreaseBar = false;
		StopCoroutine("soundIncreaseBar");
	}

	/// <summary>
	/// Does nothing for a null levelUp. Deactivating the object and reactivating it two
	/// end-of-frame waits later restarts whatever plays when it is enabled.
	/// </summary>
	IEnumerator showAnimationLevelUp (GameObject levelUp) {
		if (levelUp != null) {
			levelUp.SetActive(false);
			// Wait two frames before playing LevelUp animation to avoid problems with sound interruption
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			levelUp.SetActive(true);
			// Play sound "Level-up"
			if (semSoundIncreaseBar) {
				Singleton<AudioManager>.Instance.playSFX("level_up");
			}
			// LevelUp -> second_combat
			if (Singleton<User>.Instance.Tutorial_step == User.Tutorial_step_enum.FIRST_COMBAT) {
				configureTutorialFirstQuest(1);
			}
		}
	}
	
	/// <summary>
	/// Adds one prefabReward each for coins and crystals when above zero, then one per End_quest
	/// object; each prefab needs children named Sprite and Label.
	/// </summary>
	private void initializeUserRewards () {
		panel.UpdateAnchors();
		if (Singleton<End_quest>.Instance.Coins > 0) {
			GameObject rewardCoins = NGUITools.AddChild(gameObjectGrid, prefabReward);
			rewardCoins.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "coinsLarge";
			rewardCoins.transform.FindChild("Label").GetComponent<UILabel>().text = "" + Singleton<End_quest>.Instance.Coins;
		}
		if (Singleton<End_quest>.Instance.Crystals > 0) {
			GameObject rewardCrystals = NGUITools.AddChild(gameObjectGrid, prefabReward);
			rewardCrystals.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "shopCrisals1";
			rewardCrystals.transform.FindChild("Label").GetComponent<UILabel>().text = "" + Singleton<End_quest>.Instance.Crystals;
		}
		if (Singleton<End_quest>.Instance.Objects != null) {
			foreach (Runemals_object_end_quest endQuestObject in Singleton<End_quest>.Instance.Objects) {
				// Local copy captured by the lambda below.
				Runemals_object_end_quest obj = endQuestObject;
				GameObject reward = NGUITools.AddChild(gameObjectGrid, prefabReward);
				// The catalog entry must match on both type (compared as int) and subtype; it
				// supplies the sprite name.
				Runemals_object runemalsObject = Array.Find(Singleton<Runemals_objects>.Instance.Array_objects, x => (int)x.Type_object == obj.Type_object && x.Subtype == obj.Subtype);
				reward.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = runemalsObject.Sprite_name;
				reward.transform.FindChild("Label").GetComponent<UILabel>().text = obj.Quantity.ToString();
			}
		}
	}
}
