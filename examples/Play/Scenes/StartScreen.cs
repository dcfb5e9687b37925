// Scene StartScreen: username entry for a new player, automatic login for a saved one, the welcome pop-up.
using UnityEngine;

public static partial class Scenes
{
	static void StartScreen()
	{
		StartScreenManager manager = Obj<StartScreenManager>("StartScreen");
		GameObject root = manager.gameObject;
		// Start is shown when the scene opens, while the username entry and the welcome pop-up are
		// created hidden.
		manager.gameObjectStart = Obj("Start", root);
		manager.gameObjectParentUsername = Obj("Username", root, false);
		manager.gameObjectPopUpWelcomeToRuneIsland = Obj("PopUpWelcome", root, false);
		manager.gameObjectPopUpWelcomeToRuneIsland.AddComponent<SetLabel>().key = "welcome";
		Label("Label", manager.gameObjectPopUpWelcomeToRuneIsland);
		manager.scriptOnClickButtonLoadLevel = Add<OnClickButtonLoadLevel>(Button("ButtonStart", manager.gameObjectPopUpWelcomeToRuneIsland));
		manager.scriptOnClickButtonLoadLevel.levelName = "StoryMode";

		UIInput input = Obj<UIInput>("Input", manager.gameObjectParentUsername);
		ButtonAnimation ok = Button("ButtonOk", manager.gameObjectParentUsername);
		// The OK button is created disabled, and this one SetEnabledButton is handed to both its
		// OnClickSetUsername and the input's OnChangeTextFieldUsername.
		SetEnabledButton enabled = Enabled(ok);
		enabled.disable();
		OnClickSetUsername setUsername = Add<OnClickSetUsername>(ok);
		// The username is read from the label under the input, not from the UIInput itself.
		setUsername.input = Label("Label", input.gameObject);
		setUsername.scriptSetEnabledButton = enabled;
		setUsername.gameObjectParentUsername = manager.gameObjectParentUsername;
		OnChangeTextFieldUsername change = input.gameObject.AddComponent<OnChangeTextFieldUsername>();
		change.input = input;
		change.scriptSetEnabledButton = enabled;
		// Submitting the field goes through the same OnClickSetUsername as pressing OK does.
		OnSubmitTextField submit = input.gameObject.AddComponent<OnSubmitTextField>();
		submit.input = input;
		submit.scriptOnClickSetUsername = setUsername;

		SendingData();
	}
}
