// Stand-in for the game server's rules: players kept in memory, one answer per runeapi call, computed from the request and the player's state.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandInServer;

public class Fighter { public Species S; public int Hp; public List<string> States = new(); public bool Defending; }
public class OwnedRunemal : Fighter { public int Id, Level = 1, Exp; public DateTime TimeHp = DateTime.UtcNow; }
public class Session { public QuestDef Quest; public int Combat, Turn; public List<OwnedRunemal> Team; public List<Fighter> Enemies; public List<bool[]> AliveAfterCombat = new(); }

public class Player
{
	// Tutorial steps as numbers: 0 first login / access kingdom, 1 first combat, 2 first capture, 3 first offer, 4 offer done.
	public string Uuid, Pass, Nick;
	public int Coins = 100, Crystals = 100, Energy = 100, MaxEnergy = 500, Level = 7, Exp, TutorialStep, StoryStep, Logins, NextId = 1, CaptureSpecies, Wins;
	public DateTime TimeEnergy = DateTime.UtcNow;
	public List<OwnedRunemal> Runemals = new();
	public List<int> Team = new();
	public Dictionary<(int, int), int> Objects = Catalogue.Objects.ToDictionary(o => (o.Type, o.Subtype), o => o.Type == 1 && o.Subtype == 1 ? 3 : o.Subtype == 1 ? 1 : 0);
	public bool[] Zones = { true, false, false, false, false, false };
	public HashSet<int> Completed = new();
	public HashSet<string> Achievements = new();
	public Session Session;
	public Random Rng;
	public Dictionary<string, string> Transactions = new();
}

public class Game
{
	public const int ChargeSeconds = 18000, LifeRefillSeconds = 1800, ReviveSeconds = 600, OfferCost = 20, AdCoins = 20, MinSell = 10;
	public readonly Dictionary<string, Player> Players = new();
	readonly string assetVersion, storeLink;
	public Game(string assetVersion, string storeLink) { this.assetVersion = assetVersion; this.storeLink = storeLink; }

	static DateTime Now => DateTime.UtcNow;
	static object Error(int code) => new { error = code };

	public (int, string) Handle(string call, JObject req)
	{
		lock (this) {
			if (call == "checkversion") return (200, JsonConvert.SerializeObject(new { Version = "1", Store_link = storeLink, AssetVersion = assetVersion, Time_reference = Now, DataPath = "data", Min_value_sell_runemal = MinSell }));
			if (call == "createuser") return Reply(CreateUser((string)req["Nick"]));
			Player p = null;
			if (Players.TryGetValue((string)req.SelectToken("Auth.Auth_data.uuid") ?? "", out Player found) && found.Pass == (string)req.SelectToken("Auth.Auth_data.pass")) p = found;
			if (p == null) return (400, JsonConvert.SerializeObject(Error(4)));
			string transaction = (string)req["TransactionID"];
			if (transaction != null && p.Transactions.TryGetValue(call + transaction, out string again)) return (200, again);
			var (status, body) = Reply(call switch {
				"user" => Login(p),
				"quests" => ListQuests(p, (int)req["Zone"]),
				"startquest" => StartQuest(p, (int)req["Idquest"], req["Team"]?.Type == JTokenType.Array ? req["Team"].ToObject<int[]>() : null),
				"playturn" => PlayTurn(p, req["Choosed_abilities"] as JArray ?? new JArray()),
				"nextcombat" => NextCombat(p),
				"endquest" => EndQuest(p),
				"setteam" => SetTeam(p, req["Team"]?.ToObject<int[]>() ?? new int[0]),
				"buyproduct" => Buy(p, (string)req["Product"]),
				"shopconfigads" => ShopConfig(),
				"useepotion" => UseEnergyPotion(p, (int)req["Subtype"]),
				"userpotionm" => UsePotion(p, (int)req["Type"], (int)req["Subtype"], req["User_runemal_ids"]?.ToObject<int[]>() ?? new int[0]),
				"sellrunemal" => Sell(p, (int)req["User_runemal_id"]),
				"evolverunemal" => Evolve(p, (int)req["User_runemal_id"]),
				"offerfountain" => Offer(p),
				"capturerunemal" => Capture(p, (int)req["Subtype"]),
				"firstrunemal" => FirstRunemal(p, (int)req["Selected"]),
				"rc" => RewardCoins(p),
				_ => null
			});
			if (transaction != null && status == 200) p.Transactions[call + transaction] = body;
			return (status, body);
		}
	}

	static (int, string) Reply(object reply) => reply == null ? (404, "{}") : (reply.GetType().GetProperty("error") != null ? 400 : 200, JsonConvert.SerializeObject(reply));

	// Live values: energy refills to the maximum in ChargeSeconds; a runemal at 0 waits ReviveSeconds, then refills in LifeRefillSeconds (not during a quest).
	static int LiveEnergy(Player p) => p.Energy >= p.MaxEnergy ? p.Energy : Math.Min(p.MaxEnergy, p.Energy + (int)((Now - p.TimeEnergy).TotalSeconds * p.MaxEnergy / ChargeSeconds));
	static void SetEnergy(Player p, int energy) { p.Energy = energy; p.TimeEnergy = Now; }
	static int LiveHp(Player p, OwnedRunemal r)
	{
		if (p.Session != null && p.Session.Team.Contains(r)) return r.Hp;
		double seconds = (Now - r.TimeHp).TotalSeconds - (r.Hp == 0 ? ReviveSeconds : 0);
		return seconds < 0 ? r.Hp : Math.Min(r.S.Hp, r.Hp + (int)(seconds * r.S.Hp / LifeRefillSeconds));
	}
	static void SetHp(OwnedRunemal r, int hp) { r.Hp = hp; r.TimeHp = Now; }

	static object Cost(AbilityDef a)
	{
		var c = new int[5];
		c[a.Color] = a.Cost;
		return new { Green = c[0], Blue = c[1], Red = c[2], White = c[3], Black = c[4] };
	}
	static object AbilityJson(AbilityDef a) => new { a.Name, Cost = Cost(a), a.Value, a.Element, Type_ability = a.Type, a.Targets, Name_prefab_basic_ability = a.Prefab, Name_prefab_top_ability = a.Top };
	static object RunemalJson(OwnedRunemal r) => new {
		User_runemal_id = r.Id, Runemal_id = r.S.Id, r.S.Name, Description = "desc_" + r.S.Id, r.S.Element, r.S.Rarity, Sell_price = r.S.SellPrice, r.Level, Max_experience = 100, Experience = r.Exp,
		Coins_to_evolve = r.S.CoinsToEvolve, Evolves = r.S.Evolves, Max_hp = r.S.Hp, r.Hp, Time_hp = r.TimeHp, r.S.Defense, Abilities = r.S.Abilities.Select(AbilityJson), Is_defending = false, r.States, Is_from_friend = false, Uuid_from_friend = "" };
	static object CombatJson(Session s) => new {
		Current_combat = s.Combat, Is_boss = s.Enemies.Any(e => Catalogue.Bosses.Contains(e.S.Id)),
		Enemies = s.Enemies.Select(e => new { Runemal_id = e.S.Id, e.S.Name, e.S.Element, Max_hp = e.S.Hp, e.Hp, e.S.Defense, e.States, Abilities = e.S.Abilities.Select(AbilityJson) }) };
	static object ObjectsJson(Player p) => Catalogue.Objects.Select(o => new { Type_object = o.Type, o.Subtype, Id_text = o.Key, Sprite_name = o.Key, Quantity = p.Objects[(o.Type, o.Subtype)] });
	static object ZonesJson(Player p) => p.Zones.Select((unlocked, i) => new { Unlocked = unlocked, Has_new = unlocked && Catalogue.Quests.Values.Any(q => q.Zone == i + 1 && !p.Completed.Contains(q.Id)) });
	static IEnumerable<OwnedRunemal> TeamOf(Player p) => p.Team.Select(id => p.Runemals.First(r => r.Id == id));
	static object TeamJson(Player p) => TeamOf(p).Select(RunemalJson);
	static readonly int[] None = new int[0];

	OwnedRunemal AddRunemal(Player p, int species)
	{
		var r = new OwnedRunemal { Id = p.NextId++, S = Catalogue.Species[species], Hp = Catalogue.Species[species].Hp };
		p.Runemals.Add(r);
		if (p.Team.Count < 3) p.Team.Add(r.Id);
		return r;
	}

	object CreateUser(string nick)
	{
		var p = new Player { Uuid = Guid.NewGuid().ToString("N"), Pass = Guid.NewGuid().ToString("N"), Nick = nick, Rng = new Random(Players.Count + 1) };
		Players[p.Uuid] = p;
		return new { Auth_data = new { uuid = p.Uuid, pass = p.Pass } };
	}

	object Login(Player p)
	{
		p.Logins++;
		EndSession(p);
		return new {
			coins = p.Coins, crystals = p.Crystals, daily_login_count = p.Logins, Energy = LiveEnergy(p), Max_energy = p.MaxEnergy, Time_Energy = Now, Energy_Charging_Time = ChargeSeconds,
			experience = p.Exp, max_experience = 100, level = p.Level, nick = p.Nick, story_mode_step = p.StoryStep, objects = ObjectsJson(p), verification_code = "",
			auth_data = new { uuid = p.Uuid, pass = p.Pass }, Min_value_sell_runemal = MinSell, Team = TeamJson(p), Out_of_team = p.Runemals.Where(r => !p.Team.Contains(r.Id)).Select(RunemalJson),
			Life_refill_time = LifeRefillSeconds, Revive_time = ReviveSeconds, Cost_offer_fountain = OfferCost, Tutorial_step = p.TutorialStep, Zones_unlock = ZonesJson(p), Time_reference = Now };
	}

	// Story chapter waiting for story_mode_step (as the client maps it), -1 once the story is over.
	static int Chapter(int step) => step == 0 ? 0 : step <= 4 ? 1 : step <= 7 ? 2 : step <= 10 ? 3 : step <= 13 ? 4 : step < 16 ? 5 : -1;

	object ListQuests(Player p, int zone)
	{
		IEnumerable<QuestDef> quests = new QuestDef[0];
		if (zone >= 1 && zone <= 6 && p.Zones[zone - 1]) {
			int chapter = Chapter(p.StoryStep);
			quests = chapter == zone - 1 ? new[] { Catalogue.Quests[Catalogue.StoryQuests[chapter]] } : Catalogue.Quests.Values.Where(q => q.Zone == zone && !Catalogue.StoryQuests.Contains(q.Id));
			// The first-combat tutorial leads to the zone's first quest.
			if (p.TutorialStep == 1) quests = quests.Take(1);
		}
		// pr lists what a won quest pays: coins (7), crystals (6), then a health potion for a story quest, a rune for another.
		return new { array_quests = quests.Select(q => new {
			q.Id, Name = "quest_" + q.Id, Description = "quest_" + q.Id, Requirements = new { Coins = 0, Crystals = 0, q.Energy }, Type_quest = q.Id == Catalogue.StoryQuests[^1] ? 99 : 0,
			Story_mode_step = Catalogue.StoryQuests.Contains(q.Id) ? Catalogue.StartSteps[Array.IndexOf(Catalogue.StoryQuests, q.Id)] : 0,
			q.Zone, Background_quest = q.Zone, Can_expire = false, Expire_at = Now.AddDays(1), Num_combats = q.Combats.Length,
			Is_new = !p.Completed.Contains(q.Id), Already_completed = p.Completed.Contains(q.Id), Dificulty = q.Difficulty,
			pr = (Catalogue.StoryQuests.Contains(q.Id) ? new[] { 7, 6, 1 } : new[] { 7, 6, 4 }).Select(type => new { Type_object = type, Subtype = 1 }) }) };
	}

	static List<Fighter> Enemies(QuestDef q, int combat) => q.Combats[combat].Select(id => Catalogue.Of(q.Id, id)).Select(s => new Fighter { S = s, Hp = s.Hp }).ToList();

	object StartQuest(Player p, int id, int[] team)
	{
		if (!Catalogue.Quests.TryGetValue(id, out QuestDef q)) return Error(6);
		int energy = LiveEnergy(p);
		if (energy < q.Energy) return Error(8);
		EndSession(p);
		if (team != null) p.Team = team.Where(t => p.Runemals.Any(r => r.Id == t)).Distinct().ToList();
		var members = TeamOf(p).ToList();
		if (q.Id == 0) members.Add(new OwnedRunemal { Id = Catalogue.LoanerId, S = Catalogue.Of(0, Catalogue.Loaner), Hp = Catalogue.Of(0, Catalogue.Loaner).Hp, States = { "PETRIFIED" } });
		if (members.Count == 0) return Error(11);
		foreach (var r in members) SetHp(r, LiveHp(p, r));
		SetEnergy(p, energy - q.Energy);
		p.Session = new Session { Quest = q, Team = members, Enemies = Enemies(q, 0) };
		return new { p.Energy, Time_Energy = p.TimeEnergy, Id_quest = q.Id, Background_quest = q.Zone, Num_combats = q.Combats.Length, Combat = CombatJson(p.Session), Team = members.Select(RunemalJson) };
	}

	// One hit of ability a on target (player 0 = team side, -1 = enemy side). Hostile hits miss one time in ten (never in quest 0);
	// on the caster's side defend and buff halve the damage taken this turn, other abilities heal (or revive) by their value.
	object Hit(Player p, AbilityDef a, Fighter target, int player, int pos, bool hostile)
	{
		var added = new List<string>();
		int? value = null;
		bool miss = false;
		if (hostile && p.Session.Quest.Id != 0 && p.Rng.NextDouble() < 0.1) {
			miss = true;
		} else if (hostile) {
			double element = Catalogue.Strong(a.Element, target.S.Element) ? 1.3 : Catalogue.Strong(target.S.Element, a.Element) ? 0.7 : 1;
			int damage = Math.Max(1, (int)(a.Value * element * (0.9 + p.Rng.NextDouble() * 0.2)) - target.S.Defense);
			if (target.Defending) damage = Math.Max(1, damage / 2);
			target.Hp = Math.Max(0, target.Hp - damage);
			value = -damage;
			if (target.Hp == 0) target.States.Clear();
			else if (HostileStates.Contains(a.Type) && !target.States.Contains(a.Type)) { target.States.Add(a.Type); added.Add(a.Type); }
		} else if (a.Type == "DEFEND" || a.Type == "BUFF_DEFENSE") {
			target.Defending = true;
		} else {
			value = Math.Min(a.Value, target.S.Hp - target.Hp);
			target.Hp += value.Value;
		}
		return new { Player = player, Pos_run = pos, Miss = miss, Value = value, Life_after = target.Hp, Removed_states = None, Added_states = added, todo_contraataque = "" };
	}
	// The types cast on the other side (Ability.abilityAgainstEnemies) that name a Runemal.enum_type_state.
	static readonly string[] HostileStates = { "FEAR", "PETRIFIED", "CONFUSION", "DISEASE", "BLIND", "MUTE", "ATTRACTS", "VIEW_INFO" };
	static object Action(int player, int pos, int ability, List<object> targets, string[] finished) =>
		new { Player = player, Pos_run = pos, Ability = ability, Target = targets, Added_states = None, Origin_states = None, Finished_states = finished };

	// The team acts first in slot order, then each living enemy attacks a random living, not petrified member.
	object PlayTurn(Player p, JArray chosen)
	{
		var s = p.Session;
		if (s == null) return Error(7);
		var team = new object[s.Team.Count];
		var enemies = new object[s.Enemies.Count];
		s.Team.ForEach(m => m.Defending = false);
		foreach (var choice in chosen.OrderBy(c => (int)c["Pos_run"])) {
			int slot = (int)choice["Pos_run"], ability = (int)choice["Ability"];
			if (slot < 0 || slot >= s.Team.Count || s.Team[slot].Hp == 0) continue;
			var targets = new List<object>();
			if (ability >= 0 && ability < s.Team[slot].S.Abilities.Length) {
				foreach (var t in choice["Target"] ?? new JArray()) {
					int player = (int)t["Player"], pos = (int)t["Pos_run"];
					Fighter target = player == -1 ? s.Enemies.ElementAtOrDefault(pos) : s.Team.ElementAtOrDefault(pos);
					if (target != null) targets.Add(Hit(p, s.Team[slot].S.Abilities[ability], target, player, pos, player == -1));
				}
			} else ability = -1;
			team[slot] = Action(0, slot, ability, targets, new string[0]);
		}
		for (int i = 0; i < s.Enemies.Count; i++) {
			var e = s.Enemies[i];
			if (e.Hp == 0) continue;
			// An enemy's states end on its next turn, which a petrified one loses.
			var finished = e.States.ToArray();
			e.States.Clear();
			if (finished.Contains("PETRIFIED")) { enemies[i] = Action(-1, i, -1, new List<object>(), finished); continue; }
			var living = Enumerable.Range(0, s.Team.Count).Where(m => s.Team[m].Hp > 0 && !s.Team[m].States.Contains("PETRIFIED")).ToList();
			if (living.Count == 0) { enemies[i] = Action(-1, i, -1, new List<object>(), finished); continue; }
			int ability = e.S.Abilities.Length == 1 ? 0 : 1 + (s.Turn + i) % (e.S.Abilities.Length - 1);
			int target = living[p.Rng.Next(living.Count)];
			enemies[i] = Action(-1, i, ability, new List<object> { Hit(p, e.S.Abilities[ability], s.Team[target], 0, target, true) }, finished);
		}
		s.Turn++;
		return new { Team_abilities = team, Enemies_abilities = enemies, Died_user_runemals = s.Team.All(m => m.Hp == 0), Died_enemies_runemals = s.Enemies.All(e => e.Hp == 0), Time_reference = Now };
	}

	object NextCombat(Player p)
	{
		var s = p.Session;
		if (s == null) return Error(7);
		if (s.Enemies.Any(e => e.Hp > 0) || s.Combat + 1 >= s.Quest.Combats.Length) return Error(10);
		s.AliveAfterCombat.Add(s.Team.Select(m => m.Hp > 0).ToArray());
		s.Combat++;
		s.Enemies = Enemies(s.Quest, s.Combat);
		s.Team.ForEach(m => m.States.Clear());
		return new { Combat = CombatJson(s) };
	}

	void EndSession(Player p)
	{
		if (p.Session == null) return;
		var team = p.Session.Team;
		p.Session = null;
		foreach (var r in team) { r.TimeHp = Now; r.States.Clear(); }
	}

	// Experience segments, one per level crossed; levels span 100 points.
	static List<object> Gain(ref int level, ref int exp, int gain)
	{
		var segments = new List<object>();
		do {
			int part = Math.Min(gain, 100 - exp);
			segments.Add(new { Level = level, Max_experience = 100, Experience = exp, Experience_won = part, Min_experience = 0 });
			exp += part;
			gain -= part;
			if (exp >= 100) { level++; exp = 0; }
		} while (gain > 0);
		return segments;
	}

	// Won when the last combat ends with every enemy at 0. Rewards are increments; the client adds them.
	// A runemal alive after a combat gains 40 (60 in quest 0: the tutorial's level-up), 10 otherwise; every third win past the tutorial asks for the ad (Sa).
	object EndQuest(Player p)
	{
		var s = p.Session;
		if (s == null) return Error(7);
		var q = s.Quest;
		bool won = s.Combat == q.Combats.Length - 1 && s.Enemies.All(e => e.Hp == 0);
		s.AliveAfterCombat.Add(s.Team.Select(m => m.Hp > 0).ToArray());
		var owned = s.Team.Where(m => m.Id != Catalogue.LoanerId).ToList();
		EndSession(p);
		int chapter = Array.IndexOf(Catalogue.StoryQuests, q.Id), coins = 0, crystals = 0;
		var objects = new List<object>();
		var userExp = new List<object>();
		var runemalExp = new List<object>();
		p.CaptureSpecies = 0;
		if (won) {
			int combats = s.AliveAfterCombat.Count;
			coins = 20 * combats;
			crystals = chapter >= 0 ? 5 : 1;
			var reward = chapter >= 0 ? (Type: 1, Subtype: 1) : (Type: 4, Subtype: 1);
			objects.Add(new { Type_object = reward.Type, reward.Subtype, Quantity = 1 });
			p.Objects[reward]++;
			p.Coins += coins;
			p.Crystals += crystals;
			p.Wins++;
			userExp = Gain(ref p.Level, ref p.Exp, 30 * combats);
			for (int c = 0; c < combats; c++) {
				var alive = s.AliveAfterCombat[c];
				runemalExp.Add(new { Runemals_won_experience = owned.Select(m => new { Id_user_runemal = m.Id, Alive = alive[s.Team.IndexOf(m)], Won_experience = Gain(ref m.Level, ref m.Exp, alive[s.Team.IndexOf(m)] ? (q.Id == 0 ? 60 : 40) : 10) }).ToList() });
			}
			p.Completed.Add(q.Id);
			if (chapter >= 0) {
				p.StoryStep = Catalogue.Resume[chapter];
				if (chapter == 0 && p.TutorialStep == 0) p.TutorialStep = 1;
				if (chapter >= 1 && chapter <= 4) p.Zones[chapter + 1] = true;
			} else {
				int resumed = Array.IndexOf(Catalogue.Resume, p.StoryStep);
				if (resumed >= 0 && resumed < 5) p.StoryStep = Catalogue.StartSteps[resumed + 1];
				if (p.TutorialStep == 1) { p.TutorialStep = 2; p.Zones[1] = true; }
				p.CaptureSpecies = q.Capture;
			}
		} else if (q.Id == 56) p.StoryStep = 16;
		var capture = p.CaptureSpecies > 0 ? Catalogue.Species[p.CaptureSpecies] : null;
		return new {
			Zones_unlock = ZonesJson(p), Coins = coins, Crystals = crystals, Objects = objects, User_won_experience = userExp, Runemals_won_experience_combats = runemalExp,
			Team = owned.Select(RunemalJson), Can_capture = capture != null, Id_runemal = capture?.Id ?? 0, Name = capture?.Name ?? "", Element = capture?.Element ?? 0,
			Regular_rune_probability = 30, Special_rune_probability = 80, Tutorial_step = p.TutorialStep, story_mode_step = p.StoryStep, Sa = won && p.TutorialStep == 4 && p.Wins % 3 == 0, achievements_won = Award(p, won, "Applicant") };
	}

	// An achievement is sent once, in the reply to the first time its event happens (names as SocialAchievements.RunemalAchievement).
	static string[] Award(Player p, bool happened, string achievement) => happened && p.Achievements.Add(achievement) ? new[] { achievement } : new string[0];

	object SetTeam(Player p, int[] ids)
	{
		p.Team = ids.Where(t => p.Runemals.Any(r => r.Id == t)).Distinct().ToList();
		return new { story_mode_step = p.StoryStep };
	}

	object ShopConfig() => new {
		Sprites_currencies = new[] { "", "coins", "crystals", "money" },
		Group_of_shop_items = Catalogue.Groups.Select(g => new { Id_text = g.Key, Sprite_name = g.Key, g.Type, Shop_items = Catalogue.Shop.Where(i => i.Type == g.Type).Select(i => new {
			type = i.Type, subtype = i.Subtype, Product_id = i.Product, Sprite_name = i.Product, Quantity_purchase = i.Quantity, Type_currency = i.Currency, i.Price }) }) };

	// Coins (1) and crystals (2) are charged here; a real-money item (3) is only asked for after the store's paid purchase.
	object Buy(Player p, string product)
	{
		var item = Catalogue.Shop.FirstOrDefault(i => i.Product == product);
		if (item == null) return Error(13);
		if (item.Currency == 1 && p.Coins < item.Price) return Error(14);
		if (item.Currency == 2 && p.Crystals < item.Price) return Error(15);
		if (item.Currency == 1) p.Coins -= (int)item.Price;
		if (item.Currency == 2) p.Crystals -= (int)item.Price;
		if (item.Type == 6) p.Crystals += item.Quantity;
		else if (item.Type == 7) p.Coins += item.Quantity;
		else p.Objects[(item.Type, item.Subtype)] += item.Quantity;
		return new { coins = p.Coins, crystals = p.Crystals, objects = ObjectsJson(p), achievements_won = None };
	}

	object UseEnergyPotion(Player p, int subtype)
	{
		if (!p.Objects.ContainsKey((3, subtype))) return Error(16);
		if (p.Objects[(3, subtype)] == 0) return Error(subtype == 1 ? 18 : 19);
		p.Objects[(3, subtype)]--;
		SetEnergy(p, subtype == 1 ? Math.Min(p.MaxEnergy, LiveEnergy(p) + 50) : p.MaxEnergy);
		return new { p.Energy, Time_energy = p.TimeEnergy, Objects = ObjectsJson(p) };
	}

	// Health potions (type 1) heal a living runemal by 100 (subtype 1) or fully (2); a rebirth potion (type 2) brings a dead one back fully.
	object UsePotion(Player p, int type, int subtype, int[] ids)
	{
		if (!p.Objects.ContainsKey((type, subtype)) || (type != 1 && type != 2)) return Error(16);
		var healed = new List<object>();
		foreach (int id in ids) {
			var r = p.Runemals.FirstOrDefault(x => x.Id == id);
			if (r == null) return Error(20);
			int hp = LiveHp(p, r);
			if (type == 1 && hp == 0) return Error(21);
			if (type == 2 && hp > 0) return Error(24);
			if (p.Objects[(type, subtype)] == 0) return Error(type == 2 ? 25 : subtype == 1 ? 22 : 23);
			p.Objects[(type, subtype)]--;
			SetHp(r, type == 1 && subtype == 1 ? Math.Min(r.S.Hp, hp + 100) : r.S.Hp);
			healed.Add(new { User_runemal_id = r.Id, r.Hp });
		}
		return new { User_runemals = healed, Time_hp = Now, Objects = ObjectsJson(p), achievements_won = None };
	}

	object Sell(Player p, int id)
	{
		var r = p.Runemals.FirstOrDefault(x => x.Id == id);
		if (r == null) return Error(27);
		p.Runemals.Remove(r);
		p.Team.Remove(id);
		p.Coins += r.S.SellPrice;
		return new { p.Coins, User_runemal_id = id, story_mode_step = p.StoryStep };
	}

	object Evolve(Player p, int id)
	{
		var r = p.Runemals.FirstOrDefault(x => x.Id == id);
		if (r == null) return Error(29);
		if (r.S.Evolves == -1 || r.Level < 30) return Error(30);
		if (LiveHp(p, r) == 0) return Error(31);
		if (p.Coins < r.S.CoinsToEvolve) return Error(32);
		p.Coins -= r.S.CoinsToEvolve;
		r.S = Catalogue.Species[r.S.Evolves];
		r.Level = 1;
		r.Exp = 0;
		SetHp(r, r.S.Hp);
		return new { p.Coins, Removed_user_runemal_id = id, Evolved_runemal = RunemalJson(r), story_mode_step = p.StoryStep, Tutorial_step = p.TutorialStep, achievements_won = None };
	}

	// The tutorial's first offer (step 3) is free; the client adds the cost back itself.
	object Offer(Player p)
	{
		bool tutorial = p.TutorialStep == 3;
		if (!tutorial && p.Crystals < OfferCost) return Error(34);
		if (!tutorial) p.Crystals -= OfferCost;
		else p.TutorialStep = 4;
		var r = AddRunemal(p, Catalogue.FountainSpecies[p.Rng.Next(Catalogue.FountainSpecies.Length)]);
		// The tutorial's reply keeps the first-offer step, for the client's card text; later replies carry the step done.
		return new { p.Crystals, Captured_runemal = RunemalJson(r), Tutorial_step = tutorial ? 3 : p.TutorialStep, Team = TeamJson(p), achievements_won = None };
	}

	// A rune of the subtype is spent on the runemal offered by the last won quest; it is caught for sure in the capture tutorial (step 2).
	object Capture(Player p, int subtype)
	{
		if (subtype != 1 && subtype != 2) return Error(35);
		OwnedRunemal caught = null;
		if (p.CaptureSpecies > 0) {
			if (p.Objects[(4, subtype)] == 0) return Error(subtype == 1 ? 36 : 37);
			p.Objects[(4, subtype)]--;
			if (p.TutorialStep == 2 || p.Rng.Next(100) < (subtype == 1 ? 30 : 80)) {
				caught = AddRunemal(p, p.CaptureSpecies);
				p.CaptureSpecies = 0;
				if (p.TutorialStep == 2) p.TutorialStep = 3;
			}
		}
		return new { Captured = caught != null, Captured_runemal = caught == null ? null : RunemalJson(caught), objects = ObjectsJson(p), Tutorial_step = p.TutorialStep, Team = TeamJson(p), achievements_won = Award(p, caught != null, "Hunter") };
	}

	// 0 red Shally, 1 green Fenndarell, 2 blue Keuppi; a player who already has runemals keeps them.
	object FirstRunemal(Player p, int selected)
	{
		if (selected < 0 || selected > 2) return Error(39);
		if (p.Runemals.Count == 0) AddRunemal(p, Catalogue.Starters[selected]);
		return new { Team = TeamJson(p) };
	}

	object RewardCoins(Player p)
	{
		p.Coins += AdCoins;
		return new { p.Coins };
	}
}
