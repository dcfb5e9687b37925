using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An ability of a runemal: its rune cost, value, element, type and targets, and the sprite names
/// that show it.
/// </summary>
public class Ability
{
	public enum enum_type_ability
	{
		ATTACK,
		DEFEND,
		HEAL,
		REVIVE,
		BUFF_DEFENSE,
		FEAR,
		PETRIFIED,
		CONFUSION,
		DISEASE,
		BLIND,
		MUTE,
		ATTRACTS,
		STEALTH,
		VIEW_INFO
	};

	/// <summary>
	/// Constants_dummy's form, with no number of targets (0 counts as one).
	/// </summary>
	public Ability(string name, Runes cost, int value, Element_enum.element element, enum_type_ability type_ability, string name_prefab_basic_ability, bool is_top, string name_prefab_top_ability)
		: this(name, cost, value, element, type_ability, 0, name_prefab_basic_ability, name_prefab_top_ability)
	{
		this.Is_top = is_top;
	}

	public Ability(string name, Runes cost, int value, Element_enum.element element, enum_type_ability type_ability, int num_targets)
		: this(name, cost, value, element, type_ability, num_targets, string.Empty, string.Empty)
	{
	}

	public Ability(string name, Runes cost, int value, Element_enum.element element, enum_type_ability type_ability, int num_targets, string name_prefab_basic_ability, string name_prefab_top_ability)
	{
		this.Name = name;
		this.Cost = cost;
		this.Value = value;
		this.Element = element;
		this.Type_ability = type_ability;
		this.Num_targets = num_targets;
		this.Name_prefab_basic_ability = name_prefab_basic_ability;
		this.Name_prefab_top_ability = name_prefab_top_ability;
	}

	public string Name { get; set; }
	public Runes Cost { get; set; }
	public int Value { get; set; }
	public Element_enum.element Element { get; set; }
	public enum_type_ability Type_ability { get; set; }
	/// <summary>
	/// 0 or 1 is one target, 2 and 3 are that many, any other value is every valid target.
	/// </summary>
	public int Num_targets { get; set; }
	public bool Is_top { get; set; }
	public string Name_prefab_basic_ability { get; set; }
	public string Name_prefab_top_ability { get; set; }

	/// <summary>
	/// Every type but defending, healing, reviving and buffing is cast on the other side.
	/// </summary>
	public bool abilityAgainstEnemies()
	{
		return !(Type_ability == enum_type_ability.DEFEND || Type_ability == enum_type_ability.HEAL || Type_ability == enum_type_ability.REVIVE
			|| Type_ability == enum_type_ability.BUFF_DEFENSE || Type_ability == enum_type_ability.STEALTH);
	}

	/// <summary>
	/// Only a revive targets dead runemals; every other ability targets living ones.
	/// </summary>
	public bool abilityForRevive()
	{
		return Type_ability == enum_type_ability.REVIVE;
	}

	/// <summary>
	/// Defending and hiding are cast on the caster itself.
	/// </summary>
	public bool myselfAbility()
	{
		return Type_ability == enum_type_ability.DEFEND || Type_ability == enum_type_ability.STEALTH;
	}

	/// <summary>
	/// The player picks no target when the ability is cast on the caster or on every valid target.
	/// </summary>
	public bool abilityWithAutomaticSelectionOfTargets()
	{
		return myselfAbility() || Num_targets > 3;
	}

	public string getIconTypeAbilityName()
	{
		return getIconTypeAbilityNameNumber(1);
	}

	/// <summary>
	/// The icons of the ability's effects, from 1: an ability against enemies that also does
	/// damage shows the attack icon first and its own type second. string.Empty past the last.
	/// </summary>
	public string getIconTypeAbilityNameNumber(int number)
	{
		List<enum_type_ability> icons = new List<enum_type_ability>();
		if (abilityAgainstEnemies() && Type_ability != enum_type_ability.ATTACK && Value != 0)
		{
			icons.Add(enum_type_ability.ATTACK);
		}
		icons.Add(Type_ability);
		if (number > icons.Count)
		{
			return string.Empty;
		}
		return "icon_" + icons[number - 1].ToString().ToLower();
	}

	public string getNumberTargetsName()
	{
		if (Num_targets <= 1)
		{
			return "targets1";
		}
		if (Num_targets <= 3)
		{
			return "targets" + Num_targets;
		}
		return "targetsAll";
	}

	/// <summary>
	/// The bottle of a rune colour; elementIndex is a Runes.Array_runes index (Element_enum.element
	/// order).
	/// </summary>
	public string getSpriteNameBottleFromIndex(int elementIndex)
	{
		return "bottle" + Runemal.getSpriteNameTail(elementIndex);
	}

	public Color getColor()
	{
		return Singleton<Element_enum>.Instance.getColor(Element);
	}
}
