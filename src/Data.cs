/*
 * Holds the game's shared data model. Singletons carry the end-of-quest result, the capture flag,
 * the current quest, the inventory, the shop catalogue and the record of a combat turn. Value
 * types cover combats, enemies and rune counts. Element_enum turns an element into a display
 * color. Runemals_object and Shop_item answer usability and affordability questions from their own
 * fields or the User singleton. Runes keeps five element counts in a six-slot array indexed by the
 * element enum's values, and Combat and Enemy clone themselves, with a cloned combat getting its
 * own enemy list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Stores whether a capture happened and a user runemal id, which default to false and 0 until set.
/// </summary>
public class Capture_runemal : Singleton<Capture_runemal> {
	public Boolean Captured { get; set; }
	public int User_runemal_id { get; set; }
}

public class Element_enum : Singleton<Element_enum>{
	/// <summary>
	/// The member order gives NO_ELEMENT the value 0 and GREEN through BLACK the values 1 to 5,
	/// which is the layout Runes uses for its array slots.
	/// </summary>
	public enum element{ NO_ELEMENT, GREEN, BLUE, RED, WHITE, BLACK };
	
	/// <summary>
	/// Maps each element to a display color: WHITE is shown as yellow and BLACK as magenta.
	/// NO_ELEMENT and any value outside the enum fall to the default of white.
	/// </summary>
	public Color getColor(Element_enum.element elem){
		switch (elem) {
		case element.GREEN:
			return Color.green;
		case element.BLUE:
			// Blue is a light custom shade built from the 0 to 255 channel values 96, 211 and 233,
			// each divided by 255, instead of Unity's pure blue.
			return new Color(96.0f/255.0f,211.0f/255.0f,233.0f/255.0f);
		case element.RED:
			return Color.red;
		case element.WHITE:
			return Color.yellow;
		case element.BLACK:
			return Color.magenta;
		default:
			return Color.white;
		}
	}
}

/// <summary>
/// Carries the whole result of a finished quest: the currencies and objects won, the user's
/// experience segments and final level, the team, and the capture offer with its runemal id, name,
/// element and rune probabilities.
/// </summary>
public class End_quest : Singleton<End_quest> {
	public int Coins { get; set; }
	public int Crystals { get; set; }
	public Runemals_object_end_quest[] Objects { get; set; }
	/// <summary>
	/// Each entry is one level segment of user experience. UserExpManager reads entry 0 in Awake
	/// and walks every entry to animate the bar, so the array must hold at least one entry.
	/// </summary>
	public Response_experience[] User_won_experience { get; set; }
	public int User_final_level { get; set; }
	public int User_final_experience { get; set; }
	public int User_final_max_experience { get; set; }
	public Response_runemal[] Team { get; set; }
	/// <summary>
	/// Unlike its neighbours this is a public field, not a property.
	/// </summary>
	public Response_runemal_experience_combats[] Runemals_won_experience_combats;
	public Boolean Can_capture { get; set; }
	public int Id_runemal { get; set; }
	public string Name { get; set; }
	public Element_enum.element Element { get; set; }
	public int Regular_rune_probability { get; set; }
	public int Special_rune_probability { get; set; }

	public bool Sa = false;
}

public class Runemals_object {
	/// <summary>
	/// NULL is the first member and therefore the value of an unset Type_object.
	/// Shop_item.translateFromTypeCurrencyToType returns it for currencies it does not map.
	/// </summary>
	public enum enum_type_object{NULL, HEALTH_POTION, REBIRTH_POTION, ENERGY_POTION, RUNE, FOUNTAIN_OFFER, CRYSTALS, COINS_EXCHANGE};
	public enum_type_object Type_object { get; set; }
	public int Subtype { get; set; }
	public string Id_text{get;set;}
	public string Sprite_name { get; set; }
	public int Quantity { get; set; }

	/// <summary>
	/// Only health, rebirth and energy potions can be used from the inventory, and only while
	/// Quantity is above 0. Every other type, and a Quantity of 0 or below, gives false.
	/// </summary>
	public bool canUseAtInventory() {

		if (Type_object == enum_type_object.HEALTH_POTION || Type_object == enum_type_object.REBIRTH_POTION ||
			Type_object == enum_type_object.ENERGY_POTION) {
			return (Quantity > 0);
		}
		return false;
	}

	/// <summary>
	/// Groups the two potions that act on a runemal's health. Energy potions are left out here,
	/// unlike in canUseAtInventory.
	/// </summary>
	public static bool isHealthPotionOnRunemal(enum_type_object type) {
		return (type == enum_type_object.HEALTH_POTION ||
		        type == enum_type_object.REBIRTH_POTION);
	}
}

public class Runemals_objects : Singleton<Runemals_objects> {
	private Runemals_object[] array_objects;
	/// <summary>
	/// Arrays are reference types, so the constructor and setter keep the caller's array itself,
	/// and later changes made through it show up here.
	/// </summary>
	public Runemals_objects(Runemals_object[] array_objects) {
		this.array_objects = array_objects;
	}
	public Runemals_object[] Array_objects {
		get {
			return this.array_objects;
		}
		set {
			array_objects = value;
		}
	} 
}

public class Currencies_sprites : Singleton<Currencies_sprites> {
	public string[] Array { get; set; }
	
}

/// <summary>
/// One shop section: its label text id, sprite, the object type it sells and the items offered in
/// it.
/// </summary>
public class Group_of_shop_items {
	public string Id_text{get;set;}
	public string Sprite_name { get; set; }
	public Runemals_object.enum_type_object Type { get; set; }
	public Shop_item[] Shop_items { get; set; }
}

public class Shop : Singleton<Shop> {
	private Group_of_shop_items[] array_shop;
	/// <summary>
	/// Like Runemals_objects, the catalogue array is kept by reference exactly as passed in.
	/// </summary>
	public Shop(Group_of_shop_items[] array_shop) {
		this.array_shop = array_shop;
	}
	public Group_of_shop_items[] Array_shop {
		get {
			return this.array_shop;
		}
		set {
			array_shop = value;
		}
	} 
}

public class Shop_item {
	/// <summary>
	/// The explicit values start at 1, so a Type_currency left at 0 matches no member and takes the
	/// error branch of userHasEnoughStock.
	/// </summary>
	public enum enum_type_currency { SOFT_CURRENCY = 1,
		CRYSTALS = 2,
		HARD_CURRENCY = 3};
	public Runemals_object.enum_type_object type;
	public int subtype;

	public string Product_id { get; set; }
	public string Sprite_name { get; set; }
	public int Quantity_purchase { get; set; }
	public enum_type_currency Type_currency { get; set; }
	public float Price { get; set; }

	/// <summary>
	/// Compares the User singleton's coin or crystal balance with Price. The balance is an int
	/// promoted to float, so 50 coins against a price of 49.5 passes. Hard currency is not checked
	/// here and always returns true.
	/// </summary>
	public bool userHasEnoughStock() {
		if (Type_currency == enum_type_currency.SOFT_CURRENCY)
			return Singleton<User>.Instance.Coins >= this.Price;
		else if (Type_currency == enum_type_currency.CRYSTALS)
			return Singleton<User>.Instance.Crystals >= this.Price;
		else if (Type_currency == enum_type_currency.HARD_CURRENCY)
			return true;
		// Reached only for a currency value outside the three members, such as 0. It logs an error
		// and refuses the purchase.
		Debug.LogError ("OJO COMPRANDO COSAS Y ESTO NO DEBERIA ENTRAR POR AQUI");
		return false;
	}

	/// <summary>
	/// Names the inventory object type that stands for the spent currency: coins map to
	/// COINS_EXCHANGE and crystals to CRYSTALS. Hard currency and any other value map to NULL.
	/// </summary>
	public Runemals_object.enum_type_object translateFromTypeCurrencyToType() {
		if (Type_currency == enum_type_currency.SOFT_CURRENCY)
			return Runemals_object.enum_type_object.COINS_EXCHANGE;
		else if (Type_currency == enum_type_currency.CRYSTALS)
			return Runemals_object.enum_type_object.CRYSTALS;
		else
			return Runemals_object.enum_type_object.NULL;
	}
}

/// <summary>
/// One combat, described by a boss flag and its list of enemies.
/// </summary>
public class Combat {
	public bool Is_boss;
	public List<Enemy> Enemies;

	public Combat(bool is_boss, List<Enemy> enemies) {
		this.Is_boss = is_boss;
		this.Enemies = enemies;
	}
	
	public Combat (int position, bool isBoss, Runes runes_win_per_turn, List<Enemy> enemies_combat){
		this.Is_boss = isBoss;
		this.Enemies = enemies_combat;
	}
	/// <summary>
	/// MemberwiseClone copies the boss flag, then a new list is filled with a clone of each enemy.
	/// Adding, removing or changing an enemy's Hp on the copy therefore leaves the original combat
	/// alone. A null Enemies list throws in the loop.
	/// </summary>
	public object Clone() {
		Combat combat = (Combat)this.MemberwiseClone();
		combat.Enemies = new List<Enemy>();
		foreach (Enemy enemy in this.Enemies) {
			combat.Enemies.Add((Enemy) enemy.Clone());
		}
		return combat;
	}
}

public class Enemy : ICloneable{
	public enum enum_rol {AGGRESIVE, HEALER};
	
	public Enemy(int runemal_id, string name, Element_enum.element element, int default_hp_level, int hp, int defense, 
	             List<Runemal.enum_type_state> states, Ability[] abilities) {	      
		this.Runemal_id = runemal_id;
		this.Name = name;
		this.Element = element;
		this.Default_hp_level = default_hp_level;
		this.Hp = hp;
		this.Defense = defense;
		this.States = states;
		this.Abilities = abilities;
		// When exactly six abilities are given, the last one is flagged as top. This sets the flag
		// on the caller's Ability object itself, and a null array throws at the Length check.
		if(this.Abilities.Length == 6) this.Abilities[5].Is_top = true;
	}

	public Enemy(Runemal runemal, int[] abilities_probability, Enemy.enum_rol rol, Runes cost) {
		this.Runemal_id = runemal.Runemal_id;
		this.Element = runemal.Element;
		this.Default_hp_level = runemal.Default_hp_level;
		this.Hp = runemal.Hp;
	}
	
	public int Runemal_id { get; set; }
	public string Name { get; set; }
	public Element_enum.element Element { get; set; }
	public int Default_hp_level { get;  set; }
	public int Hp { get; set; }
	public int Defense { get; set; }
	public List<Runemal.enum_type_state> States { get; set; }
	public Ability[] Abilities { get; set; }
		
	/// <summary>
	/// This is a shallow copy. Value properties are duplicated, but the States list and Abilities
	/// array are the same instances as in the source enemy.
	/// </summary>
	public object Clone() {
		return this.MemberwiseClone();
	}
}

/// <summary>
/// Records what happened in the current turn, separately for the user side and the enemy side. It
/// covers the abilities used, origin and target runemals and players, states added, finished or
/// removed, misses, values, and life after each ability. It also holds one death flag per side and
/// the turn's start time.
/// </summary>
public class Information_turn : Singleton<Information_turn> {
	protected Information_turn(){}

	// history of turn from user
	private List <Ability> abilities_from_user;
	/// <summary>
	/// None of these lists is created here. Each stays null until a caller assigns it through its
	/// property, and every getter returns the stored instance, not a copy.
	/// </summary>
	private List <int> origin_runemals_from_user;
	private List <List <Runemal.enum_type_state>> added_states_runemals_from_user;
	private List <List<Information_turn_origin_state>> origin_state_runemals_from_user;
	private List <List <Runemal.enum_type_state>>finished_states_runemals_from_user;
	private List <int []> target_runemals_from_user;
	private List <int []> target_players_from_user;
	private List <List<Runemal.enum_type_state> [] > removed_states_target_from_user;
	private List <bool[] > miss_target_from_user;
	private List <List<Runemal.enum_type_state> [] >  target_state_runemals_from_user;
	private List <int? [] >  values_target_runemals_from_user;
	private List<int [] > life_target_runemal_ability_from_user;

	// this is a flag to indicate if one or more user runemals died in this turn
	private Boolean died_user_runemals;

	// history of turn from enemy
	private List <Ability> abilities_from_enemy;
	private List <int> origin_runemals_from_enemy;
	private List <List <Runemal.enum_type_state>> added_states_runemals_from_enemy;
	private List <List<Information_turn_origin_state>> origin_state_runemals_from_enemy;
	private List <List <Runemal.enum_type_state>>finished_states_runemals_from_enemy;
	private List <int []> target_runemals_from_enemy;
	private List <int []> target_players_from_enemy;
	private List <List<Runemal.enum_type_state> [] > removed_states_target_from_enemy;
	private List <bool[] > miss_target_from_enemy;
	private List <int? [] >  values_target_runemals_from_enemy;
	private List <List<Runemal.enum_type_state> [] >  target_state_runemals_from_enemy;
	private List<int [] > life_target_runemal_ability_from_enemy;

	// this is a flag to indicate if one or more enemy runemals died in this turn
	private Boolean died_enemies_runemals;

	//Time of reference of the start of the turn
	private DateTime time_reference;

	/* 
	 * GETTERS AND SETTERS
	 */
	 
	public List <Ability> Abilities_from_user {
		get{return abilities_from_user;}
		set{abilities_from_user = value;}
	}
	public List <int> Origin_runemals_from_user {
		get{return origin_runemals_from_user;}
		set{origin_runemals_from_user = value;}
	}
	public List <List <Runemal.enum_type_state>> Added_states_runemals_from_user {
		get{return added_states_runemals_from_user;}
		set{added_states_runemals_from_user = value;}
	}
	public List <List<Information_turn_origin_state>> Origin_state_runemals_from_user {
		get{return origin_state_runemals_from_user;}
		set{origin_state_runemals_from_user = value;}
	}
	public List <List <Runemal.enum_type_state>> Finished_states_runemals_from_user {
		get{return finished_states_runemals_from_user;}
		set{finished_states_runemals_from_user = value;}
	}
	public List <int []> Target_runemals_from_user {
		get{return target_runemals_from_user;}
		set{target_runemals_from_user = value;}
	}
	public List <int []> Target_players_from_user {
		get{return target_players_from_user;}
		set{target_players_from_user = value;}
	}
	public List <List<Runemal.enum_type_state> [] >Removed_states_target_from_user {
		get{return removed_states_target_from_user;}
		set{removed_states_target_from_user = value;}
	}
	public List <bool[] >Miss_target_from_user {
		get{return miss_target_from_user;}
		set{miss_target_from_user = value;}
	}
	public List <List<Runemal.enum_type_state> [] > Target_state_runemals_from_user {
		get{return target_state_runemals_from_user;}
		set{target_state_runemals_from_user = value;}
	}
	public List <int? [] > Values_target_runemals_from_user {
		get{return values_target_runemals_from_user;}
		set{values_target_runemals_from_user = value;}
	}
	public List<int [] > Life_target_runemal_ability_from_user {
		get{ return life_target_runemal_ability_from_user; }
		set{ life_target_runemal_ability_from_user = value; }
	}
	public Boolean Died_user_runemals {
		get{return died_user_runemals;}
		set{died_user_runemals = value;}
	}
	public List <Ability> Abilities_from_enemy {
		get{return abilities_from_enemy;}
		set{abilities_from_enemy = value;}
	}
	public List <int> Origin_runemals_from_enemy {
		get{return origin_runemals_from_enemy;}
		set{origin_runemals_from_enemy = value;}
	}
	public List <List <Runemal.enum_type_state>> Added_states_runemals_from_enemy {
		get{return added_states_runemals_from_enemy;}
		set{added_states_runemals_from_enemy = value;}
	}
	public List <List<Information_turn_origin_state>> Origin_state_runemals_from_enemy {
		get{return origin_state_runemals_from_enemy;}
		set{origin_state_runemals_from_enemy = value;}
	}
	public List <List <Runemal.enum_type_state>> Finished_states_runemals_from_enemy {
		get{return finished_states_runemals_from_enemy;}
		set{finished_states_runemals_from_enemy = value;}
	}
	public List <int []> Target_runemals_from_enemy {
		get{return target_runemals_from_enemy;}
		set{target_runemals_from_enemy = value;}
	}
	public List <int []> Target_players_from_enemy {
		get{return target_players_from_enemy;}
		set{target_players_from_enemy = value;}
	}
	public List <List<Runemal.enum_type_state> [] >Removed_states_target_from_enemy {
		get{return removed_states_target_from_enemy;}
		set{removed_states_target_from_enemy = value;}
	}
	public List <bool[] >Miss_target_from_enemy {
		get{return miss_target_from_enemy;}
		set{miss_target_from_enemy = value;}
	}
	public List <List<Runemal.enum_type_state> [] >  Target_state_runemals_from_enemy {
		get{return target_state_runemals_from_enemy;}
		set{target_state_runemals_from_enemy = value;}
	}
	public List <int? [] > Values_target_runemals_from_enemy {
		get{return values_target_runemals_from_enemy;}
		set{values_target_runemals_from_enemy = value;}
	}
	public Boolean Died_enemies_runemals {
		get{return died_enemies_runemals;}
		set{died_enemies_runemals = value;}
	}
	public DateTime Time_reference {
		get{return time_reference;}
		set{time_reference = value;}
	}
	public List<int [] > Life_target_runemal_ability_from_enemy {
		get{ return life_target_runemal_ability_from_enemy; }
		set{ life_target_runemal_ability_from_enemy = value; }
	}

	/* 
	 * METHODS
	 */
	public Boolean is_finished_current_combat ()
	{
		// The combat counts as finished as soon as either side's flag says one or more of its
		// runemals died this turn.
		return this.died_user_runemals || this.died_enemies_runemals;
	}
}

public class Information_turn_origin_state {

	/// <summary>
	/// Value_state and Life_after_state are nullable, so a state can be recorded with neither a
	/// value nor a resulting life, for example null and null.
	/// </summary>
	public Information_turn_origin_state(Runemal.enum_type_state state, string name_prefab_state, int? value_state, int? life_after_state) {
		State = state;
		Name_prefab_state = name_prefab_state;
		Value_state = value_state;
		Life_after_state = life_after_state;
	}

	public Runemal.enum_type_state State;
	public string Name_prefab_state;
	public int? Value_state { get; set; }
	public int? Life_after_state { get; set; }
}

public class Runes : ICloneable {
	//green, blue, red, white, black
	private int[] array_runes;

	public Runes(int green, int blue, int red, int white, int black) {
		// Slot 0 is held at 0 so that slots 1 to 5 line up with the Element_enum values GREEN to
		// BLACK, letting an element cast to int index the array directly.
		array_runes = new int[6];
		array_runes [0] = 0;
		array_runes [1] = green;
		array_runes [2] = blue;
		array_runes [3] = red;
		array_runes [4] = white;
		array_runes [5] = black;
	}
	
	public object Clone () {
		// Builds a fresh Runes from the five counts, so the copy gets its own array and slot 0 is
		// reset to 0.
		return new Runes(this.Green, this.Blue, this.Red, this.White, this.Black);
	}
	
	// GETTERS AND SETTERS
	public int[] Array_runes {
		// The getter hands out the live array, so writes through it change this object. An
		// assigned array shorter than six makes the colour properties throw an index error.
		get{ return array_runes; }
		set{ array_runes = value; }
	}
	
	public int Red {
		get { return array_runes [3]; }
		set { array_runes [3] = value; }
	}
	
	public int Green {
		get { return array_runes [1]; }
		set { array_runes [1] = value; }
	}
	
	public int Blue {
		get { return array_runes [2]; }
		set { array_runes [2] = value; }
	}
	
	public int White {
		get { return array_runes [4]; }
		set { array_runes [4] = value; }
	}
	
	public int Black {
		get { return array_runes [5]; }
		set { array_runes [5] = value; }
	}
	
	// METHODS
	public int[] getIndexRunesDistinctZero() {
		// Lists the slots holding a positive count. For Runes(2, 0, 1, 0, 0) the array is [0, 2,
		// 0, 1, 0, 0] and the result is [1, 3]. Slot 0 is scanned too, and negative counts left by
		// subtraction are skipped.
		List<int> list_index = new List<int>();
		for (int i_runes = 0; i_runes < array_runes.Length; i_runes++) {
			if (array_runes [i_runes] > 0)
				list_index.Add (i_runes);
		}
		return list_index.ToArray ();
	}
	
	public int getQuantityRunesFromIndex(int index) {
		// There is no bounds check: index must lie in 0 to 5, where 1 to 5 are element values.
		return array_runes [index];
	}

	// operators: +, -, <, >, <=, >=
	public static Runes operator + (Runes r1, Runes r2) {
		// Adds the five counts pairwise into a new object, leaving both operands unchanged.
		return new Runes (r1.Green + r2.Green, r1.Blue + r2.Blue, r1.Red + r2.Red, r1.White + r2.White, r1.Black + r2.Black);
	}
	public static Runes operator - (Runes r1, Runes r2) {
		// Subtracts pairwise with no floor, so a green count of 1 minus 3 gives -2.
		return new Runes (r1.Green - r2.Green, r1.Blue - r2.Blue, r1.Red - r2.Red, r1.White - r2.White, r1.Black - r2.Black);
	}
	public static bool operator < (Runes r1, Runes r2) {
		// Each comparison holds only if it holds in all five colors, which makes this a partial
		// order. For (1,2,0,0,0) against (2,1,0,0,0), both <= and >= are false. Because < and >
		// must be strict in every color, one equal count makes them false.
		return r1.Green < r2.Green && r1.Blue < r2.Blue && r1.Red < r2.Red && r1.White < r2.White && r1.Black < r2.Black;
		
	}
	public static bool operator > (Runes r1, Runes r2) {
		return r1.Green > r2.Green && r1.Blue > r2.Blue && r1.Red > r2.Red && r1.White > r2.White && r1.Black > r2.Black;
	}
	public static bool operator <= (Runes r1, Runes r2) {
		return r1.Green <= r2.Green && r1.Blue <= r2.Blue && r1.Red <= r2.Red && r1.White <= r2.White && r1.Black <= r2.Black;
	}
	public static bool operator >= (Runes r1, Runes r2) {
		// r1 >= r2 holds exactly when r1 - r2 would contain no negative count.
		return r1.Green >= r2.Green && r1.Blue >= r2.Blue && r1.Red >= r2.Red && r1.White >= r2.White && r1.Black >= r2.Black;
	}
}

/// <summary>
/// Holds the quest in progress: the quest, the current rune counts, the index of the current combat
/// and the reward, each behind a plain getter and setter.
/// </summary>
public class Current_quest: Singleton<Current_quest>{
	private Quest quest;
	private Runes current_runes;
	private int current_combat;
	private Reward reward;

	protected Current_quest() {}
	
	public Quest Quest {
		get {
			return quest;
		}
		set {
			quest = value;
		}
	}
	
	public Runes Current_runes {
		get {
			return current_runes;
		}
		set{
			current_runes = value;
		}
	}
	
	public int Current_combat {
		get {
			return current_combat;
		}
		set {
			current_combat = value;
		}
	}
	
	public Reward Reward {
		get {
			return reward;
		}
		set {
			reward = value;
		}
	}
}

public class Possible_reward {
	/// <summary>
	/// Type_object and Subtype are plain ints here, not the Runemals_object enum.
	/// </summary>
	public int Type_object { get; set; }
	public int Subtype { get; set; }
}
