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

		// The tutorial of the first combat step: covers, its text (a tap goes on) and the hand, over the first zone.
		Transform beach = map.transformZones.GetChild(0);
		TutorialMap tutorial = Obj<TutorialMap>("TutorialMap", map.gameObject);
		tutorial.textureCoverMap = Obj<UITexture>("CoverMap", tutorial.gameObject, false);
		tutorial.gameObjectsCovers = new[] { Obj("Cover", tutorial.gameObject, false) };
		tutorial.gameObjectTutorial = Obj("Tutorial", tutorial.gameObject, false);
		tutorial.boxColliderTutorialText = Obj<BoxCollider>("Text", tutorial.gameObjectTutorial);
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

		UserBar(map.gameObject);
		Menu(map.gameObject);
		SendingData();
	}
}
