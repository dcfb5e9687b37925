using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A runemal of the player. Out of a quest its HP comes back over time from Time_hp (see Hp).
/// </summary>
public class Runemal
{
	public enum enum_type_state
	{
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
	/// Vertical lift of the large image per Runemal_id: the image moves up by height / offset, and
	/// 0 leaves it in place. No per-species lift is known, so every entry is 0.
	/// </summary>
	public static float[] offsetsY = new float[79];

	/// <summary>
	/// Sprite name tails per element, in Element_enum.element order (NO_ELEMENT has none).
	/// </summary>
	private static readonly string[] elementSpriteTails = { "", "G", "B", "R", "Y", "Bck" };

	private int hp;

	/// <summary>
	/// Constants_dummy's form; the title and the defending flag are not kept.
	/// </summary>
	public Runemal(int runemal_id, string name, string title, string description, Element_enum.element element, int experience, int hp, int defense, Ability[] abilities, int level, bool is_defending)
		: this(0, runemal_id, name, description, element, level, hp, hp, new DateTime(), defense, abilities, new List<enum_type_state>())
	{
		this.Experience = experience;
	}

	/// <summary>
	/// Response_runemal.createRunemal's form; rarity, the defending flag and the friend data are
	/// not kept.
	/// </summary>
	public Runemal(int user_runemal_id, int runemal_id, string name, string description, Element_enum.element element, int rarity, int sell_price, int level, int coins_to_evolve, int max_hp, int hp, DateTime time_hp, int defense, Ability[] abilities, bool is_defending, List<enum_type_state> states, bool is_from_friend, string uuid_from_friend)
		: this(user_runemal_id, runemal_id, name, description, element, level, max_hp, hp, time_hp, defense, abilities, states)
	{
		this.Sell_price = sell_price;
		this.Coins_to_evolve = coins_to_evolve;
	}

	public Runemal(int user_runemal_id, int runemal_id, string name, string description, Element_enum.element element, int level, int max_hp, int hp, DateTime time_hp, int defense, Ability[] abilities, List<enum_type_state> states)
	{
		this.User_runemal_id = user_runemal_id;
		this.Runemal_id = runemal_id;
		this.Name = name;
		this.Description = description;
		this.Element = element;
		this.Level = level;
		this.Default_hp_level = max_hp;
		this.Hp = hp;
		this.Time_hp = time_hp;
		this.Defense = defense;
		this.Abilities = abilities;
		this.States = states;
		setElementStuff();
	}

	/// <summary>
	/// Response_runemal.login's form: no description, and no states yet.
	/// </summary>
	public Runemal(int user_runemal_id, int runemal_id, string name, Element_enum.element element, int level, int max_experience, int experience, int max_hp, int hp, DateTime time_hp, int defense, Ability[] abilities, int coins_to_evolve, int evolves, int sell_price)
		: this(user_runemal_id, runemal_id, name, null, element, level, max_hp, hp, time_hp, defense, abilities, new List<enum_type_state>())
	{
		this.Max_experience = max_experience;
		this.Experience = experience;
		this.Coins_to_evolve = coins_to_evolve;
		this.Evolves = evolves;
		this.Sell_price = sell_price;
	}

	public int User_runemal_id { get; set; }
	public int Runemal_id { get; set; }
	public string Name { get; set; }
	public string Description { get; set; }
	public Element_enum.element Element { get; set; }
	public int Level { get; set; }
	public int Max_experience { get; set; }
	public int Experience { get; set; }
	public int Coins_to_evolve { get; set; }
	/// <summary>
	/// -1 when the runemal has no evolution.
	/// </summary>
	public int Evolves { get; set; }
	public int Sell_price { get; set; }
	/// <summary>
	/// Maximum HP.
	/// </summary>
	public int Default_hp_level { get; set; }
	/// <summary>
	/// Server time at which Hp was set.
	/// </summary>
	public DateTime Time_hp { get; set; }
	public int Defense { get; set; }
	public Ability[] Abilities { get; set; }
	public List<enum_type_state> States { get; set; }

	public Color Element_color { get; private set; }
	public string Element_sprite_name { get; private set; }
	public string Tick_sprite_name { get; private set; }

	/// <summary>
	/// The HP set at Time_hp, plus what came back since while no quest is started: nothing during
	/// the first Revive_time seconds if it was 0, then the full life per Life_refill_time
	/// seconds, up to Default_hp_level.
	/// </summary>
	public int Hp
	{
		get
		{
			if (hp >= Default_hp_level || Singleton<RegenerationHp>.Instance.StartedQuest)
			{
				return hp;
			}
			double seconds = secondsSinceTimeHp();
			if (hp == 0)
			{
				seconds -= Singleton<RegenerationHp>.Instance.Revive_time;
			}
			if (seconds <= 0)
			{
				return hp;
			}
			return (int)Math.Min(Default_hp_level, hp + Math.Floor(seconds * Default_hp_level / Singleton<RegenerationHp>.Instance.Life_refill_time));
		}
		set { hp = value; }
	}

	/// <summary>
	/// Seconds until a dead runemal gets its first HP back: Revive_time plus the time of one HP
	/// point, minus the time since Time_hp (as LocalNotificationsManager counts it); never below 0.
	/// </summary>
	public int Time_to_resurrect
	{
		get
		{
			int secondsToRefillOneHp = (int)Math.Ceiling((float)Singleton<RegenerationHp>.Instance.Life_refill_time / (float)Default_hp_level);
			int seconds = Singleton<RegenerationHp>.Instance.Revive_time + secondsToRefillOneHp - Convert.ToInt32(secondsSinceTimeHp());
			return Math.Max(0, seconds);
		}
	}

	/// <summary>
	/// Derives the element colour and the jewel and tick sprite names from Element; run it again
	/// whenever Element changes.
	/// </summary>
	public void setElementStuff()
	{
		Element_color = Singleton<Element_enum>.Instance.getColor(Element);
		Element_sprite_name = "jewel" + getSpriteNameTail((int)Element);
		Tick_sprite_name = "tick" + getSpriteNameTail((int)Element);
	}

	public static string getSpriteNameTail(int elementIndex)
	{
		return elementSpriteTails[elementIndex];
	}

	/// <summary>
	/// A petrified runemal cannot choose an ability.
	/// </summary>
	public static bool isStateCantChooseAbility(enum_type_state state)
	{
		return state == enum_type_state.PETRIFIED;
	}

	public static bool statesContainsStateCantChooseAbility(List<enum_type_state> states)
	{
		return states.Exists(isStateCantChooseAbility);
	}

	/// <summary>
	/// One sprite per state, so an icon can be found again by its sprite name.
	/// </summary>
	public static string translateFromStateToSpriteName(enum_type_state state)
	{
		return "state_" + state.ToString().ToLower();
	}

	/// <summary>
	/// Time_hp is a server time; seconds_offset moves the local clock onto the server's.
	/// </summary>
	private double secondsSinceTimeHp()
	{
		return (DateTime.UtcNow.AddSeconds(-Singleton<User>.Instance.seconds_offset) - Time_hp.ToUniversalTime()).TotalSeconds;
	}
}
