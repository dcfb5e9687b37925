// Story jobs: play a story chapter, choose the first runemal; the rules of the chapter summary.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StoryTests : GameTest
{
	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before every one of them. The static
	/// step fields outlive a test, so they are reset here.
	/// </summary>
	public StoryTests()
	{
		// The tests stop where the Combat scene loads; its objects are not built here.
		EngineHost.SceneBuilder = scene => { if (scene != "Combat") Scenes.Build(scene); };
		StoryModeScreenManager.step = StoryModeScreenManager.indexChoosedRunemal = -1;
	}

	/// <summary>
	/// Looked up again on each read, so it follows the current StoryMode scene.
	/// </summary>
	static UILabel Line => Find("StoryMode/Text/Label").GetComponent<UILabel>();

	/// <summary>Waits for the step's line to start typing, checks it, completes it with a tap and, unless last, taps on;
	/// returns the step's background.</summary>
	static Texture Step(int chapter, int step, bool next = true)
	{
		// The line types out over several frames. The first visible part must be a strict prefix
		// of the localised text, and one tap completes it. With next false the caller does the
		// advancing tap itself.
		Until(() => StoryModeScreenManager.step == step && Line.text.Length > 0);
		string text = Locale("story_" + chapter + "_" + step);
		Assert.DoesNotContain("UNDEF", text);
		Assert.StartsWith(Line.text, text);
		Assert.NotEqual(text, Line.text);
		Click("StoryMode/AllDisplay");
		Assert.Equal(text, Line.text);
		Texture background = Find("StoryMode/Background").GetComponent<UITexture>().mainTexture;
		if (next)
			Click("StoryMode/AllDisplay");
		return background;
	}

	[Fact]
	public void TheFirstChapterLetsTheNewPlayerChooseARunemalThenStartsItsFight()
	{
		InstallAssets();
		SavePlayer();
		// The server-side record is found by the saved uuid, so the runemal and quest the client
		// sends can be checked there.
		StandInServer.Player player = Server.Game.Players[SecurePlayerPrefs.GetString("AuthDataUuid", "password")];
		Load("StartScreen");
		Until(() => Shown("StartScreen/PopUpWelcome"));
		Click("StartScreen/PopUpWelcome/ButtonStart");
		Until(() => Application.loadedLevelName == "StoryMode");

		// Chapter 0 is titled with the number 1.
		Assert.Equal(Locale("button_35") + " 1", Text("StoryMode/Title/Tittle"));
		Assert.False(Shown("StoryMode/ButtonStart"));
		Texture[] backgrounds = Enumerable.Range(0, 6).Select(step => Step(0, step)).ToArray();
		// Each background is mapped to its first-appearance index. The first step has one image,
		// the next four share a second, and the sixth shows a third.
		Assert.Equal(new[] { 0, 1, 1, 1, 1, 2 }, backgrounds.Select(background => Array.IndexOf(backgrounds.Distinct().ToArray(), background)));
		Assert.True(Shown("StoryMode/Choice/Red"));

		Step(0, 6, false);
		// At step 6 a tap does not advance while the choice is pending, and all three choice
		// colliders are enabled.
		Click("StoryMode/AllDisplay");
		Assert.Equal(6, StoryModeScreenManager.step);
		Assert.All(new[] { "Red", "Green", "Blue" }, colour => Assert.True(Find("StoryMode/Choice/" + colour).GetComponent<BoxCollider>().enabled));
		Click("StoryMode/Choice/Green");
		Assert.Equal("Fenndarell\n", Line.text);
		Assert.True(Shown("StoryMode/Choice/ChoosedRunemal"));
		Click("StoryMode/Choice/ButtonContinue");

		Step(0, 7, false);
		Assert.Equal(new[] { "Fenndarell" }, User.Instance.Team.Select(runemal => runemal.Name));
		// Choosing green gives the client a runemal named Fenndarell and the server species ID 4.
		Assert.Equal(new[] { 4 }, player.Runemals.Select(runemal => runemal.S.Id));
		Assert.False(Shown("StoryMode/Choice"));
		Assert.True(Shown("StoryMode/Step5"));
		Click("StoryMode/AllDisplay");
		for (int step = 8; step <= 10; step++)
			Step(0, step);
		Until(() => Application.loadedLevelName == "Combat");
		Assert.Equal(0, player.Session.Quest.Id);
		// Reaching Combat starts quest 0 on the server and resets the static step to -1.
		Assert.Equal(-1, StoryModeScreenManager.step);
	}

	[Fact]
	public void AChapterStartsWithEnoughEnergyFightsAndEndsOnTheMapWithTheNextZone()
	{
		// The story step and the opened zone 1 make zone 2's button lead to chapter 2.
		StandInServer.Player player = LogIn(p => { p.StoryStep = 4; p.Zones[1] = true; });
		Click("0/Zones/2/Button");
		Until(() => Application.loadedLevelName == "StoryMode");
		Assert.Equal(Locale("button_35") + " 2", Text("StoryMode/Title/Tittle"));
		Assert.Equal("10", Text("StoryMode/Cost/Label"));
		Assert.Equal(Locale("story_1_0"), Text("StoryMode/Description/Label"));

		// Energy 9 is below the cost of 10, so Start asks to confirm using energy instead of
		// beginning the text.
		User.Instance.Energy = 9;
		Click("StoryMode/ButtonStart");
		Until(() => Shown("StoryMode/PopUps/PopUpToConfirmUseEnergy"));
		Assert.False(Shown("StoryMode/Text"));

		User.Instance.Energy = 100;
		Click("StoryMode/ButtonStart");
		Step(1, 1, false);
		Assert.Equal(StoryModeScreenManager.colorSpeakers("Bright"), Line.color);
		Click("StoryMode/AllDisplay");
		Step(1, 2, false);
		Assert.Equal(StoryModeScreenManager.colorSpeakers("Havok"), Line.color);
		Click("StoryMode/AllDisplay");
		Step(1, 3);
		Until(() => Application.loadedLevelName == "Combat");
		Assert.Equal(12, player.Session.Quest.Id);
		// Starting chapter 2 begins quest 12 on the server and takes the cost of 10 from energy
		// 100, leaving 90.
		Assert.Equal(90, player.Energy);

		// Back from the won fight (the rewards screen sets the step) the story goes on to its end.
		User.Instance.Story_mode_step = 5;
		StoryModeScreenManager.step = 4;
		Load("StoryMode");
		for (int step = 5; step <= 7; step++)
			Step(1, step);
		Until(() => Application.loadedLevelName == "Map");
		Assert.NotNull(Find("0/Zones/3/TextureZoneAnimation"));
		// Ending the chapter shows zone 3's opening animation on the Map and consumes the new-zone
		// mark, which reads -1 afterwards.
		Assert.Equal(-1, TutorialPlayerPrefs.getNewZone());
	}

	[Fact]
	public void TheSummarySaysWhyAChapterCannotStart()
	{
		LogIn();
		Singleton<Quests>.Instance.Array_quests = new[] { new Quest { Id = 34, Zone = 4, Name = "quest_34", Requirements = new Requirement(0, 0, 10) } };
		// Each story step maps to the description key expected for it. Step 13 also has the first
		// team runemal at 0 HP.
		Dictionary<int, string> keys = new Dictionary<int, string> { [5] = "req_quest_3", [10] = "tutorial_42", [13] = "req_quest_0" };
		User.Instance.Tutorial_step = User.Tutorial_step_enum.FIRST_OFFER;
		foreach (int storyStep in keys.Keys)
		{
			User.Instance.Story_mode_step = storyStep;
			if (storyStep == 13)
				User.Instance.Team[0].Hp = 0;
			Load("StoryMode");
			Assert.Equal(Locale(keys[storyStep]), Text("StoryMode/Description/Label"));
			// Every case disables Start and keeps the story text hidden.
			Assert.True(Find("StoryMode/ButtonStart").GetComponent<SetEnabledButton>().disabled);
			Assert.False(Shown("StoryMode/Text"));
		}

		Click("StoryMode/ButtonStart");
		// Tapping the disabled Start shows neither the text nor the energy popup, even after 30
		// frames.
		EngineHost.RunFrames(30);
		Assert.False(Shown("StoryMode/Text"));
		Assert.False(Shown("StoryMode/PopUps/PopUpToConfirmUseEnergy"));
	}
}
