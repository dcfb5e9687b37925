// The start: the engine host's part. Sets the paths, builds each scene the game loads, runs frames until the game waits.
using System;
using System.IO;
using UnityEngine;

string persistent = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine("run", "persistent"));
Directory.CreateDirectory(persistent);
EngineHost.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
EngineHost.PersistentDataPath = persistent;
EngineHost.Reset();
EngineHost.SceneBuilder = Scenes.Build;
Application.LoadLevel("Downloader");

// The game waits for the player once nothing has been logged for 600 frames (20 s of game time). The first start asks
// before downloading the assets: the player agrees (the one press, printed).
int logged = 0, quiet = 0;
bool accepted = false;
bool waits = EngineHost.RunUntil(() =>
{
	quiet = EngineHost.LogLines.Count == logged ? quiet + 1 : 0;
	logged = EngineHost.LogLines.Count;
	GameObject popUp = GameObject.Find("PopUpHasToUpdate");
	OnClickButtonUpdate update = popUp == null ? null : popUp.GetComponent<PopUpHasToUpdateManager>().scriptOnClickButtonUpdate;
	if (!accepted && update != null && update.type == PopUpHasToUpdateManager.UpdateType.FILES)
	{
		accepted = true;
		Console.WriteLine("== The player accepts the download.");
		update.SendMessage("OnClick");
	}
	return quiet > 600;
}, 30000);

Console.WriteLine(waits ? "== The game waits for the player." : "== Frame limit reached.");
Console.WriteLine("== Scene: " + Application.loadedLevelName);
Console.Write(Scenes.Shown());
