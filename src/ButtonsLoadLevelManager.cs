/*
 * Highlights one tab of level-load buttons by raising its widgets' depth by the cover widget's
 * depth, and moves that highlight when buttonAnimation names another level. Awake picks the
 * starting tab. In the Quests and StoryMode scenes that is tab 0, with a flipped back icon.
 * Otherwise it is the tab whose button loads the current scene, and that tab's collider is
 * switched off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ButtonsLoadLevelManager : MonoBehaviour
{
	public UIWidget widgetCover;
	public UIWidget[] widgetsTab0;
	public UIWidget[] widgetsTab1;
	public UIWidget[] widgetsTab2;
	public UIWidget[] widgetsTab3;
	public UIWidget[] widgetsTab4;
	public UIWidget[] widgetsTab5;
	/// <summary>
	/// Built in Awake from the six serialized arrays, so entry i holds the widgets of the button at
	/// scriptsOnClickButtonLoadLevel[i].
	/// </summary>
	UIWidget[][] widgetsTab;
	public BoxCollider[] boxColliders;

	public OnClickButtonLoadLevel[] scriptsOnClickButtonLoadLevel;
	public UISprite spriteLoadLevelMap;

	int index;

	void Awake ()
	{
		widgetsTab = new UIWidget[6][];
		widgetsTab [0] = widgetsTab0;
		widgetsTab [1] = widgetsTab1;
		widgetsTab [2] = widgetsTab2;
		widgetsTab [3] = widgetsTab3;
		widgetsTab [4] = widgetsTab4;
		widgetsTab [5] = widgetsTab5;
		if (Application.loadedLevelName == "Quests" || Application.loadedLevelName == "StoryMode")
		{
			index = 0;
			spriteLoadLevelMap.spriteName = "tab_icon_back";
			spriteLoadLevelMap.transform.localPosition = new Vector3(-1, 0, 0);
			spriteLoadLevelMap.transform.localScale = new Vector3(-1, 1, 1);
		}
		else
		{
			index = System.Array.FindIndex(scriptsOnClickButtonLoadLevel, delegate (OnClickButtonLoadLevel x) {
				return x.levelName == Application.loadedLevelName;
			});
			// The collider is disabled now and again three frames later by
			// waitAndDisableBoxCollider.
			boxColliders[index].enabled = false;
			StartCoroutine(waitAndDisableBoxCollider());
		}
		foreach (UIWidget w in widgetsTab[index])
		{
			w.depth += widgetCover.depth;
		}
	}

	IEnumerator waitAndDisableBoxCollider ()
	{
		yield return null;
		yield return null;
		yield return null;
		boxColliders[index].enabled = false;
	}

	public void buttonAnimation (bool begin, string name)
	{
		int i = System.Array.FindIndex(scriptsOnClickButtonLoadLevel, delegate (OnClickButtonLoadLevel x) {
			return x.levelName == name;
		});

		// An unknown name leaves every depth unchanged.
		if (i != -1)
		{
			// The old tab's offset is removed before the new tab's is added, so only one tab sits
			// above the cover at a time.
			foreach (UIWidget w in widgetsTab[index])
			{
				w.depth -= widgetCover.depth;
			}
			
			foreach (UIWidget w in widgetsTab[i])
			{
				w.depth += widgetCover.depth;
			}
			index = i;
		}
	}
}
