// Map and quest jobs: open a zone, list the quests and start one, an energy potion when energy is short, the first-combat tutorials.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests : GameTest
{
	public MapTests()
	{
		// The tests stop where the Combat scene loads; its objects are not built here.
		EngineHost.SceneBuilder = scene => { if (scene != "Combat") Scenes.Build(scene); };
	}

	/// <summary>
	/// A zone counts as grey when its texture has a shader set.
	/// </summary>
	static bool Grey(int zone) => Find("0/Zones/" + zone + "/Texture").GetComponent<UITexture>().shader != null;

	/// <summary>Logs in with zones 1 and 2 open and the story waiting in zone 2, opens zone 1 and its second quest.</summary>
	StandInServer.Player OpenQuest(int energy = 100, bool tutorial = false)
	{
		// Story step 1 with zone 1 opened; when tutorial is set the player is put back to tutorial
		// step 1 and no quest row is clicked, since the tutorial drives the quest screen itself.
		StandInServer.Player player = LogIn(p => { p.StoryStep = 1; p.Zones[1] = true; p.Energy = energy; if (tutorial) p.TutorialStep = 1; });
		Click("0/Zones/1/Button");
		Until(() => Application.loadedLevelName == "Quests");
		if (!tutorial)
		{
			// Row 1 is the zone's second quest, 102.
			Click("QuestsScreen/Grid/1");
			Until(() => Shown("QuestsScreen/PopUpStartQuest"));
		}
		return player;
	}

	[Fact]
	public void AZoneOpensItsQuestListOrItsStoryWithTheMapToGoBackTo()
	{
		// With zones 1 and 2 open and quests 12, 201 and 202 completed, zones 1 and 2 are coloured
		// and have buttons, zones 3 to 5 are grey without buttons, and zone 6 is fully
		// transparent.
		LogIn(p => { p.StoryStep = 1; p.Zones[1] = true; p.Completed.UnionWith(new[] { 12, 201, 202 }); });
		Assert.Equal(new[] { false, false, true, true, true }, Enumerable.Range(1, 5).Select(Grey));
		Assert.Equal(new[] { true, true, false, false, false, false }, Enumerable.Range(1, 6).Select(zone => Shown("0/Zones/" + zone + "/Button")));
		Assert.Equal(0f, Find("0/Zones/6/Texture").GetComponent<UITexture>().alpha);
		// Only zone 1 plays the new-quest animation.
		Assert.True(Shown("0/Zones/1/AnimationExistNewQuest"));
		Assert.False(Shown("0/Zones/2/AnimationExistNewQuest"));

		Click("0/Zones/1/Button");
		Until(() => Application.loadedLevelName == "Quests");
		Assert.Equal(new[] { 101, 102 }, Quests.Instance.Array_quests.Select(quest => quest.Id));
		// The quest list keeps the map on the previous-levels stack, so going back lands on Map.
		Assert.Equal("Map", Server_api.Instance.stackPreviousLevelsNames.Peek());

		Load("Map");
		// Zone 2 holds the waiting story, so it opens StoryMode with quest 12 only.
		Click("0/Zones/2/Button");
		Until(() => Application.loadedLevelName == "StoryMode");
		Assert.Equal(12, Quests.Instance.Array_quests.Single().Id);
	}

	[Fact]
	public void AQuestRowOpensItsPopUpAndStartSendsTheTeamAndLoadsTheCombat()
	{
		// Quest 102 costs 10 energy and lists three rewards with two difficulty marks.
		StandInServer.Player player = OpenQuest();
		Assert.Equal(new[] { Locale("quest_101"), Locale("quest_102") }, new[] { 0, 1 }.Select(row => Text("QuestsScreen/Grid/" + row + "/Description")));
		Assert.Equal("5", Text("QuestsScreen/Grid/0/Value"));
		Assert.True(Shown("QuestsScreen/Grid/0/IsNew"));
		Assert.Equal(Locale("quest_102"), Text("QuestsScreen/PopUpStartQuest/Name"));
		Assert.Equal("10", Text("QuestsScreen/PopUpStartQuest/Energy"));
		Assert.Equal(new[] { true, true, false }, Enumerable.Range(0, 3).Select(i => Shown("QuestsScreen/PopUpStartQuest/Difficulty" + i)));
		Assert.Equal(new[] { true, true, true, false, false }, Enumerable.Range(0, 5).Select(i => Shown("QuestsScreen/PopUpStartQuest/Reward" + i)));
		Assert.Equal(new[] { "coinsLarge", "shopCrisals1", "rune_1" }, new[] { 0, 1, 2 }.Select(i => Find("QuestsScreen/PopUpStartQuest/Reward" + i).GetComponent<UISprite>().spriteName));
		Assert.True(Shown("QuestsScreen/PopUpStartQuest/Card/ButtonStart/Inside"));

		// Clearing the server's team and setting runemal 0 to level 5 checks that starting sends
		// the client's team: the server ends up with the client's first runemal, which shows level
		// 5, and energy drops from 100 to 90.
		player.Team.Clear();
		player.Runemals[0].Level = 5;
		// Constants keeps the data folder of the first test of the run: the game's folder is made by its download.
		Directory.CreateDirectory(Path.GetDirectoryName(Constants.SCREENSHOT_QUEST_FILE));
		Click("QuestsScreen/PopUpStartQuest/Card/ButtonStart");
		Until(() => Application.loadedLevelName == "Combat");
		Assert.Equal(102, player.Session.Quest.Id);
		Assert.Equal(new[] { User.Instance.Team[0].User_runemal_id }, player.Team);
		Assert.Equal(5, User.Instance.Team[0].Level);
		Assert.Equal(90, User.Instance.Energy);
		Assert.True(File.Exists(Constants.SCREENSHOT_QUEST_FILE));
	}

	[Fact]
	public void AQuestAsksForEnergyBeforeTheTeamAndDoesNotStartWithATeamThatCannotFight()
	{
		// 9 energy is one short of the 10 needed, and the team is dead, yet the energy prompt
		// comes first and the team-not-ready pop-up stays hidden.
		OpenQuest(energy: 9);
		User.Instance.Team[0].Hp = 0;
		Assert.False(Shown("QuestsScreen/PopUpStartQuest/Card/ButtonStart/Inside"));
		Click("QuestsScreen/PopUpStartQuest/Card/ButtonStart");
		Until(() => Shown("QuestsScreen/PopUps/PopUpToConfirmUseEnergy"));
		Assert.False(Shown("QuestsScreen/PopUpTeamNotReady"));

		User.Instance.Energy = 100;
		// The team pop-up is hidden on each pass so the wait sees it open again: first for a dead
		// lead runemal, then for an empty team.
		foreach (bool empty in new[] { false, true })
		{
			Find("QuestsScreen/PopUpTeamNotReady").SetActive(false);
			if (empty)
				User.Instance.Team.Clear();
			else
				User.Instance.Team[0].Hp = 0;
			Click("QuestsScreen/PopUpStartQuest/Card/ButtonStart");
			Until(() => Shown("QuestsScreen/PopUpTeamNotReady"));
			Assert.Equal(Locale("team_not_ready"), Text("QuestsScreen/PopUpTeamNotReady/Label"));
		}
		// After extra frames the scene must still be Quests, so neither case starts the combat.
		EngineHost.RunFrames(30);
		Assert.Equal("Quests", Application.loadedLevelName);
	}

	[Fact]
	public void AnEnergyPotionRefillsTheEnergyAndWithoutOneTheButtonOpensTheShop()
	{
		// 3 energy is below the quest's cost, so starting asks to use an energy potion.
		StandInServer.Player player = OpenQuest(energy: 3);
		Click("QuestsScreen/PopUpStartQuest/Card/ButtonStart");
		Until(() => Shown("QuestsScreen/PopUps/PopUpToConfirmUseEnergy"));
		Assert.Equal(Locale("quest_not_energy"), Text("QuestsScreen/PopUps/PopUpToConfirmUseEnergy/Label"));

		Click("QuestsScreen/PopUps/PopUpToConfirmUseEnergy/ButtonConfirmUseEnergy/Background");
		Until(() => !Shown("QuestsScreen/PopUps/PopUpToConfirmUseEnergy"));
		// The potion raises energy from 3 to 53, empties the server stock of object (3, 1) and the
		// client's energy potions, and enables the start button.
		Assert.Equal(53, User.Instance.Energy);
		Assert.Equal(0, player.Objects[(3, 1)]);
		Assert.Equal(0, Runemals_objects.Instance.Array_objects.Where(potion => potion.Type_object == Runemals_object.enum_type_object.ENERGY_POTION).Sum(potion => potion.Quantity));
		Assert.True(Shown("QuestsScreen/PopUpStartQuest/Card/ButtonStart/Inside"));
		Until(() => Text("QuestsScreen/UserInformation/Energy") == "53");

		// Energy is lowered only on the client, so the server keeps 53; with no potion left the
		// confirm button shows the buy face and opens the shop group.
		User.Instance.Energy = 3;
		Click("QuestsScreen/PopUpStartQuest/Card/ButtonStart");
		Until(() => Shown("QuestsScreen/PopUps/PopUpToConfirmUseEnergy"));
		Assert.Equal("buy_button", Find("QuestsScreen/PopUps/PopUpToConfirmUseEnergy/ButtonConfirmUseEnergy/Background/Foreground").GetComponent<UISprite>().spriteName);
		Click("QuestsScreen/PopUps/PopUpToConfirmUseEnergy/ButtonConfirmUseEnergy/Background");
		Until(() => Shown("QuestsScreen/PopUps/GroupOfShopItem"));
		Assert.False(Shown("QuestsScreen/PopUps/PopUpToConfirmUseEnergy"));
		Assert.Equal(53, player.Energy);
	}

	[Fact]
	public void TheFirstCombatTutorialLeadsThroughTheMapAndTheQuestList()
	{
		// Tutorial step 1 shows the map tutorial with a cover and hides the zone buttons.
		LogIn(p => { p.TutorialStep = 1; p.StoryStep = 1; });
		Assert.Equal(Locale("tutorial_20"), Text("0/TutorialMap/Tutorial/Text/Label"));
		Assert.True(Shown("0/TutorialMap/Cover"));
		Assert.False(Shown("0/Zones/1/Button"));
		// Each tap on the text advances one tutorial line, 20 to 23; after the last, its collider
		// is disabled and the zone button and hand appear.
		for (int step = 21; step <= 23; step++)
		{
			Click("0/TutorialMap/Tutorial/Text");
			Assert.Equal(Locale("tutorial_" + step), Text("0/TutorialMap/Tutorial/Text/Label"));
		}
		Assert.False(Find("0/TutorialMap/Tutorial/Text").GetComponent<BoxCollider>().enabled);
		Until(() => Shown("0/Zones/1/Button") && Shown("0/TutorialMap/Tutorial/Hand"));

		Click("0/Zones/1/Button");
		Until(() => Application.loadedLevelName == "Quests");
		Assert.Equal(101, Quests.Instance.Array_quests.Single().Id);
		Assert.True(Shown("QuestsScreen/TutorialQuests/Tutorial"));
		Assert.Equal(Locale("tutorial_24"), Text("QuestsScreen/TutorialQuests/Tutorial/Text/Label"));
		for (int step = 25; step <= 27; step++)
		{
			Click("QuestsScreen/TutorialQuests/Tutorial/Text");
			Assert.Equal(Locale("tutorial_" + step), Text("QuestsScreen/TutorialQuests/Tutorial/Text/Label"));
		}
		Assert.False(Find("QuestsScreen/TutorialQuests/Tutorial/Text").GetComponent<BoxCollider>().enabled);
		// What may open over the tutorial's cover lies over it: the quest's pop-ups and the server's retry.
		foreach (string button in new[] { "PopUpStartQuest/Card/ButtonStart", "PopUpTeamNotReady/ButtonClose" })
			Assert.Null(Scenes.CoverOver(Find("QuestsScreen/" + button)));
		// The sending-data retry button, built in every scene, must also not lie under the cover.
		Assert.Null(Scenes.CoverOver(Find(SendingData + "SendingData/Retry/ButtonRetry")));
	}

	[Fact]
	public void TheMapFadesInTheNewZoneOnceAndShowsTheEndOfStoryUntilTapped()
	{
		LogIn(p => p.Zones[1] = true);
		// Both tutorial flags are set for zone 1 before the map reloads, so the reload plays the
		// fade and shows the end of story.
		TutorialPlayerPrefs.setNewZone(1);
		TutorialPlayerPrefs.setShowPopUpAfterFinishStory(1);
		// The new zone's texture lies above the map's background.
		EngineHost.SceneBuilder = scene => { Scenes.Build(scene); if (scene == "Map") GameObject.Find("0").transform.Find("Zones").GetChild(1).Find("Texture").GetComponent<UITexture>().depth = 3; };
		Load("Map");
		UITexture fade = Find("0/Zones/2/TextureZoneAnimation").GetComponent<UITexture>();
		Assert.True(fade.depth > Find("0/Zones/2/Texture").GetComponent<UITexture>().depth);
		// Zone 2's button stays hidden until the fade reaches full alpha, while the tutorial shows
		// the end-of-story line.
		Assert.False(Shown("0/Zones/2/Button"));
		Assert.Equal(Locale("story_5_15"), Text("0/TutorialMap/Tutorial/Text/Label"));
		Until(() => Shown("0/Zones/2/Button"));
		Assert.Equal(1f, fade.alpha);

		// Tapping the text hides the end of story; a second load has no fade texture and no end of
		// story, so both are shown once.
		Click("0/TutorialMap/Tutorial/Text");
		Assert.False(Shown("0/TutorialMap/Tutorial"));
		Load("Map");
		Assert.Null(Find("0/Zones/2").transform.Find("TextureZoneAnimation"));
		Assert.False(Shown("0/TutorialMap/Tutorial"));
	}
}
