/*
 * Runs the team screen, where each entry of transformsBigPortraits is a slot that mirrors
 * User.Team. Slots at or beyond the team size show a fixed image and count as empty. One slot at a
 * time is selected and shown in RunemalInformation, and currentActiveRunemal holds that slot, with
 * -1 meaning none. Clicking an empty slot stores it in nextActiveRunemal and opens the picker, or
 * a fountain popup when no runemal is outside the team; the choice then returns through
 * setTeamAtCurrentIndex. clearAtCurrentIndex removes the selected member and redraws every slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamInformation : MonoBehaviour
{
	public Transform[] transformsBigPortraits;
	UITexture[] texturesPortrait;
	public Shader greyShader;
	public Shader transparentColored;
	GameObject[] gameObjectLevel;
	UILabel[][] labelsLevel;
	UISprite[] spritesBorderPortrait;

	public RunemalInformation scriptRunemalInformation;

	/// <summary>
	/// True where a slot has no team member. OnClickBigPortrait reads this to decide between
	/// selecting a runemal and filling the slot.
	/// </summary>
	public bool[] emptyInformationAtIndex;

	public GameObject gameObjectInformation;
	public PanelGridPortraitRunemalsManager scriptPanelGridPortraitRunemalsManager;
	public GameObject gameObjectPopUpToConfirmLoadLevel;
	public UILabel labelPopUpToConfirmLoadLevel;
	public UILabel[] labelsButtonLoadLevel;
	public OnClickButtonLoadLevelEditTeam scriptOnClickButtonLoadLevelEditTeam;
	public OnClickButtonCancel scriptOnClickButtonCancelLoadLevel;

	/// <summary>
	/// Indexes both spritesBorderPortrait and User.Team, so it must be a valid team position
	/// whenever it is not -1.
	/// </summary>
	public int currentActiveRunemal = -1;
	/// <summary>
	/// The empty slot clicked before the picker opened. setTeamAtCurrentIndex turns it into the
	/// selection and then resets it to -1.
	/// </summary>
	int nextActiveRunemal = -1;

	void Awake ()
	{
		Singleton<Server_api>.Instance.setPreviousTeam(false);

		// These caches are sized to the number of slots, which can be larger than the team. Each
		// slot needs a Portrait child (containing SpriteLevel) and a BorderPortrait child.
		texturesPortrait = new UITexture[transformsBigPortraits.Length];
		gameObjectLevel = new GameObject[transformsBigPortraits.Length];
		labelsLevel = new UILabel[transformsBigPortraits.Length][];
		spritesBorderPortrait = new UISprite[transformsBigPortraits.Length];
		emptyInformationAtIndex = new bool[transformsBigPortraits.Length];
		for (int i = 0; i < transformsBigPortraits.Length; i++)
		{
			Transform portrait = transformsBigPortraits[i].FindChild("Portrait");
			texturesPortrait[i] = portrait.GetComponent<UITexture>();
			gameObjectLevel[i] = portrait.FindChild("SpriteLevel").gameObject;
			labelsLevel[i] = portrait.GetComponentsInChildren<UILabel>();
			spritesBorderPortrait[i] = transformsBigPortraits[i].FindChild("BorderPortrait").GetComponent<UISprite>();
			emptyInformationAtIndex[i] = true;
		}
		// Slots are drawn before the first member is selected.
		setTeamInformation();
		setDefaultActiveRunemal();
	}

	public void setTeamInformation ()
	{
		for (int i = 0; i < transformsBigPortraits.Length; i++)
		{
			setRunemalInformationOfTeam(i);
		}
		if (Singleton<User>.Instance.Team.Count == 0)
		{
			scriptRunemalInformation.setEnabledButtons(false);
		}
	}

	public void setDefaultActiveRunemal ()
	{
		if (Singleton<User>.Instance.Team.Count > 0)
		{
			setActiveRunemal(0);
		}
	}

	public void setRunemalInformationOfTeam (int i)
	{
		// For example, a team of 2 with 4 slots fills slots 0 and 1 and blanks slots 2 and 3.
		if (i < Singleton<User>.Instance.Team.Count)
		{
			Singleton<ResourceManager>.Instance.setRunemalImage(texturesPortrait[i], Singleton<User>.Instance.Team[i].Runemal_id, ResourceManager.RunemalImageType.PORTRAIT);
			if (Singleton<User>.Instance.Team[i].Hp == 0)
			{
				texturesPortrait[i].shader = greyShader;
			}
			else
			{
				texturesPortrait[i].shader = transparentColored;
			}
			foreach (UILabel l in labelsLevel[i])
			{
				l.text = Singleton<User>.Instance.Team[i].Level.ToString();
			}
			gameObjectLevel[i].SetActive(true);
			emptyInformationAtIndex[i] = false;
		}
		else
		{
			Singleton<ResourceManager>.Instance.setImage(texturesPortrait[i], "other/fondoeditteam.bytes");
			texturesPortrait[i].shader = transparentColored;
			gameObjectLevel[i].SetActive(false);
			emptyInformationAtIndex[i] = true;
		}
	}

	//Pone el color "seleccionado" al marco del Runemal que queremos ver
	public void setActiveRunemal (int index)
	{
		// Passing -1 blanks the panel and resets the current border, but leaves
		// currentActiveRunemal unchanged, so the current value must not itself be -1.
		if (index != -1)
		{
			if (currentActiveRunemal != -1)
			{
				//Pone de color blanco el marco del Runemal del que estamos viendo la información
				spritesBorderPortrait[currentActiveRunemal].spriteName = "borderPortraits";
			}
			currentActiveRunemal = index;
			scriptRunemalInformation.setRunemalInformation(Singleton<User>.Instance.Team[index]);
			//Pone de color azul el borde del Runemal del que estamos viendo la información
			spritesBorderPortrait[currentActiveRunemal].spriteName = "borderPortraitsBlue";
		}
		else
		{
			spritesBorderPortrait[currentActiveRunemal].spriteName = "borderPortraits";
			scriptRunemalInformation.setRunemalInformation(null);
		}
	}

	public void enabledPanelGridPortraitRunemalToAddRunemalForTeam (int nextIndex)
	{
		nextActiveRunemal = nextIndex;
		// If every runemal is already in the team there is nothing to pick, so the fountain popup
		// is shown instead.
		if (countRunemalsWithoutTeam() > 0)
		{
			gameObjectInformation.SetActive(false);
			scriptPanelGridPortraitRunemalsManager.enableGameObject(PanelGridPortraitRunemalsManager.ShowRunemal.ALL_EXCEPT_TEAM, "-1");
		}
		else
		{
			configurePopUpToConfirmLoadLevel("fountain");
		}
	}

	public int countRunemalsWithoutTeam ()
	{
		// Copies Runemals.Dictionary_runemals, which is keyed by user runemal id, and removes each
		// team member's id from the copy. For example, 7 entries and a team of 3 give 4. The
		// shared dictionary itself is not modified.
		Dictionary<string, Runemal> repeatedDictionary = new Dictionary<string, Runemal>(Singleton<Runemals>.Instance.Dictionary_runemals);
		repeatedDictionary = new Dictionary<string, Runemal>(Singleton<Runemals>.Instance.Dictionary_runemals);
		foreach (Runemal r in Singleton<User>.Instance.Team)
		{
			repeatedDictionary.Remove(r.User_runemal_id.ToString());
		}
		return repeatedDictionary.Count;
	}

	/// <summary>
	/// Only "fountain" and "inventory" set the popup's texts and open it; any other name only
	/// changes the target level.
	/// </summary>
	public void configurePopUpToConfirmLoadLevel (string levelName)
	{
		scriptOnClickButtonLoadLevelEditTeam.levelName = levelName;
		if (levelName == "fountain")
		{
			foreach (UILabel l in labelsButtonLoadLevel)
			{
				l.text = Singleton<LocaleManager>.Instance.getString("button_5");
			}
			// Here Cancel returns to the information panel.
			scriptOnClickButtonCancelLoadLevel.previousGameObject = gameObjectInformation;
			gameObjectPopUpToConfirmLoadLevel.SetActive(true);
			labelPopUpToConfirmLoadLevel.text = Singleton<LocaleManager>.Instance.getString("not_enough_runemals");
		}
		else if (levelName == "inventory")
		{
			foreach (UILabel l in labelsButtonLoadLevel)
			{
				l.text = Singleton<LocaleManager>.Instance.getString("button_4");
			}
			// Here Cancel returns to the runemal picker.
			scriptOnClickButtonCancelLoadLevel.previousGameObject = scriptPanelGridPortraitRunemalsManager.gameObject;
			gameObjectPopUpToConfirmLoadLevel.SetActive(true);
			labelPopUpToConfirmLoadLevel.text = Singleton<LocaleManager>.Instance.getString("dead_runemal");
		}
	}

	public void setTeamAtCurrentIndex (Runemal runemal)
	{
		// A pending empty-slot click becomes the selection first, after the old selection's border
		// is reset.
		if (nextActiveRunemal != -1)
		{
			if (currentActiveRunemal != -1)
			{
				//Pone de color blanco el marco del Runemal del que estamos viendo la información
				spritesBorderPortrait[currentActiveRunemal].spriteName = "borderPortraits";
			}
			currentActiveRunemal = nextActiveRunemal;
			nextActiveRunemal = -1;
		}
		//Si el index es diferente de -1, es que el runemal que queremos colocar ya está en el equipo
		int index = Singleton<User>.Instance.Team.IndexOf(runemal);
		if (index != -1)
		{
			//Por eso en su posición en la lista del equipo colocaremos el runemal que está en la posición actual
			//Por ejemplo si quiero mover golem de la posición 0 a la 3, en la posición 0 colocaremos Salam que está en la posición actual (3)
			Singleton<User>.Instance.Team[index] = Singleton<User>.Instance.Team[currentActiveRunemal];
			// The displaced slot is redrawn here, because only the current slot is redrawn at the
			// end. For example, team [A,B,C] with slot 2 selected and A picked becomes [C,B,A].
			setRunemalInformationOfTeam(index);
		}
		// An empty slot past the end appends the runemal, and the selection moves to the new last
		// position, so the team has no gaps. For example, with a team of 2 and slot 3 clicked, the
		// runemal is added at index 2 and slot 2 is selected.
		if (currentActiveRunemal >= Singleton<User>.Instance.Team.Count)
		{
			if (Singleton<User>.Instance.Team.Count == 0)
			{
				// Adding the first member re-enables the buttons that were disabled while the team
				// was empty.
				scriptRunemalInformation.setEnabledButtons(true);
			}
			Singleton<User>.Instance.Team.Add(runemal);
			currentActiveRunemal = Singleton<User>.Instance.Team.Count - 1;
		}
		else
		{
			Singleton<User>.Instance.Team[currentActiveRunemal] = runemal;
		}
		setRunemalInformationOfTeam(currentActiveRunemal);
		setActiveRunemal(currentActiveRunemal);
	}

	/// <summary>
	/// When sold is true the removal is skipped, so the runemal must already be gone from
	/// User.Team. The slots are redrawn either way.
	/// </summary>
	public void clearAtCurrentIndex (bool sold)
	{
		if (currentActiveRunemal != -1)
		{
			if (!sold)
			{
				Singleton<User>.Instance.Team.RemoveAt(currentActiveRunemal);
			}

			// Every slot is redrawn because a removal shifts each later member down one position.
			for (int i = 0; i < transformsBigPortraits.Length; i++)
			{
				setRunemalInformationOfTeam(i);
			}
			// Removing the last member moves the selection back one slot; for example, a team of 3
			// with slot 2 selected keeps 2 members and selects slot 1. Removing the only member
			// calls setActiveRunemal(-1), which blanks the panel.
			if (currentActiveRunemal == Singleton<User>.Instance.Team.Count)
			{
				setActiveRunemal(currentActiveRunemal - 1);
			}
			else
			{
				setActiveRunemal(currentActiveRunemal);
			}
			if (Singleton<User>.Instance.Team.Count == 0)
			{
				scriptRunemalInformation.setEnabledButtons(false);
			}
		}
	}
}
