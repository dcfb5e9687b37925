/*
 * Opens and sets up the start-quest pop-up for the quest index parsed from this GameObject's name,
 * after the animation.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonShowPopUpStartQuest : MonoBehaviour
{
	public ButtonAnimation scriptButtonAnimation;
	public PopUpStartQuestManager scriptPopUpStartQuestManager;
	
	private IEnumerator OnClick()
	{
		yield return StartCoroutine (scriptButtonAnimation.play ());
		
		scriptPopUpStartQuestManager.enableAndConfigure (int.Parse(name));
	}
}
