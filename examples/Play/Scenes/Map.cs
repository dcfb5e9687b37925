// Scene Map: the world's six zones (texture, flag, new-quest mark), the first-combat tutorial over them and the user bar.
using UnityEngine;

public static partial class Scenes
{
	static void Map()
	{
		global::Map map = Obj<global::Map>("0");
		map.textureBackground = map.gameObject.AddComponent<UITexture>();
		map.greyShaderZone = new Shader { name = "grey" };
		map.transformZones = Obj("Zones", map.gameObject).transform;
		for (int i = 0; i < 6; i++)
		{
			GameObject zone = Obj("Zone", map.transformZones.gameObject);
			Obj<UITexture>("Texture", zone);
			OnClickZoneButton flag = Obj<OnClickZoneButton>("Button", zone);
			flag.gameObject.AddComponent<UITexture>();
			flag.gameObject.AddComponent<SphereCollider>();
			Obj<UITexture>("AnimationExistNewQuest", zone, false);
		}

		// The tutorial of the first combat step: covers, its text over them (a tap goes on) and the hand, over the first zone.
		Transform beach = map.transformZones.GetChild(0);
		TutorialMap tutorial = Obj<TutorialMap>("TutorialMap", map.gameObject);
		tutorial.textureCoverMap = Obj<UITexture>("CoverMap", tutorial.gameObject, false);
		tutorial.gameObjectsCovers = new[] { Cover(tutorial.gameObject, false) };
		tutorial.gameObjectTutorial = Obj("Tutorial", tutorial.gameObject, false);
		tutorial.boxColliderTutorialText = Obj<BoxCollider>("Text", tutorial.gameObjectTutorial);
		OverCover(tutorial.boxColliderTutorialText.gameObject);
		tutorial.boxColliderTutorialText.gameObject.AddComponent<OnClickTutorialTextOutCombat>().scriptTutorialBase = tutorial;
		tutorial.labelTutorialText = Label("Label", tutorial.boxColliderTutorialText.gameObject);
		tutorial.transformHand = Obj("Hand", tutorial.gameObjectTutorial).transform;
		tutorial.textureZoneTutorial = Obj<UITexture>("Zone", tutorial.gameObjectTutorial);
		tutorial.textureZoneTutorial.alpha = 0;
		tutorial.textureZone = beach.Find("Texture").GetComponent<UITexture>();
		tutorial.gameObjectButton = beach.Find("Button").gameObject;
		tutorial.gameObjectAnimationExistNewQuest = beach.Find("AnimationExistNewQuest").gameObject;
		tutorial.firstZoneWidgets = new UIWidget[] { tutorial.textureZoneTutorial, tutorial.gameObjectButton.GetComponent<UITexture>() };
		tutorial.grey = map.greyShaderZone;
		tutorial.color = new Shader { name = "colour" };

		// At the first offer an overlay sends the player to the fountain; a tap on it closes it.
		TutorialMainMenu mainMenu = Obj<TutorialMainMenu>("TutorialMainMenu", map.gameObject);
		mainMenu.gameObjectTutorial = Obj("Tutorial", mainMenu.gameObject, false);
		mainMenu.scriptSetLabel = Obj<SetLabel>("Text", mainMenu.gameObjectTutorial);
		mainMenu.scriptSetLabel.key = "tutorial_38";
		mainMenu.scriptSetLabel.gameObject.AddComponent<OnClickTutorialTextOutCombat>().scriptTutorialBase = mainMenu;
		mainMenu.scriptSetLabel.gameObject.AddComponent<BoxCollider>();
		Label("Label", mainMenu.scriptSetLabel.gameObject);

		UserBar(map.gameObject);
		Menu(map.gameObject);
		Tabs(map.gameObject);
		SendingData();
	}

	/// <summary>The tab bar of the menu scenes under parent (Tabs/&lt;scene&gt;/Button): the current scene's tab raised over the
	/// cover and unpressable; in Quests the map's tab is the back arrow.</summary>
	static void Tabs(GameObject parent)
	{
		ButtonsLoadLevelManager tabs = Obj<ButtonsLoadLevelManager>("Tabs", parent);
		tabs.widgetCover = Obj<UIWidget>("Cover", tabs.gameObject);
		tabs.widgetCover.depth = 10;
		string[] levels = { "Map", "ListOfRunemalsScreen", "Inventory", "Shop", "Fountain" };
		tabs.scriptsOnClickButtonLoadLevel = new OnClickButtonLoadLevel[levels.Length];
		tabs.boxColliders = new BoxCollider[levels.Length];
		UIWidget[][] widgets = { null, null, null, null, null, new UIWidget[0] };
		for (int i = 0; i < levels.Length; i++)
		{
			ButtonAnimation button = Button("Button", Obj(levels[i], tabs.gameObject));
			button.scriptButtonsLoadLevelManager = tabs;
			tabs.boxColliders[i] = button.boxCollider;
			(tabs.scriptsOnClickButtonLoadLevel[i] = Add<OnClickButtonLoadLevel>(button)).levelName = levels[i];
			widgets[i] = new UIWidget[] { button.gameObject.AddComponent<UISprite>() };
		}
		tabs.spriteLoadLevelMap = Obj<UISprite>("Icon", tabs.boxColliders[0].gameObject);
		(tabs.widgetsTab0, tabs.widgetsTab1, tabs.widgetsTab2, tabs.widgetsTab3, tabs.widgetsTab4, tabs.widgetsTab5) = (widgets[0], widgets[1], widgets[2], widgets[3], widgets[4], widgets[5]);
	}
}
