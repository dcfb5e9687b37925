/*
 * Drives a runemal detail card. enableAndSetRunemalInformation stores the target id, the team
 * index and the matching team-panel widgets, then activates the object so OnEnable fills in the
 * portrait, labels and bars and configures the item and team buttons. Every read goes by id
 * through the shared Runemals dictionary, and the card mirrors its life and dead state onto the
 * team-panel widgets. When no team-panel widgets were passed, it finds them by name among the
 * grid's children. The periodic coroutine and refreshLife both re-sync the card, each bracketed by
 * User's stop and reset calls for its update coroutines.
 */
using UnityEngine;
using System.Collections;

public class RunemalInformationManager : MonoBehaviour 
{
	#region Variables

	public Transform transformGridPortraitRunemals;

	public string userRunemalId;

	/// <summary>
	/// Team slot held as text. configureBottomButtons treats any value that parses as an int as a
	/// team slot, and anything else as not in the team.
	/// </summary>
	public string indexTeam;

	#region Information Runemal

	/// <summary>
	/// These team-panel references stay null until they are passed in or looked up by name under
	/// transformGridPortraitRunemals.
	/// </summary>
	UIWidget widgetLifeBar;

	UITexture texturePanel;

	GameObject gameObjectCanEvolvePanel;

	UILabel[] labelsLevelPanel;

	GameObject gameObjectTimeToResurrectPanel;

	public GameObject gameObjectCanEvovle;

	public UISprite spriteBorderPortrait;

	public UITexture texturePortrait;

	public Shader greyShader;

	public Shader transparentColored;

	public GameObject gameObjectTimeToResurrect;

	public UILabel[] labelsTimeToResurrect;

	public UILabel[] labelsLevel;

	public UILabel[] labelsName;

	public UIProgressBar lifeBar;
	
	public UIProgressBar expBar;

	#endregion

	#region Buttons

	public OnClickButtonUseRunemalInformation scriptOnClickButtonUseRunemalInformationResurrect;

	public UILabel[] labelsResurrect;

	public OnClickButtonUseRunemalInformation scriptOnClickButtonUseRunemalInformationHealPotion;

	public UILabel[] labelsHealPotion;

	public OnClickButtonUseRunemalInformation scriptOnClickButtonUsRunemalInformationeHealElixir;

	public UILabel[] labelsHealElixir;

	public SetEnabledButton[] setEnabledButtonsTeam;

	public Animation animationButtonSeeRunemalInformationCard;

	#endregion

	#region Prefabs

	public GameObject prefabResurrect;

	public GameObject prefabHeal;

	#endregion

	#endregion

	#region Methods

	/// <summary>
	/// The fields must be assigned before SetActive, because activating the object runs OnEnable,
	/// which reads them. If the object is already active, OnEnable does not run again and the card
	/// is not refreshed.
	/// </summary>
	public void enableAndSetRunemalInformation(string id, string indexTeamAux, UIWidget widgetLifeBar, UITexture texture, GameObject gameObjectCanEvolve, UILabel[] labelsLevel, GameObject gameObjectTimeToResurrectPanel)
	{
		this.userRunemalId = id;

		this.indexTeam = indexTeamAux;

		this.widgetLifeBar = widgetLifeBar;

		this.gameObjectCanEvolvePanel = gameObjectCanEvolve;

		this.texturePanel = texture;

		this.labelsLevelPanel = labelsLevel;
		
		this.gameObjectTimeToResurrectPanel = gameObjectTimeToResurrectPanel;

		gameObject.SetActive (true);
	}

	void OnEnable()
	{
		setRunemalInformation();

		configureTopButtons();

		configureBottomButtons();
	}

	/// <summary>
	/// Loops until the coroutine is stopped, re-syncing the buttons and life state every
	/// secondsToUpdateHp seconds. A dead runemal greys both portraits and shows the resurrect time.
	/// A living one restores colour and sets both life bars to Hp over Default_hp_level.
	/// </summary>
	IEnumerator waitAndUpdateHp()
	{
		while(true)
		{
			configureTopButtons();

			// Matches each child's name to userRunemalId, then resolves that child's named
			// descendants. Every child is scanned, so the last match wins.
			if(widgetLifeBar == null)
			{
				for(int i = 0; i < transformGridPortraitRunemals.childCount; i++)
				{
					Transform child = transformGridPortraitRunemals.GetChild(i);
					
					if(userRunemalId == child.name)
					{
						widgetLifeBar = child.FindChild("LifeBar").GetComponent<UIWidget>();
						
						texturePanel = child.FindChild("Portrait").GetComponent<UITexture>();
						
						gameObjectCanEvolvePanel = child.FindChild("CanEvolve").gameObject;
						
						labelsLevelPanel = child.FindChild("SpriteLevel").GetComponentsInChildren<UILabel>(true);

						gameObjectTimeToResurrectPanel = child.FindChild("LabelTimeToResurrect").gameObject;
					}
				}
			}

			Runemal runemal = Singleton<Runemals>.Instance.Dictionary_runemals[userRunemalId];

			if(runemal.Hp == 0)
			{
				string timeToResurrect = formatTimeToResurrect(runemal.Time_to_resurrect);

				texturePortrait.shader = greyShader;

				// The team panel's portrait greys and its life bar hides, as SetPortraitRunemal
				// shows a dead runemal.
				widgetLifeBar.alpha = 0;

				texturePanel.shader = greyShader;

				foreach(UILabel label in labelsTimeToResurrect)
				{
					label.text = timeToResurrect;
				}

				gameObjectTimeToResurrect.SetActive(true);
				
				UILabel[] labelsTimeToResurrectPanel = gameObjectTimeToResurrectPanel.GetComponentsInChildren<UILabel>(true);

				foreach(UILabel label in labelsTimeToResurrectPanel)
				{
					label.text = timeToResurrect;
				}
				
				gameObjectTimeToResurrectPanel.SetActive(true);
			}
			else
			{
				// Float division keeps the fraction: Hp 30 of 120 gives 0.25 rather than integer
				// 0.
				lifeBar.value = (float)runemal.Hp / (float)runemal.Default_hp_level;
				
				texturePortrait.shader = transparentColored;
				
				gameObjectTimeToResurrect.SetActive(false);

				widgetLifeBar.GetComponent<UIProgressBar>().value = (float)runemal.Hp / (float)runemal.Default_hp_level;
				
				widgetLifeBar.alpha = 1;
				
				texturePanel.shader = transparentColored;

				gameObjectTimeToResurrectPanel.SetActive(false);
			}
			
			yield return new WaitForSeconds(Singleton<User>.Instance.secondsToUpdateHp);
		}
	}

	/// <summary>
	/// Integer division truncates before the float cast, so seconds are dropped once timer exceeds
	/// 59. 3725 gives 1 hour and (3725 - 3600) / 60 = 2 minutes, shown as "1:02", and 120 gives
	/// "0:02". 45 and 0 fall through to "45s" and "0s".
	/// </summary>
	string formatTimeToResurrect(int timer)
	{
		if(timer > 59)
		{
			int hours = Mathf.FloorToInt((float)(timer / 3600));

			int minutes = Mathf.FloorToInt((float)((timer - hours * 3600) / 60));

			return string.Format("{0:0}:{1:00}", hours, minutes);
		}

		return timer.ToString() + "s";
	}

	void setRunemalInformation()
	{
		Singleton<User>.Instance.stoprCoroutinesUpdateHp ();

		Runemal runemal = Singleton<Runemals>.Instance.Dictionary_runemals[userRunemalId];

		/// Se configura el borde del icono.
		if(Singleton<User>.Instance.Team.Contains(runemal))
		{
			spriteBorderPortrait.spriteName = "borderPortraitsBlue";
		}
		else
		{
			spriteBorderPortrait.spriteName = "borderPortraits";
		}

		/// Se configura si el runemal puede evolucionar.
		if (runemal.Level < 30 || runemal.Evolves == -1)
		{
			// The marker shows only from level 30 up when Evolves is not -1. Level 30 with Evolves
			// 5 shows it, while level 29 or Evolves -1 hides it.
			gameObjectCanEvovle.SetActive(false);
		}
		else
		{
			gameObjectCanEvovle.SetActive(true);
		}

		Singleton<ResourceManager>.Instance.setRunemalImage(texturePortrait, runemal.Runemal_id, ResourceManager.RunemalImageType.PORTRAIT);

		// The panel widgets are refreshed only when their great-grandparent is named TeamUI.
		// Otherwise only the card's own widgets change.
		if(texturePanel != null && texturePanel.transform.parent.parent.parent.name == "TeamUI")
		{
			Singleton<ResourceManager>.Instance.setRunemalImage(texturePanel, runemal.Runemal_id, ResourceManager.RunemalImageType.PORTRAIT);

			/// Se configura si el runemal puede evolucionar en la barra superior de la pantalla de formación.
			if (runemal.Level < 30 || runemal.Evolves == -1)
			{
				gameObjectCanEvolvePanel.SetActive(false);
			}
			else
			{
				gameObjectCanEvolvePanel.SetActive(true);
			}
			
			foreach(UILabel label in labelsLevelPanel)
			{
				label.text = runemal.Level.ToString();
			}

			widgetLifeBar.GetComponent<UIProgressBar>().value = (float)runemal.Hp / (float)runemal.Default_hp_level;
		}

		/// Se configura el portrait del runemal.
		if (runemal.Hp == 0)
		{
			texturePortrait.shader = greyShader;

			foreach(UILabel label in labelsTimeToResurrect)
			{
				label.text = formatTimeToResurrect(runemal.Time_to_resurrect);
			}
			
			gameObjectTimeToResurrect.SetActive(true);
		}
		else
		{
			texturePortrait.shader = transparentColored;
			
			gameObjectTimeToResurrect.SetActive(false);
		}
		
		foreach(UILabel label in labelsLevel)
		{
			label.text = runemal.Level.ToString();
		}

		foreach(UILabel label in labelsName)
		{
			label.text = runemal.Name;
		}

		// Only the second name label takes the element colour, so labelsName needs at least two
		// entries.
		labelsName[1].color = runemal.Element_color;

		lifeBar.value = (float)runemal.Hp / (float)runemal.Default_hp_level;

		expBar.value = (float)runemal.Experience / (float)runemal.Max_experience;

		Singleton<User>.Instance.scriptRunemalInformationManager = this;

		Singleton<User>.Instance.resetCoroutinesUpdateHp ();
	}

	void configureTopButtons()
	{
		// Publishes the id through a static field shared by every
		// OnClickButtonUseRunemalInformation, so the buttons act on the runemal shown last.
		// int.Parse throws FormatException if the id is not numeric text.
		OnClickButtonUseRunemalInformation.userRunemalId = int.Parse(userRunemalId);

		setQuantyTopButtons();

		setEnabledTopButtons();
	}
	
	/// <summary>
	/// Exactly one branch applies. Hp 0 enables only Resurrect, Hp from 1 to Default_hp_level - 1
	/// enables both heals, and full Hp or any other value disables all three.
	/// </summary>
	void setEnabledTopButtons()
	{
		Runemal runemal = Singleton<Runemals>.Instance.Dictionary_runemals[userRunemalId];

		if (runemal.Hp == 0)
		{
			scriptOnClickButtonUseRunemalInformationResurrect.scriptSetEnabledButton.enable();
			
			scriptOnClickButtonUseRunemalInformationHealPotion.scriptSetEnabledButton.disable();
			
			scriptOnClickButtonUsRunemalInformationeHealElixir.scriptSetEnabledButton.disable();
		}
		else if (runemal.Hp > 0 && runemal.Hp < runemal.Default_hp_level)
		{
			scriptOnClickButtonUseRunemalInformationResurrect.scriptSetEnabledButton.disable();
			
			scriptOnClickButtonUseRunemalInformationHealPotion.scriptSetEnabledButton.enable();
			
			scriptOnClickButtonUsRunemalInformationeHealElixir.scriptSetEnabledButton.enable();
		}
		else
		{
			scriptOnClickButtonUseRunemalInformationResurrect.scriptSetEnabledButton.disable();
			
			scriptOnClickButtonUseRunemalInformationHealPotion.scriptSetEnabledButton.disable();
			
			scriptOnClickButtonUsRunemalInformationeHealElixir.scriptSetEnabledButton.disable();
		}
	}

	void setQuantyTopButtons()
	{
		setQuantyTopButtonAux(scriptOnClickButtonUseRunemalInformationResurrect, labelsResurrect);
		
		setQuantyTopButtonAux(scriptOnClickButtonUseRunemalInformationHealPotion, labelsHealPotion);

		setQuantyTopButtonAux(scriptOnClickButtonUsRunemalInformationeHealElixir, labelsHealElixir);
	}

	void setQuantyTopButtonAux(OnClickButtonUseRunemalInformation	scriptOnClickButtonUseRunemalInformation, UILabel[] labels)
	{
		// Takes the first inventory object whose type and subtype match the button's. Its quantity
		// fills the labels, and its canUseAtInventory result becomes the button's canUse flag.
		Runemals_object runemals_object = System.Array.Find(Singleton<Runemals_objects>.Instance.Array_objects, x => x.Type_object == scriptOnClickButtonUseRunemalInformation.type && x.Subtype == scriptOnClickButtonUseRunemalInformation.subtype);
		
		/// Se configura la cantidad que hay del runemal.
		int quantity = runemals_object.Quantity;
		
		foreach(UILabel label in labels)
		{
			label.text = quantity.ToString();
		}

		scriptOnClickButtonUseRunemalInformation.canUse = runemals_object.canUseAtInventory ();
	}

	void configureBottomButtons()
	{
		int index;
		
		// A numeric indexTeam enables the team buttons and sets the static
		// indexRunemalFromTeamToChange, so team actions target that slot. Otherwise the buttons
		// are disabled and the static index is left unchanged.
		if(int.TryParse(indexTeam, out index))
		{
			foreach(SetEnabledButton setEnabledButton in setEnabledButtonsTeam)
			{
				setEnabledButton.enable();
			}
			
			OnClickPortraitRunemal.indexRunemalFromTeamToChange = index;
		}
		else
		{
			foreach(SetEnabledButton setEnabledButton in setEnabledButtonsTeam)
			{
				setEnabledButton.disable();
			}
		}
		
		Runemal runemal = Singleton<Runemals>.Instance.Dictionary_runemals[userRunemalId];
		
		if(runemal.Level < 30 || runemal.Evolves == -1)
		{
			// Stopping the clip leaves the sprite at whatever alpha it had reached, so alpha is
			// forced back to 1. The pulse plays only under the same level-30 rule as the evolve
			// marker.
			animationButtonSeeRunemalInformationCard.Stop("increaseAndDecreaseAlpha");
			
			animationButtonSeeRunemalInformationCard.GetComponent<UISprite>().alpha = 1f;
		}
		else
		{
			animationButtonSeeRunemalInformationCard.Play("increaseAndDecreaseAlpha");
		}
	}

	/// <summary>
	/// Animates both life bars toward the current Hp after an item is used. Hp is read after the
	/// effects, so the data must already hold the new value. Only REBIRTH_POTION restores colours
	/// and hides the resurrect timers, HEALTH_POTION adds only sound and effect, and other types
	/// just animate.
	/// </summary>
	public IEnumerator refreshLife(Runemals_object.enum_type_object typeToUse)
	{
		Singleton<User>.Instance.stoprCoroutinesUpdateHp ();
		configureTopButtons ();
		
		if(widgetLifeBar == null)
		{
			for(int i = 0; i < transformGridPortraitRunemals.childCount; i++)
			{
				Transform child = transformGridPortraitRunemals.GetChild(i);
				
				if(userRunemalId == child.name)
				{
					widgetLifeBar = child.FindChild("LifeBar").GetComponent<UIWidget>();
					
					texturePanel = child.FindChild("Portrait").GetComponent<UITexture>();
					
					gameObjectCanEvolvePanel = child.FindChild("CanEvolve").gameObject;
					
					labelsLevelPanel = child.FindChild("SpriteLevel").GetComponentsInChildren<UILabel>(true);

					gameObjectTimeToResurrectPanel = child.FindChild("LabelTimeToResurrect").gameObject;
				}
			}
		}

		UIProgressBar lifeBarPortrait = widgetLifeBar.GetComponent<UIProgressBar>();
		
		if(typeToUse == Runemals_object.enum_type_object.REBIRTH_POTION)
		{
			Singleton<AudioManager>.Instance.playSFX("revivir");
			
			// The effect is spawned 0.05 units left of the card portrait.
			Instantiate(prefabResurrect, texturePortrait.transform.position - new Vector3(0.05f, 0, 0), Quaternion.identity);
			
			widgetLifeBar.alpha = 1f;
			
			texturePanel.shader = transparentColored;
			
			gameObjectTimeToResurrectPanel.SetActive(false);
			
			texturePortrait.shader = transparentColored;
			
			gameObjectTimeToResurrect.SetActive(false);
		}
		else if(typeToUse == Runemals_object.enum_type_object.HEALTH_POTION)
		{
			Singleton<AudioManager>.Instance.playSFX("curacion");
			
			Instantiate(prefabHeal, texturePortrait.transform.position - new Vector3(0.05f, 0, 0), Quaternion.identity);
		}

		Runemal runemal = Singleton<Runemals>.Instance.Dictionary_runemals[userRunemalId];

		float lifeNewValue = (float)runemal.Hp / (float)runemal.Default_hp_level;
		
		float lifeOldValue = lifeBar.value;

		float difference = Mathf.Abs (lifeNewValue - lifeOldValue);

		// Speed is the distance divided by 0.2, so any change takes about 0.2 seconds: going from
		// 0.25 to 0.75 moves 2.5 per second. MoveTowards lands exactly on the target once it is
		// within one step, which ends the loop. With no change, the loop never runs.
		float speed = difference / 0.2f;

		while (lifeNewValue != lifeBar.value)
		{
			lifeBar.value = Mathf.MoveTowards (lifeBar.value, lifeNewValue, speed * Time.deltaTime);

			// Keeps the panel bar in step with the card bar on every frame.
			lifeBarPortrait.value = lifeBar.value;

			yield return null;
		}

		Singleton<User>.Instance.scriptRunemalInformationManager = this;
		
		Singleton<User>.Instance.resetCoroutinesUpdateHp ();
	}

	#endregion
}
