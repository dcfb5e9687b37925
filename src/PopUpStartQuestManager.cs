/*
 * Fills and shows the popup for one quest. It passes the index to the choose button, sets the name
 * and energy cost, shows one difficulty marker per difficulty point and shows the reward icons.
 * configureGameObjectInside then shows the inner content only when the user has enough energy and
 * a non-empty team with no runemal at 0 HP.
 */
using UnityEngine;
using System;
using SampleClassLibrary;

public class PopUpStartQuestManager : MonoBehaviour {
	
	public OnClickButtonChooseQuest scriptOnClickButtonChooseQuest;
	public UILabel labelName;
	public UILabel labelEnergy;
	public GameObject[] gameObjectsDifficulty;
	public UISprite[] spritesRewards;
	public GameObject gameObjectInside;
	private Quest quest;

	public void enableAndConfigure (int indexQuest) {
		scriptOnClickButtonChooseQuest.indexQuest = indexQuest;
		quest = Singleton<Quests>.Instance.Array_quests [indexQuest];
		labelName.text = Singleton<LocaleManager>.Instance.getString (quest.Name);
		labelEnergy.text = quest.Requirements.Energy.ToString ();

		// With five markers and difficulty 3, markers 0 to 2 are shown and markers 3 and 4 are
		// hidden.
		for (int i = 0; i < gameObjectsDifficulty.Length; i++) {
			if (i < quest.Dificulty) {
				gameObjectsDifficulty [i].SetActive (true);
			} else {
				gameObjectsDifficulty [i].SetActive (false);
			}
		}

		foreach (UISprite sprite in spritesRewards) {
			sprite.gameObject.SetActive (false);
		}

		// Sprites 0 and 1 are fixed to the coins and crystals rewards. Other rewards fill sprites 2 to 4,
		// and any beyond three are not shown.
		int index = 2;

		foreach (Possible_reward possibleReward in quest.pr) {
			if (possibleReward.Type_object == (int)Runemals_object.enum_type_object.COINS_EXCHANGE) {
				spritesRewards [0].gameObject.SetActive (true);
			} else if (possibleReward.Type_object == (int)Runemals_object.enum_type_object.CRYSTALS) {
				spritesRewards [1].gameObject.SetActive (true);
			} else if (index < 5) {
				// Each of these rewards must match an entry in Array_objects by type and subtype;
				// otherwise Array.Find returns null and reading Sprite_name throws.
				spritesRewards [index].spriteName = Array.Find (Singleton<Runemals_objects>.Instance.Array_objects, x => (int)x.Type_object == possibleReward.Type_object && x.Subtype == possibleReward.Subtype).Sprite_name;
				spritesRewards [index].gameObject.SetActive (true);
				index++;
			}
		}

		gameObject.SetActive (true);

		configureGameObjectInside ();
	}

	public void configureGameObjectInside () {
		// Does nothing while the popup is hidden, so it can be called at any time to refresh the
		// gate.
		if (gameObject.activeSelf) {
			if (Singleton<User>.Instance.Energy < quest.Requirements.Energy) {
				gameObjectInside.SetActive (false);
			} else if (Singleton<User>.Instance.Team.Count == 0 || Singleton<User>.Instance.Team.Exists(x => x.Hp == 0)) {
				gameObjectInside.SetActive (false);
			} else {
				gameObjectInside.SetActive (true);
			}
		}
	}
}
