/*
 * Manages the team formation row, where each child slot shows either the portrait of the team
 * member at that index or an empty placeholder. The static
 * OnClickPortraitRunemal.indexRunemalFromTeamToChange records which slot a pending fill, change or
 * removal targets, and -1 means none. Clicks open the portrait grid to pick a runemal, and
 * confirming writes it into User's Team list. configureTeam then rebuilds the row and re-registers
 * with User. When no runemal is free to add, a pop-up offers the fountain level instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeamInformationListOfRunemals : MonoBehaviour 
{
	public SetEnabledButtonTeamTutorial[] scriptsSetEnabledButtonTeamTutorial;

	public SetPortraitRunemal[] scriptsSetPortraitRunemal;

	public GameObject[] gameObjectsEmptyRunemal;

	public GameObject gameObjectCoverSceneListOfRunemalsScreen;

	public PanelGridPortraitRunemalsManager scriptPanelGridPortraitRunemalsManager;

	public GameObject parentPanelGridPortraitRunemals;

	public GameObject gameObjectRunemalInformation;

	public PopUpStartQuestManager scriptPopUpStartQuestManager;

	public OnClickButtonLoadLevel scriptOnClickButtonLoadLevel;

	public UISprite spriteBackground;

	public UISprite spriteForeground;

	public OnClickButtonCancel scriptOnClickButtonCancelLoadLevel;

    public GameObject previousGameObject;


    public GameObject gameObjectPopUpToConfirmLoadLevel;
	
	public UILabel labelPopUpToConfirmLoadLevel;

	void Awake()
	{
		Singleton<Server_api>.Instance.setPreviousTeam(false);

		configureTeam ();

		if(Singleton<User>.Instance.Tutorial_step == User.Tutorial_step_enum.FIRST_COMBAT)
		{
			for(int i = 0; i < scriptsSetEnabledButtonTeamTutorial.Length; i++)
			{
				scriptsSetEnabledButtonTeamTutorial[i].disable();
			}
		}
	}	

	/// <summary>
	/// Refreshes the Hp of each filled slot and the quest pop-up every secondsToUpdateHp seconds
	/// until stopped. Slots are indexed by child position, so the portrait and placeholder arrays
	/// must follow the child order.
	/// </summary>
	IEnumerator waitAndUpdateHp()
	{
		while(true)
		{
			int child_count = transform.childCount;

			for(int i = 0; i < child_count; i++)
			{
				if(i < Singleton<User>.Instance.Team.Count)
				{
					scriptsSetPortraitRunemal[i].updateHp();
				}
			}

			if(scriptPopUpStartQuestManager != null)
			{
				scriptPopUpStartQuestManager.configureGameObjectInside();
			}
			
			yield return new WaitForSeconds(Singleton<User>.Instance.secondsToUpdateHp);
		}
	}

	public void configureTeam()
	{
		Singleton<User>.Instance.stoprCoroutinesUpdateHp ();

		int child_count = transform.childCount;

		// Slots below the team count show member i and the rest show the placeholder. For example,
		// with 5 children and 3 members, slots 3 and 4 are empty.
		for(int i = 0; i < child_count; i++)
		{
			if(i < Singleton<User>.Instance.Team.Count)
			{
				gameObjectsEmptyRunemal[i].SetActive(false);

				scriptsSetPortraitRunemal[i].setPortraitRunemal(Singleton<User>.Instance.Team[i].User_runemal_id);
			}
			else
			{
				gameObjectsEmptyRunemal[i].SetActive(true);

				scriptsSetPortraitRunemal[i].gameObject.SetActive(false);
			}
		}

		if(scriptPopUpStartQuestManager != null)
		{
			scriptPopUpStartQuestManager.configureGameObjectInside();
		}

		// -1 marks that no slot is awaiting a change.
		OnClickPortraitRunemal.indexRunemalFromTeamToChange = -1;

		Singleton<User>.Instance.scriptTeamInformationListOfRunemals = this;

		Singleton<User>.Instance.resetCoroutinesUpdateHp ();
	}

	public void onClickEmptyRunemal(int index)
	{
		if(countRunemalsWithoutTeam() > 0)
		{
			OnClickPortraitRunemal.indexRunemalFromTeamToChange = index;
			
			setEnablePanelGridPortraitRunemals(true, PanelGridPortraitRunemalsManager.ShowRunemal.ALL_EXCEPT_TEAM, "-1");
		}
		else
		{
			configurePopUpToConfirmLoadLevel("fountain");
		}
	}

	/// <summary>
	/// Copies the shared dictionary before removing entries, so the source is untouched. Team
	/// members are removed by the string form of their id: 8 owned with 3 in the team gives 5.
	/// </summary>
	int countRunemalsWithoutTeam()
	{
		Dictionary<string, Runemal> runemalsWithoutTeam = new Dictionary<string, Runemal>(Singleton<Runemals>.Instance.Dictionary_runemals);

		runemalsWithoutTeam = new Dictionary<string, Runemal>(Singleton<Runemals>.Instance.Dictionary_runemals);

		foreach(Runemal runemal in Singleton<User>.Instance.Team)
		{
			runemalsWithoutTeam.Remove(runemal.User_runemal_id.ToString());
		}

		return runemalsWithoutTeam.Count;
	}

	void configurePopUpToConfirmLoadLevel(string levelName)
	{
		scriptOnClickButtonLoadLevel.levelName = levelName;
		
		// Only the fountain target configures and shows the pop-up. Any other name just sets the
		// level to load.
		if(levelName == "fountain")
		{
			spriteBackground.spriteName = "resizable_button_yellow";
			
			spriteForeground.atlas = spriteBackground.atlas;
			
			spriteForeground.spriteName = "tab_icon_fountain";

			UIWidget widgetForeground = spriteForeground.GetComponent<UIWidget>();
			
			widgetForeground.keepAspectRatio = UIWidget.AspectRatioSource.Free;
			
			widgetForeground.width = 300;
			
			widgetForeground.height = 300;
			
			UISprite spriteForegroundPopUpToConfirmLoadLevel = scriptOnClickButtonLoadLevel.transform.FindChild("Foreground").GetComponent<UISprite>();

            scriptOnClickButtonCancelLoadLevel.previousGameObject = previousGameObject;
			
			gameObjectPopUpToConfirmLoadLevel.SetActive(true);
			
			labelPopUpToConfirmLoadLevel.text = Singleton<LocaleManager>.Instance.getString ("not_enough_runemals");
		}
	}

	/// <summary>
	/// The pending slot is read first, because hiding the grid resets it to -1. A runemal not in
	/// the team replaces that slot, or is appended if the slot lies past the end: with a team of 2,
	/// slot 4 fills index 2. A runemal already in the team swaps places, so team A,B,C with slot 0
	/// and C chosen becomes C,B,A.
	/// </summary>
	public IEnumerator onClickConfirmChangeRunemal(string userRunemalId)
	{
		Runemal runemal = Singleton<Runemals>.Instance.Dictionary_runemals[userRunemalId];
				
		int index = OnClickPortraitRunemal.indexRunemalFromTeamToChange;

		int indexFoundedRunemal = Singleton<User>.Instance.Team.FindIndex(x => x.User_runemal_id == int.Parse(userRunemalId));

		if(indexFoundedRunemal == -1)
		{
			if(index >= Singleton<User>.Instance.Team.Count)
			{
				Singleton<User>.Instance.Team.Add(runemal);

				index = Singleton<User>.Instance.Team.Count - 1;
			}
			else
			{
				Singleton<User>.Instance.Team[index] = runemal;
			}

			gameObjectsEmptyRunemal[index].SetActive(false);
		}
		else
		{
			Runemal originalRunemalAtPosition = Singleton<User>.Instance.Team[index];

			Singleton<User>.Instance.Team[index] = runemal;

			Singleton<User>.Instance.Team[indexFoundedRunemal] = originalRunemalAtPosition;
		}
		
		setEnablePanelGridPortraitRunemals(false, PanelGridPortraitRunemalsManager.ShowRunemal.ALL_EXCEPT_TEAM, "-1");

		yield return new WaitForSeconds(0.2f);

		configureTeam ();
	}

	public void setEnablePanelGridPortraitRunemals(bool value, PanelGridPortraitRunemalsManager.ShowRunemal showRunemal, string activeRunemalUserRunemalId)
	{
		if(!value)
		{
			OnClickPortraitRunemal.indexRunemalFromTeamToChange = -1;
		}

		// In ListOfRunemalsScreen the cover follows value, and the grid manager is called after
		// 0.2 seconds whichever value is passed. In other scenes, true opens the grid at once and
		// false deactivates its parent.
		if(Application.loadedLevelName == "ListOfRunemalsScreen")
		{
			gameObjectCoverSceneListOfRunemalsScreen.SetActive(value);
			
			StartCoroutine(waitAndEnablePanelGridPortraitRunemals(showRunemal, activeRunemalUserRunemalId));
		}
		else
		{
			if(value)
			{
				scriptPanelGridPortraitRunemalsManager.enableGameObject(showRunemal, activeRunemalUserRunemalId);
			}
			else
			{
				parentPanelGridPortraitRunemals.SetActive(value);
			}
		}
	}

	IEnumerator waitAndEnablePanelGridPortraitRunemals(PanelGridPortraitRunemalsManager.ShowRunemal showRunemal, string activeRunemalUserRunemalId)
	{
		yield return new WaitForSeconds(0.2f);

		scriptPanelGridPortraitRunemalsManager.enableGameObject(showRunemal, activeRunemalUserRunemalId);
	}

	/// <summary>
	/// Removes the member at the pending slot, so that slot must be a valid team index or RemoveAt
	/// throws ArgumentOutOfRangeException. The row is then rebuilt and, in ListOfRunemalsScreen,
	/// the grid is reopened without team members.
	/// </summary>
	public void clear()
	{
		int index = OnClickPortraitRunemal.indexRunemalFromTeamToChange;
		
		Singleton<User>.Instance.Team.RemoveAt (index);
		
		disableRunemalInformation ();

		configureTeam ();

		if(Application.loadedLevelName == "ListOfRunemalsScreen")
		{
			scriptPanelGridPortraitRunemalsManager.enableGameObject(PanelGridPortraitRunemalsManager.ShowRunemal.ALL_EXCEPT_TEAM, "-1");
		}
	}

	public void disableRunemalInformation()
	{
		OnClickPortraitRunemal.indexRunemalFromTeamToChange = -1;

		// The static particle list is copied and cleared before destroying, so it is empty
		// afterwards. The null check skips objects Unity has already destroyed.
		System.Collections.Generic.List<GameObject> listGameObjectsParticles = new System.Collections.Generic.List<GameObject>(OnClickButtonPauseGame.listGameObjectsParticles);

		OnClickButtonPauseGame.listGameObjectsParticles.Clear ();

		foreach(GameObject gameObject in listGameObjectsParticles)
		{
			if(gameObject != null)
			{
				Destroy(gameObject);
			}
		}
		
		gameObjectRunemalInformation.SetActive (false);
	}

	public void change()
	{
		gameObjectRunemalInformation.SetActive (false);

		int index = OnClickPortraitRunemal.indexRunemalFromTeamToChange;

		// The pending slot is kept, because passing true does not reset it. The grid receives that
		// slot's runemal id with ALL_EXCEPT_ONE, so a later confirm targets this slot.
		setEnablePanelGridPortraitRunemals(true, PanelGridPortraitRunemalsManager.ShowRunemal.ALL_EXCEPT_ONE, Singleton<User>.Instance.Team[index].User_runemal_id.ToString());
	}
}
