/*
 * On click, plays the menu sound, hides the tutorial text and marks it clicked on the manager.
 * During the first-capture step, a click while the rewards panel is hidden swaps the experience
 * panel for the rewards panel and sets up the second quest tutorial. A click while the rewards
 * panel is showing brings the experience panel back.
 */
using UnityEngine;

public class OnClickTutorialTextExpScreen : MonoBehaviour
{
	public ExpScreenManager scriptExpScreenManager;
	public GameObject gameObjectToDisableOnClick;
	public GameObject gameObjectUserRewards;
	public GameObject gameObjectUserExp;
	
	void OnClick()
	{
		Singleton<AudioManager>.Instance.playSFXLocal("click_menu");
		gameObjectToDisableOnClick.SetActive(false);
		scriptExpScreenManager.tutorialText0Clicked = true;
		if(Singleton<User>.Instance.Tutorial_step == User.Tutorial_step_enum.FIRST_CAPTURE)
		{
			if(!gameObjectUserRewards.activeSelf)
			{
				gameObjectUserExp.SetActive(false);
				gameObjectUserRewards.SetActive(true);
				scriptExpScreenManager.configureTutorialSecondQuest(1);
			}
			else
			{
				gameObjectUserExp.SetActive(true);
			}
		}
	}
}
