// The host's part of the scenes: each scene the game loads is built here with its scripts wired as the inspector would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// A scene is built by the static method named like it (case ignored, as Unity loads levels), one file per scene under
/// Scenes/. Builders use the helpers below; an unknown scene builds nothing.
/// </summary>
public static partial class Scenes
{
	static readonly List<GameObject> roots = new List<GameObject>();

	/// <summary>The scenes the game loads, as named in the build.</summary>
	public static readonly List<string> Names = new List<string> { "Downloader", "Loader", "StartScreen", "StoryMode", "Map", "Quests", "Combat", "ExpScreen", "ListOfRunemalsScreen", "Fountain", "Inventory", "Shop" };

	public static void Build(string sceneName)
	{
		roots.Clear();
		MethodInfo builder = typeof(Scenes).GetMethod(sceneName, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.IgnoreCase, null, Type.EmptyTypes, null);
		if (builder == null)
			Debug.Log("No builder for scene " + sceneName + ": the scene is empty");
		else
			builder.CreateDelegate<Action>()();
	}

	/// <summary>Every active object of the built scene, one path a line, with the text of its label or its sprite's name.</summary>
	public static string Shown()
	{
		StringBuilder shown = new StringBuilder();
		foreach (GameObject root in roots)
			if (root != null)
				List(root.transform, root.name, shown);
		return shown.ToString();
	}

	static void List(Transform transform, string path, StringBuilder shown)
	{
		if (!transform.gameObject.activeSelf)
			return;
		UILabel label = transform.GetComponent<UILabel>();
		UISprite sprite = transform.GetComponent<UISprite>();
		if (label != null)
			shown.AppendLine(path + ": \"" + label.text + "\"");
		else
			shown.AppendLine(sprite == null || string.IsNullOrEmpty(sprite.spriteName) ? path : path + " [" + sprite.spriteName + "]");
		for (int i = 0; i < transform.childCount; i++)
			List(transform.GetChild(i), path + "/" + transform.GetChild(i).name, shown);
	}

	/// <summary>The object at "Root/Child/...": the root by GameObject.Find (active), the rest by Transform.Find (active or not); or null.</summary>
	public static Transform Lookup(string path)
	{
		string[] names = path.Split('/', 2);
		Transform root = GameObject.Find(names[0])?.transform;
		return names.Length == 1 ? root : root?.Find(names[1]);
	}

	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject gameObject = new GameObject(name);
		if (parent == null)
			roots.Add(gameObject);
		else
			gameObject.transform.parent = parent.transform;
		gameObject.SetActive(active);
		return gameObject;
	}

	static T Obj<T>(string name, GameObject parent = null, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	static UILabel Label(string name, GameObject parent)
	{
		return Obj<UILabel>(name, parent);
	}

	/// <summary>A pressable object: a collider and the press animation that the OnClick scripts play.</summary>
	static ButtonAnimation Button(string name, GameObject parent, bool active = true)
	{
		GameObject button = Obj(name, parent, active);
		ButtonAnimation animation = button.AddComponent<ButtonAnimation>();
		animation.boxCollider = button.AddComponent<BoxCollider>();
		animation.transform = button.transform;
		animation.maxScale = 1.2f;
		animation.soundToPlay = string.Empty;
		return animation;
	}

	/// <summary>A tutorial's cover under parent, shown with it: a screen-wide widget with a collider, under the depth (8) to which the
	/// tutorial lifts what it points at, so that it takes the touches on everything else (see CoverOver).</summary>
	static GameObject Cover(GameObject parent, bool active = true)
	{
		UIWidget cover = Obj<UIWidget>("Cover", parent, active);
		cover.gameObject.tag = "TutorialCover";
		cover.depth = 7;
		(cover.width, cover.height) = (Screen.width, Screen.height);
		cover.gameObject.AddComponent<BoxCollider>();
		return cover.gameObject;
	}

	/// <summary>A sprite at the depth to which a tutorial lifts what it points at, so that the object lies over the covers.</summary>
	static void OverCover(GameObject gameObject)
	{
		gameObject.AddComponent<UISprite>().depth = 8;
	}

	/// <summary>The shown tutorial cover that lies over the target, which takes a touch meant for it; or null. The target's depth is its
	/// widget's, else the lowest of its children's widgets, as NGUI orders the colliders under a touch.</summary>
	public static GameObject CoverOver(GameObject target)
	{
		UIWidget widget = target.GetComponent<UIWidget>();
		int depth = widget != null ? widget.depth : target.GetComponentsInChildren<UIWidget>().Select(child => child.depth).DefaultIfEmpty().Min();
		return Array.Find(GameObject.FindGameObjectsWithTag("TutorialCover"), cover => cover.GetComponent<UIWidget>().depth > depth);
	}

	/// <summary>The "sending data" pop-ups that Server_api finds by tag in every scene that calls the server.</summary>
	static void SendingData()
	{
		GameObject parent = Obj("ParentGameObjectSendingData");
		parent.tag = "ParentGameObjectSendingData";
		GameObject toServer = Obj("SendingDataToServer", parent, false);
		GameObject popUps = Obj("PopUps", toServer);
		WaitAndActivateGameObjectSendingData sending = Obj<WaitAndActivateGameObjectSendingData>("SendingData", popUps);
		sending.panel = toServer.AddComponent<UIPanel>();
		sending.gameObjectSendingDataToServer = toServer;
		sending.gameObjectPopUpSendingData = sending.gameObject;
		sending.gameObjectSpriteRotates = Obj("SpriteRotates", sending.gameObject);
		sending.gameObjectRetry = Obj("Retry", sending.gameObject, false);
		OnClickButtonRetry retry = Add<OnClickButtonRetry>(Button("ButtonRetry", sending.gameObjectRetry));
		// Retry shows in any scene, tutorials included: it lies over their covers.
		OverCover(retry.gameObject);
		retry.label = Label("Tittle", sending.gameObjectRetry);
		sending.gameObjectPopUpPirate = Obj("Pirate", popUps, false);
		Label("Tittle", sending.gameObjectPopUpPirate);
	}

	/// <summary>Adds an OnClick script to a button made by Button and hands it the button's animation.</summary>
	static T Add<T>(ButtonAnimation button) where T : MonoBehaviour
	{
		T script = button.gameObject.AddComponent<T>();
		FieldInfo field = typeof(T).GetField("scriptButtonAnimation");
		field?.SetValue(script, button);
		return script;
	}
}
