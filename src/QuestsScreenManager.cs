/*
 * Awake adds one list entry per quest under the grid and names it by its quest index. Each entry
 * gets a "new" marker where it applies, a localised description, the energy cost and a link to the
 * start-quest popup. During the first-combat tutorial it turns off dragging on an entry and hands
 * that entry's widgets to the tutorial so it can highlight them.
 */
using UnityEngine;

public class QuestsScreenManager : MonoBehaviour
{
	public UIPanel panel;
	public GameObject gameObjectGrid;
	public GameObject prefabQuest;
	public PopUpStartQuestManager scriptPopUpStartQuestManager;
	public TutorialQuests scriptTutorialQuests;
	
	private GameObject createdElement;
	
	void Awake ()
	{
		panel.UpdateAnchors();
		for(int i=0; i<Singleton<Quests>.Instance.Array_quests.Length; i++)
		{
			//obtengo el elemento creado
			createdElement = NGUITools.AddChild(gameObjectGrid, prefabQuest);
			createdElement.name = i.ToString();

			if(Singleton<Quests>.Instance.Array_quests[i].Is_new)
			{
				GameObject gameObjectIsNew = createdElement.transform.FindChild("IsNew").gameObject;
				Singleton<ResourceManager>.Instance.setImage(gameObjectIsNew.GetComponent<UITexture>(), "map/flag_exclamation.bytes");
				gameObjectIsNew.SetActive(true);
			}
			// The quest's Name serves as the localisation key. getString normalises it before the
			// lookup.
			createdElement.transform.FindChild("Description").GetComponent<UILabel>().text = Singleton<LocaleManager>.Instance.getString(Singleton<Quests>.Instance.Array_quests[i].Name);
			createdElement.transform.FindChild("Value").GetComponent<UILabel>().text = Singleton<Quests>.Instance.Array_quests[i].Requirements.Energy.ToString();
			
			OnClickButtonShowPopUpStartQuest scriptOnClickButtonShowPopUpStartQuest = createdElement.GetComponent<OnClickButtonShowPopUpStartQuest>();
			scriptOnClickButtonShowPopUpStartQuest.scriptPopUpStartQuestManager = scriptPopUpStartQuestManager;
		}
		
		// At this point createdElement holds the entry created last in the loop.
		if(Singleton<User>.Instance.Tutorial_step == User.Tutorial_step_enum.FIRST_COMBAT) {
			createdElement.GetComponent<UIDragScrollView>().enabled = false;
			scriptTutorialQuests.firstQuestWidgets = createdElement.GetComponentsInChildren<UIWidget>();
			scriptTutorialQuests.enableTutorial();
		}
	}
}
