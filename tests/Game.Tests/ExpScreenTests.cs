// After a quest: the rewards and experience screen, sharing the quest, and the capture of a runemal.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Soomla.Profile;
using StandInServer;
using UnityEngine;
using Xunit;

public class ExpScreenTests : PlayerTest
{
	/// <summary>
	/// Path prefixes for the team experience panel and the capture popup; each ends in a slash so
	/// that child names can be added directly.
	/// </summary>
	const string Team = "ExpScreen/UserRewards/TeamExp/", Capture = "ExpScreen/PopUps/Capture/";

	/// <summary>A capture that always misses.</summary>
	class Miss : System.Random
	{
		/// <summary>
		/// Returns the top value of the range for every capture roll.
		/// </summary>
		public override int Next(int maxValue) => maxValue - 1;
	}

	[Fact]
	public void TheBarsFillCombatByCombatAndTheSecondPressAddsTheRewardsAndGoesOnWithTheStory()
	{
		NewPlayer();
		// Two wins before this quest make it the third win, and the experience set here is what
		// the bars fill from.
		Player.Exp = 50;
		Player.Wins = 2;
		LogIn();
		// Coins and the count of object type 1 subtype 1 are read before the quest ends, so the
		// rewards can be checked as differences.
		int coins = Singleton<User>.Instance.Coins, potions = Objects(1, 1).Quantity;
		EndQuest(12);
		Load("ExpScreen");
		Assert.Equal(Locale("victory"), Text(Team + "Tittle"));
		Assert.Equal("Shally", Text(Team + "0/Name"));
		Assert.False(Shown(Team + "1"));
		Transform grid = Find("ExpScreen/UserRewards/Rewards/Panel/Grid").transform;
		// Each reward is read as sprite:label, in the grid's child order.
		Assert.Equal(new[] { "coinsLarge:40", "shopCrisals1:5", "hpp_1:1" }, Enumerable.Range(0, grid.childCount).Select(grid.GetChild)
			.Select(reward => reward.Find("Sprite").GetComponent<UISprite>().spriteName + ":" + reward.Find("Label").GetComponent<UILabel>().text));

		// The member reaches level 2 and the bar settles near 0.7, checked within 0.01 because it
		// fills gradually.
		Until(() => Text(Team + "0/Portrait/Level") == "2" && Visible(Team + "0/LevelUp"));
		Until(() => Math.Abs(Find(Team + "0/ExpBar").GetComponent<UIProgressBar>().value - 0.7f) < 0.01f);
		Assert.Equal(Locale("combat") + " 2", Text(Team + "Combat"));

		Click("ExpScreen/UserRewards/ButtonSeeRewards");
		Until(() => Visible("ExpScreen/UserRewards/Rewards"));
		// The first press hides the team panel and shows the rewards with the player's experience.
		Assert.False(Shown(Team.TrimEnd('/')));
		Assert.Equal("Tester", Text("ExpScreen/UserRewards/Rewards/UserExp/Nick"));
		Until(() => Text("ExpScreen/UserInformation/Level") == Locale("button_20") + " 8" && Visible("ExpScreen/UserRewards/Rewards/UserExp/LevelUp"));

		// The third win asks for the interstitial on leaving (the ads are loaded as the Loader starts them).
		Singleton<ValriRixManager>.Instance.init();
		// The count of ad calls is taken before the press, so only a call made on leaving is
		// checked.
		int calls = HZInterstitialAd.Ads.Calls.Count;
		Click("ExpScreen/UserRewards/ButtonSeeRewards");
		Until(() => StoryModeScreenManager.step == 4);
		// Coins went up by 40 and the object by 1, as the grid showed, and the player ends at
		// level 8 with 10 experience.
		Assert.Equal(new[] { coins + 40, potions + 1, 8, 10 }, new[] { Singleton<User>.Instance.Coins, Objects(1, 1).Quantity, Singleton<User>.Instance.Level, Singleton<User>.Instance.Experience });
		Until(() => Application.loadedLevelName == "StoryMode");
		Assert.Equal("show default", HZInterstitialAd.Ads.Calls[calls]);
		// The story step is static, so it is set back to -1 for the tests that follow.
		StoryModeScreenManager.step = -1;
	}

	[Fact]
	public void ADefeatGreysTheTeamAndItsPressGoesToTheMap()
	{
		NewPlayer();
		LogIn();
		EndQuest(101, false);
		Load("ExpScreen");
		Assert.Equal(Locale("defeat"), Text(Team + "Tittle"));
		Assert.Equal("ExpBar_BW", Find(Team + "0/ExpBar").GetComponent<UISprite>().spriteName);
		// After a defeat the share button is marked disabled; tapping it brings up an error and no
		// share is recorded.
		Assert.True(Find(Team + "ButtonShare").GetComponent<SetEnabledButton>().disabled);
		SoomlaProfile.Shares.Clear();
		Click(Team + "ButtonShare");
		Until(() => GameObject.Find("error") != null);
		// Ten more frames leave time for a late share, so the empty list is meaningful.
		EngineHost.RunFrames(10);
		Assert.Empty(SoomlaProfile.Shares);
		Click("ExpScreen/UserRewards/ButtonSeeRewards");
		Until(() => Application.loadedLevelName == "Map");
	}

	[Fact]
	public void ShareAfterAWonQuestHandsTheTextFromTheTemplateAndTheScreenshotToTheProfile()
	{
		NewPlayer();
		LogIn();
		EndQuest(101);
		Singleton<SocialManager>.Instance.init();
		// The share text is built from the template, the quest name and the 60 experience gained.
		Singleton<ShareManager>.Instance.QuestName = "Beach"; // as the quest list names it when the quest starts
		Load("ExpScreen");
		SoomlaProfile.Shares.Clear();
		Click(Team + "ButtonShare");
		Until(() => SoomlaProfile.Shares.Count == 1);
		Assert.Equal(new KeyValuePair<string, string>("I won Beach and 60 XP! link", Constants.SCREENSHOT_QUEST_FILE), SoomlaProfile.Shares[0]);
		Assert.Equal(new[] { "ACHIEVEMENT_ID_BARD" }, ((GooglePlayGames.PlayGamesPlatform)Social.Active).Achievements.Keys);
	}

	[Fact]
	public void AfterTheFirstCombatTheBarsWaitForTheTutorialTextAndTheStoryGoesOn()
	{
		NewPlayer(0);
		// With no experience on the first runemal, the first combat's tutorial step applies.
		Player.Runemals[0].Exp = 0;
		LogIn();
		EndQuest(0);
		Load("ExpScreen");
		Assert.Equal(User.Tutorial_step_enum.FIRST_COMBAT, Singleton<User>.Instance.Tutorial_step);
		Assert.True(Shown("ExpScreen/TutorialText0"));
		Assert.Equal(Locale("tutorial_18"), Text("ExpScreen/TutorialText0/Label"));
		EngineHost.RunFrames(60);
		// While the tutorial text is open the bar doesn't fill, even after 60 frames.
		Assert.Equal(0f, Find(Team + "0/ExpBar").GetComponent<UIProgressBar>().value);

		Click("ExpScreen/TutorialText0");
		Until(() => Visible("ExpScreen/TutorialText1"));
		Assert.Equal(Locale("tutorial_19"), Text("ExpScreen/TutorialText1/Label"));
		// Once the first text is closed the bars fill, and the member reaches level 2.
		Assert.Equal("2", Text(Team + "0/Portrait/Level"));
		Click("ExpScreen/UserRewards/ButtonSeeRewards");
		Until(() => Visible("ExpScreen/UserRewards/Rewards"));
		Click("ExpScreen/UserRewards/ButtonSeeRewards");
		Until(() => StoryModeScreenManager.step == 11);
		Until(() => Application.loadedLevelName == "StoryMode");
		StoryModeScreenManager.step = -1;
	}

	[Fact]
	public void TheFirstCaptureIsTaughtAndTheCapturedRunemalsCardLeavesForTheMap()
	{
		NewPlayer(1);
		Singleton<SocialManager>.Instance.init();
		LogIn();
		EndQuest(101);
		Load("ExpScreen");
		Click("ExpScreen/UserRewards/ButtonSeeRewards");
		Until(() => Visible("ExpScreen/TutorialText2"));
		Assert.False(Shown("ExpScreen/UserRewards/Rewards"));
		Assert.Equal(Locale("tutorial_33"), Text("ExpScreen/TutorialText2/Label"));
		// CoverOver gives the cover that takes touches over an object. The tutorial text's cover
		// keeps the rewards button from being pressed.
		Assert.Equal(Find("ExpScreen/TutorialText2/Cover"), Scenes.CoverOver(Find("ExpScreen/UserRewards/ButtonSeeRewards")));
		Click("ExpScreen/TutorialText2");
		Assert.True(Shown("ExpScreen/UserRewards/Rewards"));
		Assert.True(Shown("ExpScreen/TutorialText3"));
		Assert.Equal(Locale("tutorial_34"), Text("ExpScreen/TutorialText3/Label"));
		Click("ExpScreen/TutorialText3");

		Click("ExpScreen/UserRewards/ButtonSeeRewards");
		Until(() => Visible(Capture + "TutorialText"));
		Assert.Equal(Locale("to_capture").Replace("[name]", "Fenndarell"), Text(Capture + "Label"));
		Assert.Equal(Locale("tutorial_35"), Text(Capture + "TutorialText/Label"));
		// Each rune button shows its capture chance and how many runes are left; rune 2 has none
		// left.
		Assert.Equal(Locale("runes_left").Replace("[probability]", "30").Replace("[left]", "2"), Text(Capture + "Runes/1/ButtonCapture/Label"));
		Assert.Equal(Locale("runes_left").Replace("[probability]", "80").Replace("[left]", "0"), Text(Capture + "Runes/2/ButtonCapture/Label"));
		// The tutorial's cover takes a touch on the runes until its text is pressed; then the regular rune is lifted over it.
		Assert.Equal(Find(Capture + "TutorialText/Cover"), Scenes.CoverOver(Find(Capture + "Runes/2/ButtonCapture/Background")));
		Assert.Null(Scenes.CoverOver(Find(Capture + "TutorialText")));
		Click(Capture + "TutorialText");
		Assert.True(Shown(Capture + "TutorialHand"));
		// The hand's cover now lies over rune 2 and leaves rune 1 free to tap.
		Assert.Equal(Find(Capture + "TutorialHand/Cover"), Scenes.CoverOver(Find(Capture + "Runes/2/ButtonCapture/Background")));
		Assert.Null(Scenes.CoverOver(Find(Capture + "Runes/1/ButtonCapture/Background")));
		// The capture tap happens inside Screenshot, which is where the capture screenshot file
		// comes from.
		Screenshot(Constants.SCREENSHOT_CAPTURE_FILE, () => Click(Capture + "Runes/1/ButtonCapture/Background"));
		Assert.False(Shown(Capture + "TutorialHand"));
		Assert.Equal(Locale("captured").Replace("[name]", "Fenndarell"), Text("ExpScreen/PopUps/ConfirmedEvolution/Label"));
		// The capture used one rune of type 4 subtype 1, so 2 went down to 1.
		Assert.Equal(1, Objects(4, 1).Quantity);
		Assert.Equal(User.Tutorial_step_enum.FIRST_OFFER, Singleton<User>.Instance.Tutorial_step);
		// The first won quest and the first capture are reported as achievements.
		Assert.All(new[] { "APPLICANT", "HUNTER" }, id => Assert.Equal("true", SecurePlayerPrefs.GetString("achievement_ACHIEVEMENT_ID_" + id, "password")));
		SoomlaProfile.Shares.Clear();
		ClickWhenShown("ExpScreen/PopUps/ConfirmedEvolution/ButtonShare");
		Until(() => SoomlaProfile.Shares.Count == 1);
		Assert.Equal(new KeyValuePair<string, string>("I captured Fenndarell! link", Constants.SCREENSHOT_CAPTURE_FILE), SoomlaProfile.Shares[0]);

		ClickWhenShown("ExpScreen/PopUps/ConfirmedEvolution/ButtonContinue");
		Until(() => Visible("ExpScreen/RunemalInformationCard"));
		Assert.Equal("Fenndarell", Text("ExpScreen/RunemalInformationCard/Name"));
		Click("ExpScreen/RunemalInformationCard/ButtonLoadLevel");
		Until(() => Application.loadedLevelName == "Map");
		// The captured runemal was added on the server, so the player now has two.
		Assert.Equal(2, Player.Runemals.Count);
		// Back on this Map minimises the app instead of going back to the quest's end.
		Assert.Empty(Singleton<Server_api>.Instance.stackPreviousLevelsNames);
	}

	[Fact]
	public void WithNoRuneLeftTheRuneShopOpensAndAMissedCaptureGoesToTheMap()
	{
		ReachCapture();
		Until(() => Visible(Capture.TrimEnd('/')));
		// Rune 2 has none left, so tapping it offers the rune shop instead of trying a capture.
		Click(Capture + "Runes/2/ButtonCapture/Background");
		Until(() => Visible("ExpScreen/PopUps/PopUpToConfirmShop"));
		Assert.Equal(Locale("no_runes").Replace("[item]", Locale("rune_2").ToLower()), Text("ExpScreen/PopUps/PopUpToConfirmShop/Label"));
		Click("ExpScreen/PopUps/PopUpToConfirmShop/ButtonConfirm/Background");
		Until(() => Visible("ExpScreen/PopUps/GroupOfShopItem"));
		Assert.Equal(Locale("rune"), Find("ExpScreen/PopUps/GroupOfShopItem/ScrollViewGroupOfShopItem/Grid").transform.GetChild(0).Find("NameLabel").GetComponent<UILabel>().text);
		Click("ExpScreen/PopUps/GroupOfShopItem/ButtonBack");
		Until(() => !Visible("ExpScreen/PopUps/GroupOfShopItem"));

		// The server's roll is changed so that the next capture misses.
		Player.Rng = new Miss();
		ClickWhenShown(Capture + "Runes/1/ButtonCapture/Background");
		Until(() => Visible("ExpScreen/PopUps/PopUpConfirmed"));
		Assert.Equal(Locale("miss_capture").Replace("[name]", "Fenndarell"), Text("ExpScreen/PopUps/PopUpConfirmed/Label"));
		// A miss still uses a rune, 2 down to 1, and the player keeps a single runemal.
		Assert.Equal(1, Objects(4, 1).Quantity);
		Click("ExpScreen/PopUps/PopUpConfirmed/ButtonConfirm/Background");
		Until(() => Application.loadedLevelName == "Map");
		Assert.Single(Player.Runemals);
	}

	[Fact]
	public void SkipLeavesWithoutCapturing()
	{
		ReachCapture();
		ClickWhenShown(Capture + "ButtonSkip");
		Until(() => Application.loadedLevelName == "Map");
		// Skipping uses no rune, so the count stays at 2.
		Assert.Equal(2, Player.Objects[(4, 1)]);
	}

	/// <summary>The quest played on the server stand-in (every enemy, or every team member, beaten), then its end as the game
	/// reads it after the last turn.</summary>
	/// <summary>A won regular quest whose rewards were seen, up to the capture offer.</summary>
	void ReachCapture()
	{
		NewPlayer();
		LogIn();
		EndQuest(101);
		Load("ExpScreen");
		// The first press shows the rewards and the second leads on to the capture offer. The
		// second waits until the button is shown again.
		Click("ExpScreen/UserRewards/ButtonSeeRewards");
		ClickWhenShown("ExpScreen/UserRewards/ButtonSeeRewards");
	}

	void EndQuest(int quest, bool won = true)
	{
		// The start reply is applied on the client too, so the client and the server play the same
		// quest.
		Reply<Response_start_quest>("startquest", new JObject { ["Idquest"] = quest }).ActualizaDatos();
		Session session = Player.Session;
		while (true)
		{
			(won ? session.Enemies : session.Team.Cast<Fighter>().ToList()).ForEach(fighter => fighter.Hp = 0);
			// A win sets every enemy's life to 0 in each combat and moves to the next one until
			// the last. A loss sets the team's lives to 0 and stops after the first combat.
			if (!won || session.Combat == session.Quest.Combats.Length - 1)
				break;
			Reply<JObject>("nextcombat");
		}
		// No turn was played, so the client's turn data is given the outcome directly before the
		// end request, which the client then applies.
		Singleton<Information_turn>.Instance.Died_enemies_runemals = won;
		Singleton<Information_turn>.Instance.Died_user_runemals = !won;
		Reply<Response_end_quest>("endquest").ActualizaDatos();
	}

	/// <summary>
	/// Array.Find returns null when no object has this type and subtype, so reading Quantity then
	/// throws.
	/// </summary>
	static Runemals_object Objects(int type, int subtype) => Array.Find(Singleton<Runemals_objects>.Instance.Array_objects, item => (int)item.Type_object == type && item.Subtype == subtype);
}
