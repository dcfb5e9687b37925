// Shared test base: a fresh engine and persistent folder per test, the server stand-in on a loopback port, frame helpers.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	public static readonly string RepoRoot = FindRepoRoot();
	static readonly int port = FreePort();
	protected static readonly GameServer Server = GameServerHost.Start(port, Path.Combine(RepoRoot, "data"));
	protected static readonly string ServerUrl = "http://127.0.0.1:" + port + "/";
	/// <summary>The sending-data pop-ups (spinner, retry, pirate), built in every scene.</summary>
	protected const string SendingData = "ParentGameObjectSendingData/SendingDataToServer/PopUps/";
	static readonly ISocialPlatform social = Social.Active;

	protected readonly string Persistent = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	string config = File.ReadAllText(Path.Combine(EngineHost.ResourcesPath, "config.txt"));

	protected GameTest()
	{
		Directory.CreateDirectory(Persistent);
		EngineHost.PersistentDataPath = Persistent;
		EngineHost.Platform = RuntimePlatform.LinuxPlayer;
		EngineHost.Reset();
		EngineHost.EchoLog = false;
		EngineHost.SceneBuilder = Scenes.Build;
		EngineHost.SceneNames = Scenes.Names;
		Config("serverurl", ServerUrl);
	}

	public void Dispose()
	{
		Social.Active = social;
		EngineHost.Reset();
		Directory.Delete(Persistent, true);
	}

	/// <summary>Sets one key of Resources/config for this test (read when ConfigManager is first used).</summary>
	protected void Config(string key, string value)
	{
		config = Regex.Replace(config, "^" + key + "=.*$", key + "=" + value, RegexOptions.Multiline);
		EngineHost.RegisterResource("config", new TextAsset(config));
	}

	/// <summary>Loads a scene as the game does and runs its first frame.</summary>
	protected static void Load(string scene)
	{
		Application.LoadLevel(scene);
		EngineHost.Step();
	}

	/// <summary>Runs frames until the condition holds; fails with the end of the log otherwise.</summary>
	protected static void Until(Func<bool> condition, int maxFrames = 3000)
	{
		if (!EngineHost.RunUntil(condition, maxFrames))
			Assert.Fail("Condition not met in " + maxFrames + " frames; scene " + Application.loadedLevelName + "; log:\n"
				+ string.Join("\n", EngineHost.LogLines.GetRange(Math.Max(0, EngineHost.LogLines.Count - 20), Math.Min(20, EngineHost.LogLines.Count))));
	}

	/// <summary>Android's back key (Escape), for one frame.</summary>
	protected static void Back()
	{
		EngineHost.KeysDown.Add(KeyCode.Escape);
		EngineHost.Step();
	}

	protected static GameObject Find(string path)
	{
		Transform found = Scenes.Lookup(path);
		Assert.True(found != null, "No object " + path);
		return found.gameObject;
	}

	protected static bool Shown(string path) => Find(path).activeInHierarchy;

	protected static string Text(string path) => Find(path).GetComponent<UILabel>().text;

	/// <summary>A press, as NGUI sends it.</summary>
	protected static void Click(string path) => Find(path).SendMessage("OnClick");

	/// <summary>The assets as an earlier start left them downloaded (a copy of the served data/ tree), or that copy in another folder.</summary>
	protected void InstallAssets(string folder = null)
	{
		string served = Path.Combine(RepoRoot, "data");
		foreach (string file in Directory.GetFiles(served, "*", SearchOption.AllDirectories))
		{
			string copy = Path.Combine(folder ?? Path.Combine(Persistent, "data"), Path.GetRelativePath(served, file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
	}

	/// <summary>A player created on the server by an earlier start, its credentials saved as the game saves them.</summary>
	protected static void SavePlayer(string nick = "Tester")
	{
		JObject auth = (JObject)JObject.Parse(Server.Game.Handle("createuser", new JObject { ["Nick"] = nick }).Item2)["Auth_data"];
		SecurePlayerPrefs.SetString("AuthDataUuid", (string)auth["uuid"], "password");
		SecurePlayerPrefs.SetString("AuthDataPass", (string)auth["pass"], "password");
	}

	/// <summary>A saved player past the tutorial with the first runemal chosen (0 red, 1 green, 2 blue; setUp changes the player
	/// on the server first), started as the game starts (Loader, the start screen logs in, Map).</summary>
	protected StandInServer.Player LogIn(Action<StandInServer.Player> setUp = null, int firstRunemal = 0)
	{
		InstallAssets();
		SavePlayer();
		StandInServer.Player player = Server.Game.Players[SecurePlayerPrefs.GetString("AuthDataUuid", "password")];
		Server.Game.Handle("firstrunemal", new JObject { ["Auth"] = new JObject { ["Auth_data"] = new JObject { ["uuid"] = player.Uuid, ["pass"] = player.Pass } }, ["Selected"] = firstRunemal });
		player.TutorialStep = 4;
		setUp?.Invoke(player);
		Load("Loader");
		Until(() => Application.loadedLevelName == "Map");
		// The asset version the Downloader reads from the served build at every start (checked again on resume).
		Singleton<Server_api>.Instance.assetVersion = File.ReadAllText(Path.Combine(RepoRoot, "data", "build")).Replace("\n", "");
		return player;
	}

	protected static string Locale(string key) => Singleton<LocaleManager>.Instance.getString(key);

	protected static int FreePort()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int free = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return free;
	}

	static string FindRepoRoot()
	{
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Game.sln")))
			dir = Path.GetDirectoryName(dir);
		return dir;
	}
}
