// Start-up jobs: download the assets, the update prompt, load the game, the start screen.
using System;
using System.IO;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class StartUpTests : GameTest
{
	/// <summary>
	/// The retry panel sits inside the sending-data popup, under the SendingData path.
	/// </summary>
	const string Retry = SendingData + "SendingData/Retry";

	[Fact]
	public void FirstStartDownloadsTheAssetsAfterThePromptAndTheNextDownloadsNothing()
	{
		Load("Downloader");
		Until(() => Shown("Downloader/PopUpHasToUpdate"));
		Assert.Equal(Locale("has_to_update_files"), Text("Downloader/PopUpHasToUpdate/Tittle"));
		// The main theme starts while the prompt is still waiting for the player.
		Until(() => Singleton<AudioManager>.Instance.backgroundMusic.clip?.name == "rm_main_theme");
		UILabel files = Find("Downloader/Files").GetComponent<UILabel>();

		Click("Downloader/PopUpHasToUpdate/ButtonUpdate");
		Until(() => Application.loadedLevelName == "Loader");

		string data = Path.Combine(Persistent, "data");
		// Each line of the kept file list names a file in its second space-separated field.
		string[] listed = File.ReadAllLines(Path.Combine(data, DownloaderScript.getFileList())).Select(line => line.Split(' ')[1]).ToArray();
		// The counter ends at n/n for the n listed files.
		Assert.Equal(listed.Length + "/" + listed.Length, files.text);
		Assert.All(listed, file => Assert.Equal(File.ReadAllBytes(Path.Combine(RepoRoot, "data", file)), File.ReadAllBytes(Path.Combine(data, file))));
		// md5check gets one line per listed file.
		Assert.Equal(listed.Length, File.ReadAllLines(Path.Combine(data, "md5check")).Length);

		// On the second start every file checks out, so the counter stays empty and the file's
		// write time does not change.
		DateTime written = File.GetLastWriteTimeUtc(Path.Combine(data, listed[0]));
		EngineHost.Reset();
		Load("Downloader");
		files = Find("Downloader/Files").GetComponent<UILabel>();
		Until(() => Application.loadedLevelName == "Loader");
		Assert.Equal("", files.text);
		Assert.Equal(written, File.GetLastWriteTimeUtc(Path.Combine(data, listed[0])));

		// A file the kept list names and the server's no longer does is deleted at the next check.
		File.AppendAllText(Path.Combine(data, DownloaderScript.getFileList()), "ls l/old.bytes 0\n");
		File.WriteAllText(Path.Combine(data, "l", "old.bytes"), "old");
		File.Delete(Path.Combine(data, "md5check"));
		EngineHost.Reset();
		Load("Downloader");
		Until(() => Application.loadedLevelName == "Loader");
		Assert.False(File.Exists(Path.Combine(data, "l", "old.bytes")));
	}

	[Fact]
	public void AListedFileTheServerCannotGiveEndsInRetryNotInADownload()
	{
		string served = Path.Combine(Persistent, "served");
		// The served copy lacks l/es.bytes although its list still names it.
		InstallAssets(served);
		File.Delete(Path.Combine(served, "l", "es.bytes"));
		int port = FreePort();
		using (GameServer server = GameServerHost.Start(port, served))
		{
			Config("serverurl", "http://127.0.0.1:" + port + "/");
			Load("Downloader");
			Until(() => Shown("Downloader/PopUpHasToUpdate"));
			Click("Downloader/PopUpHasToUpdate/ButtonUpdate");
			// The failed file stops the download at the retry panel, and the scene never moves on
			// to the Loader.
			Until(() => Shown(Retry));
			Assert.Equal("Downloader", Application.loadedLevelName);
		}
	}

	[Fact]
	public void InRangeModeAFileChangedOnTheServerOrLongerThanItsCopyThereIsFetchedFromItsFirstByte()
	{
		Config("downloadtype", "range");
		InstallAssets();
		string data = Path.Combine(Persistent, "data"), list = Path.Combine(data, DownloaderScript.getFileList());
		// l/en.bytes changed on the server since the kept list; l/es.bytes is wrong and longer than the served one.
		File.WriteAllLines(list, File.ReadAllLines(list).Select(line => line.StartsWith("ls l/en.bytes ") ? "ls l/en.bytes 0" : line));
		File.WriteAllText(Path.Combine(data, "l", "en.bytes"), "stale");
		// The local l/es.bytes is 10 bytes longer than the served one, so appending the missing
		// range cannot repair it.
		File.WriteAllBytes(Path.Combine(data, "l", "es.bytes"), new byte[new FileInfo(Path.Combine(RepoRoot, "data", "l", "es.bytes")).Length + 10]);
		Load("Downloader");
		Until(() => Shown("Downloader/PopUpHasToUpdate"));
		Click("Downloader/PopUpHasToUpdate/ButtonUpdate");
		Until(() => Shown(Retry));
		Click(Retry + "/ButtonRetry");
		Until(() => Application.loadedLevelName == "Loader");
		// The first pass ends at retry exactly once. After one retry both files match the served
		// ones byte for byte, so each was rewritten from its first byte.
		Assert.Single(EngineHost.LogLines, line => line.Contains("mostrar reintentar"));
		Assert.All(new[] { "en", "es" }, code => Assert.Equal(File.ReadAllBytes(Path.Combine(RepoRoot, "data", "l", code + ".bytes")), File.ReadAllBytes(Path.Combine(data, "l", code + ".bytes"))));
	}

	[Fact]
	public void ANewerClientOnTheServerAsksToUpdateAndOpensTheStore()
	{
		Config("clientversion", "0");
		Load("Downloader");
		Until(() => Shown("Downloader/PopUpHasToUpdate"));
		Assert.Equal(Locale("has_to_update_client"), Text("Downloader/PopUpHasToUpdate/Tittle"));

		Click("Downloader/PopUpHasToUpdate/ButtonUpdate");
		Until(() => EngineHost.OpenedUrls.Count > 0);
		// Update opens exactly one URL, the server's store page, and the game stays on the
		// Downloader.
		Assert.Equal(new[] { ServerUrl + "store" }, EngineHost.OpenedUrls);
		Assert.Equal("Downloader", Application.loadedLevelName);
	}

	[Fact]
	public void LoaderLoadsTheGameAndOpensTheStartScreen()
	{
		// Installed assets let the Loader skip the download. Goods are emptied so the test can see
		// the Loader fill them.
		InstallAssets();
		StoreInfo.Goods.Clear();
		// This notice and its saved ID are set up the way pausing sets them, so the Loader's
		// cancelling of them can be checked.
		ELANNotification energyFull = new ELANNotification { title = "RUNEMALS", delay = 60 };
		energyFull.send();
		PlayerPrefs.SetInt("charged_energy", energyFull.ID);
		Load("Loader");
		Assert.Equal(Locale("loading"), Text("LoadingScreen/Loading"));

		Until(() => Application.loadedLevelName == "StartScreen");
		Assert.Contains("Authenticated, checking achievements", EngineHost.LogLines);
		Assert.False(PlayerPrefs.HasKey("charged_energy"));
		Assert.Empty(ELANManager.Scheduled);
		Assert.NotEmpty(StoreInfo.Goods);
		Assert.NotEqual("", Singleton<DynamicConfigManager>.Instance.getConfig("initHelp"));
	}

	[Fact]
	public void StartScreenAsksANewPlayerForANameAndLogsInASavedOne()
	{
		Load("StartScreen");
		// With no saved player only the name entry is shown.
		Assert.True(Shown("StartScreen/Username"));
		Assert.False(Shown("StartScreen/Start"));

		// Once a player is saved, the same screen logs in by itself and shows the welcome popup
		// instead of the name entry.
		SavePlayer();
		Load("StartScreen");
		Until(() => Shown("StartScreen/PopUpWelcome"));
		Assert.True(Singleton<Server_api>.Instance.logedIn);
		Assert.False(Shown("StartScreen/Username"));
	}
}
