// The settings menu a scene holds (the map's): sound switches, language flag, achievements and leaderboards.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>ButtonMenu under parent opens the hidden Menu: its "about" title, the music and effects switches with their
	/// strike-through, the language flag, the achievements and leaderboards buttons, and the close button (also the back key),
	/// which applies the language chosen.</summary>
	static void Menu(GameObject parent)
	{
		GameObject menu = Obj("Menu", parent, false);
		Add<OnClickButtonSetActive>(Button("ButtonMenu", parent)).gameObjectToActive = menu;
		Obj<SetLabel>("Title", menu).key = "menu_about";
		Label("Label", menu.transform.Find("Title").gameObject);
		foreach (OnClickButtonSwitchSound.type type in new[] { OnClickButtonSwitchSound.type.MUSIC, OnClickButtonSwitchSound.type.SFX })
		{
			OnClickButtonSwitchSound sound = Add<OnClickButtonSwitchSound>(Button("Button" + type, menu));
			sound.typeSound = type;
			sound.gameObjectStrikethrough = Obj("Strikethrough", sound.gameObject);
		}
		OnClickButtonChangeLanguage language = Add<OnClickButtonChangeLanguage>(Button("ButtonLanguage", menu));
		language.sprite = language.gameObject.AddComponent<UISprite>();
		GameObject notConnected = Obj("PopUpNotConnected", menu, false);
		ClosingButton(notConnected);
		foreach (string social in new[] { "Achievements", "Leaderboards" })
		{
			OnClickButtonLoadLevel load = Add<OnClickButtonLoadLevel>(Button("Button" + social, menu));
			load.levelName = social;
			load.gameObjectPopUpNotConnected = notConnected;
		}
		CloseMenu close = Add<CloseMenu>(Button("ButtonClose", menu));
		close.gameObjectMenu = menu;
		menu.AddComponent<ButtonBackAndroidManager>().scriptClosePopUp = close;
	}
}
