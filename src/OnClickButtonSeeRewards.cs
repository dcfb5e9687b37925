/*
 * Runs a two-stage button on the end-of-quest experience screen. The first click hides the team
 * experience view and shows the rewards, or the tutorial's second-quest setup during the
 * first-capture step. It also calls login on each end-quest team entry, and the
 * onClickButtonLoadLevel flag moves the button to its second stage. The second click, when
 * Died_enemies_runemals is set, adds the end-quest coins, crystals and objects to the user and
 * copies the final level and experience. It then goes to capture through the inventory and shop
 * manager or loads the scene from getNameSceneToLoad. Otherwise the second click loads the Map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OnClickButtonSeeRewards : MonoBehaviour
{
	public ButtonAnimation scriptButtonAnimation;
	public GameObject gameObjectRewards;
	public GameObject gameObjectTeamExp;
	public UserInformation scriptUserInformation;
	public NextStepInventoryAndShopManager scriptNextStepInventoryAndShopManager;
	public bool onClickButtonLoadLevel;
	public ExpScreenManager scriptExpScreenManager;
	public OnClickButtonLoadLevel scriptOnClickButtonLoadLevelRunemalInformationCard;
	public OnClickButtonLoadLevel scriptOnClickButtonLoadLevelSkip;
	
	
	public IEnumerator OnClick()
	{	
		// Runs on every click, before the animation starts.
		scriptExpScreenManager.stopCoroutineAndsetSemSoundIncreaseBat ();

		yield return StartCoroutine (scriptButtonAnimation.play ());
		
		if(!onClickButtonLoadLevel)
		{
			gameObjectTeamExp.SetActive (false);

			if(Singleton<User>.Instance.Tutorial_step == User.Tutorial_step_enum.FIRST_CAPTURE)
			{
				scriptExpScreenManager.configureTutorialSecondQuest (0);
			}
			else
			{
				gameObjectRewards.SetActive (true);
			}

			// Set here so the next click takes the reward branch; setting the public field in the
			// inspector skips the first stage.
			onClickButtonLoadLevel = true;

			for(int i=0;i<Singleton<End_quest>.Instance.Team.Length;i++)
			{
				Singleton<End_quest>.Instance.Team[i].login();
			}
		}
		else
		{
			if(Singleton<Information_turn>.Instance.Died_enemies_runemals)
			{
				// Clears the server API's reference to this button before the rewards are applied.
				Singleton<Server_api>.Instance.scriptOnClickButtonSeeRewards = null;
				
				Singleton<User>.Instance.Coins += Singleton<End_quest>.Instance.Coins;
				Singleton<User>.Instance.Crystals += Singleton<End_quest>.Instance.Crystals;
				
				Runemals_object_end_quest[] objects_end_quest = Singleton<End_quest>.Instance.Objects;
				
				for(int i=0;i<objects_end_quest.Length;i++)
				{
					Runemals_object_end_quest object_end_quest = objects_end_quest[i];
					
					// Each reward object is matched to the user's object with the same type and
					// subtype, and its quantity is added, e.g. a reward of 2 on an owned 3 leaves
					// 5.
					Runemals_object runemals_object = System.Array.Find(Singleton<Runemals_objects>.Instance.Array_objects, x => (int)x.Type_object == object_end_quest.Type_object && x.Subtype == object_end_quest.Subtype);
					
					runemals_object.Quantity += object_end_quest.Quantity;
				}
				
				// Experience, max experience and level take the server's final values and are not
				// added to.
				Singleton<User>.Instance.Experience = Singleton<End_quest>.Instance.User_final_experience;
				Singleton<User>.Instance.Max_experience = Singleton<End_quest>.Instance.User_final_max_experience;
				Singleton<User>.Instance.Level = Singleton<End_quest>.Instance.User_final_level;
				
				scriptUserInformation.setUserInformation(false);
				
				yield return new WaitForSeconds(0.3f);
				
				// Called even when capture follows, because it also writes the chosen scene into
				// the two load-level buttons and the manager's confirmed-level field.
				string nameSceneToLoad = getNameSceneToLoad();

				if(Singleton<End_quest>.Instance.Can_capture)
				{
					scriptNextStepInventoryAndShopManager.onClickButtonSeeRewards ();
				}
				else
				{
					Singleton<Server_api>.Instance.cargaScena (nameSceneToLoad);
				}
			}
			else
			{
				Singleton<Server_api>.Instance.cargaScena("Map");
			}
		}
	}

	/// <summary>
	/// Tutorial steps come before quest ids. Quests 12, 23, 34 and 45 load StoryMode at a fixed
	/// step, and anything else loads the Map. E.g. quest 23 outside the tutorial sets step 10 and
	/// returns StoryMode.
	/// </summary>
	public string getNameSceneToLoad()
	{
		string nameSceneToLoad = string.Empty;

		if(Singleton<User>.Instance.Tutorial_step == User.Tutorial_step_enum.FIRST_COMBAT)
		{
			StoryModeScreenManager.step = 11;
			nameSceneToLoad = "StoryMode";
		}
		else if(Singleton<User>.Instance.Tutorial_step == User.Tutorial_step_enum.FIRST_CAPTURE)
		{
			nameSceneToLoad = "Map";
		}
		else if(Singleton<Current_quest>.Instance.Quest.Id == 12)
		{
			StoryModeScreenManager.step = 4;
			nameSceneToLoad = "StoryMode";
		}
		else if(Singleton<Current_quest>.Instance.Quest.Id == 23)
		{
			StoryModeScreenManager.step = 10;
			nameSceneToLoad = "StoryMode";
		}
		else if(Singleton<Current_quest>.Instance.Quest.Id == 34)
		{
			StoryModeScreenManager.step = 3;
			nameSceneToLoad = "StoryMode";
		}
		else if(Singleton<Current_quest>.Instance.Quest.Id == 45)
		{
			StoryModeScreenManager.step = 6;
			nameSceneToLoad = "StoryMode";
		}
		else
		{
			nameSceneToLoad = "Map";
		}

		// The same name goes to both load-level buttons and the manager, so later navigation
		// reaches the same scene.
		scriptOnClickButtonLoadLevelRunemalInformationCard.levelName = nameSceneToLoad;
		scriptOnClickButtonLoadLevelSkip.levelName = nameSceneToLoad;
		scriptNextStepInventoryAndShopManager.nameLevelToLoadOnClickButtonConfirmedAux = nameSceneToLoad;

		return nameSceneToLoad;
	}
}
