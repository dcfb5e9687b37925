// Settings and services: sound, language, achievements and scores, notifications, resume, analytics, music; locale and config rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class SettingsTests : GameTest
{
	/// <summary>
	/// Read afresh on every access rather than kept in a field.
	/// </summary>
	static AudioManager Audio => Singleton<AudioManager>.Instance;

	static void OpenMenu()
	{
		// Callers expect the menu to be up when this returns, so the click is followed by polling
		// until it shows.
		Click("0/ButtonMenu");
		Until(() => Shown("0/Menu"));
	}

	/// <summary>Runs with the Resources asset at path replaced (registered assets outlive a test, so the file's is put back).</summary>
	static void WithResource(string path, UnityEngine.Object asset, Action run)
	{
		// The file's asset is loaded before the replacement is registered, so there is something
		// to put back. The finally block restores it even when an assertion inside run throws.
		UnityEngine.Object file = Resources.Load(path);
		EngineHost.RegisterResource(path, asset);
		try { run(); } finally { EngineHost.RegisterResource(path, file); }
	}

	/// <summary>A silent WAV effect of the given seconds where the game looks for downloaded sounds.</summary>
	void WriteSound(string name, int seconds)
	{
		using BinaryWriter writer = new BinaryWriter(File.Create(Path.Combine(Persistent, "data", "s", name + ".bytes")));
		// The bytes go to Persistent/data/s/<name>.bytes, where playSFX looks up the effect by
		// name.
		writer.Write("RIFF"u8);
		// The RIFF size counts every byte after this field: the 36 header bytes that follow plus
		// the samples. For 5 seconds that is 36 + 40000 = 40036.
		writer.Write(36 + 8000 * seconds);
		writer.Write("WAVEfmt "u8);
		writer.Write(new byte[] { 16, 0, 0, 0, 1, 0, 1, 0, 0x40, 0x1F, 0, 0, 0x40, 0x1F, 0, 0, 1, 0, 8, 0 });
		writer.Write("data"u8);
		writer.Write(8000 * seconds);
		// All-zero samples, 8000 per second, so the effect is silent but lasts as long as asked.
		writer.Write(new byte[8000 * seconds]);
	}

	[Fact]
	public void MusicAndEffectsSwitchOffAndOnWithTheirStrikeThrough()
	{
		LogIn();
		// Five seconds keeps the effect playing through the rest of the test, so the same source
		// can be checked for mute and unmute.
		WriteSound("long", 5);
		OpenMenu();
		Assert.False(Shown("0/Menu/ButtonMUSIC/Strikethrough"));
		Assert.False(Shown("0/Menu/ButtonSFX/Strikethrough"));

		Click("0/Menu/ButtonMUSIC");
		Until(() => Shown("0/Menu/ButtonMUSIC/Strikethrough"));
		Assert.True(Audio.backgroundMusic.mute);

		Audio.playSFX("long");
		// playSFX creates the effect's object in a later frame, so the test waits for an object
		// named after the sound.
		Until(() => GameObject.Find("long") != null);
		Click("0/Menu/ButtonSFX");
		Until(() => Shown("0/Menu/ButtonSFX/Strikethrough"));
		// Switching effects off mutes a source that is already playing; it does not stop it.
		Assert.True(GameObject.Find("long").GetComponent<AudioSource>().mute);
		// While effects are off a new playSFX creates nothing: after 10 frames the first effect is
		// still the only Sfx-tagged object.
		Audio.playSFX("long");
		EngineHost.RunFrames(10);
		Assert.Single(GameObject.FindGameObjectsWithTag("Sfx"));

		Click("0/Menu/ButtonSFX");
		Click("0/Menu/ButtonMUSIC");
		Until(() => !Shown("0/Menu/ButtonSFX/Strikethrough") && !Shown("0/Menu/ButtonMUSIC/Strikethrough"));
		// The same five-second source is still alive, so turning effects back on unmutes it.
		Assert.False(GameObject.Find("long").GetComponent<AudioSource>().mute);
		Assert.False(Audio.backgroundMusic.mute);
	}

	[Fact]
	public void SoundAndMusicOffInTheConfigPlayNothing()
	{
		Config("musicenabled", "false");
		Config("soundenabled", "false");
		LogIn();
		WriteSound("long", 5);
		OpenMenu();
		Audio.playSFX("long");
		EngineHost.RunFrames(30);
		// With music off in the config no clip is loaded at all, rather than a clip being muted.
		Assert.Null(Audio.backgroundMusic.clip);
		Assert.True(Shown("0/Menu/ButtonSFX/Strikethrough"));
		// The config setting also shows the SFX strike-through and keeps playSFX from creating any
		// Sfx object.
		Assert.Empty(GameObject.FindGameObjectsWithTag("Sfx"));
	}

	[Fact]
	public void TheFlagCyclesTheLanguagesAndClosingTheMenuKeepsTheChosenOneForTheNextStart()
	{
		LogIn();
		OpenMenu();
		Assert.Equal(Locale("menu_about"), Text("0/Menu/Title/Label"));
		UISprite flag = Find("0/Menu/ButtonLanguage").GetComponent<UISprite>();
		Assert.Equal("lenguage_button_en", flag.spriteName);
		List<string> flags = new List<string>();
		// Nine clicks go through all eight flags and wrap back to the first one past English. Each
		// click waits for the sprite to change because the swap can land in a later frame.
		for (int i = 0; i < 9; i++)
		{
			Click("0/Menu/ButtonLanguage");
			string previous = flag.spriteName;
			Until(() => flag.spriteName != previous);
			flags.Add(flag.spriteName);
		}
		Assert.Equal(new[] { "lenguage_button_es", "language_button_it", "lenguage_button_fr", "lenguage_button_pt", "lenguage_button_cn",
			"lenguage_button_jp", "lenguage_button_de", "lenguage_button_en", "lenguage_button_es" }, flags);

		// The reference is kept because a destroyed Unity object compares equal to null, which is
		// how the wait detects that the menu closed.
		GameObject menu = Find("0/Menu");
		Click("0/Menu/ButtonClose");
		Until(() => menu == null && Application.loadedLevelName == "Map");
		// The choice is saved through SecurePlayerPrefs as the SystemLanguage enum's integer,
		// written as a string.
		Assert.Equal(((int)SystemLanguage.Spanish).ToString(), SecurePlayerPrefs.GetString("language", "password"));
		OpenMenu();
		Assert.Equal("Acerca de", Text("0/Menu/Title/Label"));
		Assert.Equal("Cargando", Locale("loading"));
		Assert.Equal("lenguage_button_es", Find("0/Menu/ButtonLanguage").GetComponent<UISprite>().spriteName);

		// Resetting the engine stands for the next start: the Loader's text comes from the saved
		// choice alone.
		EngineHost.Reset();
		Load("Loader");
		Assert.Equal("Cargando", Text("LoadingScreen/Loading"));
	}

	[Fact]
	public void SignedInTheGameReportsAchievementsOnceSendsScoresAndOpensTheSocialScreens()
	{
		LogIn();
		// The active social platform is read as PlayGamesPlatform so the scores and achievements
		// it was sent can be inspected.
		PlayGamesPlatform platform = (PlayGamesPlatform)Social.Active;

		Load("Fountain");
		Click("Fountain/Panel/ButtonOffer");
		Until(() => Shown("Fountain/PopUps/PopUpToConfirmOffer"));
		Click("Fountain/PopUps/PopUpToConfirmOffer/ButtonConfirm/Background");
		Until(() => platform.Scores.Count > 0);
		// Confirming the fountain offer sends exactly one score: 2 on the best-hunter leaderboard.
		Assert.Equal(new Dictionary<string, long> { ["LEADERBOARD_ID_BEST_HUNTER"] = 2 }, platform.Scores);

		new Response_buy_product { objects = new Runemals_object[0], achievements_won = new[] { SocialAchievements.RunemalAchievement.Trader } }.ActualizaDatos();
		// Applying the same response twice reports the achievement once. The second call only logs
		// that it was already won, because the saved "true" flag is checked first.
		new Response_buy_product { objects = new Runemals_object[0], achievements_won = new[] { SocialAchievements.RunemalAchievement.Trader } }.ActualizaDatos();
		Assert.Equal(new[] { "ACHIEVEMENT_ID_TRADER" }, platform.Achievements.Keys);
		Assert.Equal("Achievement already won", EngineHost.LogLines.Last());
		Assert.Equal("true", SecurePlayerPrefs.GetString("achievement_ACHIEVEMENT_ID_TRADER", "password"));

		Load("Map");
		OpenMenu();
		Click("0/Menu/ButtonAchievements");
		Click("0/Menu/ButtonLeaderboards");
		// The social screens write their contents to the log, so opening both buttons can be
		// checked by their log lines.
		Until(() => EngineHost.LogLines.Contains("Leaderboards: LEADERBOARD_ID_BEST_HUNTER 2"));
		Assert.Contains("Achievements: ACHIEVEMENT_ID_TRADER 100%", EngineHost.LogLines);
	}

	[Fact]
	public void LeavingTheGameSchedulesEnergyAndRevivalNoticesAndComingBackCancelsThem()
	{
		// The player has 100 energy with its timer an hour old, and the first runemal died just
		// now, so both notices have a pending time.
		LogIn(p => { p.Energy = 100; p.TimeEnergy = DateTime.UtcNow.AddHours(-1); p.Runemals[0].Hp = 0; p.Runemals[0].TimeHp = DateTime.UtcNow; });
		EngineHost.ApplicationPause(true);
		ELANNotification revived = ELANManager.Scheduled.Single(n => n.message == Locale("revived_runemals"));
		ELANNotification energy = ELANManager.Scheduled.Single(n => n.message == Locale("charged_energy"));
		// The revival delay must fall between 606 and 611 seconds, and the energy delay between
		// 10600 and 10800.
		Assert.InRange(revived.delay, 600 + 11 - 5, 600 + 11);
		Assert.InRange(energy.delay, 10800 - 200, 10800);
		// Each scheduled notice's ID is stored in PlayerPrefs under its message key, which is how
		// resuming finds and cancels it.
		Assert.Equal(revived.ID, PlayerPrefs.GetInt("revived_runemals"));
		Assert.Equal(energy.ID, PlayerPrefs.GetInt("charged_energy"));

		EngineHost.ApplicationPause(false);
		// Resuming cancels every scheduled notice and deletes its stored ID.
		Assert.Empty(ELANManager.Scheduled);
		Assert.False(PlayerPrefs.HasKey("charged_energy"));

		// In a combat the runemals' revival is not announced.
		EngineHost.SceneBuilder = null;
		Singleton<Current_quest>.Instance.Quest = new Quest { Combat = new Combat(false, new List<Enemy>()) };
		Load("Combat");
		EngineHost.ApplicationPause(true);
		Assert.Equal(new[] { Locale("charged_energy") }, ELANManager.Scheduled.Select(n => n.message));
	}

	[Fact]
	public void ComingBackToAnOlderClientSendsThePlayerToTheDownloaderButNotFromTheEndOfAQuest()
	{
		// Client version 0 makes the server report a newer client, so mustUpdateClient becomes
		// true on resume.
		Config("clientversion", "0");
		LogIn();
		EngineHost.SceneBuilder = null;
		Load("ExpScreen");
		EngineHost.ApplicationPause(false);
		Until(() => Singleton<Server_api>.Instance.mustUpdateClient);
		// Ten extra frames give any scene change time to happen; the end-of-quest screen must stay
		// loaded.
		EngineHost.RunFrames(10);
		Assert.Equal("ExpScreen", Application.loadedLevelName);

		// With the normal scene builder back, resuming on the Map does lead to the Downloader.
		EngineHost.SceneBuilder = Scenes.Build;
		Load("Map");
		EngineHost.ApplicationPause(false);
		Until(() => Application.loadedLevelName == "Downloader");
	}

	[Fact]
	public void TheDownloadAndTheServerCallsReachTheAnalytics()
	{
		GA.Events.Clear();
		SavePlayer();
		// Setting the server-side player's tutorial step before the download means the Map, not
		// the tutorial, follows it.
		Server.Game.Players[SecurePlayerPrefs.GetString("AuthDataUuid", "password")].TutorialStep = 4;
		Load("Downloader");
		Until(() => Shown("Downloader/PopUpHasToUpdate"));
		Click("Downloader/PopUpHasToUpdate/ButtonUpdate");
		Until(() => Application.loadedLevelName == "Map");
		Assert.Equal("Design beginDownload", GA.Events[0]);
		// The end event carries more text after its name, so only its prefix is checked, and it
		// must come right after the begin event.
		Assert.StartsWith("Design endDownload ", GA.Events[1]);

		Click("0/Zones/1/Button");
		// Opening zone 1 calls the server for its quest list, which is reported as listQuests with
		// the zone number.
		Until(() => GA.Events.Contains("Design listQuests:1"));
	}

	/// <summary>The track playing: the downloaded music file's clip.</summary>
	static string Track => Audio.backgroundMusic.clip?.name;

	[Fact]
	public void TheMusicFollowsTheSceneAndTheBossOfTheQuestFadingBetweenTracks()
	{
		LogIn(player => { player.StoryStep = 15; player.Zones[5] = true; });
		// Full volume marks the end of a fade, so the menu track counts as settled only then.
		Until(() => Track == "rm_menu" && Audio.backgroundMusic.volume == 1);

		// The last story quest, listed and started as the story mode does; its boss is the final boss.
		EngineHost.SceneBuilder = null;
		Server_api api = Singleton<Server_api>.Instance;
		// These are the same two server coroutines the story mode runs: list zone 6's quests and
		// open StoryMode, then start quest 56.
		api.StartCoroutine(api.getQuestsAndGoScene(6));
		Until(() => Application.loadedLevelName == "StoryMode");
		api.StartCoroutine(api.start_quest(56, 6, true));
		Until(() => Singleton<Current_quest>.Instance.Quest != null && Singleton<Current_quest>.Instance.Quest.Id == 56);
		// A boss in this story quest selects the final-boss track.
		Singleton<Current_quest>.Instance.Quest.Combat.Is_boss = true;
		// Each scene change first fades the volume below 1, then the new track must come up to
		// full volume.
		foreach (string[] step in new[] { new[] { "Combat", "rm_final_boss" }, new[] { "StoryMode", "rm_historia" }, new[] { "Fountain", "rm_fuente" }, new[] { "Inventory", "rm_menu" } })
		{
			Load(step[0]);
			Until(() => Audio.backgroundMusic.volume < 1);
			Until(() => Track == step[1] && Audio.backgroundMusic.volume == 1);
		}
		// Changing the quest type turns the same boss fight into the normal-boss track.
		Singleton<Current_quest>.Instance.Quest.Type_quest = 0;
		Load("Combat");
		Until(() => Track == "rm_normalboss");
		// The track changes without reloading the scene, so the music keeps checking the current
		// quest while Combat is loaded.
		Singleton<Current_quest>.Instance.Quest.Combat.Is_boss = false;
		Until(() => Track == "rm_combat");
	}

	[Fact]
	public void ConfigLinesAreKeyEqualsValueWithCommentsAndBlankLinesSkipped()
	{
		// The "#" line and the blank line are skipped, and the second lang line wins over the
		// first. The url value keeps everything after its first '='. The line with no '=' defines
		// nothing.
		EngineHost.RegisterResource("config", new TextAsset("# serverurl=x\n\n lang = de \nurl=http://a/?b=c\nnoequals\nlang=fr\n"));
		ConfigManager config = Singleton<ConfigManager>.Instance;
		Assert.Equal("fr", config.getConfig("lang"));
		Assert.Equal("http://a/?b=c", config.getConfig("url"));
		// Keys that are commented out or never defined read as an empty string, not null.
		Assert.Equal("", config.getConfig("serverurl"));
		Assert.Equal("", config.getConfig("noequals"));
	}

	[Fact]
	public void StringsAreReadWithNormalisedKeysAndWithNoSavedChoiceTheLanguageComesFromTheConfigOrTheSystem()
	{
		Config("lang", "de");
		// "Menu About " is read as the key menu_about, and the value keeps its own '=' and
		// brackets. The word newLine turns into a line break, so "one newLine two" reads "one
		// \ntwo".
		WithResource("strings/de", new TextAsset("# title=no\nMenu About = Über [x]=y\nlines=one newLine two\n"), () =>
		{
			Assert.Equal("Über [x]=y", Locale("menu_about"));
			// The lookup key is normalised too, so "Lines" finds the lines entry.
			Assert.Equal("one \ntwo", Locale("Lines"));
			// A commented-out key is missing and comes back marked UNDEF_STRING with its name.
			Assert.Equal("UNDEF_STRING: title", Locale("title"));
			Assert.Equal("lenguage_button_de", Singleton<LocaleManager>.Instance.getLang());
		});

		// With no saved choice, Catalan maps to the Spanish flag and Russian falls back to
		// English. A config lang of zh overrides the system language.
		foreach ((SystemLanguage system, string lang, string flag) in new[] { (SystemLanguage.Catalan, "", "lenguage_button_es"), (SystemLanguage.Russian, "", "lenguage_button_en"), (SystemLanguage.Russian, "zh", "lenguage_button_cn") })
		{
			// Deleting the saved prefs and resetting the engine makes each case start with no
			// saved language choice.
			File.Delete(Path.Combine(Persistent, "playerprefs.json"));
			EngineHost.Reset();
			EngineHost.SystemLanguage = system;
			Config("lang", lang);
			Assert.Equal(flag, Singleton<LocaleManager>.Instance.getLang());
		}
		// The system language is a host-wide setting, so it is put back for the tests that follow.
		EngineHost.SystemLanguage = SystemLanguage.English;
	}
}
