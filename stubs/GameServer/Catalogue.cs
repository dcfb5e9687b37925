// Stand-in for the game server's catalogue: species, abilities, enemies, quests and shop (values from src/Constants_dummy.cs).
using System.Collections.Generic;
using System.Linq;

namespace StandInServer;

public record AbilityDef(string Name, int Color, int Cost, int Value, int Element, string Type, int Targets, string Prefab, string Top = "");
public record Species(int Id, string Name, int Element, int Hp, int Defense, int Evolves, int CoinsToEvolve, int SellPrice, int Rarity, AbilityDef[] Abilities);
public record QuestDef(int Id, int Zone, int Energy, int[][] Combats, int Capture, int Difficulty);
public record ShopItem(int Type, int Subtype, string Product, int Quantity, int Currency, float Price);

public static class Catalogue
{
	// Elements: 0 none, 1 green, 2 blue, 3 red, 4 white, 5 black. Colour: index of the rune paid (green, blue, red, white, black).
	const int G = 1, B = 2, R = 3, W = 4, K = 5, All = 5;
	static AbilityDef A(string name, int color, int cost, int value, int element, string type, string prefab, string top = "", int targets = 1)
		=> new AbilityDef("ability_" + name, color, cost, value, element, type, top == "" ? targets : All, prefab, top);
	static readonly AbilityDef Defend = A("def_defense", 0, 0, 100, 0, "DEFEND", "defend");

	public static readonly Dictionary<int, Species> Species = new List<Species> {
		new(1, "Shally", R, 170, 0, 3, 500, 50, 1, new[] { Defend, A("ofe_attack", 2, 3, 50, 0, "ATTACK", "claw2"), A("ofe_zarpazo", 2, 10, 60, 0, "BUFF_DEFENSE", "claw1"), A("ofe_aliento_fuego", 2, 8, 80, R, "ATTACK", "PART_Fire_Basic") }),
		new(4, "Fenndarell", G, 200, 25, 6, 500, 50, 1, new[] { Defend, A("ofe_attack", 0, 3, 40, 0, "ATTACK", "bite"), A("ofe_zarpazo", 0, 10, 48, 0, "BUFF_DEFENSE", "bite"), A("ofe_mordisco", 0, 8, 80, G, "ATTACK", "PART_Nature_Basic") }),
		new(7, "Keuppi", B, 200, 0, 9, 500, 50, 1, new[] { Defend, A("ofe_attack", 1, 3, 40, 0, "ATTACK", "hit2"), A("ofe_tentaculo", 1, 15, 60, 0, "PETRIFIED", "tentacle"), A("ofe_tinta", 1, 8, 60, 0, "CONFUSION", "PART_Blind") }),
		new(3, "Shallazard", R, 1700, 0, -1, 0, 500, 3, new[] { Defend, A("ofe_attack", 2, 3, 500, 0, "ATTACK", "claw2"), A("ofe_zarpazo", 2, 10, 600, 0, "BUFF_DEFENSE", "claw1"), A("ofe_aliento_fuego", 2, 8, 800, R, "ATTACK", "PART_Fire_Basic"), A("ofe_latigo", 2, 12, 900, 0, "BUFF_DEFENSE", "claw1"), A("ofe_volcan", 2, 30, 1200, R, "PETRIFIED", "PART_Fire_Basic", "firestorm") }),
		new(6, "Fenn", G, 2000, 25, -1, 0, 500, 3, new[] { Defend, A("ofe_attack", 0, 3, 400, 0, "ATTACK", "bite"), A("ofe_zarpazo", 0, 10, 480, 0, "BUFF_DEFENSE", "bite"), A("ofe_mordisco", 0, 8, 800, G, "ATTACK", "PART_Nature_Basic"), A("ofe_aullido", 0, 8, 100, 0, "FEAR", "PART_AttackBuff"), A("ofe_manada", 0, 30, 1200, G, "PETRIFIED", "PART_Nature_Basic", "wolfpack") }),
		new(9, "Keuppialus", B, 2000, 0, -1, 0, 500, 3, new[] { Defend, A("ofe_attack", 1, 3, 400, 0, "ATTACK", "hit2"), A("ofe_tentaculo", 1, 15, 600, 0, "PETRIFIED", "tentacle"), A("ofe_tinta", 1, 8, 600, 0, "CONFUSION", "PART_Blind"), A("ofe_pistola", 1, 8, 900, B, "ATTACK", "PART_Water_basic"), A("ofe_kraken", 1, 30, 1300, B, "PETRIFIED", "PART_Water_basic", "kraken") }),
		new(72, "Namasor", W, 2000, 0, -1, 0, 500, 3, new[] { Defend, A("ofe_attack", 3, 3, 400, 0, "ATTACK", "claw2"), A("ofe_zarpa", 3, 10, 480, 0, "BUFF_DEFENSE", "claw1"), A("def_heal", 3, 8, 600, 0, "HEAL", "PART_Heal"), A("ofe_light", 3, 8, 800, W, "ATTACK", "PART_Light_Basic"), A("def_amanecer", 3, 30, 1000, 0, "DISEASE", "PART_Heal", "PART_Light_Area") }),
		new(75, "Daeva", K, 2000, 0, -1, 0, 500, 3, new[] { Defend, A("ofe_attack", 4, 3, 400, 0, "ATTACK", "bite"), A("ofe_cola", 4, 10, 480, 0, "BUFF_DEFENSE", "hit2"), A("ofe_backstab", 4, 15, 1600, 0, "ATTACK", "backstab"), A("ofe_shadow", 4, 8, 800, K, "ATTACK", "PART_Dark_Basic"), A("ofe_ambush", 4, 30, 1200, K, "PETRIFIED", "PART_Dark_Basic", "PART_Dark_Area") }),
		// Enemies
		new(28, "Rat", K, 70, 0, -1, 0, 0, 1, new[] { A("ofe_attack", 4, 1, 10, 0, "ATTACK", "bite") }),
		new(52, "Mantis", G, 100, 10, -1, 0, 0, 1, new[] { A("ofe_natural_slash", 0, 1, 15, G, "ATTACK", "lash") }),
		new(10, "Fish", B, 120, 0, -1, 0, 0, 1, new[] { A("ofe_attack", 1, 1, 15, 0, "ATTACK", "hit2") }),
		new(22, "Scorpion", R, 150, 0, -1, 0, 0, 1, new[] { A("ofe_attack", 2, 1, 20, 0, "ATTACK", "claw2") }),
		new(15, "Iguana Boss", K, 1000, 0, -1, 0, 0, 2, new[] { Defend, A("ofe_attack", 1, 1, 300, 0, "ATTACK", "claw2"), A("ofe_abisal_strike", 1, 1, 350, K, "ATTACK", "PART_Dark_Basic") }),
		new(12, "Fish Boss", B, 1500, 0, -1, 0, 0, 2, new[] { Defend, A("ofe_attack", 1, 1, 200, 0, "ATTACK", "hit2"), A("ofe_pistola", 1, 1, 250, B, "ATTACK", "PART_Water_basic") }),
		new(24, "Scorpion Boss", R, 1500, 0, -1, 0, 0, 2, new[] { Defend, A("ofe_attack", 2, 1, 200, 0, "ATTACK", "claw2"), A("ofe_aliento_fuego", 2, 1, 250, R, "ATTACK", "PART_Fire_Basic") }),
	}.ToDictionary(s => s.Id);

	// The first quest (story chapter 0) follows the client's scripted tutorial: a starter's attack fells a rat at one hit (the
	// scripted board's 6 runes pay two), the boss's one hit before the loaned Daeva shows leaves the starter alive, and Daeva's
	// top ability costs no more than the 9 black runes of the scripted board of the second combat.
	static readonly Dictionary<int, Species> Tutorial = new[] {
		Species[28] with { Hp = 30 },
		Species[15] with { Abilities = new[] { Defend, A("ofe_attack", 1, 1, 100, 0, "ATTACK", "claw2"), A("ofe_abisal_strike", 1, 1, 120, K, "ATTACK", "PART_Dark_Basic") } },
		Species[75] with { Abilities = Species[75].Abilities.SkipLast(1).Append(Species[75].Abilities[^1] with { Cost = 9 }).ToArray() },
	}.ToDictionary(s => s.Id);
	public static Species Of(int quest, int id) => quest == 0 && Tutorial.TryGetValue(id, out Species tutorial) ? tutorial : Species[id];

	public static readonly int[] Starters = { 1, 4, 7 };
	public static readonly int[] FountainSpecies = { 1, 4, 7, 3, 6, 9, 72, 75 };
	public const int Loaner = 75, LoanerId = 999;

	// Story quest of chapter k (0..5) lies in zone k+1; after its win story_mode_step becomes Resume[k].
	public static readonly int[] StoryQuests = { 0, 12, 23, 34, 45, 56 };
	public static readonly int[] StartSteps = { 0, 4, 7, 10, 13, 15 };
	public static readonly int[] Resume = { 1, 5, 8, 11, 14, 16 };
	static readonly int[][] Pools = { new[] { 28, 52 }, new[] { 10, 52 }, new[] { 22, 28 }, new[] { 52, 22 }, new[] { 10, 22 }, new[] { 28, 10 } };
	public static readonly int[] Bosses = { 15, 12, 24, 15, 12, 24 };
	static readonly int[] Captures = { 4, 7, 1, 4, 7, 1 };

	public static readonly Dictionary<int, QuestDef> Quests = BuildQuests();
	static Dictionary<int, QuestDef> BuildQuests()
	{
		var quests = new List<QuestDef> { new(0, 1, 0, new[] { new[] { 28, 28 }, new[] { 15 } }, 0, 1) };
		for (int z = 1; z <= 6; z++) {
			int[] pool = Pools[z - 1];
			if (z > 1) quests.Add(new(StoryQuests[z - 1], z, 10, new[] { new[] { pool[0], pool[1] }, new[] { Bosses[z - 1] } }, 0, 3));
			for (int n = 1; n <= 2; n++)
				quests.Add(new(z * 100 + n, z, 5 * n, Enumerable.Range(0, n + 1).Select(c => Enumerable.Range(0, c % 3 + 1).Select(e => pool[(c + e) % 2]).ToArray()).ToArray(), Captures[z - 1], n));
		}
		return quests.ToDictionary(q => q.Id);
	}

	// Objects: (type, subtype, key). Types: 1 health, 2 rebirth, 3 energy potion, 4 rune.
	public static readonly (int Type, int Subtype, string Key)[] Objects = { (1, 1, "hpp_1"), (1, 2, "hpp_2"), (2, 1, "rebirth_1"), (3, 1, "elixir_1"), (3, 2, "elixir_2"), (4, 1, "rune_1"), (4, 2, "rune_2") };

	// Shop groups by object type (6 crystals, 7 coins); currency 1 coins, 2 crystals, 3 real money.
	public static readonly (int Type, string Key)[] Groups = { (1, "hpp"), (2, "rebirth"), (3, "elixir"), (4, "rune"), (6, "crystals"), (7, "coins") };
	public static readonly ShopItem[] Shop = {
		new(1, 1, "hpp1", 1, 1, 50), new(1, 2, "hpp2", 1, 2, 10), new(2, 1, "rebirth1", 1, 1, 100),
		new(3, 1, "elixir1", 1, 1, 50), new(3, 2, "elixir2", 1, 2, 10), new(4, 1, "rune1", 1, 1, 100), new(4, 2, "rune2", 1, 2, 20),
		new(6, 1, "crystalsb1", 10, 3, 0.99f), new(6, 1, "crystalsb2", 50, 3, 1.99f),
		new(7, 1, "coins1", 100, 2, 10), new(7, 1, "coinsad", 20, 1, 0),
	};

	public static bool Strong(int attacker, int defender) => (attacker, defender) is (R, G) or (G, B) or (B, R) or (W, K) or (K, W);
}
