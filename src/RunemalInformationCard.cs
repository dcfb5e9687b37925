/*
 * Fills a runemal detail card from the player's collection. Awake gathers the card's child sprites
 * and labels once, and setCard writes one runemal's element sprites, stats, image and ability
 * panels into them. Each value is written to a whole set of labels, so duplicate labels stay in
 * step. Ability 0 supplies the defense value, ability 1 the damage value and its cost bottle, and
 * each panel i shows ability i+2. Enabling the card hides another object and disabling it shows
 * that object again, while setCard registers the card with User and restarts its HP updates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class RunemalInformationCard : MonoBehaviour
{
	//Inspector variables and transforms needed for load sprites and textures
	public UISprite spriteRune;
	/// <summary>
	/// Parents whose child sprites all get the same small-gem sprite name in setCard.
	/// </summary>
	public Transform[] transformsParentsSpritesSmallGems;
	List<UISprite> spritesSmallGems;
	public Transform[] transformsParentsSpritesBigGems;
	List<UISprite> spritesBigGems;
	public UILabel[] labelsName;
	public UILabel[] labelsLevel;
	public UILabel[] labelsDamage;
	public UISprite spriteBottleDamage;
	public UILabel[] labelsBottleDamage;
	public UILabel[] labelsAbilityDefense;
	public UILabel[] labelsHp;
	public UILabel[] labelsDefense;
	public UITexture texture;
	/// <summary>
	/// Saved in Awake so setCard can reset the image before applying a per-runemal offset, which
	/// keeps offsets from adding up across calls.
	/// </summary>
	Vector3 originalLocalPositionTextureRunemal;
	/// <summary>
	/// One panel per extra ability; panel i shows ability i+2 and is hidden when the runemal has no
	/// such ability.
	/// </summary>
	public Transform[] transformsAbilitiesInformation;
	/// <summary>
	/// Indexed by [panel][label] and filled in Awake from each panel's named children.
	/// </summary>
	UILabel[][] labelsNamesAbilities;
	UILabel[][] labelsValuesAbilities;
	UILabel[][] labelsTypesAbilities;
	UISprite[][] abilityIcons;
	UISprite[] spriteBottle;
	UILabel[][] labelsBottle;
	
	Element_enum element;
	public OnClickButtonChange scriptOnClickButtonChangeRunemalInformationCard;
	public GameObject gameObjectButtonSell;
	public SetEnabledButton scriptSetEnabledButtonSell;
	public GameObject gameObjectButtonEvolve;
	public SetEnabledButton scriptSetEnabledButtonEvolve;
	public Animation animationButtonEvolve;
	public GameObject gameObjectToDisableWhenActivateRunemalInformationCard;
	public PanelGridPortraitRunemalsManager scriptPanelGridPortraitRunemalsManager;
	Runemal runemal;
	
	/// <summary>
	/// Each ability panel needs children named "Name", "ability1value", "Type", "ability1" to
	/// "ability3" and "Energy", with "Quantity" under "Energy". These lookups run only once, so the
	/// panels must already have this layout when the card wakes.
	/// </summary>
	void Awake()
	{
		spritesSmallGems = new List<UISprite>();
		foreach(Transform tsprite in transformsParentsSpritesSmallGems)
		{
			spritesSmallGems.AddRange(tsprite.GetComponentsInChildren<UISprite>());
		}
		
		spritesBigGems = new List<UISprite>();
		foreach(Transform tsprite in transformsParentsSpritesBigGems)
		{
			spritesBigGems.AddRange(tsprite.GetComponentsInChildren<UISprite>());
		}
		
		labelsNamesAbilities = new UILabel[transformsAbilitiesInformation.Length][];
		labelsValuesAbilities = new UILabel[transformsAbilitiesInformation.Length][];
		labelsTypesAbilities = new UILabel[transformsAbilitiesInformation.Length][];
		spriteBottle = new UISprite[transformsAbilitiesInformation.Length];
		labelsBottle = new UILabel[transformsAbilitiesInformation.Length][];
		abilityIcons = new UISprite[transformsAbilitiesInformation.Length][];
		for(int i = 0; i < transformsAbilitiesInformation.Length; ++i)
		{
			labelsNamesAbilities[i] = transformsAbilitiesInformation[i].FindChild("Name").GetComponentsInChildren<UILabel>();
			labelsValuesAbilities[i] = transformsAbilitiesInformation[i].FindChild("ability1value").GetComponentsInChildren<UILabel>();
			labelsTypesAbilities[i] = transformsAbilitiesInformation[i].FindChild("Type").GetComponentsInChildren<UILabel>();
			abilityIcons[i] = new UISprite[3];
			abilityIcons[i][0] = transformsAbilitiesInformation[i].FindChild("ability1").GetComponent<UISprite>();
			abilityIcons[i][1] = transformsAbilitiesInformation[i].FindChild("ability2").GetComponent<UISprite>();
			abilityIcons[i][2] = transformsAbilitiesInformation[i].FindChild("ability3").GetComponent<UISprite>();			
			Transform energy = transformsAbilitiesInformation[i].FindChild("Energy");
			spriteBottle[i] = energy.GetComponent<UISprite>();
			labelsBottle[i] = energy.FindChild("Quantity").GetComponentsInChildren<UILabel>();
		}
		
		originalLocalPositionTextureRunemal = texture.transform.localPosition;
	}
	
	void OnEnable()
	{
		if(gameObjectToDisableWhenActivateRunemalInformationCard != null)
			gameObjectToDisableWhenActivateRunemalInformationCard.SetActive(false);
	}
	
	void OnDisable()
	{
		// The User HP coroutines are reset only when there is an object to show again; the grid is
		// reset to all but the team only in the ListOfRunemalsScreen scene.
		if(gameObjectToDisableWhenActivateRunemalInformationCard != null)
		{
			gameObjectToDisableWhenActivateRunemalInformationCard.SetActive(true);
			Singleton<User>.Instance.resetCoroutinesUpdateHp();
		}
		
		if(Application.loadedLevelName == "ListOfRunemalsScreen")
		{
			scriptPanelGridPortraitRunemalsManager.enableGameObject(PanelGridPortraitRunemalsManager.ShowRunemal.ALL_EXCEPT_TEAM, "-1");
		}
	}
	
	/// <summary>
	/// Rewrites the HP labels every secondsToUpdateHp seconds for as long as the coroutine runs,
	/// showing current HP over level HP, such as "35/80".
	/// </summary>
	private IEnumerator waitAndUpdateHp()
	{
		while(true)
		{			
			foreach(UILabel label in labelsHp)
			{
				label.text = runemal.Hp.ToString()+"/"+runemal.Default_hp_level.ToString();
			}
			
			yield return new WaitForSeconds(Singleton<User>.Instance.secondsToUpdateHp);
		}
	}
	
	/// <summary>
	/// On a first activation, SetActive runs Awake, so the cached widgets exist before setCard uses
	/// them.
	/// </summary>
	public void enableAndSetCard(string userRunemalId)
	{
		gameObject.SetActive(true);
		setCard(userRunemalId);
	}
	
	/// <summary>
	/// userRunemalId must be a key of Dictionary_runemals.
	/// </summary>
	public void setCard(string userRunemalId)
	{
		// HP coroutines are stopped before the runemal changes and restarted at the end, after
		// this card is registered on User.
		Singleton<User>.Instance.stoprCoroutinesUpdateHp();
		
		runemal = Singleton<Runemals>.Instance.Dictionary_runemals[userRunemalId];
		
		// Example: a RED runemal gets "runeR", "gemSR" and "gemBR".
		spriteRune.spriteName = "rune"+getSpriteNameTail(runemal.Element);
		string stringSpriteSmallGems = "gemS"+getSpriteNameTail(runemal.Element);
		foreach(UISprite tsprite in spritesSmallGems)
		{
			tsprite.spriteName = stringSpriteSmallGems;
		}
		
		string stringSpriteBigGems = "gemB"+getSpriteNameTail(runemal.Element);
		foreach(UISprite tsprite in spritesBigGems)
		{
			tsprite.spriteName = stringSpriteBigGems;
		}
		
		foreach(UILabel tlabel in labelsName)
		{
			tlabel.text = runemal.Name;
		}
		
		foreach(UILabel tlabel in labelsLevel)
		{
			tlabel.text = Singleton<LocaleManager>.Instance.getString("button_20")+" "+runemal.Level.ToString();
		}
		// Needs at least two name labels; only the second one takes the element color.
		labelsName[1].color = runemal.Element_color;
		
		foreach(UILabel tlabel in labelsDamage)
		{
			tlabel.text = runemal.Abilities[1].Value.ToString();
		}
		
		// Only the first index returned picks the bottle sprite and the number shown, so just one
		// cost entry is displayed.
		int[] indexRunesDamage = runemal.Abilities[1].Cost.getIndexRunesDistinctZero();
		spriteBottleDamage.spriteName = runemal.Abilities[1].getSpriteNameBottleFromIndex(indexRunesDamage[0]);
		
		foreach(UILabel tlabel in labelsBottleDamage)
		{
			tlabel.text = runemal.Abilities[1].Cost.Array_runes[indexRunesDamage[0]].ToString();
		}
		
		foreach(UILabel tlabel in labelsAbilityDefense)
		{
			tlabel.text = runemal.Abilities[0].Value.ToString();
		}
		
		foreach(UILabel tlabel in labelsHp)
		{
			tlabel.text = runemal.Hp.ToString()+"/"+runemal.Default_hp_level.ToString();
		}
		
		foreach(UILabel tlabel in labelsDefense)
		{
			tlabel.text = runemal.Defense.ToString();
		}
		

		// Reset first, then offset: a height of 400 with an offset of 4 adds 100 to y. A zero
		// offset leaves the image at its saved position and avoids dividing by zero.
		texture.transform.localPosition = originalLocalPositionTextureRunemal;
		
		//Adjust textures
		if(Runemal.offsetsY[runemal.Runemal_id] != 0)
		{
			texture.transform.localPosition += new Vector3(0,(texture.height/Runemal.offsetsY[runemal.Runemal_id]),0);
		}
		// Requested as LARGE, so the image is loaded with mipmaps.
		Singleton<ResourceManager>.Instance.setRunemalImage(texture,runemal.Runemal_id,ResourceManager.RunemalImageType.LARGE);
		
		float[] maxXs = new float[transformsAbilitiesInformation.Length];
		for(int i = 0; i < transformsAbilitiesInformation.Length; ++i)
		{
			// Abilities 0 and 1 fill the defense and damage fields above, so the panels start at
			// ability 2.
			int indexAbility = i+2;
			if(indexAbility < runemal.Abilities.Length)
			{
				transformsAbilitiesInformation[i].gameObject.SetActive(true);
				
				foreach(UILabel tlabel in labelsNamesAbilities[i])
				{
					tlabel.text = Singleton<LocaleManager>.Instance.getString("abi_"+runemal.Abilities[indexAbility].Name).ToUpper();
				}
				labelsNamesAbilities[i][0].color = runemal.Abilities[indexAbility].getColor();
				maxXs[i] = labelsNamesAbilities[i][0].printedSize.x/2f;
				
					
				foreach(UILabel tlabel in labelsValuesAbilities[i])
				{
					tlabel.text = runemal.Abilities[indexAbility].Value.ToString();
					// A value of 0 shows an empty label instead of "0".
					if(runemal.Abilities[indexAbility].Value == 0)
					{
						tlabel.text = string.Empty;
					}
				}
				
				foreach(UILabel tlabel in labelsTypesAbilities[i])
				{
					tlabel.text = Singleton<LocaleManager>.Instance.getString("abi_des_"+runemal.Abilities[indexAbility].Name);
				}
				
				// An empty config value hides the icon by setting its alpha to 0 rather than
				// deactivating it.
				string name_sprite_ability1 = Singleton<DynamicConfigManager>.Instance.getConfig("abi_info_"+runemal.Abilities[indexAbility].Name+"_1");
				if(name_sprite_ability1.Length > 0)
				{
					abilityIcons[i][0].alpha = 1;
					abilityIcons[i][0].spriteName = name_sprite_ability1;				
				}
				else
				{					
					abilityIcons[i][0].alpha = 0;					
				}
				
				string name_sprite_ability2 = Singleton<DynamicConfigManager>.Instance.getConfig("abi_info_"+runemal.Abilities[indexAbility].Name+"_2");
				if(name_sprite_ability2.Length > 0)
				{
					abilityIcons[i][1].alpha = 1;
					abilityIcons[i][1].spriteName = name_sprite_ability2;					
				}
				else
				{					
					abilityIcons[i][1].alpha = 0;					
				}
				

				// The third icon is always shown, with its sprite named by getNumberTargetsName.
				abilityIcons[i][2].alpha = 1;
				abilityIcons[i][2].spriteName = runemal.Abilities[indexAbility].getNumberTargetsName();
				
				
				int[] indexRunes = runemal.Abilities[indexAbility].Cost.getIndexRunesDistinctZero();			
				spriteBottle[i].spriteName =  runemal.Abilities[indexAbility].getSpriteNameBottleFromIndex(indexRunes[0]);
				foreach(UILabel tlabel in labelsBottle[i])
				{
					tlabel.text = runemal.Abilities[indexAbility].Cost.Array_runes[indexRunes[0]].ToString();
				}
			}
			else
			{
				transformsAbilitiesInformation[i].gameObject.SetActive(false);
			}
		}		
		
		// In the Combat scene the sell and evolve buttons are hidden.
		if(Application.loadedLevelName == "Combat")
		{
			gameObjectButtonSell.SetActive(false);
			gameObjectButtonEvolve.SetActive(false);
		}
		else
		{
			gameObjectButtonSell.name = runemal.User_runemal_id.ToString();
			// Selling is disabled when the player has fewer than two runemals or when the sell
			// price is below User's minimum.
			if(Singleton<Runemals>.Instance.Dictionary_runemals.Count < 2 || runemal.Sell_price < Singleton<User>.Instance.Min_value_sell_runemal)
			{
				scriptSetEnabledButtonSell.disable();
			}
			else
			{
				scriptSetEnabledButtonSell.enable();
			}
			
			gameObjectButtonEvolve.name = runemal.User_runemal_id.ToString();
			// Evolving needs level 30 or more and an Evolves value other than -1; the pulsing
			// animation runs only while the button is enabled.
			if(runemal.Level < 30 || runemal.Evolves == -1)
			{
				animationButtonEvolve.Stop("increaseAndDecreaseAlpha");
				scriptSetEnabledButtonEvolve.disable();
			}
			else
			{
				animationButtonEvolve.Play("increaseAndDecreaseAlpha");
				scriptSetEnabledButtonEvolve.enable();
			}
		}
			
		Singleton<User>.Instance.scriptRunemalInformationCard = this;
		Singleton<User>.Instance.resetCoroutinesUpdateHp();
	}
	
	/// <summary>
	/// Suffix used in sprite names: WHITE maps to "Y", and any element not listed gives "ERROR".
	/// </summary>
	string getSpriteNameTail(Element_enum.element elem)
	{
		if(elem == Element_enum.element.GREEN)
			return "G";
		if(elem == Element_enum.element.BLUE)
			return "B";
		if(elem == Element_enum.element.RED)
			return "R";
		if(elem == Element_enum.element.WHITE)
			return "Y";
		if(elem == Element_enum.element.BLACK)
			return "Bck";	
		return "ERROR";
	}
}
