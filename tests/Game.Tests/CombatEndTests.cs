// Combat jobs, part 3: next combat, end of quest, the tutorial combats of the first two quests.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test steps the engine through a combat by UI clicks and sent messages, waiting on states
/// with Until rather than fixed frame counts. It then checks the client singletons and, where
/// EnterCombat's result is kept, the Player record.
/// </summary>
public class CombatEndTests : CombatPlayTest
{
	/// <summary>The team is one runemal of this species at this HP.</summary>
	static Action<Player> Alone(int species, int hp) => player =>
	{
		// Cleared first so With's runemal is the only member.
		player.Team.Clear();
		With(species)(player);
		player.Runemals.Last().Hp = hp;
	};

	static void PlayTurn(int ability, params int[] energy)
	{
		// Energy is handed on unchanged, so PlayTurn(0) passes none. Waiting for ConfirmShown
		// keeps the confirm click from landing before the button is up.
		OpenAbilities(energy);
		ClickAbility(ability);
		Until(() => ConfirmShown);
		Click("Combat/ChooseAbilities/ButtonConfirm");
	}

	/// <summary>The newest hint text of the tutorial.</summary>
	static Transform HintText => Find("Combat/Tutorial").GetComponentsInChildren<OnClickTutorialText>(true).Last().transform;
	/// <summary>
	/// HintText searches inactive children too, so this reads the last hint even while it is
	/// hidden; callers check Shown where that matters.
	/// </summary>
	static string Hint() => HintText.Find("Text").GetComponent<UILabel>().text;
	/// <summary>
	/// A hint that waits for a game action has its collider off, so at tutorial_03 this stays false
	/// until the gate is clicked.
	/// </summary>
	static bool HintClickable() => Shown("Combat/Tutorial") && HintText.GetComponent<BoxCollider>().enabled;

	static void ClickHint()
	{
		// Failing here points at a hint that would ignore the click. The single Step lets the next
		// hint replace it before the caller reads Hint().
		Assert.True(HintClickable());
		HintText.gameObject.SendMessage("OnClick");
		EngineHost.Step();
	}

	/// <summary>
	/// Runes are addressed as "column,row" under Puzzle/Runes; for example, PressRune(4, 0) sends
	/// OnPress with true to "4,0/PuzzleRune".
	/// </summary>
	static void PressRune(int column, int row) => Find("Combat/Puzzle/Runes/" + column + "," + row + "/PuzzleRune").SendMessage("OnPress", true);

	/// <summary>
	/// Combat indices count from 0, so UntilNextCombat(1) waits until the quest's second combat
	/// waits for its first puzzle.
	/// </summary>
	static void UntilNextCombat(int combat) => Until(() => Current_quest.Instance.Current_combat == combat && CombatData.state == CombatData.StatesCombat.waitStartPuzzle);

	[Fact]
	public void WinningACombatBringsTheNextWithTheTeamsHpAndWinningTheLastEndsTheQuest()
	{
		Player player = EnterCombat(101, Alone(3, 1000));
		// Read before the first turn so that the check after the combat shows the HP carried over
		// unchanged.
		int hp = User.Instance.Team[0].Hp;
		PlayTurn(5, 0, 0, 30, 0, 0);
		UntilNextCombat(1);
		Assert.Equal(2, Current_quest.Instance.Quest.Combat.Enemies.Count);
		Assert.Equal(hp, User.Instance.Team[0].Hp);
		// The life bar is read only after one more Step.
		EngineHost.Step();
		Assert.Equal(hp / 1700f, Find("Combat/Team/0/Slot/LifeBar").GetComponent<UIProgressBar>().value);
		Assert.Equal(new int[5], CombatData.energyQuantities);

		PlayTurn(5, 0, 0, 30, 0, 0);
		Until(() => Shown("Combat/FinishedCombat/PopUpVictory"));
		Until(() => Application.loadedLevelName == "ExpScreen");
		// A won quest pays 40 coins and records 101 on the Player; the loss test below checks the
		// opposite.
		Assert.Equal(40, End_quest.Instance.Coins);
		Assert.Contains(101, player.Completed);
		Assert.False(RegenerationHp.Instance.StartedQuest);
	}

	[Fact]
	public void LosingTheWholeTeamEndsTheQuestWithoutRewards()
	{
		Player player = EnterCombat(101, Alone(1, 1));
		PlayTurn(0);
		Until(() => Shown("Combat/FinishedCombat/PopUpDefeat"));
		// An ordinary loss skips BlackFinalCombat, unlike losing the last combat of quest 56
		// below.
		Assert.False(Shown("Combat/FinishedCombat/BlackFinalCombat"));
		Until(() => Application.loadedLevelName == "ExpScreen");
		Assert.Null(player.Session);
		Assert.DoesNotContain(101, player.Completed);
		Assert.Equal(0, End_quest.Instance.Coins);
	}

	[Fact]
	public void LosingTheLastCombatOfTheLastStoryQuestEndsItAndGoesBackToTheStory()
	{
		// With 150 HP the first combat is won, then the second turn is expected to bring the team
		// to 0 HP.
		EnterCombat(56, Alone(3, 150));
		PlayTurn(5, 0, 0, 30, 0, 0);
		UntilNextCombat(1);
		PlayTurn(3, 0, 0, 8, 0, 0);
		Until(() => Shown("Combat/FinishedCombat/PopUpDefeat"));
		Assert.Equal(0, User.Instance.Team[0].Hp);
		Until(() => Shown("Combat/FinishedCombat/BlackFinalCombat"));
		// Losing here returns to StoryMode with story step 16 instead of going to ExpScreen.
		Until(() => Application.loadedLevelName == "StoryMode");
		Assert.Equal(16, User.Instance.Story_mode_step);
		Assert.Equal(0, End_quest.Instance.Coins);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	public void TheFirstQuestsTutorialLeadsEveryStepOfTheTurnAndRevealsTheLoanedRunemal(int firstRunemal)
	{
		// It is static, so it is set back to -1 at the end of the test.
		StoryModeScreenManager.indexChoosedRunemal = firstRunemal;
		Player player = EnterCombat(0, null, User.Tutorial_step_enum.ACCESS_KINGDOM, firstRunemal);
		// The energy colour of each starter, by index: firstRunemal 0 gives colour 3, 1 gives 1
		// and 2 gives 2.
		int colour = new[] { 3, 1, 2 }[firstRunemal];
		Assert.Equal(Locale("story_0_11"), Hint());
		Assert.Equal(Find("Combat/Tutorial/Cover"), Scenes.CoverOver(Find("Combat/Gate")));
		// The second slot holds the loaned runemal, hidden at alpha 0 and petrified until the
		// second combat.
		Assert.Equal(0f, Find("Combat/Team/1").GetComponent<UIWidget>().alpha);
		Assert.Contains(Runemal.enum_type_state.PETRIFIED, User.Instance.Team[1].States);
		Until(() => Hints.stateTutorial == Tutorial.StatesTutorial.hasToClickGate);
		Assert.Equal(Locale("tutorial_03"), Hint());
		Assert.False(HintClickable());
		Assert.Null(Scenes.CoverOver(Find("Combat/Gate")));

		Click("Combat/Gate");
		Until(HintClickable);
		Assert.Equal(Locale("tutorial_04"), Hint());
		// The first press on rune 4,4 leaves the colour's energy at 0 even after the hint is
		// clicked; the second press on the same rune brings it to 6.
		PressRune(4, 4);
		ClickHint();
		Assert.Equal(Locale("tutorial_05"), Hint());
		Assert.Equal(0, CombatData.getEnergy(colour));
		PressRune(4, 4);
		Until(HintClickable);
		Assert.Equal((6, Locale("tutorial_06")), (CombatData.getEnergy(colour), Hint()));
		ClickHint();
		Until(() => CombatData.state == CombatData.StatesCombat.chooseAbilities && Shown("Combat/Tutorial"));
		Assert.Equal(Locale("tutorial_07"), Hint());
		ClickAbility(1);
		EngineHost.Step();
		Assert.Equal(Locale("tutorial_08"), Hint());
		ClickEnemy(0);
		EngineHost.Step();
		Assert.Equal(Locale("tutorial_09"), Hint());
		Until(() => ConfirmShown);
		Click("Combat/ChooseAbilities/ButtonConfirm");
		Until(() => CombatData.state == CombatData.StatesCombat.waitStartPuzzle && Shown("Combat/Tutorial"));
		Assert.Equal(Locale("tutorial_10"), Hint());

		OpenAbilities();
		ClickAbility(0);
		EngineHost.Step();
		// Ability 0 is refused in this turn: its slot stays at -1 and tutorial_11 appears before
		// ability 1 is taken.
		Assert.Equal((-1, Locale("tutorial_11")), (Choose.indexChoosedAbility[0], Hint()));
		ClickAbility(1);
		Until(() => ConfirmShown);
		Click("Combat/ChooseAbilities/ButtonConfirm");
		Until(HintClickable);
		Assert.Equal(Locale("tutorial_12"), Hint());
		ClickHint();
		UntilNextCombat(1);
		Assert.Equal(Locale("tutorial_13"), Hint());
		ClickHint();

		PlayTurn(0);
		Until(() => Shown("Combat/Tutorial/Speaker"));
		Assert.Equal(Locale("tutorial_14"), Hint());
		// In the second combat the loaned runemal loses PETRIFIED and fades in to full alpha
		// before the gate is clicked.
		Until(() => Hints.stateTutorial == Tutorial.StatesTutorial.hasToClickCombinationOfPuzzleRunesSecondCombat);
		Assert.DoesNotContain(Runemal.enum_type_state.PETRIFIED, User.Instance.Team[1].States);
		Until(() => Find("Combat/Team/1").GetComponent<UIWidget>().alpha == 1);
		Click("Combat/Gate");
		Until(() => Shown("Combat/Tutorial"));
		Assert.Equal(Locale("tutorial_15"), Hint());
		PressRune(4, 0);
		Until(() => CombatData.state == CombatData.StatesCombat.chooseAbilities && Shown("Combat/ChooseAbilities"));
		// Rune 4,0 fills only the fifth energy, with 9.
		Assert.Equal(new[] { 0, 0, 0, 0, 9 }, CombatData.energyQuantities);
		ClickAbility(0);
		Until(() => Choose.indexActiveRunemal == 1 && Shown("Combat/Tutorial"));
		Assert.Equal(Locale("tutorial_16"), Hint());
		// Ability 5 is clicked and then ability 1, yet slot 1 keeps 5, so here the second click
		// does not replace the first.
		ClickAbility(5);
		ClickAbility(1);
		EngineHost.Step();
		Assert.Equal((5, Locale("tutorial_17")), (Choose.indexChoosedAbility[1], Hint()));
		Until(() => ConfirmShown);
		Click("Combat/ChooseAbilities/ButtonConfirm");
		Until(() => Application.loadedLevelName == "ExpScreen");
		// The quest end puts both the client and the Player at tutorial step 1 (FIRST_COMBAT).
		// Only the chosen starter is left in the team, so the loaned runemal is gone.
		Assert.Equal((User.Tutorial_step_enum.FIRST_COMBAT, 1), (User.Instance.Tutorial_step, player.TutorialStep));
		Assert.Equal(new[] { Catalogue.Starters[firstRunemal] }, User.Instance.Team.Select(member => member.Runemal_id));
		Assert.True(User.Instance.Team[0].Hp > 0);
		StoryModeScreenManager.indexChoosedRunemal = -1;
	}

	[Fact]
	public void TheSecondQuestsTutorialPointsAtTheRunemalCardThenTheLegend()
	{
		// FIRST_COMBAT, the step the first tutorial ends on, starts the second quest's tutorial.
		EnterCombat(101, null, User.Tutorial_step_enum.FIRST_COMBAT);
		Assert.Equal(Locale("tutorial_28"), Hint());
		Until(() => Hints.stateTutorial == Tutorial.StatesTutorial.hasToClickTutorialTextRunemalInformationCard);
		OpenAbilities(0, 0, 0, 0, 0);
		Assert.Equal(Locale("tutorial_29"), Hint());
		ClickHint();
		Assert.Equal(Locale("tutorial_30"), Hint());
		Click("Combat/ChooseAbilities/RunemalImage");
		Assert.True(Shown("Combat/RunemalInformationCard"));
		Click("Combat/RunemalInformationCard/ButtonClose");
		Until(() => !Shown("Combat/RunemalInformationCard"));
		Assert.Equal(Locale("tutorial_31"), Hint());
		Click("Combat/LegendBox");
		Click("Combat/Legend/ButtonClose");
		Until(() => !Shown("Combat/Legend"));
		Assert.True(Shown("Combat/Tutorial/Speaker"));
		Assert.Equal(Locale("tutorial_32"), Hint());

		// The pause button lies under the tutorial's cover; the back key pauses.
		Back();
		Assert.False(Shown("Combat/Paused/Buttons"));
		Assert.True(Shown("Combat/Paused/Label"));
		// While the tutorial runs, pause shows only a label and no buttons, and nothing covers the
		// resume button.
		Assert.Equal(Locale("paused_tutorial"), Text("Combat/Paused/Label"));
		Assert.Null(Scenes.CoverOver(Find("Combat/Paused/ButtonResume")));
	}

	/// <summary>
	/// The id passed in shows up as User_runemal_id in the check below; every other argument is
	/// fixed.
	/// </summary>
	static Runemal Member(int id) => new Runemal(id, 1, "M", "desc", Element_enum.element.RED, 1, 100, 50, DateTime.UtcNow, 0, new Ability[0], new List<Runemal.enum_type_state>());

	/// <summary>
	/// Only tutorialStep and storyStep vary. The rest is fixed: 40 coins, 5 crystals, a second
	/// unlocked zone with Has_new, two user experience entries ending at level 4, and runemal 8
	/// among those that gained experience.
	/// </summary>
	static Response_end_quest EndQuestReply(int tutorialStep, int storyStep) => JsonConvert.DeserializeObject<Response_end_quest>(
		"{\"Zones_unlock\":[{\"Unlocked\":true},{\"Unlocked\":true,\"Has_new\":true}],\"Coins\":40,\"Crystals\":5,\"Objects\":[{\"Type_object\":1,\"Subtype\":1,\"Quantity\":1}],"
		+ "\"User_won_experience\":[{\"Level\":3,\"Max_experience\":300,\"Experience\":250,\"Experience_won\":50,\"Min_experience\":200},{\"Level\":4,\"Max_experience\":400,\"Experience\":300,\"Experience_won\":10,\"Min_experience\":300}],"
		+ "\"Runemals_won_experience_combats\":[{\"Runemals_won_experience\":[{\"Id_user_runemal\":8,\"Alive\":false,\"Won_experience\":[{\"Level\":1,\"Max_experience\":100,\"Experience\":0,\"Experience_won\":10}]}]}],"
		+ "\"Team\":[],\"Can_capture\":true,\"Id_runemal\":4,\"Name\":\"Fenndarell\",\"Element\":1,\"Tutorial_step\":" + tutorialStep + ",\"story_mode_step\":" + storyStep + ",\"achievements_won\":[]}");

	[Fact]
	public void AWonQuestFillsTheRewardsAndStepsALostOneOnlyEndsTheQuest()
	{
		User.Instance.Team = new List<Runemal> { Member(999), Member(8) };
		User.Instance.Story_mode_step = 1;
		Current_quest.Instance.Quest = new Quest { Id = 12 };
		RegenerationHp.Instance.StartedQuest = true;
		// Setting this true makes ActualizaDatos treat the quest as won; further down it is set
		// false to test a loss.
		Information_turn.Instance.Died_enemies_runemals = true;

		EndQuestReply(1, 5).ActualizaDatos();

		End_quest end = End_quest.Instance;
		Assert.False(RegenerationHp.Instance.StartedQuest);
		Assert.True(Zones.Instance.Array_zones[1].Has_new);
		Assert.Equal(new[] { 8 }, User.Instance.Team.Select(member => member.User_runemal_id));
		Assert.Equal((40, 5, 4, 10), (end.Coins, end.Crystals, end.User_final_level, end.User_final_experience));
		// 100 equals 400 − 300, the Max_experience minus the Min_experience of the last experience
		// entry.
		Assert.Equal(100, end.User_final_max_experience);
		Assert.Equal(8, end.Runemals_won_experience_combats[0].Runemals_won_experience[0].Id_user_runemal);
		Assert.Equal((true, 4, "Fenndarell"), (end.Can_capture, end.Id_runemal, end.Name));
		Assert.Equal((User.Tutorial_step_enum.FIRST_COMBAT, 5), (User.Instance.Tutorial_step, User.Instance.Story_mode_step));
		// questplayed goes from 1 here to 3 after three replies, lost ones included.
		Assert.Equal("1", SecurePlayerPrefs.GetString("questplayed", "password"));

		Information_turn.Instance.Died_enemies_runemals = false;
		end.Coins = 0;
		// A lost reply leaves coins, the tutorial step and the story step as they were, even
		// though it carries 2 and 8.
		EndQuestReply(2, 8).ActualizaDatos();
		Assert.Equal((0, User.Tutorial_step_enum.FIRST_COMBAT, 5), (end.Coins, User.Instance.Tutorial_step, User.Instance.Story_mode_step));
		// Quest 56 is the exception: even a lost reply moves the story step, to 16, while the
		// tutorial step stays at FIRST_COMBAT.
		Current_quest.Instance.Quest.Id = 56;
		EndQuestReply(2, 16).ActualizaDatos();
		Assert.Equal((User.Tutorial_step_enum.FIRST_COMBAT, 16), (User.Instance.Tutorial_step, User.Instance.Story_mode_step));
		Assert.Equal("3", SecurePlayerPrefs.GetString("questplayed", "password"));
	}
}
