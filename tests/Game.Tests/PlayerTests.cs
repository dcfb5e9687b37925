// Player jobs: create a player, log in, the sending-data / retry / pirate pop-ups, the back key; the secure prefs.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
	/// <summary>What the player types in the name field, as NGUI hands it on: the input's value, its label, the change.</summary>
	static void Type(string name)
	{
		Find("StartScreen/Username/Input").GetComponent<UIInput>().value = name;
		Find("StartScreen/Username/Input/Label").GetComponent<UILabel>().text = name;
		// SendMessage calls every OnChange method on the input object's components, so whatever
		// listens there reads the name just typed.
		Find("StartScreen/Username/Input").SendMessage("OnChange");
	}

	[Fact]
	public void ANameOfThreeCharactersCreatesThePlayerWhoIsLoggedInAndWelcomed()
	{
		InstallAssets();
		Load("StartScreen");
		int players = Server.Game.Players.Count;
		// Two characters keep the button disabled. Both the click and the submit are expected to
		// play an error sound, giving two error Sfx objects, and no player is created.
		Type("ab");
		Assert.True(Find("StartScreen/Username/ButtonOk").GetComponent<SetEnabledButton>().disabled);
		Click("StartScreen/Username/ButtonOk");
		Find("StartScreen/Username/Input").SendMessage("OnSubmit");
		Until(() => GameObject.FindGameObjectsWithTag("Sfx").Count(sound => sound.name == "error") == 2);
		EngineHost.RunFrames(30);
		Assert.Equal(players, Server.Game.Players.Count);
		Assert.True(Shown("StartScreen/Username"));

		// Three spaces count as three characters and are accepted unchanged as the nick.
		Type("   ");
		Assert.False(Find("StartScreen/Username/ButtonOk").GetComponent<SetEnabledButton>().disabled);
		Click("StartScreen/Username/ButtonOk");
		Until(() => Shown("StartScreen/PopUpWelcome"));
		Assert.Equal(Locale("welcome"), Text("StartScreen/PopUpWelcome/Label"));
		// The new player is found by the uuid the game saved in secure prefs, and the saved
		// password must equal the server's.
		StandInServer.Player player = Server.Game.Players[SecurePlayerPrefs.GetString("AuthDataUuid", "password")];
		Assert.Equal("   ", player.Nick);
		Assert.Equal(player.Pass, SecurePlayerPrefs.GetString("AuthDataPass", "password"));
		Assert.Equal("   ", User.Instance.Nick);
		Assert.False(Shown("StartScreen/Username"));

		// In the early tutorial the back key puts the game in the background.
		AndroidJavaObject.Calls.Clear();
		Back();
		Assert.Equal(new[] { "moveTaskToBack" }, AndroidJavaObject.Calls);
	}

	[Fact]
	public void AReturningPlayerIsLoggedInWithTheServersStateAndTheMapIsTheRoot()
	{
		StandInServer.Player player = LogIn(p => { p.Coins = 321; p.Crystals = 7; p.Zones[1] = true; });
		Assert.Empty(Server_api.Instance.stackPreviousLevelsNames);
		// Coins, crystals, energy, level and nick come from the server's player. The tutorial step
		// is cast to int so it compares with 4.
		Assert.Equal(new object[] { 321, 7, player.Energy, player.Level, "Tester", 4 },
			new object[] { User.Instance.Coins, User.Instance.Crystals, User.Instance.Energy, User.Instance.Level, User.Instance.Nick, (int)User.Instance.Tutorial_step });
		// Runemals are keyed by id as a string, in the server's order.
		Assert.Equal(player.Runemals.Select(runemal => runemal.Id.ToString()), Runemals.Instance.Dictionary_runemals.Keys);
		Assert.Equal(player.Team, User.Instance.Team.Select(runemal => runemal.User_runemal_id));
		Assert.Equal(player.Objects.Values.Sum(), Runemals_objects.Instance.Array_objects.Sum(item => item.Quantity));
		Assert.Equal(player.Zones, Zones.Instance.Array_zones.Select(zone => zone.Unlocked));
		Assert.Equal(StandInServer.Game.LifeRefillSeconds, RegenerationHp.Instance.Life_refill_time);
		Assert.Equal(StandInServer.Game.ReviveSeconds, RegenerationHp.Instance.Revive_time);
	}

	[Fact]
	public void APlayerTheServerNoLongerKnowsIsForgottenAndAskedForANewName()
	{
		SavePlayer("Gone");
		// The uuid removed is the one SavePlayer stored, so the next login finds no such player.
		Server.Game.Players.Remove(SecurePlayerPrefs.GetString("AuthDataUuid", "password"));
		Load("StartScreen");
		// The name field is hidden at first and only appears once the server's reply arrives. The
		// saved uuid is then emptied.
		Assert.False(Shown("StartScreen/Username"));
		Until(() => Shown("StartScreen/Username"));
		Assert.Equal("", SecurePlayerPrefs.GetString("AuthDataUuid", "password"));
		Assert.False(Server_api.Instance.logedIn);
	}

	[Fact]
	public void WithTheServerDownACallEndsInRetryAndRetryingOnceItIsBackCompletesIt()
	{
		// Nothing listens on a freshly found free port, so the first call fails and the retry
		// pop-up shows with the spinner hidden.
		int port = FreePort();
		Config("serverurl", "http://127.0.0.1:" + port + "/");
		Load("StartScreen");
		Type("Patient");
		Click("StartScreen/Username/ButtonOk");
		Until(() => Shown(SendingData + "SendingData/Retry"));
		Assert.Equal(Locale("no_server"), Text(SendingData + "SendingData/Retry/Tittle"));
		Assert.False(Shown(SendingData + "SendingData/SpriteRotates"));

		// The server starts on that same port only after the failure. One retry then completes the
		// creation, and the using block stops the server afterwards.
		using (GameServer server = GameServerHost.Start(port, Path.Combine(RepoRoot, "data")))
		{
			Click(SendingData + "SendingData/Retry/ButtonRetry");
			Until(() => Shown("StartScreen/PopUpWelcome"));
			Assert.Equal("Patient", server.Game.Players.Values.Single().Nick);
		}
	}

	[Fact]
	public void AnApplicationErrorShowsThePiratePopUpAndLogsOut()
	{
		StandInServer.Player player = LogIn(p => { p.StoryStep = 1; p.Energy = 3; });
		Click("0/Zones/1/Button");
		Until(() => Application.loadedLevelName == "Quests");
		Click("QuestsScreen/Grid/1");
		Until(() => Shown("QuestsScreen/PopUpStartQuest"));
		Click("QuestsScreen/PopUpStartQuest/Card/ButtonStart");
		Until(() => Shown("QuestsScreen/PopUps/PopUpToConfirmUseEnergy"));

		// Removing the player on the server just before confirming makes that call fail. The
		// pirate pop-up replaces the sending-data one, and the game logs out.
		Server.Game.Players.Remove(player.Uuid);
		Click("QuestsScreen/PopUps/PopUpToConfirmUseEnergy/ButtonConfirmUseEnergy/Background");
		Until(() => Shown(SendingData + "Pirate"));
		Assert.Equal(Locale("pirate"), Text(SendingData + "Pirate/Tittle"));
		Assert.False(Shown(SendingData + "SendingData"));
		Assert.False(Server_api.Instance.logedIn);
	}

	[Fact]
	public void TheBackKeyClosesThePopUpGoesBackAndOnTheMapPutsTheGameInTheBackground()
	{
		LogIn(p => p.StoryStep = 1);
		AndroidJavaObject.Calls.Clear();
		Click("0/ButtonMenu");
		Until(() => Shown("0/Menu"));
		// On the map, the first Back only closes the menu, and nothing is sent to Android.
		Back();
		Assert.False(Shown("0/Menu"));
		Assert.Empty(AndroidJavaObject.Calls);

		Click("0/Zones/1/Button");
		Until(() => Application.loadedLevelName == "Quests");
		// From Quests, Back returns to Map and leaves the level stack empty, so the next Back
		// becomes moveTaskToBack.
		Back();
		Until(() => Application.loadedLevelName == "Map");
		Assert.Empty(Server_api.Instance.stackPreviousLevelsNames);
		Assert.Empty(AndroidJavaObject.Calls);

		Back();
		Assert.Equal(new[] { "moveTaskToBack" }, AndroidJavaObject.Calls);
	}

	[Fact]
	public void SecurePrefsGiveTheValueBackOnlyWithItsPassword()
	{
		// The three-argument GetString takes a default between key and password; a missing key
		// gives that default, or an empty string without one. A wrong password gives something
		// other than the value, and no PlayerPrefs entry exists under the plain key.
		SecurePlayerPrefs.SetString("AuthDataPass", "secret", "password");
		Assert.Equal("secret", SecurePlayerPrefs.GetString("AuthDataPass", "password"));
		Assert.NotEqual("secret", SecurePlayerPrefs.GetString("AuthDataPass", "other"));
		Assert.Equal("", SecurePlayerPrefs.GetString("Missing", "password"));
		Assert.Equal("none", SecurePlayerPrefs.GetString("Missing", "none", "password"));
		Assert.False(PlayerPrefs.HasKey("AuthDataPass"));
	}
}
