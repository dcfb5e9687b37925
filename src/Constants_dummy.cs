/*
 * Builds the game's fixed data, all through static field initializers: tuning fractions, starting
 * values for the main user, the abilities and stats of each playable runemal, the player teams for
 * each quest, and the enemy line-ups and Combat entries for each quest. C# runs these initializers
 * in declaration order, so each Runes cost comes before the Ability that takes it, each Ability
 * before its owner's array, each Runemal before the teams and Enemy wrappers, and each Enemy
 * before the Clone calls that fill the combat lists. Several lists and fields are reused by more
 * than one quest table, so an edit made through one table is seen through the others. The quest 3
 * team chain is the exception: it is built afresh on every read, from the index held in
 * StoryModeScreenManager.
 */
using System.Collections.Generic;

//This is a dummy script to create a dummy sceen to store the constants.

public class Constants_dummy
{
	//% value of variation in the stats because of elements
	public static float percent_variation_value_because_element = 0.3f;
	//% value of variation in the stats randomly
	public static float percent_variation_value_random = 0.1f;
	//% value of variation in the stats for buff
	public static float percent_variation_buff_defense = 0.1f;
	/// <summary>
	/// Holds the same 0.1f as the defense buff above but is a separate field, so tuning one leaves
	/// the other unchanged. Like the other variation values it is stored as a fraction, so 0.1f
	/// stands for ten percent.
	/// </summary>
	public static float percent_variation_buff_damage = 0.1f;
	
	/// <summary>
	/// A public mutable static held as a value between 0 and 1. Any code can overwrite it at run
	/// time, and every later reader then sees the new value for the rest of the run.
	/// </summary>
	public static float blind_probability = 0.2f;
	
	//Constants main user
	public static string nick_main_user = "Guardian";
	/// <summary>
	/// The starting values for the main user are public statics, not const fields. A write from
	/// anywhere changes what every later reader gets, and nothing in this class restores the
	/// starting numbers.
	/// </summary>
	public static int crystals_main_user = 100;
	public static int coins_main_user = 100;
	/// <summary>
	/// Energy starts at 100 against a cap of 500 a few lines below, so the user begins at one fifth
	/// of the maximum.
	/// </summary>
	public static int energy_main_user = 100;
	/// <summary>
	/// Experience starts at 0 against a cap of 100 in the next field. This class keeps the two as
	/// independent numbers and derives neither from the other.
	/// </summary>
	public static int experience_main_user = 0;
	public static int max_experience_main_user = 100;
	/// <summary>
	/// The level starts at 7 and is not computed from the experience fields. Changing one of them
	/// here does not adjust the others.
	/// </summary>
	public static int level_main_user = 7;
	/// <summary>
	/// The energy cap is 500, five times the starting energy of 100.
	/// </summary>
	public static int max_energy_main_user = 500;
	/// <summary>
	/// The story mode step starts at zero.
	/// </summary>
	public static int story_mode_step_main_user = 0;
	
	//Constants server
	public static string verification_code_main_user = "verification_code_main_user";
	/// <summary>
	/// The server identity values are plain public strings that any code can reassign.
	/// </summary>
	public static string uuid_main_user = "uuid_main_user";
	/// <summary>
	/// Holds exactly one entry. The array is public, so its elements as well as the reference
	/// itself can be replaced from outside this class.
	/// </summary>
	public static string[] friends_main_user = {"uuid_other_user"};
	
	//RUNEIMALS	
	//Fenn
	private static Runes cost_defense = new Runes(0, 0, 0, 0, 0);
	/// <summary>
	/// Each Fenn cost fills only the first of the five Runes slots. The other heroes follow the
	/// same one-slot pattern: Keuppialus uses the second slot, Shallazard the third, Namasor the
	/// fourth and Daeva the fifth. The basic attack costs 3 for every hero.
	/// </summary>
	private static Runes cost_fenn_attack = new Runes(3, 0, 0, 0, 0);
	/// <summary>
	/// This third-ability cost of 10 matches the third-ability cost of Namasor, Shallazard and
	/// Daeva. Keuppialus is the exception at 15.
	/// </summary>
	private static Runes cost_fenn_zarpazo = new Runes(10, 0, 0, 0, 0);
	private static Runes cost_fenn_mordisco = new Runes(8, 0, 0, 0, 0);
	private static Runes cost_fenn_aullido = new Runes(8, 0, 0, 0, 0);
	/// <summary>
	/// A cost of 30 is the highest for Fenn. Each third-evolution hero's sixth ability costs the
	/// same 30 in that hero's own slot.
	/// </summary>
	private static Runes cost_fenn_manada = new Runes(30, 0, 0, 0, 0);
	
	/// <summary>
	/// Every hero defense ability is built from the one cost_defense field, whose slots are all
	/// zero, with the same 100, NO_ELEMENT, DEFEND type and defend effect. Each is still its own
	/// constructor call, so there is one Ability per hero. Because this initializer reads
	/// cost_defense, that field must stay declared above it. Otherwise the read would happen before
	/// its initializer runs and would get the default value instead.
	/// </summary>
	private static Ability ability_fenn_defense = new Ability ("ability_def_defense", cost_defense, 100, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.DEFEND, "defend", false, string.Empty);
	/// <summary>
	/// The key ability_ofe_attack is used by every hero's basic attack. Only the cost, the number
	/// and the effect name (bite, claw2, hit2) differ from hero to hero.
	/// </summary>
	private static Ability ability_fenn_attack = new Ability ("ability_ofe_attack", cost_fenn_attack, 400, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "bite", false, string.Empty);
	/// <summary>
	/// Passes BUFF_DEFENSE as its type with the bite effect. Every third-evolution hero's third
	/// ability uses BUFF_DEFENSE, except Keuppialus's tentaculo, which is PETRIFIED.
	/// </summary>
	private static Ability ability_fenn_zarpazo = new Ability ("ability_ofe_zarpazo", cost_fenn_zarpazo, 480, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.BUFF_DEFENSE, "bite", false, string.Empty);
	/// <summary>
	/// Fenn's first ability with an element is GREEN, the same element given to the Fenn runemal
	/// further down.
	/// </summary>
	private static Ability ability_fenn_mordisco = new Ability ("ability_ofe_mordisco", cost_fenn_mordisco, 800, Element_enum.element.GREEN, Ability.enum_type_ability.ATTACK, "PART_Nature_Basic", false, string.Empty);
	/// <summary>
	/// Type FEAR with the PART_AttackBuff effect and a number of 100, the lowest among Fenn's
	/// non-defense abilities.
	/// </summary>
	private static Ability ability_fenn_aullido = new Ability ("ability_ofe_aullido", cost_fenn_aullido, 100, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.FEAR, "PART_AttackBuff", false, string.Empty);
	/// <summary>
	/// This is Fenn's only ability that passes true and a non-empty final string, wolfpack. Across
	/// all five third-evolution heroes, only the sixth ability does this. Outside the heroes, the
	/// only ability that does it is the water boss's kraken.
	/// </summary>
	private static Ability ability_fenn_manada = new Ability("ability_ofe_manada", cost_fenn_manada, 1200, Element_enum.element.GREEN, Ability.enum_type_ability.PETRIFIED, "PART_Nature_Basic", true, "wolfpack");
	
	/// <summary>
	/// The position in this array fixes each ability's index: defense at 0, the basic attack at 1
	/// and manada at 5. Every third-evolution hero lists its six abilities in this shape, with
	/// defense first, the basic attack second and the true-flagged ability last. This initializer
	/// must run after all six ability fields above, or it would store nulls.
	/// </summary>
	private static Ability[] abilities_fenn = {ability_fenn_defense, ability_fenn_attack, ability_fenn_zarpazo, ability_fenn_mordisco, ability_fenn_aullido, ability_fenn_manada};
	
	//Namasor
	private static Runes cost_namasor_attack = new Runes(0, 0, 0, 3, 0);
	/// <summary>
	/// Namasor's costs all sit in the fourth Runes slot. The values 3, 10, 8, 8 and 30 mirror
	/// Fenn's costs.
	/// </summary>
	private static Runes cost_namasor_zarpa = new Runes(0, 0, 0, 10, 0);
	private static Runes cost_namasor_heal = new Runes(0, 0, 0, 8, 0);
	private static Runes cost_namasor_light = new Runes(0, 0, 0, 8, 0);
	private static Runes cost_namasor_amanecer = new Runes(0, 0, 0, 30, 0);
	
	
	private static Ability ability_namasor_defense = new Ability ("ability_def_defense", cost_defense, 100, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.DEFEND, "defend", false, string.Empty);
	private static Ability ability_namasor_attack = new Ability ("ability_ofe_attack", cost_namasor_attack, 400, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "claw2", false, string.Empty);
	private static Ability ability_namasor_zarpa = new Ability ("ability_ofe_zarpa", cost_namasor_zarpa, 480, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.BUFF_DEFENSE, "claw1", false, string.Empty);	
	/// <summary>
	/// The only HEAL type among the hero abilities. It is NO_ELEMENT with the PART_Heal effect and
	/// a number of 600.
	/// </summary>
	private static Ability ability_namasor_heal = new Ability ("ability_def_heal", cost_namasor_heal, 600, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.HEAL,"PART_Heal", false, string.Empty);
	/// <summary>
	/// Namasor's elemental attack is WHITE, matching the element given to the Namasor runemal.
	/// </summary>
	private static Ability ability_namasor_light = new Ability ("ability_ofe_light", cost_namasor_light, 800, Element_enum.element.WHITE, Ability.enum_type_ability.ATTACK, "PART_Light_Basic", false, string.Empty);
	/// <summary>
	/// Type DISEASE with NO_ELEMENT. Its key starts with ability_def_, unlike the other heroes'
	/// sixth abilities, which start with ability_ofe_. It passes true with PART_Light_Area as its
	/// final string.
	/// </summary>
	private static Ability ability_namasor_amanecer = new Ability("ability_def_amanecer", cost_namasor_amanecer, 1000, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.DISEASE, "PART_Heal", true, "PART_Light_Area");
	
	/// <summary>
	/// Same six-slot shape as Fenn: defense at 0, attack at 1 and amanecer at 5.
	/// </summary>
	private static Ability[] abilities_namasor = {ability_namasor_defense, ability_namasor_attack, ability_namasor_zarpa, ability_namasor_heal, ability_namasor_light, ability_namasor_amanecer};
	
		//Keuppialus
	private static Runes cost_keuppialus_attack = new Runes(0, 3, 0, 0, 0);
	/// <summary>
	/// Keuppialus's costs all use the second Runes slot. Tentaculo costs 15, above the 10 paid for
	/// the third ability of Fenn, Namasor, Shallazard and Daeva.
	/// </summary>
	private static Runes cost_keuppialus_tentaculo = new Runes(0, 15, 0, 0, 0);
	private static Runes cost_keuppialus_tinta = new Runes(0, 8, 0, 0, 0);
	private static Runes cost_keuppialus_pistola_agua = new Runes(0, 8, 0, 0, 0);
	private static Runes cost_keuppialus_kraken = new Runes(0, 30, 0, 0, 0);
	
	private static Ability ability_keuppialus_defense = new Ability ("ability_def_defense", cost_defense, 100, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.DEFEND, "defend", false, string.Empty);
	private static Ability ability_keuppialus_attack = new Ability ("ability_ofe_attack", cost_keuppialus_attack, 400, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "hit2", false, string.Empty);
	/// <summary>
	/// Type PETRIFIED but passes false and an empty final string, unlike the sixth abilities that
	/// also use PETRIFIED.
	/// </summary>
	private static Ability ability_keuppialus_tentaculo = new Ability ("ability_ofe_tentaculo", cost_keuppialus_tentaculo, 600, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.PETRIFIED, "tentacle", false, string.Empty);	
	/// <summary>
	/// Type CONFUSION with the PART_Blind effect. The Keuppi first-evolution line below repeats it
	/// with the number divided by ten.
	/// </summary>
	private static Ability ability_keuppialus_tinta = new Ability ("ability_ofe_tinta", cost_keuppialus_tinta, 600, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.CONFUSION, "PART_Blind", false, string.Empty);
	/// <summary>
	/// The BLUE elemental attack has a number of 900, above the 800 used for the other heroes'
	/// elemental attacks.
	/// </summary>
	private static Ability ability_keuppialus_pistola_agua = new Ability ("ability_ofe_pistola", cost_keuppialus_pistola_agua, 900, Element_enum.element.BLUE, Ability.enum_type_ability.ATTACK, "PART_Water_basic", false, string.Empty);
	/// <summary>
	/// Its number of 1300 is the highest among the heroes' sixth abilities, which use 1200, 1000,
	/// 1200 and 1200 for Fenn, Namasor, Shallazard and Daeva.
	/// </summary>
	private static Ability ability_keuppialus_kraken = new Ability("ability_ofe_kraken", cost_keuppialus_kraken, 1300, Element_enum.element.BLUE, Ability.enum_type_ability.PETRIFIED, "PART_Water_basic", true, "kraken");
	/// <summary>
	/// Six entries in the usual order, so index 5 is kraken.
	/// </summary>
	private static Ability[] abilities_keuppialus = {ability_keuppialus_defense, ability_keuppialus_attack, ability_keuppialus_tentaculo, ability_keuppialus_tinta, ability_keuppialus_pistola_agua, ability_keuppialus_kraken};

	
	//Shallazard
	private static Runes cost_shallazard_attack = new Runes(0, 0, 3, 0, 0);
	/// <summary>
	/// Shallazard's costs all use the third Runes slot. Latigo at 12 is the one cost not shared
	/// with another hero's matching ability.
	/// </summary>
	private static Runes cost_shallazard_zarpazo = new Runes(0, 0, 10, 0, 0);
	private static Runes cost_shallazard_aliento_fuego = new Runes(0, 0, 8, 0, 0);
	private static Runes cost_shallazard_latigo = new Runes(0, 0, 12, 0, 0);
	private static Runes cost_shallazard_volcan = new Runes(0, 0, 30, 0, 0);
	
	private static Ability ability_shallazard_defense = new Ability ("ability_def_defense", cost_defense, 100, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.DEFEND, "defend", false, string.Empty);
	/// <summary>
	/// The basic attack number is 500, where the other third-evolution heroes use 400.
	/// </summary>
	private static Ability ability_shallazard_attack = new Ability ("ability_ofe_attack", cost_shallazard_attack, 500, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "claw2", false, string.Empty);
	private static Ability ability_shallazard_zarpazo = new Ability ("ability_ofe_zarpazo", cost_shallazard_zarpazo, 600, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.BUFF_DEFENSE, "claw1", false, string.Empty);	
	private static Ability ability_shallazard_aliento_fuego = new Ability ("ability_ofe_aliento_fuego", cost_shallazard_aliento_fuego, 800, Element_enum.element.RED, Ability.enum_type_ability.ATTACK, "PART_Fire_Basic", false, string.Empty);
	/// <summary>
	/// A second BUFF_DEFENSE ability for Shallazard, after zarpazo, with a number of 900.
	/// Shallazard's abilities therefore contain two BUFF_DEFENSE entries, at indexes 2 and 4.
	/// </summary>
	private static Ability ability_shallazard_latigo = new Ability ("ability_ofe_latigo", cost_shallazard_latigo, 900, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.BUFF_DEFENSE, "claw1", false, string.Empty);
	/// <summary>
	/// RED, PETRIFIED and true, with firestorm as its final string.
	/// </summary>
	private static Ability ability_shallazard_volcan = new Ability("ability_ofe_volcan", cost_shallazard_volcan, 1200, Element_enum.element.RED, Ability.enum_type_ability.PETRIFIED, "PART_Fire_Basic", true, "firestorm");
	/// <summary>
	/// The sixth entry, volcan, is at index 5.
	/// </summary>
	private static Ability[] abilities_shallazard = {ability_shallazard_defense, ability_shallazard_attack, ability_shallazard_zarpazo, ability_shallazard_aliento_fuego, ability_shallazard_latigo, ability_shallazard_volcan};

	
	//Daeva
	private static Runes cost_daeva_attack = new Runes(0, 0, 0, 0, 3);
	/// <summary>
	/// Daeva's costs all use the fifth Runes slot. Backstab costs 15, matching Keuppialus's
	/// tentaculo as the highest third-or-fourth-ability cost.
	/// </summary>
	private static Runes cost_daeva_cola = new Runes(0, 0, 0, 0, 10);
	private static Runes cost_daeva_backstab = new Runes(0, 0, 0, 0, 15);
	private static Runes cost_daeva_shadow = new Runes(0, 0, 0, 0, 8);
	private static Runes cost_daeva_ambush = new Runes(0, 0, 0, 0, 30);
	
	private static Ability ability_daeva_defense = new Ability ("ability_def_defense", cost_defense, 100, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.DEFEND, "defend", false, string.Empty);
	private static Ability ability_daeva_attack = new Ability ("ability_ofe_attack", cost_daeva_attack, 400, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "bite", false, string.Empty);
	private static Ability ability_daeva_cola = new Ability ("ability_ofe_cola", cost_daeva_cola, 480, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.BUFF_DEFENSE, "hit2", false, string.Empty);	
	/// <summary>
	/// A number of 1600 is the largest of any hero ability in this class. It is still a plain
	/// NO_ELEMENT ATTACK, not an elemental one.
	/// </summary>
	private static Ability ability_daeva_backstab = new Ability ("ability_ofe_backstab", cost_daeva_backstab, 1600, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "backstab", false, string.Empty);
	/// <summary>
	/// The BLACK elemental attack matches the BLACK element given to the Daeva runemal.
	/// </summary>
	private static Ability ability_daeva_shadow = new Ability ("ability_ofe_shadow", cost_daeva_shadow, 800, Element_enum.element.BLACK, Ability.enum_type_ability.ATTACK, "PART_Dark_Basic", false, string.Empty);
	/// <summary>
	/// Passes true with PART_Dark_Area as its final string, like the other sixth abilities.
	/// </summary>
	private static Ability ability_daeva_ambush = new Ability("ability_ofe_ambush", cost_daeva_ambush, 1200, Element_enum.element.BLACK, Ability.enum_type_ability.PETRIFIED, "PART_Dark_Basic", true, "PART_Dark_Area");
	
	/// <summary>
	/// Six entries, with ambush at index 5.
	/// </summary>
	private static Ability[] abilities_daeva = {ability_daeva_defense, ability_daeva_attack, ability_daeva_cola, ability_daeva_backstab, ability_daeva_shadow, ability_daeva_ambush};

	//Shally
	private static Runes cost_shally_attack = new Runes(0, 0, 3, 0, 0);
	/// <summary>
	/// Shally's three costs equal Shallazard's first three (3, 10 and 8 in the third slot), but
	/// they are separate Runes fields.
	/// </summary>
	private static Runes cost_shally_zarpazo = new Runes(0, 0, 10, 0, 0);
	private static Runes cost_shally_aliento_fuego = new Runes(0, 0, 8, 0, 0);
	
	/// <summary>
	/// The first-evolution heroes keep the same defense ability as the third-evolution ones:
	/// cost_defense and a number of 100.
	/// </summary>
	private static Ability ability_shally_defense = new Ability ("ability_def_defense", cost_defense, 100, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.DEFEND, "defend", false, string.Empty);
	/// <summary>
	/// The first-evolution numbers are one tenth of the matching third-evolution ones. For example,
	/// Shallazard's 500, 600 and 800 become 50, 60 and 80 here.
	/// </summary>
	private static Ability ability_shally_attack = new Ability ("ability_ofe_attack", cost_shally_attack, 50, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "claw2", false, string.Empty);
	private static Ability ability_shally_zarpazo = new Ability ("ability_ofe_zarpazo", cost_shally_zarpazo, 60, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.BUFF_DEFENSE, "claw1", false, string.Empty);
	private static Ability ability_shally_aliento_fuego = new Ability ("ability_ofe_aliento_fuego", cost_shally_aliento_fuego, 80, Element_enum.element.RED, Ability.enum_type_ability.ATTACK, "PART_Fire_Basic", false, string.Empty);
	
	/// <summary>
	/// Only four abilities, so the valid indexes into this array are 0 to 3.
	/// </summary>
	private static Ability[] abilities_shally = {ability_shally_defense, ability_shally_attack, ability_shally_zarpazo, ability_shally_aliento_fuego};
	
	//Fenndarell
	private static Runes cost_fenndarell_attack = new Runes(3, 0, 0, 0, 0);
	/// <summary>
	/// Fenndarell reuses Fenn's first three costs, 3, 10 and 8 in the first slot.
	/// </summary>
	private static Runes cost_fenndarell_zarpazo = new Runes(10, 0, 0, 0, 0);
	private static Runes cost_fenndarell_mordisco = new Runes(8, 0, 0, 0, 0);
	
	private static Ability ability_fenndarell_defense = new Ability ("ability_def_defense", cost_defense, 100, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.DEFEND, "defend", false, string.Empty);
	/// <summary>
	/// The numbers 40, 48 and 80 are Fenn's 400, 480 and 800 divided by ten.
	/// </summary>
	private static Ability ability_fenndarell_attack = new Ability ("ability_ofe_attack", cost_fenndarell_attack, 40, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "bite", false, string.Empty);
	private static Ability ability_fenndarell_zarpazo = new Ability ("ability_ofe_zarpazo", cost_fenndarell_zarpazo, 48, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.BUFF_DEFENSE, "bite", false, string.Empty);
	private static Ability ability_fenndarell_mordisco = new Ability ("ability_ofe_mordisco", cost_fenndarell_mordisco, 80, Element_enum.element.GREEN, Ability.enum_type_ability.ATTACK, "PART_Nature_Basic", false, string.Empty);
	
	/// <summary>
	/// Four abilities, indexes 0 to 3, with no true-flagged ability among them.
	/// </summary>
	private static Ability[] abilities_fenndarell = {ability_fenndarell_defense, ability_fenndarell_attack, ability_fenndarell_zarpazo, ability_fenndarell_mordisco};
	
	
	//Keuppi
	private static Runes cost_keuppi_attack = new Runes(0, 3, 0, 0, 0);
	/// <summary>
	/// Keuppi's costs match Keuppialus's first three, 3, 15 and 8 in the second slot.
	/// </summary>
	private static Runes cost_keuppi_tentaculo = new Runes(0, 15, 0, 0, 0);
	private static Runes cost_keuppi_tinta = new Runes(0, 8, 0, 0, 0);
	
	private static Ability ability_keuppi_defense = new Ability ("ability_def_defense", cost_defense, 100, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.DEFEND, "defend", false, string.Empty);
	/// <summary>
	/// The numbers 40, 60 and 60 are one tenth of Keuppialus's 400, 600 and 600.
	/// </summary>
	private static Ability ability_keuppi_attack = new Ability ("ability_ofe_attack", cost_keuppi_attack, 40, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "hit2", false, string.Empty);
	private static Ability ability_keuppi_tentaculo = new Ability ("ability_ofe_tentaculo", cost_keuppi_tentaculo, 60, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.PETRIFIED, "tentacle", false, string.Empty);	
	private static Ability ability_keuppi_tinta = new Ability ("ability_ofe_tinta", cost_keuppi_tinta, 60, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.CONFUSION, "PART_Blind", false, string.Empty);
	
	/// <summary>
	/// Four abilities: defense, attack, tentaculo and tinta.
	/// </summary>
	private static Ability[] abilities_keuppi = {ability_keuppi_defense, ability_keuppi_attack, ability_keuppi_tentaculo, ability_keuppi_tinta};

	/// <summary>
	/// Each third-evolution runemal takes its own ability array and an element that matches its
	/// elemental attack. Fenn passes 2000 where Fenndarell passes 200, the same one-to-ten ratio
	/// used for the abilities.
	/// </summary>
	private static Runemal fenn = new Runemal(6, "Fenn", "Fenn third evolution", "Wolfpack feeds from its member's vitality and courage, and that of its prey", Element_enum.element.GREEN, 0, 2000, 25, abilities_fenn, 20, false);
	/// <summary>
	/// Namasor is WHITE and uses its six-ability array. It passes 0 where Fenn passes 25.
	/// </summary>
	private static Runemal namasor = new Runemal(72, "Namasor", "Namasor third evolution", "When the light speaks, shadows keep quiet", Element_enum.element.WHITE, 0, 2000, 0, abilities_namasor, 20, false);
	private static Runemal keuppialus = new Runemal(9, "Keuppialus", "Keuppialus third evolution","Few know the mysteries and dangers of the oceans and yet they dare to sail them", Element_enum.element.BLUE, 0, 2000, 0, abilities_keuppialus, 20, false);
	/// <summary>
	/// Shallazard passes 1700 where the other third-evolution heroes pass 2000. Shally, its
	/// first-evolution form, passes 170, keeping the one-to-ten ratio.
	/// </summary>
	private static Runemal shallazard = new Runemal(3, "Shallazard", "Shallazard third evolution", "Regardless of how much you run, you will never escape the flames",  Element_enum.element.RED, 0, 1700, 0, abilities_shallazard, 20, false);
	/// <summary>
	/// Daeva is the only hero field declared public. The same field is also placed in the runemals
	/// array, in complete_team and in every team built for quest 3.
	/// </summary>
	public static Runemal daeva = new Runemal(75, "Daeva", "Daeva third evolution", "If a creature can't look after himself, it doesn't deserve to live", Element_enum.element.BLACK, 0, 2000, 0, abilities_daeva, 20, false);
	
	/// <summary>
	/// The three first-evolution runemals are only reachable through runemal_to_choose_team_2_0.
	/// Each takes its own four-ability array and values one tenth of its third-evolution form.
	/// </summary>
	private static Runemal shally_team = new Runemal(1, "Shally", "Shally first evolution", "Regardless of how much you run, you will never escape the flames",  Element_enum.element.RED, 0, 170, 0, abilities_shally, 20, false);
	private static Runemal fenndarell = new Runemal(4, "Fenndarell", "Fenndarell first evolution", "Wolfpack feeds from its member's vitality and courage, and that of its prey", Element_enum.element.GREEN, 0, 200, 25, abilities_fenndarell, 20, false);
	private static Runemal keuppi = new Runemal(7, "Keuppi", "Keuppi first evolution", "Few know the mysteries and dangers of the oceans and yet they dare to sail them", Element_enum.element.BLUE, 0, 200, 0, abilities_keuppi, 20, false);
	
	
	/// <summary>
	/// The order here is fenn, keuppialus, namasor, shallazard, daeva. In the quest teams the order
	/// is fenn, namasor, keuppialus, shallazard, daeva, so index 1 gives keuppialus here but
	/// namasor in a team list, and index 2 the reverse.
	/// </summary>
	public static Runemal[] runemals = {fenn, keuppialus, namasor, shallazard, daeva};
	
	
	//QUEST 0
	private static Runemal[] runemal_team_0_0 = {fenn};
	/// <summary>
	/// Each team is written as an array and copied into a new List. Because List's constructor
	/// copies the elements, a later Add or Remove on the list does not change the array, and the
	/// other way round.
	/// </summary>
	private static List<Runemal> list_0_0 = new List<Runemal> (runemal_team_0_0);
	/// <summary>
	/// The second quest-0 team adds namasor to fenn, two members in all.
	/// </summary>
	private static Runemal[] runemal_team_0_1 = {fenn, namasor};
	private static List<Runemal> list_0_1 = new List<Runemal> (runemal_team_0_1);
	/// <summary>
	/// The third quest-0 team has three members: fenn, namasor and keuppialus.
	/// </summary>
	private static Runemal[] runemal_team_0_2 = {fenn, namasor, keuppialus};
	private static List<Runemal> list_0_2 = new List<Runemal> (runemal_team_0_2);
	/// <summary>
	/// The fourth quest-0 team has four members. Daeva is still left out.
	/// </summary>
	private static Runemal[] runemal_team_0_3 = {fenn, namasor, keuppialus, shallazard};
	private static List<Runemal> list_0_3 = new List<Runemal> (runemal_team_0_3);
	/// <summary>
	/// All five third-evolution runemals, in the team order used above.
	/// </summary>
	private static Runemal[] complete_team = {fenn, namasor, keuppialus, shallazard, daeva};
	/// <summary>
	/// A single List instance, shared as teams_quest_0[4] and as teams_quest_1, teams_quest_4,
	/// teams_quest_5 and teams_quest_6. Adding, removing or reordering through any one of these
	/// changes what all the others see.
	/// </summary>
	private static List<Runemal> list_complete_team = new List<Runemal> (complete_team);
	
	/// <summary>
	/// teams_quest_0[i] holds i+1 runemals, with indexes 0 to 4. For example, index 2 gives fenn,
	/// namasor and keuppialus, and index 4 gives the shared complete-team list.
	/// </summary>
	public static List<Runemal>[] teams_quest_0 = {list_0_0, list_0_1, list_0_2, list_0_3, list_complete_team};
	
	//QUEST 1
	public static List<Runemal> teams_quest_1 = list_complete_team;
	
	
	//QUEST 2
	public static Runemal[] runemal_to_choose_team_2_0 = {shally_team, fenndarell, keuppi}; 
	/// <summary>
	/// The index is read each time the team is asked for, so the team follows the runemal chosen
	/// in StoryModeScreenManager.indexChoosedRunemal; it must lie in 0..2 by then.
	/// </summary>
	private static Runemal[] runemal_team_3_0 { get { return new Runemal[] {runemal_to_choose_team_2_0[StoryModeScreenManager.indexChoosedRunemal], daeva}; } }
	/// <summary>
	/// Every read builds a new array through runemal_team_3_0 and copies it into a new List. A
	/// change made to a list obtained earlier therefore never carries over to the next read.
	/// </summary>
	private static List<Runemal> list_3_0 { get { return new List<Runemal> (runemal_team_3_0); } }
	
	/// <summary>
	/// Every read allocates a new one-element array and reads the chosen index again, so two reads
	/// return different objects and a change of choice between them shows up. If the index lies
	/// outside 0..2 when read, the array access inside runemal_team_3_0 throws
	/// IndexOutOfRangeException from this getter.
	/// </summary>
	public static List<Runemal>[] teams_quest_3 { get { return new List<Runemal>[] {list_3_0}; } }
	
	
	//QUEST 4
	public static List<Runemal> teams_quest_4 = list_complete_team;
	
	//QUEST 5
	public static List<Runemal> teams_quest_5 = list_complete_team;
	
	//QUEST 6
	public static List<Runemal> teams_quest_6 = list_complete_team;
	
	
	
	//Quest0Combat0
	private static Runes cost_rata0_quest0_combat0 = new Runes(0, 0, 0, 0, 1);
	/// <summary>
	/// Both rat costs are one rune in the fifth slot. They are two separate fields even though
	/// their values are equal.
	/// </summary>
	private static Runes cost_rata1_quest0_combat0 = new Runes(0, 0, 0, 0, 1);
	
	/// <summary>
	/// Each quest-0 rat carries a single ability. The numbers here are 120 for Rata0 and 100 for
	/// Rata1.
	/// </summary>
	private static Ability ability_rata0_quest0_combat0 = new Ability ("ability_ofe_attack", cost_rata0_quest0_combat0, 120, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "bite", false, string.Empty);
	private static Ability ability_rata1_quest0_combat0 = new Ability ("ability_ofe_attack", cost_rata1_quest0_combat0, 100, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "bite", false, string.Empty);
	
	/// <summary>
	/// Every rat runemal passes 28 as its first argument. Rata0 passes 500 and Rata1 700 in combat
	/// 0, and both go up to 1000 in later combats.
	/// </summary>
	private static Runemal runemal_rata0_quest0_combat0 = new Runemal(28, "Rata0", "Rata 0 enemy", "Something smells here and it's not me", Element_enum.element.BLACK, 0, 500, 0, new Ability[]{ability_rata0_quest0_combat0}, 1, false);
	private static Runemal runemal_rata1_quest0_combat0 = new Runemal(28, "Rata1", "Rata 1 enemy", "You call it the plague, I call it the army", Element_enum.element.BLACK, 0, 700, 0, new Ability[]{ability_rata1_quest0_combat0}, 1, false);
	
	/// <summary>
	/// Every Enemy in this class is given int[]{30, 50, 50, 50}, a role and an all-zero Runes. Each
	/// call creates its own new array, so no two enemies share one array instance.
	/// </summary>
	private static Enemy enemy_rata0_quest0_combat0 = new Enemy(runemal_rata0_quest0_combat0, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	private static Enemy enemy_rata1_quest0_combat0 = new Enemy(runemal_rata1_quest0_combat0, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	
	//Quest0Combat1
	private static Runes cost_pez0_quest0_combat1 = new Runes(0, 0, 0, 0, 1);
	
	/// <summary>
	/// These rat abilities reuse the combat-0 cost fields, cost_rata0_quest0_combat0 and
	/// cost_rata1_quest0_combat0, rather than new ones. Their numbers go up to 200 and 300.
	/// </summary>
	private static Ability ability_rata0_quest0_combat1 = new Ability ("ability_ofe_attack", cost_rata0_quest0_combat0, 200, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "bite", false, string.Empty);
	private static Ability ability_rata1_quest0_combat1 = new Ability ("ability_ofe_attack", cost_rata1_quest0_combat0, 300, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "bite", false, string.Empty);
	/// <summary>
	/// The fish in this combat has only a DEFEND ability, on the cost declared just above.
	/// </summary>
	private static Ability ability_pez0_quest0_combat1 = new Ability ("ability_def_defense", cost_pez0_quest0_combat1, 100, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.DEFEND, "defend", false, string.Empty);
	
	/// <summary>
	/// The flavour lines are swapped compared with combat 0: here Rata0 gets the plague line and
	/// Rata1 gets the smell line.
	/// </summary>
	private static Runemal runemal_rata0_quest0_combat1 = new Runemal(28, "Rata0", "Rata 0 enemy", "You call it the plague, I call it the army", Element_enum.element.BLACK, 0, 1000, 0, new Ability[]{ability_rata0_quest0_combat1}, 1, false);
	private static Runemal runemal_rata1_quest0_combat1 = new Runemal(28, "Rata1", "Rata 1 enemy", "Something smells here and it's not me", Element_enum.element.BLACK, 0, 1000, 0, new Ability[]{ability_rata1_quest0_combat1}, 1, false);
	/// <summary>
	/// The first argument 10 is shared by the Pez0 to Pez3 runemals. The PezBoss runemal later
	/// passes 12.
	/// </summary>
	private static Runemal runemal_pez0_quest0_combat1 = new Runemal(10, "Pez0", "Pez0 Enemy", "Puff me up  and I'll explode", Element_enum.element.BLUE, 0, 1000, 0, new Ability[]{ability_pez0_quest0_combat1}, 1, false);
	
	private static Enemy enemy_rata0_quest0_combat1 = new Enemy(runemal_rata0_quest0_combat1, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	private static Enemy enemy_rata1_quest0_combat1 = new Enemy(runemal_rata1_quest0_combat1, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	/// <summary>
	/// This fish is given the HEALER role, while both rats in the same combat are AGGRESIVE.
	/// </summary>
	private static Enemy enemy_pez0_quest0_combat1 = new Enemy(runemal_pez0_quest0_combat1, new int[]{30, 50, 50, 50},Enemy.enum_rol.HEALER, new Runes(0,0,0,0,0));

	//Quest0Combat2
	private static Runes cost_pez0_quest0_combat2 = new Runes(0, 0, 0, 0, 1);
	/// <summary>
	/// All four fish costs in combat 2 are one rune in the fifth slot, as in combats 0 and 1.
	/// </summary>
	private static Runes cost_pez1_quest0_combat2 = new Runes(0, 0, 0, 0, 1);
	private static Runes cost_pez2_quest0_combat2 = new Runes(0, 0, 0, 0, 1);
	private static Runes cost_pez3_quest0_combat2 = new Runes(0, 0, 0, 0, 1);
	
	private static Ability ability_pez0_quest0_combat2 = new Ability ("ability_ofe_attack", cost_pez0_quest0_combat2, 150, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "hit1", false, string.Empty);
	private static Ability ability_pez1_quest0_combat2 = new Ability ("ability_ofe_attack", cost_pez1_quest0_combat2, 150, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "hit1", false, string.Empty);
	/// <summary>
	/// Pez2's single ability is DEFEND. Its enemy wrapper below is the one given the HEALER role.
	/// </summary>
	private static Ability ability_pez2_quest0_combat2 = new Ability ("ability_def_defense", cost_pez2_quest0_combat2, 100, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.DEFEND, "defend", false, string.Empty);
	/// <summary>
	/// Pez3 gets the only elemental ability in this combat, BLUE with the number 200.
	/// </summary>
	private static Ability ability_pez3_quest0_combat2 = new Ability ("ability_ofe_pistola", cost_pez3_quest0_combat2, 200, Element_enum.element.BLUE, Ability.enum_type_ability.ATTACK, "PART_Water_basic", false, string.Empty);

	private static Runemal runemal_pez0_quest0_combat2 = new Runemal(10, "Pez0", "Pez0 Enemy", "Puff me up  and I'll explode", Element_enum.element.BLUE, 0, 800, 0, new Ability[]{ability_pez0_quest0_combat2}, 1, false);
	private static Runemal runemal_pez1_quest0_combat2 = new Runemal(10, "Pez1", "Pez1 Enemy", "Puff me up  and I'll explode", Element_enum.element.BLUE, 0, 800, 0, new Ability[]{ability_pez1_quest0_combat2}, 1, false);
	/// <summary>
	/// Pez2 passes 1000 and Pez3 900, while Pez0 and Pez1 pass 800.
	/// </summary>
	private static Runemal runemal_pez2_quest0_combat2 = new Runemal(10, "Pez2", "Pez2 Enemy", "Puff me up  and I'll explode", Element_enum.element.BLUE, 0, 1000, 0, new Ability[]{ability_pez2_quest0_combat2}, 1, false);
	private static Runemal runemal_pez3_quest0_combat2 = new Runemal(10, "Pez3", "Pez3 Enemy", "Puff me up  and I'll explode", Element_enum.element.BLUE, 0, 900, 0, new Ability[]{ability_pez3_quest0_combat2}, 1, false);
	
	private static Enemy enemy_pez0_quest0_combat2 = new Enemy(runemal_pez0_quest0_combat2, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	private static Enemy enemy_pez1_quest0_combat2 = new Enemy(runemal_pez1_quest0_combat2, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	/// <summary>
	/// The only HEALER in combat 2. The other three fish are AGGRESIVE.
	/// </summary>
	private static Enemy enemy_pez2_quest0_combat2 = new Enemy(runemal_pez2_quest0_combat2, new int[]{30, 50, 50, 50},Enemy.enum_rol.HEALER, new Runes(0,0,0,0,0));
	private static Enemy enemy_pez3_quest0_combat2 = new Enemy(runemal_pez3_quest0_combat2, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));

	//Quest0Combat3 
	private static Runes cost_rata0_quest0_combat3 = new Runes(0, 0, 1, 0, 0);
	/// <summary>
	/// In combat 3 every cost is one rune in the third slot, where combats 0 to 2 use the fifth
	/// slot.
	/// </summary>
	private static Runes cost_rata1_quest0_combat3 = new Runes(0, 0, 1, 0, 0);
	private static Runes cost_pez0_quest0_combat3 = new Runes(0, 0, 1, 0, 0);
	private static Runes cost_pez1_quest0_combat3 = new Runes(0, 0, 1, 0, 0);
	private static Runes cost_pez2_quest0_combat3 = new Runes(0, 0, 1, 0, 0);
	private static Runes cost_pez3_quest0_combat3 = new Runes(0, 0, 1, 0, 0);
	
	/// <summary>
	/// Both rats switch to a BLACK ATTACK with the number 300 and the PART_Dark_Basic effect.
	/// </summary>
	private static Ability ability_rata0_quest0_combat3 = new Ability ("ability_ofe_invoke_pest", cost_rata0_quest0_combat3, 300, Element_enum.element.BLACK, Ability.enum_type_ability.ATTACK, "PART_Dark_Basic", false, string.Empty);
	private static Ability ability_rata1_quest0_combat3 = new Ability ("ability_ofe_invoke_pest", cost_rata1_quest0_combat3, 300, Element_enum.element.BLACK, Ability.enum_type_ability.ATTACK, "PART_Dark_Basic", false, string.Empty);
	private static Ability ability_pez0_quest0_combat3 = new Ability ("ability_ofe_attack", cost_pez0_quest0_combat3, 200, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "hit1", false, string.Empty);
	private static Ability ability_pez1_quest0_combat3 = new Ability ("ability_ofe_attack", cost_pez1_quest0_combat3, 200, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "hit1", false, string.Empty);
	/// <summary>
	/// Pez2 and Pez3 get the BLUE pistola at 250, while Pez0 and Pez1 keep a plain attack at 200.
	/// </summary>
	private static Ability ability_pez2_quest0_combat3 = new Ability ("ability_ofe_pistola", cost_pez2_quest0_combat3, 250, Element_enum.element.BLUE, Ability.enum_type_ability.ATTACK, "PART_Water_basic", false, string.Empty);
	private static Ability ability_pez3_quest0_combat3 = new Ability ("ability_ofe_pistola", cost_pez3_quest0_combat3, 250, Element_enum.element.BLUE, Ability.enum_type_ability.ATTACK, "PART_Water_basic", false, string.Empty);

	/// <summary>
	/// Every combat-3 runemal passes 1000 and exactly one ability.
	/// </summary>
	private static Runemal runemal_rata0_quest0_combat3 = new Runemal(28, "Rata0", "Rata 0 enemy", "Something smells here and it's not me", Element_enum.element.BLACK, 0, 1000, 0, new Ability[]{ability_rata0_quest0_combat3}, 1, false);
	private static Runemal runemal_rata1_quest0_combat3 = new Runemal(28, "Rata1", "Rata 1 enemy", "You call it the plague, I call it the army", Element_enum.element.BLACK, 0, 1000, 0, new Ability[]{ability_rata1_quest0_combat3}, 1, false);
	private static Runemal runemal_pez0_quest0_combat3 = new Runemal(10, "Pez0", "Pez0 Enemy", "Puff me up  and I'll explode", Element_enum.element.BLUE, 0, 1000, 0, new Ability[]{ability_pez0_quest0_combat3}, 1, false);
	private static Runemal runemal_pez1_quest0_combat3 = new Runemal(10, "Pez1", "Pez1 Enemy", "Puff me up  and I'll explode", Element_enum.element.BLUE, 0, 1000, 0, new Ability[]{ability_pez1_quest0_combat3}, 1, false);
	private static Runemal runemal_pez2_quest0_combat3 = new Runemal(10, "Pez2", "Pez2 Enemy", "Puff me up  and I'll explode", Element_enum.element.BLUE, 0, 1000, 0, new Ability[]{ability_pez2_quest0_combat3}, 1, false);
	private static Runemal runemal_pez3_quest0_combat3 = new Runemal(10, "Pez3", "Pez3 Enemy", "Puff me up  and I'll explode", Element_enum.element.BLUE, 0, 1000, 0, new Ability[]{ability_pez3_quest0_combat3}, 1, false);
	
	/// <summary>
	/// All six combat-3 enemies are AGGRESIVE. Unlike combats 1 and 2, there is no HEALER here.
	/// </summary>
	private static Enemy enemy_rata0_quest0_combat3 = new Enemy(runemal_rata0_quest0_combat3, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	private static Enemy enemy_rata1_quest0_combat3 = new Enemy(runemal_rata1_quest0_combat3, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	private static Enemy enemy_pez0_quest0_combat3 = new Enemy(runemal_pez0_quest0_combat3, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	private static Enemy enemy_pez1_quest0_combat3 = new Enemy(runemal_pez1_quest0_combat3, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	private static Enemy enemy_pez2_quest0_combat3 = new Enemy(runemal_pez2_quest0_combat3, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	private static Enemy enemy_pez3_quest0_combat3 = new Enemy(runemal_pez3_quest0_combat3, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	
	
	//Quest0Combat4 
	private static Runes cost_pezBoss_quest0_combat4 = new Runes(0, 1, 0, 0, 0);
	
	/// <summary>
	/// All four boss abilities share the single cost field declared above: one rune in the second
	/// slot.
	/// </summary>
	private static Ability ability_pezBoss_quest0_combat4_defense = new Ability ("ability_def_defense", cost_pezBoss_quest0_combat4, 100, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.DEFEND, "defend", false, string.Empty);
	/// <summary>
	/// The boss attack numbers climb from 600 to 800 and then 1100 across its abilities.
	/// </summary>
	private static Ability ability_pezBoss_quest0_combat4_attack = new Ability ("ability_ofe_attack", cost_pezBoss_quest0_combat4, 600, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "hit1", false, string.Empty);
	private static Ability ability_pezBoss_quest0_combat4_pistola = new Ability ("ability_ofe_pistola", cost_pezBoss_quest0_combat4, 800, Element_enum.element.BLUE, Ability.enum_type_ability.ATTACK, "PART_Water_basic", false, string.Empty);
	/// <summary>
	/// The only non-hero ability that passes true with a non-empty final string, here
	/// PART_Water_Area.
	/// </summary>
	private static Ability ability_pezBoss_quest0_combat4_kraken = new Ability ("ability_keuppialus_kraken", cost_pezBoss_quest0_combat4, 1100, Element_enum.element.BLUE, Ability.enum_type_ability.PETRIFIED, "PART_Water_basic", true, "PART_Water_Area");

	/// <summary>
	/// Passes 25000, the largest value in that position for any runemal in this class. Its four
	/// abilities sit at indexes 0 to 3, with defense first.
	/// </summary>
	private static Runemal runemal_pezBoss_quest0_combat4 = new Runemal(12, "PezBoss", "PezBoss Enemy", "Who says size does not matter lies to you", Element_enum.element.BLUE, 0, 25000, 0, new Ability[]{ability_pezBoss_quest0_combat4_defense, ability_pezBoss_quest0_combat4_attack, ability_pezBoss_quest0_combat4_pistola, ability_pezBoss_quest0_combat4_kraken}, 1, false);

	/// <summary>
	/// Wrapped like every other enemy, with the AGGRESIVE role and the shared pattern of values.
	/// </summary>
	private static Enemy enemy_pezBoss_quest0_combat4 = new Enemy(runemal_pezBoss_quest0_combat4, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	/// <summary>
	/// Eight entries, all in 0..3, so any ability array this indexes needs at least four abilities.
	/// Value 0 appears twice, 1 three times, 2 twice and 3 once.
	/// </summary>
	public static int[] index_abilities_combat_shally = {0,0,1,1,1,2,2,3};
	
	//Quest0
	//Combat0
	private static Enemy[] enemies_combat_0_array = {(Enemy)enemy_rata0_quest0_combat0.Clone(), (Enemy)enemy_rata1_quest0_combat0.Clone()};
	/// <summary>
	/// Each combat list holds the results of Clone, cast back to Enemy, rather than the enemy
	/// fields themselves. Because this runs inside static initialization, every enemy field read
	/// here must be declared above. A field declared below would still be null, Clone would throw,
	/// and the type would fail to initialize.
	/// </summary>
	private static List<Enemy> enemies_combat_0 = new List<Enemy> (enemies_combat_0_array);
	//Combat1
	private static Enemy[] enemies_combat_1_array = {(Enemy)enemy_rata0_quest0_combat1.Clone(), (Enemy)enemy_pez0_quest0_combat1.Clone(), (Enemy)enemy_rata1_quest0_combat1.Clone()};
	/// <summary>
	/// The list order is rata0, pez0, rata1, so the healer fish sits between the two rats.
	/// </summary>
	private static List<Enemy> enemies_combat_1 = new List<Enemy> (enemies_combat_1_array);
	//Combat2
	private static Enemy[] enemies_combat_2_array = {(Enemy)enemy_pez0_quest0_combat2.Clone(), (Enemy)enemy_pez1_quest0_combat2.Clone(), (Enemy)enemy_pez2_quest0_combat2.Clone(), (Enemy)enemy_pez3_quest0_combat2.Clone()};
	/// <summary>
	/// Four fish, in the order Pez0, Pez1, Pez2 and Pez3.
	/// </summary>
	private static List<Enemy> enemies_combat_2 = new List<Enemy> (enemies_combat_2_array);
	//Combat3
	private static Enemy[] enemies_combat_3_array = {(Enemy)enemy_pez0_quest0_combat3.Clone(), (Enemy)enemy_pez1_quest0_combat3.Clone(), (Enemy)enemy_rata0_quest0_combat3.Clone(), (Enemy)enemy_pez2_quest0_combat3.Clone(), (Enemy)enemy_rata1_quest0_combat3.Clone(), (Enemy)enemy_pez3_quest0_combat3.Clone()};
	/// <summary>
	/// Six enemies in the order pez0, pez1, rata0, pez2, rata1, pez3, so the rats and fish are
	/// interleaved.
	/// </summary>
	private static List<Enemy> enemies_combat_3 = new List<Enemy> (enemies_combat_3_array);
	//Combat4
	private static Enemy[] enemies_combat_4_array = {(Enemy)enemy_pezBoss_quest0_combat4.Clone()};
	/// <summary>
	/// A single clone of the water boss.
	/// </summary>
	private static List<Enemy> enemies_combat_4 = new List<Enemy> (enemies_combat_4_array);
	
	/// <summary>
	/// The same field is passed to every Combat in this class, ten in each of the five slots.
	/// </summary>
	private static Runes runes_win_per_turn = new Runes(10, 10, 10, 10, 10);
	
	/// <summary>
	/// The first argument runs 0, 1, 2, 3 for the first four combats and 5 for the last one. The
	/// boolean is true only for the last combat of each quest: combat_0_4, combat_1_4 and
	/// combat_2_1.
	/// </summary>
	private static Combat combat_0_0 = new Combat(0, false, runes_win_per_turn, enemies_combat_0);
	private static Combat combat_0_1 = new Combat(1, false, runes_win_per_turn, enemies_combat_1);
	private static Combat combat_0_2 = new Combat(2, false, runes_win_per_turn, enemies_combat_2);
	private static Combat combat_0_3 = new Combat(3, false, runes_win_per_turn, enemies_combat_3);
	/// <summary>
	/// Takes 5 and true, like combat_1_4. This same field is also the only entry of combats_4.
	/// </summary>
	private static Combat combat_0_4 = new Combat(5, true, runes_win_per_turn, enemies_combat_4);
	
	
	
	
	//Quest1
	//Quest1Combat0
	private static Runes cost_mantis0_quest1_combat0 = new Runes(0, 0, 0, 0, 0);
	/// <summary>
	/// Every quest-1 cost is an all-zero Runes.
	/// </summary>
	private static Runes cost_mantis1_quest1_combat0 = new Runes(0, 0, 0, 0, 0);
	private static Runes cost_mantis2_quest1_combat0 = new Runes(0, 0, 0, 0, 0);
	
	private static Ability ability_mantis0_quest1_combat0 = new Ability ("ability_ofe_attack", cost_mantis0_quest1_combat0, 250, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "lash", false, string.Empty);
	private static Ability ability_mantis1_quest1_combat0 = new Ability ("ability_ofe_attack", cost_mantis1_quest1_combat0, 250, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "lash", false, string.Empty);
	/// <summary>
	/// Only Mantis2 gets an elemental ability, GREEN with the number 350, while the other two
	/// mantises use a plain attack at 250.
	/// </summary>
	private static Ability ability_mantis2_quest1_combat0 = new Ability ("ability_ofe_natural_slash", cost_mantis2_quest1_combat0, 350, Element_enum.element.GREEN, Ability.enum_type_ability.ATTACK, "mantisElemental", false, string.Empty);
	
	/// <summary>
	/// Every mantis runemal passes GREEN, 1000 and 100, with 52 as its first argument.
	/// </summary>
	private static Runemal runemal_mantis0_quest1_combat0 = new Runemal(52, "Mantis0", "Mantis 0 enemy", "To pray won't save you today", Element_enum.element.GREEN, 0, 1000, 100, new Ability[]{ability_mantis0_quest1_combat0}, 1, false);
	private static Runemal runemal_mantis1_quest1_combat0 = new Runemal(52, "Mantis1", "Mantis 1 enemy", "Pray for your salvation I'll do it for your destruction", Element_enum.element.GREEN, 0, 1000, 100, new Ability[]{ability_mantis1_quest1_combat0}, 1, false);
	private static Runemal runemal_mantis2_quest1_combat0 = new Runemal(52, "Mantis2", "Mantis 2 Enemy", "Pray for your salvation I'll do it for your destruction", Element_enum.element.GREEN, 0, 1000, 100, new Ability[]{ability_mantis2_quest1_combat0}, 1, false);
	
	/// <summary>
	/// All three mantis enemies are AGGRESIVE.
	/// </summary>
	private static Enemy enemy_mantis0_quest1_combat0 = new Enemy(runemal_mantis0_quest1_combat0, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	private static Enemy enemy_mantis1_quest1_combat0 = new Enemy(runemal_mantis1_quest1_combat0, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	private static Enemy enemy_mantis2_quest1_combat0 = new Enemy(runemal_mantis2_quest1_combat0, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	
	//Quest1Combat1
	private static Runes cost_mantis0_quest1_combat1 = new Runes(0, 0, 0, 0, 0);
	private static Runes cost_mantis1_quest1_combat1 = new Runes(0, 0, 0, 0, 0);
	private static Runes cost_mantis2_quest1_combat1 = new Runes(0, 0, 0, 0, 0);
	/// <summary>
	/// The scorpions join in combat 1 with the same all-zero costs.
	/// </summary>
	private static Runes cost_escorpion0_quest1_combat1 = new Runes(0, 0, 0, 0, 0);
	private static Runes cost_escorpion1_quest1_combat1 = new Runes(0, 0, 0, 0, 0);
	
	private static Ability ability_mantis0_quest1_combat1 = new Ability ("ability_ofe_attack", cost_mantis0_quest1_combat1, 250, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "lash", false, string.Empty);
	private static Ability ability_mantis1_quest1_combat1 = new Ability ("ability_ofe_attack", cost_mantis1_quest1_combat1, 250, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "lash", false, string.Empty);
	private static Ability ability_mantis2_quest1_combat1 = new Ability ("ability_ofe_natural_slash", cost_mantis2_quest1_combat1, 350, Element_enum.element.GREEN, Ability.enum_type_ability.ATTACK, "mantisElemental", false, string.Empty);
	/// <summary>
	/// Both scorpions get a NO_ELEMENT attack at 450, above the mantises' 250.
	/// </summary>
	private static Ability ability_escorpion0_quest1_combat1 = new Ability ("ability_ofe_attack", cost_escorpion0_quest1_combat1, 450, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "lash", false, string.Empty);
	private static Ability ability_escorpion1_quest1_combat1 = new Ability ("ability_ofe_attack", cost_escorpion1_quest1_combat1, 450, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "lash", false, string.Empty);
	
	private static Runemal runemal_mantis0_quest1_combat1 = new Runemal(52, "Mantis0", "Mantis 0 enemy", "Pray for your salvation I'll do it for your destruction", Element_enum.element.GREEN, 0, 1000, 100, new Ability[]{ability_mantis0_quest1_combat1}, 1, false);
	private static Runemal runemal_mantis1_quest1_combat1 = new Runemal(52, "Mantis1", "Mantis 1 enemy", "To pray won't save you today", Element_enum.element.GREEN, 0, 1000, 100, new Ability[]{ability_mantis1_quest1_combat1}, 1, false);
	private static Runemal runemal_mantis2_quest1_combat1 = new Runemal(52, "Mantis2", "Mantis 2 enemy", "Pray for your salvation I'll do it for your destruction", Element_enum.element.GREEN, 0, 1000, 100, new Ability[]{ability_mantis2_quest1_combat1}, 1, false);
	/// <summary>
	/// Every scorpion runemal passes 22 as its first argument and RED, while the boss passes 24.
	/// </summary>
	private static Runemal runemal_escorpion0_quest1_combat1 = new Runemal(22, "Escorpion0", "Escorpion 0 enemy", "I'll sting by instinct, I'll burn by nature", Element_enum.element.RED, 0, 1000, 0, new Ability[]{ability_escorpion0_quest1_combat1}, 1, false);
	private static Runemal runemal_escorpion1_quest1_combat1 = new Runemal(22, "Escorpion1", "Escorpion 1 enemy", "I'll sting by instinct, I'll burn by nature", Element_enum.element.RED, 0, 1000, 0, new Ability[]{ability_escorpion1_quest1_combat1}, 1, false);
	
	private static Enemy enemy_mantis0_quest1_combat1 = new Enemy(runemal_mantis0_quest1_combat1, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	private static Enemy enemy_mantis1_quest1_combat1 = new Enemy(runemal_mantis1_quest1_combat1, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	private static Enemy enemy_mantis2_quest1_combat1 = new Enemy(runemal_mantis2_quest1_combat1, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	/// <summary>
	/// Wraps runemal_mantis0_quest1_combat1, the same field as enemy_mantis0, because no separate
	/// fourth mantis runemal is declared. Both enemies therefore carry the name Mantis0.
	/// </summary>
	private static Enemy enemy_mantis3_quest1_combat1 = new Enemy(runemal_mantis0_quest1_combat1, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	private static Enemy enemy_escorpion0_quest1_combat1 = new Enemy(runemal_escorpion0_quest1_combat1, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	/// <summary>
	/// Combat 1 ends up with six enemies: four mantis wrappers and two scorpions.
	/// </summary>
	private static Enemy enemy_escorpion1_quest1_combat1 = new Enemy(runemal_escorpion1_quest1_combat1, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	
	//Quest1Combat2
	private static Runes cost_mantis0_quest1_combat2 = new Runes(0, 0, 0, 0, 0);
	private static Runes cost_mantis1_quest1_combat2 = new Runes(0, 0, 0, 0, 0);
	private static Runes cost_mantis2_quest1_combat2 = new Runes(0, 0, 0, 0, 0);
	private static Runes cost_escorpion0_quest1_combat2 = new Runes(0, 0, 0, 0, 0);
	private static Runes cost_escorpion1_quest1_combat2 = new Runes(0, 0, 0, 0, 0);
	private static Runes cost_escorpion2_quest1_combat2 = new Runes(0, 0, 0, 0, 0);
	
	/// <summary>
	/// Mantis0 is given a DEFEND ability with the number 350 in combat 2.
	/// </summary>
	private static Ability ability_mantis0_quest1_combat2 = new Ability ("ability_def_defense", cost_mantis0_quest1_combat2, 350, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.DEFEND, "defend", false, string.Empty);
	private static Ability ability_mantis1_quest1_combat2 = new Ability ("ability_ofe_attack", cost_mantis1_quest1_combat2, 350, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "lash", false, string.Empty);
	private static Ability ability_mantis2_quest1_combat2 = new Ability ("ability_ofe_attack", cost_mantis2_quest1_combat2, 350, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "lash", false, string.Empty);
	/// <summary>
	/// Escorpion0 is the only RED elemental attacker in combat 2, with 550.
	/// </summary>
	private static Ability ability_escorpion0_quest1_combat2 = new Ability ("ability_ofe_latigo_fuego", cost_escorpion0_quest1_combat2, 550, Element_enum.element.RED, Ability.enum_type_ability.ATTACK, "PART_Fire_Basic", false, string.Empty);
	private static Ability ability_escorpion1_quest1_combat2 = new Ability ("ability_ofe_attack", cost_escorpion1_quest1_combat2, 450, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "lash", false, string.Empty);
	private static Ability ability_escorpion2_quest1_combat2 = new Ability ("ability_ofe_attack", cost_escorpion2_quest1_combat2, 450, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "lash", false, string.Empty);
	
	/// <summary>
	/// The combat-2 runemals keep 1000, and the mantises keep 100.
	/// </summary>
	private static Runemal runemal_mantis0_quest1_combat2 = new Runemal(52, "Mantis0", "Mantis 0 enemy", "To pray won't save you today", Element_enum.element.GREEN, 0, 1000, 100, new Ability[]{ability_mantis0_quest1_combat2}, 1, false);
	private static Runemal runemal_mantis1_quest1_combat2 = new Runemal(52, "Mantis1", "Mantis 1 enemy", "Pray for your salvation I'll do it for your destruction", Element_enum.element.GREEN, 0, 1000, 100, new Ability[]{ability_mantis1_quest1_combat2}, 1, false);
	private static Runemal runemal_mantis2_quest1_combat2 = new Runemal(52, "Mantis2", "Mantis 2 enemy", "Pray for your salvation I'll do it for your destruction", Element_enum.element.GREEN, 0, 1000, 100, new Ability[]{ability_mantis2_quest1_combat2}, 1, false);
	private static Runemal runemal_escorpion0_quest1_combat2 = new Runemal(22, "Escorpion0", "Escorpion 0 enemy", "I'll sting by instinct, I'll burn by nature", Element_enum.element.RED, 0, 1000, 0, new Ability[]{ability_escorpion0_quest1_combat2}, 1, false);
	private static Runemal runemal_escorpion1_quest1_combat2 = new Runemal(22, "Escorpion1", "Escorpion 1 enemy", "I'll sting by instinct, I'll burn by nature", Element_enum.element.RED, 0, 1000, 0, new Ability[]{ability_escorpion1_quest1_combat2}, 1, false);
	private static Runemal runemal_escorpion2_quest1_combat2 = new Runemal(22, "Escorpion2", "Escorpion 2 enemy", "I'll sting by instinct, I'll burn by nature", Element_enum.element.RED, 0, 1000, 0, new Ability[]{ability_escorpion2_quest1_combat2}, 1, false);
	
	/// <summary>
	/// All six combat-2 enemies are AGGRESIVE.
	/// </summary>
	private static Enemy enemy_mantis0_quest1_combat2 = new Enemy(runemal_mantis0_quest1_combat2, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	private static Enemy enemy_mantis1_quest1_combat2 = new Enemy(runemal_mantis1_quest1_combat2, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	private static Enemy enemy_mantis2_quest1_combat2 = new Enemy(runemal_mantis2_quest1_combat2, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	private static Enemy enemy_escorpion0_quest1_combat2 = new Enemy(runemal_escorpion0_quest1_combat2, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	private static Enemy enemy_escorpion1_quest1_combat2 = new Enemy(runemal_escorpion1_quest1_combat2, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	private static Enemy enemy_escorpion2_quest1_combat2 = new Enemy(runemal_escorpion2_quest1_combat2, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	
	//Quest1Combat3
	private static Runes cost_escorpion0_quest1_combat3 = new Runes(0, 0, 0, 0, 0);
	/// <summary>
	/// Six all-zero cost fields, one for each scorpion in combat 3.
	/// </summary>
	private static Runes cost_escorpion1_quest1_combat3 = new Runes(0, 0, 0, 0, 0);
	private static Runes cost_escorpion2_quest1_combat3 = new Runes(0, 0, 0, 0, 0);
	private static Runes cost_escorpion3_quest1_combat3 = new Runes(0, 0, 0, 0, 0);
	private static Runes cost_escorpion4_quest1_combat3 = new Runes(0, 0, 0, 0, 0);
	private static Runes cost_escorpion5_quest1_combat3 = new Runes(0, 0, 0, 0, 0);
	
	/// <summary>
	/// Scorpions 0, 1 and 3 use the RED latigo_fuego at 450. Scorpions 2, 4 and 5 use a plain
	/// attack at 400.
	/// </summary>
	private static Ability ability_escorpion0_quest1_combat3 = new Ability ("ability_ofe_latigo_fuego", cost_escorpion0_quest1_combat3, 450, Element_enum.element.RED, Ability.enum_type_ability.ATTACK, "PART_Fire_Basic", false, string.Empty);
	private static Ability ability_escorpion1_quest1_combat3 = new Ability ("ability_ofe_latigo_fuego", cost_escorpion1_quest1_combat3, 450, Element_enum.element.RED, Ability.enum_type_ability.ATTACK, "PART_Fire_Basic", false, string.Empty);
	private static Ability ability_escorpion2_quest1_combat3 = new Ability ("ability_ofe_attack", cost_escorpion2_quest1_combat3, 400, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "lash", false, string.Empty);
	private static Ability ability_escorpion3_quest1_combat3 = new Ability ("ability_ofe_latigo_fuego", cost_escorpion3_quest1_combat3, 450, Element_enum.element.RED, Ability.enum_type_ability.ATTACK, "PART_Fire_Basic", false, string.Empty);
	private static Ability ability_escorpion4_quest1_combat3 = new Ability ("ability_ofe_attack", cost_escorpion4_quest1_combat3, 400, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "lash", false, string.Empty);
	private static Ability ability_escorpion5_quest1_combat3 = new Ability ("ability_ofe_attack", cost_escorpion5_quest1_combat3, 400, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "lash", false, string.Empty);
	
	/// <summary>
	/// Every combat-3 scorpion passes 1200 rather than the 1000 used in earlier combats.
	/// </summary>
	private static Runemal runemal_escorpion0_quest1_combat3 = new Runemal(22, "Escorpion0", "Escorpion 0 enemy", "I'll sting by instinct, I'll burn by nature", Element_enum.element.RED, 0, 1200, 0, new Ability[]{ability_escorpion0_quest1_combat3}, 1, false);
	private static Runemal runemal_escorpion1_quest1_combat3 = new Runemal(22, "Escorpion1", "Escorpion 1 enemy", "I'll sting by instinct, I'll burn by nature", Element_enum.element.RED, 0, 1200, 0, new Ability[]{ability_escorpion1_quest1_combat3}, 1, false);
	private static Runemal runemal_escorpion2_quest1_combat3 = new Runemal(22, "Escorpion2", "Escorpion 2 enemy", "I'll sting by instinct, I'll burn by nature", Element_enum.element.RED, 0, 1200, 0, new Ability[]{ability_escorpion2_quest1_combat3}, 1, false);
	private static Runemal runemal_escorpion3_quest1_combat3 = new Runemal(22, "Escorpion3", "Escorpion 3 enemy", "I'll sting by instinct, I'll burn by nature", Element_enum.element.RED, 0, 1200, 0, new Ability[]{ability_escorpion3_quest1_combat3}, 1, false);
	private static Runemal runemal_escorpion4_quest1_combat3 = new Runemal(22, "Escorpion4", "Escorpion 4 enemy", "I'll sting by instinct, I'll burn by nature", Element_enum.element.RED, 0, 1200, 0, new Ability[]{ability_escorpion4_quest1_combat3}, 1, false);
	private static Runemal runemal_escorpion5_quest1_combat3 = new Runemal(22, "Escorpion5", "Escorpion 5 enemy", "I'll sting by instinct, I'll burn by nature", Element_enum.element.RED, 0, 1200, 0, new Ability[]{ability_escorpion5_quest1_combat3}, 1, false);
	
	/// <summary>
	/// All six are AGGRESIVE.
	/// </summary>
	private static Enemy enemy_escorpion0_quest1_combat3 = new Enemy(runemal_escorpion0_quest1_combat3, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	private static Enemy enemy_escorpion1_quest1_combat3 = new Enemy(runemal_escorpion1_quest1_combat3, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	private static Enemy enemy_escorpion2_quest1_combat3 = new Enemy(runemal_escorpion2_quest1_combat3, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	private static Enemy enemy_escorpion3_quest1_combat3 = new Enemy(runemal_escorpion3_quest1_combat3, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	private static Enemy enemy_escorpion4_quest1_combat3 = new Enemy(runemal_escorpion4_quest1_combat3, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	private static Enemy enemy_escorpion5_quest1_combat3 = new Enemy(runemal_escorpion5_quest1_combat3, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	
	//Quest1Combat4
	private static Runes cost_escorpionBoss_quest1_combat4 = new Runes(0, 0, 0, 0, 0);
	
	/// <summary>
	/// The boss defense ability passes RED, while every hero defense ability passes NO_ELEMENT.
	/// </summary>
	private static Ability ability_escorpionBoss_defend_quest1_combat4 = new Ability ("ability_def_defense", cost_escorpionBoss_quest1_combat4, 100, Element_enum.element.RED, Ability.enum_type_ability.DEFEND, "defend", false, string.Empty);
	/// <summary>
	/// Type BUFF_DEFENSE with the number 1000 and the lash effect.
	/// </summary>
	private static Ability ability_escorpionBoss_attack_quest1_combat4 = new Ability ("ability_ofe_pinch", cost_escorpionBoss_quest1_combat4, 1000, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.BUFF_DEFENSE, "lash", false, string.Empty);
	/// <summary>
	/// The boss elemental attack uses 1500, the largest ability number among the quest-1 enemies.
	/// </summary>
	private static Ability ability_escorpionBoss_elem_quest1_combat4 = new Ability ("ability_ofe_latigo_fuego", cost_escorpionBoss_quest1_combat4, 1500, Element_enum.element.RED, Ability.enum_type_ability.ATTACK, "PART_Fire_Basic", false, string.Empty);
	
	/// <summary>
	/// Passes 15000 and 50, with three abilities at indexes 0 to 2.
	/// </summary>
	private static Runemal runemal_escorpionBoss_quest1_combat4 = new Runemal(24, "EscorpionBoss", "Escorpion Boss", "Sting or flames, you choose", Element_enum.element.RED, 0, 15000, 50, new Ability[]{ability_escorpionBoss_defend_quest1_combat4, ability_escorpionBoss_attack_quest1_combat4, ability_escorpionBoss_elem_quest1_combat4}, 1, false);
	
	/// <summary>
	/// A single AGGRESIVE wrapper. It is cloned into combat 4 further down.
	/// </summary>
	private static Enemy enemy_escorpionBoss_quest1_combat4 = new Enemy(runemal_escorpionBoss_quest1_combat4, new int[]{30, 50, 50, 50},Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	
	/// <summary>
	/// Seven entries, all in 0..2, which fits the three abilities of the scorpion boss. Value 0
	/// appears twice, 1 four times and 2 once.
	/// </summary>
	public static int[] index_abilities_combat_escorpion = {0,0,1,1,1,1,2};
	
	//Quest1
	//Combat 0
	private static Enemy[] enemies_quest1_combat_0_array = {(Enemy)enemy_mantis0_quest1_combat0.Clone(), (Enemy)enemy_mantis1_quest1_combat0.Clone(), (Enemy)enemy_mantis2_quest1_combat0.Clone()};
	/// <summary>
	/// The three mantis clones, in declaration order.
	/// </summary>
	private static List<Enemy> enemies_quest1_combat_0 = new List<Enemy> (enemies_quest1_combat_0_array);
	//Combat 1
	private static Enemy[] enemies_quest1_combat_1_array = {(Enemy)enemy_mantis0_quest1_combat1.Clone(), (Enemy)enemy_mantis3_quest1_combat1.Clone(), (Enemy)enemy_escorpion0_quest1_combat1.Clone(), (Enemy)enemy_mantis1_quest1_combat1.Clone(), (Enemy)enemy_mantis2_quest1_combat1.Clone(), (Enemy)enemy_escorpion1_quest1_combat1.Clone()};
	/// <summary>
	/// The order is mantis0, mantis3, escorpion0, mantis1, mantis2, escorpion1. The two entries
	/// that share the Mantis0 runemal come first.
	/// </summary>
	private static List<Enemy> enemies_quest1_combat_1 = new List<Enemy> (enemies_quest1_combat_1_array);
	//Combat2
	private static Enemy[] enemies_quest1_combat_2_array = {(Enemy)enemy_mantis0_quest1_combat2.Clone(), (Enemy)enemy_escorpion2_quest1_combat2.Clone(), (Enemy)enemy_escorpion0_quest1_combat2.Clone(), (Enemy)enemy_mantis1_quest1_combat2.Clone(), (Enemy)enemy_mantis2_quest1_combat2.Clone(), (Enemy)enemy_escorpion1_quest1_combat2.Clone()};
	/// <summary>
	/// The order is mantis0, escorpion2, escorpion0, mantis1, mantis2, escorpion1.
	/// </summary>
	private static List<Enemy> enemies_quest1_combat_2 = new List<Enemy> (enemies_quest1_combat_2_array);	
	//Combat3
	private static Enemy[] enemies_quest1_combat_3_array = {(Enemy)enemy_escorpion0_quest1_combat3.Clone(), (Enemy)enemy_escorpion1_quest1_combat3.Clone(), (Enemy)enemy_escorpion2_quest1_combat3.Clone(), (Enemy)enemy_escorpion3_quest1_combat3.Clone(), (Enemy)enemy_escorpion4_quest1_combat3.Clone(), (Enemy)enemy_escorpion5_quest1_combat3.Clone()};
	/// <summary>
	/// The six scorpions, in numeric order.
	/// </summary>
	private static List<Enemy> enemies_quest1_combat_3 = new List<Enemy> (enemies_quest1_combat_3_array);	
	//Combat4
	private static Enemy[] enemies_quest1_combat_4_array = {(Enemy)enemy_escorpionBoss_quest1_combat4.Clone()};
	/// <summary>
	/// A single clone of the scorpion boss.
	/// </summary>
	private static List<Enemy> enemies_quest1_combat_4 = new List<Enemy> (enemies_quest1_combat_4_array);
	
	/// <summary>
	/// The quest-1 combats reuse quest 0's pattern of first arguments, 0, 1, 2, 3 and 5.
	/// </summary>
	private static Combat combat_1_0 = new Combat(0, false, runes_win_per_turn, enemies_quest1_combat_0);
	private static Combat combat_1_1 = new Combat(1, false, runes_win_per_turn, enemies_quest1_combat_1);
	private static Combat combat_1_2 = new Combat(2, false, runes_win_per_turn, enemies_quest1_combat_2);
	private static Combat combat_1_3 = new Combat(3, false, runes_win_per_turn, enemies_quest1_combat_3);
	/// <summary>
	/// Like combat_0_4 it passes 5 and true. It is also the only entry of combats_5.
	/// </summary>
	private static Combat combat_1_4 = new Combat(5, true, runes_win_per_turn, enemies_quest1_combat_4);
	
	
	
	
	//Quest 2
	private static Runes cost_rata_quest2 = new Runes(0, 0, 0, 0, 1);
	/// <summary>
	/// Both values are one tenth of quest 0's Rata1: 10 here against 100 there, and 70 against 700
	/// on the next line.
	/// </summary>
	private static Ability ability_rata_quest2 = new Ability ("ability_ofe_attack", cost_rata_quest2, 10, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "bite", false, string.Empty);
	private static Runemal runemal_rata_quest2 = new Runemal(28, "Rata1", "Rata 1 enemy", "You call it the plague, I call it the army", Element_enum.element.BLACK, 0, 70, 0, new Ability[]{ability_rata_quest2}, 1, false);
	/// <summary>
	/// One template that is cloned twice for quest 2's first combat.
	/// </summary>
	private static Enemy enemy_rata_quest2 = new Enemy(runemal_rata_quest2, new int[]{30, 50, 50, 50}, Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	
	
	//Quest2Combat2
	private static Runes cost_iguanaBoss_quest2_combat2 = new Runes(0, 1, 0, 0, 0);
	
	/// <summary>
	/// All three iguana abilities share one cost field: one rune in the second slot.
	/// </summary>
	private static Ability ability_iguanaBoss_quest2_combat2_defense = new Ability ("ability_def_defense", cost_iguanaBoss_quest2_combat2, 100, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.DEFEND, "defend", false, string.Empty);
	private static Ability ability_iguanaBoss_quest2_combat2_attack = new Ability ("ability_ofe_attack", cost_iguanaBoss_quest2_combat2, 300, Element_enum.element.NO_ELEMENT, Ability.enum_type_ability.ATTACK, "claw2", false, string.Empty);
	/// <summary>
	/// The iguana's elemental attack is BLACK with 350, above its plain attack at 300.
	/// </summary>
	private static Ability ability_iguanaBoss_quest2_combat2_pistola = new Ability ("ability_ofe_abisal_strike", cost_iguanaBoss_quest2_combat2, 350, Element_enum.element.BLACK, Ability.enum_type_ability.ATTACK, "PART_Dark_Basic", false, string.Empty);

	/// <summary>
	/// Passes 1000 and three abilities, with defense at index 0.
	/// </summary>
	private static Runemal runemal_iguanaBoss_quest2_combat2 = new Runemal(15, "Iguana Boss", "Iguana Boss Enemy", "I love the ocean because is cold like a corpse", Element_enum.element.BLACK, 0, 1000, 0, new Ability[]{ability_iguanaBoss_quest2_combat2_defense, ability_iguanaBoss_quest2_combat2_attack, ability_iguanaBoss_quest2_combat2_pistola}, 1, false);
	
	/// <summary>
	/// A single AGGRESIVE wrapper, cloned into the second quest-2 combat.
	/// </summary>
	private static Enemy enemy_iguanaBoss_quest2_combat2 = new Enemy(runemal_iguanaBoss_quest2_combat2, new int[]{30, 50, 50, 50}, Enemy.enum_rol.AGGRESIVE, new Runes(0,0,0,0,0));
	
	/// <summary>
	/// Five entries, all 1 or 2. No entry is 0, so the iguana's defense ability at index 0 is never
	/// picked through this table. Value 1 appears three times and 2 twice.
	/// </summary>
	public static int[] index_abilities_combat_iguana = {1,1,1,2,2};
	//Quest2
	//Combat 0
	private static Enemy[] enemies_quest2_combat_0_array = {(Enemy)enemy_rata_quest2.Clone(), (Enemy)enemy_rata_quest2.Clone()};
	/// <summary>
	/// Two clones of the same template enemy, so both entries start from one Enemy rather than from
	/// two separate ones.
	/// </summary>
	private static List<Enemy> enemies_quest2_combat_0 = new List<Enemy> (enemies_quest2_combat_0_array);
	//Combat 1
	private static Enemy[] enemies_quest2_combat_1_array = {(Enemy)enemy_iguanaBoss_quest2_combat2.Clone()};
	/// <summary>
	/// The iguana boss clone fills the second combat of quest 2.
	/// </summary>
	private static List<Enemy> enemies_quest2_combat_1 = new List<Enemy> (enemies_quest2_combat_1_array);
	
	
	/// <summary>
	/// Quest 2's first combat takes first argument 0 and false, like the opening combats of quests
	/// 0 and 1.
	/// </summary>
	private static Combat combat_2_0 = new Combat(0, false, runes_win_per_turn, enemies_quest2_combat_0);
	/// <summary>
	/// The same field is the second entry of combats_quest_2 and the only entry of combats_quest_3.
	/// Likewise, combat_0_4 is reused as the only entry of combats_4 and combat_1_4 as the only
	/// entry of combats_5. The combats table is indexed as [quest, combat], with two rows of five.
	/// </summary>
	private static Combat combat_2_1 = new Combat(1, true, runes_win_per_turn, enemies_quest2_combat_1);
	
	//Quest0 and Quest1
	public static Combat[,] combats = {{combat_0_0, combat_0_1, combat_0_2, combat_0_3, combat_0_4}, {combat_1_0, combat_1_1, combat_1_2, combat_1_3, combat_1_4}};
	
	//Quest2
	public static Combat[] combats_quest_2 = {combat_2_0, combat_2_1};
	
	//Quest3
	public static Combat[] combats_quest_3 = {combat_2_1};
	
	//Quest4
	public static Combat[] combats_4 = {combat_0_4};
	
	//Quest5
	public static Combat[] combats_5 = {combat_1_4};
}
