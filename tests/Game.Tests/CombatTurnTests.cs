// Combat jobs, part 2: choose member, ability and targets, play the turn, pause, legend, card, speaker line, ambience.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using Type = Ability.enum_type_ability;
using State = Runemal.enum_type_state;
using StandInServer;

/// <summary>A logged-in player in a quest's combat, and its turns up to the ability choice.</summary>
public abstract class CombatPlayTest : GameTest
{
	/// <summary>
	/// Looked up again on each use, so it always refers to the ability choice in the loaded scene.
	/// </summary>
	protected static StateChooseAbilities Choose => Find("Combat/ChooseAbilities").GetComponent<StateChooseAbilities>();
	protected static Tutorial Hints => Find("Combat/Tutorial").GetComponent<Tutorial>();

	/// <summary>Logs in (setUp changes the player on the server first), reaches the tutorial step (as earlier quests left it),
	/// starts quest `quest` as the quest list starts it (start_quest, then the scene Combat) and runs the scene's first frame.</summary>
	protected Player EnterCombat(int quest, Action<Player> setUp = null, User.Tutorial_step_enum step = User.Tutorial_step_enum.FIRST_OFFER_DONE, int firstRunemal = 0)
	{
		// setUp changes the server's player before the login, so the client loads the changed
		// team.
		Player player = LogIn(setUp, firstRunemal);
		// The tutorial step is set on both the server player and the client user, so both sides
		// agree.
		player.TutorialStep = (int)step;
		User.Instance.Tutorial_step = step;
		Application.targetFrameRate = 30; // as the Downloader sets it at every start
		Server_api api = Singleton<Server_api>.Instance;
		// The coroutine runs on the Server_api object. StartQuest waits for the start request to
		// finish before it loads the scene.
		api.StartCoroutine(StartQuest(api, quest));
		// Both the level name and the scene's root object are awaited, because Find needs the root
		// object to exist.
		Until(() => Application.loadedLevelName == "Combat" && GameObject.Find("Combat") != null);
		// One more step runs the scene's first frame before the test looks at it.
		EngineHost.Step();
		return player;
	}

	static IEnumerator StartQuest(Server_api api, int quest)
	{
		// Yielding on the nested coroutine holds the scene load until start_quest has finished.
		yield return api.StartCoroutine(api.start_quest(quest, 1, true));
		api.cargaScena("Combat");
	}

	/// <summary>The server's dice always in the middle: no miss, no spread of damage.</summary>
	class MiddleDice : System.Random { public override double NextDouble() => 0.5; }

	/// <summary>Adds runemals of these species to the team (a 0 among them marks the next one dead) and fixes the server's dice.</summary>
	protected static Action<Player> With(params int[] species) => player =>
	{
		// The dice are fixed even when no species are given, which is why With() is passed just to
		// set them.
		player.Rng = new MiddleDice();
		// The dead flag affects only the next species. Example: With(0, 4, 7) adds species 4 with
		// Hp 0 and species 7 with full Hp, so the team becomes the first runemal, a dead member
		// and a living one.
		bool dead = false;
		foreach (int id in species)
		{
			if (id == 0) { dead = true; continue; }
			player.Runemals.Add(new OwnedRunemal { Id = player.NextId, S = Catalogue.Species[id], Hp = dead ? 0 : Catalogue.Species[id].Hp });
			// The id just given to the runemal is added to the team, and only then increased, so
			// the team entry points at that runemal.
			player.Team.Add(player.NextId++);
			dead = false;
		}
	};

	/// <summary>Opens the gate; the puzzle gives this energy (green, blue, red, white, black) and its timer hands over to the ability choice.</summary>
	protected static void OpenAbilities(params int[] energy)
	{
		// Two frames enable the gate's collider, and the assertion makes sure the click below will
		// reach it.
		EngineHost.RunFrames(2);
		Assert.True(Find("Combat/Gate").GetComponent<BoxCollider>().enabled);
		Click("Combat/Gate");
		// The energy is written over the puzzle's array after the gate opens, and the puzzle's
		// timer then carries these values into the ability choice.
		energy.CopyTo(CombatData.energyQuantities, 0);
		Until(() => CombatData.state == CombatData.StatesCombat.chooseAbilities && Shown("Combat/ChooseAbilities"));
	}

	protected static void ClickAbility(int slot) => Click("Combat/ChooseAbilities/Abilities/" + slot + "/Ability");
	protected static void ClickMember(int slot) => Click("Combat/Team/" + slot + "/Slot/Runemal");
	protected static void ClickEnemy(int slot) => Click("Combat/Enemies/" + slot + "/Slot/ParentEnemy/Enemy");
	/// <summary>
	/// The confirm button appears before it accepts taps, so being shown only counts once its
	/// sphere collider is enabled as well.
	/// </summary>
	protected static bool ConfirmShown => Shown("Combat/ChooseAbilities/ButtonConfirm/Inside") && Choose.sphereColliderButtonConfirmChoosedAbilities.enabled;
}

public class CombatTurnTests : CombatPlayTest
{
	/// <summary>
	/// The cost is paid only in red runes, so an ability from this helper can be used whenever
	/// there is enough red energy.
	/// </summary>
	static Ability Skill(Type type, int targets = 1, int red = 0) => new Ability("a", new Runes(0, 0, red, 0, 0), 10, Element_enum.element.NO_ELEMENT, type, targets);
	/// <summary>
	/// A life of 0 makes the member count as dead when targets are counted.
	/// </summary>
	static Runemal Member(int hp, params Ability[] abilities) => new Runemal(hp, 1, "M", "desc", Element_enum.element.RED, 1, 100, hp, DateTime.UtcNow, 0, abilities, new List<State>());
	/// <summary>
	/// Each foe has a single attack ability, which the turn reply test looks up by index 0.
	/// </summary>
	static Enemy Foe(int hp, params State[] states) => new Enemy(28, "Rat", Element_enum.element.BLACK, 70, hp, 0, states.ToList(), new[] { Skill(Type.ATTACK) });

	[Fact]
	public void TheLivingMembersChooseAnAbilityTheyCanPayAndItsTargetsThenConfirm()
	{
		// The team is the first runemal in slot 0, a dead species 4 in slot 1 and species 7 in
		// slot 2.
		EnterCombat(12, With(0, 4, 7));
		// The first widget lifted over the cover already lies at the cover's depth.
		UIWidget defend = Find("Combat/Team/0/Slot/Defend").GetComponent<UIWidget>();
		defend.depth = 6;
		OpenAbilities(0, 3, 9, 0, 0);
		StateChooseAbilities choose = Choose;
		Assert.Equal(0, choose.indexActiveRunemal);
		Assert.True(Shown("Combat/Team/0/Slot/ActiveRunemal"));
		Assert.Equal("Shally", Text("Combat/ChooseAbilities/Name"));
		// These flags mark which abilities of member 0 can be paid from blue 3 and red 9. An
		// unpayable ability gets the disabled button sprite.
		Assert.Equal(new[] { true, true, false, true, false, false }, choose.clickableAbility);
		Assert.Equal("buttonSkillDisabled", Find("Combat/ChooseAbilities/Abilities/2/Ability/SpriteInsideAbility").GetComponent<UISprite>().spriteName);

		// Holding the press shows the ability's details even though the ability can't be paid, and
		// letting go brings the motto back.
		Find("Combat/ChooseAbilities/Abilities/2/Ability").SendMessage("OnPress", true);
		Assert.True(Shown("Combat/ChooseAbilities/AbilityInformation"));
		Assert.Equal(Locale("abi_ability_ofe_zarpazo"), Text("Combat/ChooseAbilities/AbilityInformation/Name"));
		Find("Combat/ChooseAbilities/Abilities/2/Ability").SendMessage("OnPress", false);
		Until(() => Shown("Combat/ChooseAbilities/Motto"));

		// Tapping an unpayable ability leaves the member's choice at -1.
		ClickAbility(2);
		Assert.Equal(-1, choose.indexChoosedAbility[0]);
		ClickAbility(3);
		Assert.Equal(StateChooseAbilities.State.choosedAbilityWithoutSelectEnemiesTargets, choose.state);
		// Red is still 9 because nothing is paid until a target is chosen.
		Assert.Equal(9, CombatData.getEnergy(3));
		// While the choice waits for an enemy target, tapping a team member doesn't change the
		// active member.
		ClickMember(2);
		Assert.Equal(0, choose.indexActiveRunemal);
		ClickEnemy(1);
		Assert.Equal(new[] { 1 }, choose.indexSelectedTargets[0]);
		// Choosing the enemy pays the cost: red goes from 9 to 1, so this ability costs 8 red. The
		// choice then moves on to slot 2 and skips the dead slot 1.
		Assert.Equal("1", Text("Combat/Energy/3/Quantity"));
		Until(() => choose.indexActiveRunemal == 2);
		Assert.False(ConfirmShown);
		Until(() => defend.depth == 6);

		ClickAbility(1);
		ClickEnemy(0);
		Until(() => Shown("Combat/ChooseAbilities/ButtonConfirm"));
		// The button is shown before any of its colliders is enabled, so it can't be tapped in
		// between.
		Assert.DoesNotContain(Find("Combat/ChooseAbilities/ButtonConfirm").GetComponentsInChildren<Collider>(true), collider => collider.enabled);
		Until(() => ConfirmShown);
		// Member 2's ability used up the 3 blue, and 1 red is left over.
		Assert.Equal(new[] { 0, 0, 1, 0, 0 }, CombatData.energyQuantities);

		ClickMember(0);
		Until(() => choose.indexActiveRunemal == 0);
		// Member 0 is active again and its payable abilities are unchanged.
		Assert.Equal(new[] { true, true, false, true, false, false }, choose.clickableAbility);
		ClickAbility(3);
		// Tapping the ability already chosen again cancels it, and its 8 red come back, so red is
		// back at 9.
		Assert.Equal(9, CombatData.getEnergy(3));
		Until(() => !Shown("Combat/ChooseAbilities/ButtonConfirm"));
		ClickAbility(0);
		// This ability gets enemy 0 as its target without a tap on an enemy.
		Assert.Equal(new[] { 0 }, choose.indexSelectedTargets[0]);
		Until(() => ConfirmShown);
		// One entry per team slot: member 0 chose ability 0, the dead member -1, and member 2
		// ability 1.
		Assert.Equal(new[] { 0, -1, 1 }, choose.indexChoosedAbility);

		// A second tap while the first one's animation runs: the button still ends at its size.
		ClickAbility(0);
		ClickAbility(0);
		// The wait ends only when the button is back at scale 1.
		Until(() => Find("Combat/ChooseAbilities/Abilities/0/Ability").transform.localScale.x == 1f);
	}

	[Fact]
	public void ConfirmingPlaysTheTurnOnTheServerAndShowsItsHitsThenTheGateAgain()
	{
		// The team is the first runemal in slot 0 and species 7 in slot 1, with the server's dice
		// fixed in the middle.
		Player player = EnterCombat(12, With(7));
		OpenAbilities(0, 15, 4, 0, 0);
		ClickAbility(1);
		ClickEnemy(1);
		Until(() => Choose.indexActiveRunemal == 1);
		ClickAbility(2);
		ClickEnemy(0);
		Until(() => ConfirmShown);
		// Confirming sends the chosen abilities to the server, which plays the whole turn.
		Click("Combat/ChooseAbilities/ButtonConfirm");

		Until(() => Find("Combat/Particles").transform.Find("DamageHealText(Clone)") != null);
		Assert.Equal(1, player.Session.Turn);
		UILabel damage = Find("Combat/Particles/DamageHealText(Clone)").GetComponent<UILabel>();
		// The floating text shows the first hit's value with its sign flipped, and the assertion
		// below expects its colour to be red.
		Assert.Equal((-Information_turn.Instance.Values_target_runemals_from_user[0][0]).ToString(), damage.text);
		Assert.Equal((1f, 0f), (damage.color.r, damage.color.g));
		Assert.Equal(Locale("abi_ability_ofe_attack"), Text("Combat/Particles/AbilityName/Label"));
		UISprite petrified = Find("Combat/Enemies/0/Slot/States/State0").GetComponent<UISprite>();
		Until(() => petrified.gameObject.activeSelf);
		Assert.Equal("state_petrified", petrified.spriteName);
		// The ability name label shows each ability in turn, first the attack and then the second
		// member's ability.
		Assert.Equal(Locale("abi_ability_ofe_tentaculo"), Text("Combat/Particles/AbilityName/Label"));

		Until(() => CombatData.state == CombatData.StatesCombat.waitStartPuzzle && Shown("Combat/WaitStartPuzzle"));
		Runemal member = User.Instance.Team[0];
		Enemy mantis = Current_quest.Instance.Quest.Combat.Enemies[1];
		// After the turn the client's lives match the server session's lives.
		Assert.Equal((player.Session.Team[0].Hp, player.Session.Enemies[1].Hp), (member.Hp, mantis.Hp));
		Assert.Equal((60, 60), (mantis.Hp, Current_quest.Instance.Quest.Combat.Enemies[0].Hp));
		// The petrified icon and the state have both gone by the time the gate is shown again.
		Assert.False(petrified.gameObject.activeSelf);
		Assert.Empty(Current_quest.Instance.Quest.Combat.Enemies[0].States);
		// Each life bar is life divided by the maximum life, here 100 for the enemy and 170 for
		// the member, and the bars are polled until they reach it.
		Until(() => Find("Combat/Enemies/1/Slot/LifeBar").GetComponent<UIProgressBar>().value == mantis.Hp / 100f);
		Until(() => Find("Combat/Team/0/Slot/LifeBar").GetComponent<UIProgressBar>().value == member.Hp / 170f);
		// Blue 15 and red 4 were spent down to 0 and 1, and the leftover energy carries into the
		// next puzzle.
		Assert.Equal(new[] { 0, 0, 1, 0, 0 }, CombatData.energyQuantities);
		Assert.True(Find("Combat/Gate").GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void AHitOfAStateTypedAbilityShowsItsStateUntilTheTargetsTurnAndTheLegendListsIt()
	{
		// With() adds no members and only fixes the dice, so the team is just runemal 2.
		EnterCombat(101, With(), firstRunemal: 2);
		OpenAbilities(0, 8, 0, 0, 0);
		// Confirm appears without a tap on an enemy, because the target was set without one.
		ClickAbility(3);
		Until(() => ConfirmShown);
		Click("Combat/ChooseAbilities/ButtonConfirm");
		UISprite confusion = Find("Combat/Enemies/0/Slot/States/State0").GetComponent<UISprite>();
		Until(() => confusion.gameObject.activeSelf);
		Assert.Equal("state_confusion", confusion.spriteName);
		// The confusion icon is gone by the time of the next puzzle, but the legend still lists
		// the state.
		Until(() => CombatData.state == CombatData.StatesCombat.waitStartPuzzle);
		Assert.False(confusion.gameObject.activeSelf);
		Click("Combat/LegendBox");
		Assert.Contains(Find("Combat/Legend/Grid").GetComponentsInChildren<UISprite>(), icon => icon.spriteName == "state_confusion");
	}

	[Fact]
	public void PauseFreezesTheCombatTheLegendAndTheCardOpenAndClose()
	{
		EnterCombat(101);
		EngineHost.RunFrames(2);
		// The particles are gathered from the pause button's static list, keeping only those that
		// destroy themselves, to check below that they are gone after the resume.
		GameObject[] particles = OnClickButtonPauseGame.listGameObjectsParticles.Where(particle => particle != null && particle.GetComponent<AutomaticParticleDestruction>() != null).ToArray();
		Assert.NotEmpty(particles);
		Click("Combat/ButtonPause");
		// Pausing sets the time scale to 0 and shows the cover and the pause buttons.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shown("Combat/GateCover") && Shown("Combat/Paused") && Shown("Combat/Paused/Buttons"));
		Click("Combat/LegendBox");
		Assert.True(Shown("Combat/Legend"));
		// The legend's first entry is named from the state that the dynamic config's initHelp key
		// names.
		Assert.Equal(Locale("state_" + Singleton<DynamicConfigManager>.Instance.getConfig("initHelp")), Find("Combat/Legend/Grid").transform.GetChild(0).Find("NameLabel").GetComponent<UILabel>().text);
		Click("Combat/Legend/ButtonClose");
		Until(() => !Shown("Combat/Legend"));
		Assert.True(Shown("Combat/Paused"));
		Click("Combat/Paused/ButtonResume");
		// Resuming sets the time scale back to 1 and hides the cover and the pause panel.
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Shown("Combat/GateCover") || Shown("Combat/Paused"));
		Until(() => particles.All(particle => particle == null));

		// Zero energy is enough to reach the choice, and tapping the member's image opens its
		// card.
		OpenAbilities(0, 0, 0, 0, 0);
		Click("Combat/ChooseAbilities/RunemalImage");
		Assert.True(Shown("Combat/RunemalInformationCard"));
		Assert.Equal("Shally", Text("Combat/RunemalInformationCard/Name"));
		Assert.Equal("170/170", Text("Combat/RunemalInformationCard/Hp"));
		// The card's first ability icon is the icon of the member's third ability.
		Assert.Equal(User.Instance.Team[0].Abilities[2].getIconTypeAbilityName(), Find("Combat/RunemalInformationCard/Ability0/ability1").GetComponent<UISprite>().spriteName);
		Click("Combat/RunemalInformationCard/ButtonClose");
		Until(() => !Shown("Combat/RunemalInformationCard"));
	}

	[Fact]
	public void AStoryQuestOpensWithItsSpeakerLineAndTheBackgroundPlaysItsAmbience()
	{
		EnterCombat(12);
		Assert.True(Shown("Combat/Tutorial/Speaker"));
		Assert.Equal(Locale("story_1_4"), Text("Combat/Tutorial/TutorialText(Clone)/Text"));
		// The speaker's name sets the colour of the line.
		Assert.Equal(StoryModeScreenManager.colorSpeakers("Havok"), Find("Combat/Tutorial/TutorialText(Clone)/Text").GetComponent<UILabel>().color);
		Until(() => !Shown("Combat/Tutorial"));
		// The forest ambience object appears later on, so a longer wait limit is used.
		Until(() => GameObject.Find("amb_forest") != null, 1100);
	}

	[Fact]
	public void AttractionForcesTheTargetAndStealthHidesAnEnemy()
	{
		EnterCombat(12);
		OpenAbilities(0, 0, 9, 0, 0);
		StateChooseAbilities choose = Choose;
		List<Enemy> enemies = Current_quest.Instance.Quest.Combat.Enemies;
		// Setting the attracted target forces the choice onto enemy 0 as soon as ability 1 is
		// tapped.
		choose.indexAttractedTarget[0] = 0;
		ClickAbility(1);
		Assert.Equal(new[] { 0 }, choose.indexSelectedTargets[0]);

		// Tapping the chosen ability again cancels it, and the attraction is cleared before it is
		// chosen again.
		ClickAbility(1);
		choose.indexAttractedTarget[0] = -1;
		enemies[0].States.Add(State.STEALTH);
		// With enemy 0 in stealth, enemy 1 is the only visible target, so it is chosen without a
		// tap.
		ClickAbility(1);
		Assert.Equal(new[] { 1 }, choose.indexSelectedTargets[0]);
		// Tapping the hidden enemy neither changes the target nor shows its selection marker.
		ClickEnemy(0);
		Assert.Equal(new[] { 1 }, choose.indexSelectedTargets[0]);
		Assert.False(Shown("Combat/Enemies/0/Slot/ParentEnemy/Enemy/SelectedTargetEnemy"));
		Until(() => ConfirmShown);
	}

	[Fact]
	public void AHiddenStateLeavesTheOtherIconsPackedWithoutAStaleLastOne()
	{
		EnterCombat(101);
		VisualTeamRunemal team = Find("Combat/Team").GetComponent<VisualTeamRunemal>();
		VisualEnemiesRunemal enemies = Find("Combat/Enemies").GetComponent<VisualEnemiesRunemal>();
		foreach (State state in new[] { State.FEAR, State.BLIND, State.MUTE, State.DISEASE })
		{
			// The same four states are shown on team slot 0 and enemy slot 0, so both views are
			// checked the same way.
			team.showTargetState(0, state);
			enemies.showTargetState(0, state);
		}
		foreach (State state in new[] { State.DISEASE, State.FEAR })
		{
			team.hideState(0, state);
			enemies.hideState(0, state);
		}
		// GetComponentsInChildren skips inactive objects, so after the hides only the remaining
		// icons are found, packed in order and with no leftover last sprite.
		foreach (string slot in new[] { "Combat/Team/0/Slot/States", "Combat/Enemies/0/Slot/States" })
			Assert.Equal(new[] { "state_blind", "state_mute" }, Find(slot).GetComponentsInChildren<UISprite>().Select(icon => icon.spriteName));
	}

	[Fact]
	public void TheNumberOfTargetsIsTheAbilitysCappedByTheLivingVisibleOnes()
	{
		RegenerationHp.Instance.StartedQuest = true;
		User.Instance.Team = new List<Runemal> { Member(50), Member(0), Member(30) };
		// Two enemies count as targets here: one has 0 life and one is in stealth, so only the two
		// other foes with 70 life are living and visible.
		Current_quest.Instance.Quest = new Quest { Combat = new Combat(false, new List<Enemy> { Foe(70), Foe(0), Foe(70, State.STEALTH), Foe(70) }) };
		// The component is added to a bare GameObject, and it reads the team and enemies from the
		// singletons set above.
		StateChooseAbilities choose = new GameObject("Choose").AddComponent<StateChooseAbilities>();

		// An attack gets at least one target and at most the two living visible enemies. Asking
		// for 0 or 1 gives 1, asking for 2, 3 or 6 gives 2.
		Assert.Equal(new[] { 1, 1, 2, 2, 2 }, new[] { 0, 1, 2, 3, 6 }.Select(n => choose.getNumberOfTargets(Skill(Type.ATTACK, n))));
		// Revive is capped by the one dead member, and heal by the two living members.
		Assert.Equal(1, choose.getNumberOfTargets(Skill(Type.REVIVE, 3)));
		Assert.Equal(2, choose.getNumberOfTargets(Skill(Type.HEAL, 3)));
		Current_quest.Instance.Quest.Combat.Enemies.ForEach(enemy => enemy.Hp = 0);
		// With every enemy at 0 life there is no target left, so the result is 0.
		Assert.Equal(0, choose.getNumberOfTargets(Skill(Type.ATTACK, 2)));
	}

	[Fact]
	public void ATurnReplyIsLaidOutOnePlacePerTeamSlotAndEnemy()
	{
		User.Instance.Team = new List<Runemal> { Member(50, Skill(Type.DEFEND), Skill(Type.ATTACK, 2)), Member(0), Member(30) };
		Current_quest.Instance.Quest = new Quest { Combat = new Combat(false, new List<Enemy> { Foe(70), Foe(70) }) };
		const string target = "\"Removed_states\":[],\"Added_states\":[]";
		const string enemy = "{\"Pos_run\":1,\"Ability\":0,\"Target\":[{\"Player\":0,\"Pos_run\":2,\"Value\":-12,\"Life_after\":18," + target + "}],\"Added_states\":[],\"Origin_states\":[],\"Finished_states\":[]}";
		// The reply has a null entry for team slot 1, ability -1 for slot 2, and a second target
		// that misses with a null value.
		string reply = "{\"Team_abilities\":[{\"Pos_run\":0,\"Ability\":1,\"Target\":[{\"Player\":-1,\"Pos_run\":1,\"Value\":-30,\"Life_after\":40,\"Removed_states\":[],\"Added_states\":[\"PETRIFIED\"]},"
			+ "{\"Player\":-1,\"Pos_run\":0,\"Miss\":true,\"Value\":null,\"Life_after\":70," + target + "}],\"Added_states\":[\"BUFF_DEFENSE\"],"
			+ "\"Origin_states\":[{\"State\":\"DISEASE\",\"Name_prefab_state\":\"poison\",\"Value_state\":-5,\"Life_after_state\":45}],\"Finished_states\":[\"FEAR\"]},"
			+ "null,{\"Pos_run\":2,\"Ability\":-1,\"Target\":[],\"Added_states\":[],\"Origin_states\":[],\"Finished_states\":[]}],"
			+ "\"Enemies_abilities\":[null," + enemy + "],"
			+ "\"Died_user_runemals\":false,\"Died_enemies_runemals\":false,\"Time_reference\":\"2026-01-02T03:04:05Z\"}";

		// Applying the reply fills the Information_turn singleton that is read below.
		JsonConvert.DeserializeObject<Response_play_turn>(reply).ActualizaDatos();

		Information_turn turn = Information_turn.Instance;
		// The null entry gets origin -1, and slot 2 keeps its own position.
		Assert.Equal(new[] { 0, -1, 2 }, turn.Origin_runemals_from_user);
		// Ability 1 is looked up on team member 0, while the null entry and ability -1 both give
		// null.
		Assert.Equal(new[] { User.Instance.Team[0].Abilities[1], null, null }, turn.Abilities_from_user);
		Assert.Equal(new[] { 1, 0 }, turn.Target_runemals_from_user[0]);
		Assert.Equal(new[] { -1, -1 }, turn.Target_players_from_user[0]);
		// The missed target keeps a null value and is flagged in the miss list, and its life stays
		// 70.
		Assert.Equal(new int?[] { -30, null }, turn.Values_target_runemals_from_user[0]);
		Assert.Equal(new[] { false, true }, turn.Miss_target_from_user[0]);
		Assert.Equal(new[] { 40, 70 }, turn.Life_target_runemal_ability_from_user[0]);
		Assert.Equal(new[] { State.PETRIFIED }, turn.Target_state_runemals_from_user[0][0]);
		Assert.Equal(new[] { State.BUFF_DEFENSE }, turn.Added_states_runemals_from_user[0]);
		Assert.Equal(45, turn.Origin_state_runemals_from_user[0].Single().Life_after_state);
		Assert.Equal(new[] { State.FEAR }, turn.Finished_states_runemals_from_user[0]);
		// Slot 2 has no targets, so its target entry is null.
		Assert.Null(turn.Target_runemals_from_user[2]);
		Assert.Equal(new[] { -1, 1 }, turn.Origin_runemals_from_enemy);
		Assert.Equal(new[] { null, Current_quest.Instance.Quest.Combat.Enemies[1].Abilities[0] }, turn.Abilities_from_enemy);
		Assert.Equal(new[] { 18 }, turn.Life_target_runemal_ability_from_enemy[1]);
		Assert.False(turn.is_finished_current_combat());
		// Converting to universal time makes the comparison hold whatever local zone the parser
		// applies.
		Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc), turn.Time_reference.ToUniversalTime());

		// Entries out of position order: each ability stays with its own origin and targets.
		JsonConvert.DeserializeObject<Response_play_turn>(reply.Replace("[null," + enemy + "]", "[" + enemy + ",null]")).ActualizaDatos();
		Assert.Equal(new[] { 1, -1 }, turn.Origin_runemals_from_enemy);
		// The ability is looked up on the enemy at Pos_run 1, not on the enemy at the entry's
		// index.
		Assert.Equal(new[] { Current_quest.Instance.Quest.Combat.Enemies[1].Abilities[0], null }, turn.Abilities_from_enemy);
	}
}
