// Rules of the project's own types: HP coming back over time, the singleton kept across a scene load, the screens' HP refresh, target and state rules.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using StandInServer;
using UnityEngine;
using Xunit;
using Type = Ability.enum_type_ability;

/// <summary>
/// Each test arranges the player on the server with NewPlayer and Own, logs in, and moves time by
/// shifting HP stamps with Later.
/// </summary>
public class OwnTypesTests : PlayerTest
{
	const string Screen = "ListOfRunemalsScreen/";

	[Fact]
	public void HpComesBackAfterTheReviveTimeAtTheFullLifePerRefillTimeOnTheServersClockAndNotInAQuest()
	{
		NewPlayer();
		// Shally died 300 s into a 600 s revive, so 300 s plus the 11 s to the first HP remain,
		// which gives 310 to 311 after rounding.
		Player.Runemals[0].Hp = 0;
		Player.Runemals[0].TimeHp = DateTime.UtcNow.AddSeconds(-300);
		OwnedRunemal wounded = Own(1);
		wounded.Hp = 85;
		wounded.TimeHp = DateTime.UtcNow.AddSeconds(-180);
		Player.Team.Add(wounded.Id);
		LogIn();
		Runemal dead = Runemal(1), hurt = Runemal(wounded.Id);
		// 600 s dead, then 170 HP in 1800 s: the first HP is back 611 s after death.
		Assert.Equal(0, dead.Hp);
		Assert.InRange(dead.Time_to_resurrect, 310, 311);
		// 180 s at 170 HP per 1800 s gives 17 HP: 85 + 17 = 102.
		Assert.Equal(85 + 17, hurt.Hp);
		Later(dead, 400);
		Later(hurt, 900);
		// For the dead one, 700 s since death is 100 s into the refill: 100 × 170 / 1800 ≈ 9.4, so
		// 9. For the hurt one, 1080 s adds 102 HP to make 187, held at the 170 maximum.
		Assert.Equal((9, 0, 170), (dead.Hp, dead.Time_to_resurrect, hurt.Hp));

		Response_login login = Reply<Response_login>("user");
		// Moving the time reference 300 s earlier makes the server's 300-s-old death look fresh.
		// The same Runemal object is updated back to 610 to 611 s, replacing the 400 s shift
		// applied before.
		login.Time_reference = login.Time_reference.AddSeconds(-300);
		login.ActualizaDatos();
		Assert.Same(dead, Runemal(1));
		Assert.InRange(dead.Time_to_resurrect, 610, 611);

		// After a quest starts, 5000 s later HP is still 0, so regeneration is expected to stop
		// during a quest.
		Reply<Response_start_quest>("startquest", new JObject { ["Idquest"] = 12 }).ActualizaDatos();
		Later(dead, 5000);
		Assert.Equal(0, dead.Hp);
	}

	[Fact]
	public void TheUserIsKeptAcrossASceneLoadWhileASingletonPlacedInTheSceneIsNotAndIsMadeAgain()
	{
		User user = User.Instance;
		user.Nick = "Kept";
		Zones placed = new GameObject("Zones").AddComponent<Zones>();
		Assert.Same(placed, Zones.Instance);
		EngineHost.SceneBuilder = null;
		Load("Map");
		// placed == null relies on Unity's destroyed-object equality: the load destroyed it, while
		// User kept its nick.
		Assert.True(placed == null);
		Assert.Same(user, User.Instance);
		Assert.Equal("Kept", User.Instance.Nick);
		// Reading Instance after the load yields a fresh Zones.
		Assert.True(Zones.Instance != null);
	}

	[Fact]
	public void TheRegisteredScreensRefreshHpOnlyBetweenAResetAndAStop()
	{
		NewPlayer();
		Player.Runemals[0].Hp = 0;
		LogIn();
		Runemal shally = Runemal(1);
		Load("ListOfRunemalsScreen");
		const string time = Screen + "TeamUI/0/1/LabelTimeToResurrect";
		// The label is in h:mm form: 600 s left reads 0:10, and 480 s left reads 0:08.
		Assert.Equal("0:10", Text(time + "/Label"));
		// With the refresh stopped, 120 s of HP time and 90 frames leave the label unchanged.
		User.Instance.stoprCoroutinesUpdateHp();
		Later(shally, 120);
		EngineHost.RunFrames(90);
		Assert.Equal("0:10", Text(time + "/Label"));

		User.Instance.resetCoroutinesUpdateHp();
		EngineHost.Step();
		Assert.Equal("0:08", Text(time + "/Label"));
		Later(shally, 600);
		Until(() => !Shown(time), 40);
		// 720 s after death is 120 s into the refill: 120 × 170 / 1800 ≈ 11.3, which becomes 11 of
		// 170.
		Assert.Equal(11f / 170f, Find(Screen + "TeamUI/0/1/LifeBar").GetComponent<UIProgressBar>().value);

		// After loading Map, reset and stop are called again and must run without throwing.
		EngineHost.SceneBuilder = null;
		Load("Map");
		User.Instance.resetCoroutinesUpdateHp();
		User.Instance.stoprCoroutinesUpdateHp();
	}

	[Fact]
	public void EachAbilityTypeAimsAtItsSide()
	{
		// Builds a short description from the four predicates. Self is checked before enemies, and
		// " all" is added when targets are chosen automatically.
		string Aim(Type type, int targets = 1)
		{
			Ability ability = new Ability("a", new Runes(0, 0, 0, 0, 0), 10, Element_enum.element.NO_ELEMENT, type, targets);
			return (ability.abilityForRevive() ? "dead " : "") + (ability.myselfAbility() ? "self" : ability.abilityAgainstEnemies() ? "enemies" : "team")
				+ (ability.abilityWithAutomaticSelectionOfTargets() ? " all" : "");
		}
		// ATTACK with 6 targets is automatic while ATTACK with 1 and PETRIFIED with 3 are not, so
		// the target count alone does not decide it.
		Assert.Equal(new[] { "enemies", "enemies all", "enemies", "self all", "self all", "team", "team", "dead team" },
			new[] { Aim(Type.ATTACK), Aim(Type.ATTACK, 6), Aim(Type.PETRIFIED, 3), Aim(Type.DEFEND), Aim(Type.STEALTH), Aim(Type.HEAL, 2), Aim(Type.BUFF_DEFENSE), Aim(Type.REVIVE) });
	}
}

public class OwnTypesCombatTests : CombatPlayTest
{
	[Fact]
	public void APetrifiedMemberCannotActAndAReviveTakesTheDeadWhileAHealIsAimedAtTheLiving()
	{
		// Member 0 starts petrified, so member 1 is expected to act first, and clicking member 0
		// does not change that.
		EnterCombat(12, player => { player.Runemals[0].States.Add("PETRIFIED"); With(7, 0, 4)(player); });
		List<Runemal> team = User.Instance.Team;
		team[1].Abilities[1].Type_ability = Type.REVIVE;
		team[1].Abilities[3].Type_ability = Type.HEAL;
		OpenAbilities(0, 20, 0, 0, 0);
		StateChooseAbilities choose = Choose;
		Assert.Equal(1, choose.indexActiveRunemal);
		Assert.Equal(new[] { "state_petrified", "tickGrey" }, new[] { "States/State0", "Element/Tick" }.Select(part => Find("Combat/Team/0/Slot/" + part).GetComponent<UISprite>().spriteName));
		ClickMember(0);
		Assert.Equal(1, choose.indexActiveRunemal);

		// The revive fills its target with slot 2 by itself and moves to confirm. The heal waits
		// for a team pick, refuses slot 2 with -1, and accepts slot 0 even though it is petrified.
		ClickAbility(1);
		Assert.Equal(new[] { 2 }, choose.indexSelectedTargets[1]);
		Until(() => ConfirmShown);
		ClickAbility(3);
		Assert.Equal(StateChooseAbilities.State.choosedAbilityWithoutSelectTeamTargets, choose.state);
		ClickMember(2);
		Assert.Equal(new[] { -1 }, choose.indexSelectedTargets[1]);
		ClickMember(0);
		Assert.Equal(new[] { 0 }, choose.indexSelectedTargets[1]);
		Until(() => ConfirmShown);
	}
}
