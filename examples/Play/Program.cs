// The start: the engine host's part. Sets the paths, builds each scene the game loads, runs frames until the game waits,
// then hands on the player's touches and keys, one action a line from standard input.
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

// The game waits for the player once nothing has been logged for 30 frames (1 s of game time) and no server call is
// pending. The first start asks before downloading the assets: the player agrees. Each thing the player does is printed.
bool accepted = false;
void RunUntilWaits()
{
	int logged = 0, quiet = 0;
	bool waits = EngineHost.RunUntil(() =>
	{
		quiet = EngineHost.LogLines.Count == logged && EngineHost.PendingIO == 0 ? quiet + 1 : 0;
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
		return quiet > 30;
	}, 30000);
	Console.WriteLine(waits ? "== The game waits for the player." : "== Frame limit reached.");
	Console.WriteLine("== Scene: " + Application.loadedLevelName);
	Console.Write(Scenes.Shown());
}

GameObject Lookup(string path)
{
	Transform found = Scenes.Lookup(path);
	if (found == null)
		Console.WriteLine("== No object " + path + ".");
	return found?.gameObject;
}

string PathOf(Transform transform) => transform.parent == null ? transform.name : PathOf(transform.parent) + "/" + transform.name;

// A message as NGUI sends it: to the scripts that receive it, if any.
void Send(GameObject target, string message, object value = null) => target.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);

RunUntilWaits();
string line;
while ((line = Console.ReadLine()) != null)
{
	// The text typed is the rest of the line, spaces kept.
	string[] words = line.TrimStart().TrimEnd('\r').Split(' ', 3);
	if (words[0] == "" || words[0].StartsWith("#"))
		continue;
	Console.WriteLine("> " + line.TrimEnd('\r'));
	GameObject target = words.Length > 1 && words[1] != "" && words[0] != "wait" ? Lookup(words[1]) : null;
	switch (words[0])
	{
		case "press":
			// A touch reaches only a shown object whose collider is on, as NGUI's raycast does.
			if (target == null)
				break;
			if (!target.activeInHierarchy || !Array.Exists(target.GetComponentsInChildren<Collider>(true), collider => collider.gameObject == target && collider.enabled))
			{
				Console.WriteLine("== The touch misses " + words[1] + ": it is not shown or its collider is off.");
				break;
			}
			// NGUI hands the touch to the topmost collider under the finger: a tutorial's cover over the target takes it.
			GameObject cover = Scenes.CoverOver(target);
			if (cover != null)
			{
				Console.WriteLine("== The touch on " + words[1] + " lands on the tutorial's cover " + PathOf(cover.transform) + ".");
				target = cover;
			}
			Send(target, "OnPress", true);
			EngineHost.Step();
			Send(target, "OnPress", false);
			Send(target, "OnClick");
			break;
		case "type":
			if (target == null)
				break;
			if (!target.activeInHierarchy)
			{
				Console.WriteLine("== The typing misses " + words[1] + ": it is not shown.");
				break;
			}
			string text = words.Length > 2 ? words[2] : "";
			target.GetComponent<UIInput>().value = text;
			target.GetComponentInChildren<UILabel>().text = text;
			Send(target, "OnChange");
			break;
		case "enter":
			if (target != null)
				Send(target, "OnSubmit");
			break;
		case "back":
			EngineHost.KeysDown.Add(KeyCode.Escape);
			EngineHost.Step();
			break;
		case "pause":
		case "resume":
			EngineHost.ApplicationPause(words[0] == "pause");
			break;
		case "wait" when words.Length > 1 && float.TryParse(words[1], System.Globalization.CultureInfo.InvariantCulture, out float seconds):
			EngineHost.RunFrames((int)Math.Round(seconds / EngineHost.FrameStep));
			break;
		default:
			Console.WriteLine("== Actions: press PATH, type PATH TEXT, enter PATH, back, pause, resume, wait SECONDS.");
			break;
	}
	RunUntilWaits();
}
