// The start: the engine host's part. Sets the paths, builds each scene the game loads, runs frames until the game waits.
using System;
using System.IO;
using UnityEngine;

// Usage: Play [persistent folder] [name]. With a name, the player types it at the username entry and presses Enter.
string persistent = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine("run", "persistent"));
string name = args.Length > 1 ? args[1] : null;
Directory.CreateDirectory(persistent);
EngineHost.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
EngineHost.PersistentDataPath = persistent;
EngineHost.Platform = RuntimePlatform.LinuxPlayer;
EngineHost.Reset();
EngineHost.SceneBuilder = Scenes.Build;
EngineHost.SceneNames = Scenes.Names;
Application.LoadLevel("Downloader");

// The game waits for the player once nothing has been logged for 600 frames (20 s of game time). The first start asks
// before downloading the assets: the player agrees. Each thing the player does is printed.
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
		update.gameObject.SendMessage("OnClick");
	}
	GameObject input = GameObject.Find("StartScreen/Username/Input");
	if (name != null && input != null)
	{
		Console.WriteLine("== The player types " + name + " and presses Enter.");
		input.GetComponent<UIInput>().value = name;
		input.GetComponentInChildren<UILabel>().text = name;
		input.SendMessage("OnSubmit");
		name = null;
	}
	return quiet > 600;
}, 30000);

Console.WriteLine(waits ? "== The game waits for the player." : "== Frame limit reached.");
Console.WriteLine("== Scene: " + Application.loadedLevelName);
Console.Write(Scenes.Shown());
