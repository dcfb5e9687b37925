// Combat jobs, part 1: the scene set-up, the gate and the timer, the rune puzzle and its rules.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandInServer;
using UnityEngine;
using Xunit;

public class CombatTests : CombatPlayTest
{
	static Quest Quest => Singleton<Current_quest>.Instance.Quest;

	[Fact]
	public void CombatStartsWithNoEnergyTheTeamTheBackgroundAndTheEnemiesAppearing()
	{
		// With the default first runemal in slot 0, this Hp 0 member becomes slot 1 and slot 2
		// stays empty, which is the layout the team assertions below expect.
		EnterCombat(101, player =>
		{
			player.Runemals.Add(new OwnedRunemal { Id = 50, S = Catalogue.Species[4], Hp = 0 });
			player.Team.Add(50);
		});
		Assert.Equal(new int[5], CombatData.energyQuantities);
		// The labels are numbered from 1, so label 3 shows the third entry of energyQuantities.
		Assert.Equal("0", Text("Combat/Energy/3/Quantity"));
		Assert.Equal("0", Text("Combat/Energy/3/Quantity/Background"));
		Assert.Equal(CombatData.StatesCombat.waitStartPuzzle, CombatData.state);
		Assert.True(Shown("Combat/WaitStartPuzzle"));
		Assert.False(Shown("Combat/Puzzle"));
		Assert.True(Find("Combat/Gate").GetComponent<BoxCollider>().enabled);

		Runemal member = Singleton<User>.Instance.Team[0];
		Assert.True(Shown("Combat/Team/0/Slot"));
		Assert.Equal(member.Element_sprite_name, Find("Combat/Team/0/Slot/Element").GetComponent<UISprite>().spriteName);
		Assert.Equal(1f, Find("Combat/Team/0/Slot/LifeBar").GetComponent<UIProgressBar>().value);
		UITexture portrait = Find("Combat/Team/0/Slot/Runemal").GetComponent<UITexture>();
		Assert.NotNull(portrait.mainTexture);
		Assert.False(Shown("Combat/Team/0/Slot/DiedTeamRunemal"));
		// A dead member keeps its slot but is drawn as dead: its marker shown, the grey jewel
		// sprite, the component's grey shader on the portrait and a life bar at alpha 0.
		Assert.True(Shown("Combat/Team/1/Slot/DiedTeamRunemal"));
		Assert.Equal("jewelBW", Find("Combat/Team/1/Slot/Element").GetComponent<UISprite>().spriteName);
		Assert.Same(Find("Combat/Team").GetComponent<VisualTeamRunemal>().greyShader, Find("Combat/Team/1/Slot/Runemal").GetComponent<UITexture>().shader);
		Assert.Equal(0f, Find("Combat/Team/1/Slot/LifeBar").GetComponent<UIProgressBar>().alpha);
		Assert.False(Shown("Combat/Team/2/Slot"));
		Assert.NotNull(Find("Combat/Background").GetComponent<UITexture>().mainTexture);
		Assert.Equal(Quest.enum_background_quest.BEACH, Quest.Background_quest);
		Assert.True(Shown("Combat/CombatMeter/CombatMeterBoss"));
		Assert.Equal(0f, Find("Combat/CombatMeter/Bar").GetComponent<UISprite>().fillAmount);

		// Polls frames until the sixth enemy slot is hidden, and only then checks that the quest's
		// single enemy fills slot 0 alone.
		Until(() => !Shown("Combat/Enemies/5/Slot"));
		Assert.Single(Quest.Combat.Enemies);
		Assert.True(Shown("Combat/Enemies/0/Slot"));
		// The enemy portrait fades in, so its alpha is polled until it reaches 1 rather than read
		// at once.
		Until(() => Find("Combat/Enemies/0/Slot/ParentEnemy/Enemy").GetComponent<UITexture>().alpha == 1);
		Assert.Equal(1f, Find("Combat/Enemies/0/Slot/LifeBar").GetComponent<UIProgressBar>().value);
		Assert.False(Shown("Combat/Enemies/1/Slot"));
	}

	/// <summary>
	/// The order matches the indexes of energyQuantities: a green group adds to index 0 and shows
	/// on label 1.
	/// </summary>
	static readonly Element_enum.element[] Elements = { Element_enum.element.GREEN, Element_enum.element.BLUE, Element_enum.element.RED, Element_enum.element.WHITE, Element_enum.element.BLACK };

	/// <summary>
	/// Opens the gate and lays a known board: element (x + 2y) % 5, so no two touching runes match, except the green group
	/// (0,0), (1,0), (2,0) on the bottom row.
	/// </summary>
	static CombatNoPhysics OpenPuzzle()
	{
		// The board fills its runes itself when the gate opens; the loop below overwrites them
		// once the first sprite is set, so the board's own fill can't replace the known layout
		// afterwards.
		Click("Combat/Gate");
		CombatNoPhysics board = Find("Combat/Puzzle").GetComponent<CombatNoPhysics>();
		Until(() => RuneAt(0, 0).GetComponent<UISprite>().spriteName != null);
		// The private type array and each rune's CombatRuneCoords are both written, so the board's
		// group search and the rune objects agree. Example: (2,1) gives (2 + 2) % 5 = 4, black,
		// while its neighbours (1,1), (3,1) and (2,2) give 3, 0 and 1.
		Element_enum.element[,] types = (Element_enum.element[,])Field(board, "generatedRunesTypes");
		// 9 columns by 8 rows with y = 0 as the bottom row. Side neighbours differ by 1 mod 5 and
		// vertical ones by 2, so only the forced green cells can match each other.
		for (int x = 0; x < 9; x++)
			for (int y = 0; y < 8; y++)
				RuneAt(x, y).GetComponent<CombatRuneCoords>().runeType = types[x, y] = Elements[y == 0 && x < 3 ? 0 : (x + 2 * y) % 5];
		return board;
	}

	static GameObject RuneAt(int x, int y) => Find("Combat/Puzzle/Runes/" + x + "," + y + "/PuzzleRune");

	/// <summary>A tap, and the frame it ends in (taps queue behind one another).</summary>
	static void Tap(int x, int y)
	{
		// The press is sent straight to the rune object rather than through a click, and one
		// engine step then runs the frame that handles it.
		RuneAt(x, y).SendMessage("OnPress", true);
		EngineHost.Step();
	}

	/// <summary>
	/// GetField returns null for an unknown name, so a mistyped field name fails here with a
	/// NullReferenceException.
	/// </summary>
	static object Field(object target, string name) => target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);

	/// <summary>
	/// The labels named "Shadow" are left out, so each added-energy entry is counted once.
	/// </summary>
	static string[] AddedEnergyTexts() => Find("Combat/AddedEnergy").GetComponentsInChildren<UILabel>().Where(l => l.name != "Shadow").Select(l => l.text).ToArray();

	/// <summary>The engine's next integer draws (each new rune draws one in 0..100 against the summed weights), then its own.</summary>
	static void NextDraws(params int[] draws) =>
		typeof(UnityEngine.Random).GetField("generator", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Draws(draws));

	class Draws : System.Random
	{
		readonly Queue<int> draws;
		/// <summary>
		/// The base generator has seed 0, so once the queue is empty the later draws are the same
		/// on every run.
		/// </summary>
		public Draws(int[] draws) : base(0) { this.draws = new Queue<int>(draws); }
		/// <summary>
		/// Queued values are returned as they are, without checking them against minValue and
		/// maxValue.
		/// </summary>
		public override int Next(int minValue, int maxValue) => draws.Count > 0 ? draws.Dequeue() : base.Next(minValue, maxValue);
	}

	[Fact]
	public void GateOpensThePuzzleAndWhenTheTimerRunsOutItClosesIntoTheAbilityChoice()
	{
		EnterCombat(101);
		Click("Combat/Gate");
		Assert.Equal(CombatData.StatesCombat.puzzle, CombatData.state);
		Assert.True(Shown("Combat/Puzzle"));
		Assert.False(Shown("Combat/WaitStartPuzzle"));
		Assert.False(Find("Combat/Gate").GetComponent<BoxCollider>().enabled);
		Assert.Contains("DecreaseAlphaLock", Find("Combat/Gate/Lock").GetComponent<Animation>().played);
		Assert.True(Shown("Combat/Timer"));
		// The countdown starts at 10 seconds as soon as the gate opens.
		Assert.Equal("10", Text("Combat/Timer/RemainingTime"));

		Until(() => Text("Combat/Timer/RemainingTime") == "4");
		Assert.Equal(Color.white, Find("Combat/Timer/RemainingTime").GetComponent<UILabel>().color);
		Until(() => Text("Combat/Timer/RemainingTime") == "2");
		Assert.Equal(Color.red, Find("Combat/Timer/RemainingTime").GetComponent<UILabel>().color);
		// With 2 of 10 seconds left, the bar's fill is near 0.2, so a range is checked rather than
		// an exact value.
		Assert.InRange(Find("Combat/Timer/Bar").GetComponent<UISprite>().fillAmount, 0.1f, 0.2f);

		Until(() => CombatData.state == CombatData.StatesCombat.chooseAbilities, 400);
		Assert.False(Shown("Combat/Timer"));
		// The gate animations must be played in exactly this order before the ability choice.
		Assert.Equal(new[] { "ShakeGate", "OpenGate", "CloseGate", "ReboundGate" }, Find("Combat/Gate").GetComponent<Animation>().played);
		Assert.True(Shown("Combat/ChooseAbilities"));
		Assert.False(Shown("Combat/Puzzle"));
		Assert.Equal(Singleton<User>.Instance.Team[0].Name, Text("Combat/ChooseAbilities/Name"));
	}

	[Fact]
	public void TappingAGroupGainsItsEnergyAndNewRunesFallIntoItsPlace()
	{
		EnterCombat(101);
		OpenPuzzle();
		// With the beach weights {18,22,20,20,20} the cumulative bounds are 18, 40, 60, 80 and
		// 100. A draw of 30 lies between 18 and 40, so each of the three new runes is blue.
		NextDraws(30, 30, 30);
		// Tapping the middle of the green group takes all three runes, so green energy goes from 0
		// to 3.
		Tap(1, 0);
		Assert.Equal(new[] { 3, 0, 0, 0, 0 }, CombatData.energyQuantities);
		Assert.Equal("3", Text("Combat/Energy/1/Quantity"));
		Assert.Equal(new[] { "3" }, AddedEnergyTexts());
		// Each cleared column drops by one, and its new rune enters at the top row y = 7 and
		// starts above the board.
		Assert.Equal(Elements[1], RuneAt(0, 7).GetComponent<CombatRuneCoords>().runeType);
		Assert.Equal("runeWater", RuneAt(2, 7).GetComponent<UISprite>().spriteName);
		Assert.True(RuneAt(2, 7).transform.localPosition.y > 100);
		// A rune still falling has its collider off, so it can't be tapped until it settles.
		Assert.False(RuneAt(2, 0).GetComponent<BoxCollider>().enabled);

		Until(() => RuneAt(2, 0).GetComponent<BoxCollider>().enabled);
		Assert.All(Enumerable.Range(0, 8), y => Assert.Equal(Vector3.zero, RuneAt(2, y).transform.localPosition));
		// (2,0) now holds the rune that was at (2,1): (2 + 2) % 5 = 4, black.
		Assert.Equal(Elements[(2 + 2) % 5], RuneAt(2, 0).GetComponent<CombatRuneCoords>().runeType);
		Assert.Equal(new[] { 3, 0, 0, 0, 0 }, CombatData.energyQuantities);
	}

	[Fact]
	public void AGroupIsEveryTouchingRuneOfItsElementAndASmallerOneIsAMiss()
	{
		EnterCombat(101);
		OpenPuzzle();
		// The six black cells are written into both the type array and the rune objects, as
		// OpenPuzzle does.
		Element_enum.element[,] types = (Element_enum.element[,])Field(Find("Combat/Puzzle").GetComponent<CombatNoPhysics>(), "generatedRunesTypes");
		foreach ((int x, int y) in new[] { (5, 2), (6, 2), (6, 3), (6, 4), (6, 5), (4, 3) })
			RuneAt(x, y).GetComponent<CombatRuneCoords>().runeType = types[x, y] = Element_enum.element.BLACK;
		// (6,5) is joined to (6,4) but its collider is off, so it is left out of the group. The
		// tap on (6,3) therefore takes (6,2), (6,3), (6,4) and (5,2), four black runes, not five.
		RuneAt(6, 5).GetComponent<BoxCollider>().enabled = false;
		Tap(6, 3);
		Assert.Equal(new[] { 0, 0, 0, 0, 4 }, CombatData.energyQuantities);

		Until(() => RuneAt(6, 2).GetComponent<BoxCollider>().enabled);
		// (4,3) has no black neighbour, so its group of one is below the minimum and counts as the
		// first miss.
		Tap(4, 3);
		Assert.Equal(new[] { 0, 0, 0, 0, 4 }, CombatData.energyQuantities);
		Assert.Contains(Locale("miss") + " 1/3", AddedEnergyTexts());
	}

	[Fact]
	public void MissesWithinTheWindowCoverTheBoardForThePenaltyAndTheWindowClearsThem()
	{
		EnterCombat(101);
		CombatNoPhysics board = OpenPuzzle();
		// (4,4) is red and (4,5) is black, and neither has a neighbour of its own element. Each
		// tap is a miss and leaves the rune in place.
		Tap(4, 4);
		Tap(4, 5);
		// Frames are seconds times 30, the frame rate EnterCombat sets. The extra frame goes past
		// the reset time, so the two earlier misses are cleared.
		EngineHost.RunFrames((int)(board.secondsToResetFailedClicks * 30) + 1);
		Tap(4, 4);
		Assert.Equal(Locale("miss") + " 1/3", AddedEnergyTexts().Last());
		Tap(4, 5);
		Assert.False(Shown("Combat/Puzzle/CoverPuzzle"));
		Tap(4, 4);
		// The third miss inside the window reaches 3/3 and covers the board.
		Assert.Equal(Locale("miss") + " 3/3", AddedEnergyTexts().Last());
		Assert.True(Shown("Combat/Puzzle/CoverPuzzle"));
		Assert.NotNull(GameObject.Find("PrefabCoverPuzzle(Clone)"));

		// After the penalty time the cover and its cloned prefab are gone, and a valid group is
		// accepted again.
		EngineHost.RunFrames((int)(board.penalizeSeconds * 30) + 1);
		Assert.False(Shown("Combat/Puzzle/CoverPuzzle"));
		Assert.Null(GameObject.Find("PrefabCoverPuzzle(Clone)"));
		Tap(1, 0);
		Assert.Equal(3, CombatData.getEnergy(1));
	}

	[Fact]
	public void ABoardWithNoMoveLeftGivesTenOfEveryEnergyAndANewBoard()
	{
		EnterCombat(101);
		CombatNoPhysics board = OpenPuzzle();
		// With the beach bounds 18, 40, 60 and 80, the draws 30, 50 and 70 refill the green cells
		// blue, red and white. The test expects the board to have no group left after this.
		NextDraws(30, 50, 70);
		Tap(0, 0);
		Assert.Equal(new[] { 3, 0, 0, 0, 0 }, CombatData.energyQuantities);
		Until(() => CombatData.getEnergy(2) == 10);
		// Every element gets 10, so green reads 3 + 10 = 13 and the other four read 10.
		Assert.Equal(new[] { 13, 10, 10, 10, 10 }, CombatData.energyQuantities);
		Assert.Equal("13", Text("Combat/Energy/1/Quantity"));
		Assert.Equal(5, AddedEnergyTexts().Count(text => text == "10"));
		Assert.True(RuneAt(5, 7).transform.localPosition.y > 100);
		Assert.False(RuneAt(5, 0).GetComponent<BoxCollider>().enabled);

		// Once the destroy-and-create coroutines have all ended, the private check is called by
		// reflection to confirm that the new board has at least one valid group.
		Until(() => board.numberOfCoroutinesDestroyAndCreateRunesPlaying == 0);
		Assert.True((bool)typeof(CombatNoPhysics).GetMethod("checkRuneTypesPuzzleWithAtLeastOnePossibility", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(board, null));
		Assert.All(Enumerable.Range(0, 9), x => Assert.True(RuneAt(x, 7).GetComponent<BoxCollider>().enabled));
	}

	[Fact]
	public void TheHintFlickersAValidGroupAfterTheWait()
	{
		EnterCombat(101);
		Click("Combat/Gate");
		CombatNoPhysics board = Find("Combat/Puzzle").GetComponent<CombatNoPhysics>();
		UISprite[] runes = Find("Combat/Puzzle/Runes").GetComponentsInChildren<UISprite>();
		// Two frames short of the hint wait, no rune is dimmed yet.
		EngineHost.RunFrames((int)(board.waitSecondsAmount * 30) - 2);
		Assert.All(runes, rune => Assert.Equal(1f, rune.alpha));

		EngineHost.RunFrames(10);
		// The hint dims runes below alpha 1, and these must form one group of a single sprite that
		// is at least the clickable minimum.
		UISprite[] hinted = runes.Where(rune => rune.alpha < 1).ToArray();
		Assert.True(hinted.Length >= board.minNumRunesClickable);
		Assert.Single(hinted.Select(rune => rune.spriteName).Distinct());
		CombatRuneCoords first = hinted[0].GetComponent<CombatRuneCoords>();
		Tap(first.runeX, first.runeY);
		// The energy gained equals the number of hinted runes, so the hint showed a whole group
		// and not only part of one.
		Assert.Equal(hinted.Length, CombatData.energyQuantities.Sum());
		Assert.All(hinted, rune => Assert.Equal(1f, rune.alpha));
	}

	[Fact]
	public void TheQuestBackgroundWeighsTheRunesOfItsElements()
	{
		EnterCombat(101);
		CombatNoPhysics board = OpenPuzzle();
		// The beach background gives blue 22 and green 18, while the other elements keep 20.
		Assert.Equal(new[] { 18, 22, 20, 20, 20 }, board.probabilitiesRunesElements);
		// With bounds 18 and 40, the draw 17 gives green and the draws 19 and 39 give blue.
		NextDraws(17, 19, 39);
		Tap(0, 0);
		Assert.Equal(new[] { Elements[0], Elements[1], Elements[1] }, Enumerable.Range(0, 3).Select(x => RuneAt(x, 7).GetComponent<CombatRuneCoords>().runeType));

		var expected = new Dictionary<Quest.enum_background_quest, int[]> {
			[Quest.enum_background_quest.FOREST] = new[] { 22, 20, 18, 20, 20 },
			[Quest.enum_background_quest.VOLCAN] = new[] { 20, 18, 22, 20, 20 },
			[Quest.enum_background_quest.MONTAIN] = new[] { 20, 20, 20, 22, 18 },
			[Quest.enum_background_quest.SWAMP] = new[] { 20, 20, 20, 18, 22 },
			[Quest.enum_background_quest.RIVER] = new[] { 20, 20, 20, 20, 20 } };
		foreach (var background in expected)
		{
			// The background is set on the current quest before the scene is loaded again. Two
			// frames let the new scene start before the gate is clicked, and the new board reads
			// its weights when the gate opens.
			Quest.Background_quest = background.Key;
			Load("Combat");
			EngineHost.RunFrames(2);
			Click("Combat/Gate");
			Assert.Equal(background.Value, Find("Combat/Puzzle").GetComponent<CombatNoPhysics>().probabilitiesRunesElements);
		}
	}
}
